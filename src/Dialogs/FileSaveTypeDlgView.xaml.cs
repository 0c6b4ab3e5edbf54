/*
 * Code-behind for a user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public partial class FileSaveTypeDlgView : UserControl
    {
        public FileSaveTypeDlgView()
        {            
            InitializeComponent(); 
        }
    }
}
