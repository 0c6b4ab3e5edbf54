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
    /// Define a UserControl confirming that a District Plan is overwritten
    /// 
    /// </summary>
    public partial class PlanOverwriteConfirmDlgView : UserControl
    {
        #region View Event Handlers

        /// <summary>
        /// Default constructor - intializes all controls for the View
        /// </summary>
        public PlanOverwriteConfirmDlgView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
