/*
 * Wraps a PDFErrorDlgView as a dialog with no state of its own. The view is created with the
 * object, and the constructor passes it, the caller's change handler and the host panel to the
 * base InitializeDlgWindow.
 */
using System.Windows;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.DataService;
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public class PDFErrorDlg : _BaseDlg
    {
        #region private vars
        PDFErrorDlgView dlgWindow = new PDFErrorDlgView();

        #endregion
        #region constructors;
        /// <summary>
        /// Constructor
        /// </summary>
        public PDFErrorDlg(System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler,
            StackPanel childWindowStackPanel)
        {
            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, dlgWindow);
        }

        #endregion
    }
}
