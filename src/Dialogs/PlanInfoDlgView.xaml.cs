using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Data;

using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvOpenDistricts;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Dialogs;

using PelvoZa.libSvOpenDistricts.PDF;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    /// <summary>
    /// Define a UserControl for editing the District Plan information
    /// 
    /// </summary>
    public partial class PlanInfoDlgView : UserControl
    {

        #region View Event Handlers
        /// <summary>
        /// Default constructor - intializes all controls for the View
        /// </summary>
        public PlanInfoDlgView()
        {
            InitializeComponent();
        }

        private void txtBxDistrictCount_KeyUp(object sender, KeyEventArgs e)
        {
            // This event routine forces an Binding update on a key up eveng
            // to force the UI to update when the value changes.
            BindingExpression be = txtBx_DistrictCount.GetBindingExpression(TextBox.TextProperty);
            be.UpdateSource();
        }
        #endregion
    }
}
