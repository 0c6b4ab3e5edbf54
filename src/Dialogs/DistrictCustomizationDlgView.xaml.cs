/*
 * Code-behind for a XAML user control whose constructor only loads its markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public partial class DistrictCustomizationDlgView : UserControl
    {
        public DistrictCustomizationDlgView()
        {
            InitializeComponent();
        }
    }
}
