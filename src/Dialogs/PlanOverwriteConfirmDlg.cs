/*
 * Wraps a PlanOverwriteConfirmDlgView as a dialog with no state of its own. The view is built as a
 * field initializer, so it already exists when the constructor hands it, the change handler and
 * the host panel to the base InitializeDlgWindow.
 */
using System.Windows;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.DataService;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    /// <summary>
    /// Used for any type of warning confirmation.
    /// </summary>
    public class PlanOverwriteConfirmDlg : _BaseDlg
    {
        #region private vars
        PlanOverwriteConfirmDlgView dlgWindow = new PlanOverwriteConfirmDlgView();

        #endregion
        #region constructors;
        /// <summary>
        /// Constructor
        /// </summary>
        public PlanOverwriteConfirmDlg(System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler,
            StackPanel childWindowStackPanel)
        {
            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, dlgWindow);
        }

        #endregion
    }
}
