using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvOpenDistricts;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Dialogs;

using PelvoZa.libSvOpenDistricts.PDF;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    /// <summary>
    /// Define a UserControl for the District Plan PDF print options
    /// 
    /// </summary>
    public partial class DistrictPlanPrintPdfDlgView : UserControl
    {

        #region View Event Handlers
        /// <summary>
        /// Default constructor - intializes all controls for the View
        /// </summary>
        public DistrictPlanPrintPdfDlgView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
