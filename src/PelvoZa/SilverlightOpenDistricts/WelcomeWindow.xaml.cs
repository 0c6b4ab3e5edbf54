/*
 * Code-behind for a welcome ChildWindow whose OK and Cancel buttons set DialogResult to true or
 * false. Setting DialogResult closes a ChildWindow and reports the choice to its caller.
 */
using System.Windows;
using System.Windows.Controls;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.MapShapes;

namespace PelvoZa.SilverlightOpenDistricts
{
    public partial class Welcome : ChildWindow
    {
        public Welcome()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
