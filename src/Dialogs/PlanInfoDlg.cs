/*
 * Backs the plan information dialog with a DistrictPlanEntity and builds its window around a
 * PlanInfoDlgView. The constructor assigns the passed entity to both districtPlanCopy and
 * districtPlan, builds the window through InitializeDlgWindow, and then calls EndEdit on
 * districtPlanCopy. The setters raise change notifications only when a different value is
 * assigned.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using PelvoZa.libSvOpenDistricts.Criteria;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

using PelvoZa.libSvOpenDistricts.Dialogs;

using System.Windows.Controls.Data; // Silverlight custom validation controls

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public partial class PlanInfoDlg : _BaseDlg
    {
        #region Public Data Declarations
        // Control reference to call methods off
        PelvoZa.libSvOpenDistricts.Dialogs.PlanInfoDlgView DlgView = new PelvoZa.libSvOpenDistricts.Dialogs.PlanInfoDlgView();

        private DistrictPlanEntity _districtPlanCopy;
        private DistrictPlanEntity _districtPlan;


        #endregion

        #region Constructors
        /// <summary>
        /// Create the District Plan Info dialog. 
        /// </summary>
        public PlanInfoDlg(
            DistrictPlanEntity districtPlan,
            PropertyChangedEventHandler propertyChangedEventHandler,
            StackPanel childWindowStackPanel
            )
        {
            // Both properties receive the same object reference, so a change made through either
            // one is visible through the other.
            this.districtPlanCopy = districtPlan;
            this.districtPlan = districtPlan;

            // Build all the controls needed for the dialog.
            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, DlgView);
            // EndEdit runs only after InitializeDlgWindow has built the window, and it acts on the
            // entity that both properties share.
            this.districtPlanCopy.EndEdit();
            
        }

        #endregion

        #region Properties

        public PelvoZa.libSvOpenDistricts.Districts.DistrictPlanEntity districtPlanCopy
        {
            get { return this._districtPlanCopy; }
            set
            {
                if (this._districtPlanCopy != value)
                {
                    this._districtPlanCopy = value;
                    NotifyPropertyChanged("districtPlanCopy");
                }
            }
        }

        public PelvoZa.libSvOpenDistricts.Districts.DistrictPlanEntity districtPlan
        {
            get { return this._districtPlan; }
            set
            {
                if (this._districtPlan != value)
                {
                    this._districtPlan = value;
                    NotifyPropertyChanged("districtPlan");
                }
            }
        }

        #endregion
    }
}
