/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using PelvoZa.libSvUIControls;
using PelvoZa.libSvOpenDistricts;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public partial class FileListDlgView : UserControl
    {
        public FileListDlgView()
        {
            InitializeComponent();
        }
    }
}
