/*
 * This part of PlanInfoDlg holds the plan name, description and plan type choice for the plan
 * information dialog. The constructor stores the DistrictPlanTypes first and then shows the view.
 * Afterwards it forwards every PropertyChanged of that object under the same property name, so the
 * caller's handler sees plan type changes as changes of this dialog. planDistrictCount, planTypeID
 * and planTypeName keep no state of their own. They read the current selection from
 * DistrictPlanTypes on each call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using PelvoZa.libSvOpenDistricts.Dialogs;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvUtilities;

using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Dialogs
{
    public partial class PlanInfoDlg : _BaseDlg
    {
        
        private DistrictPlanTypes _districtPlanTypes;
        private string _planName;
        private string _planDescription;

        public PlanInfoDlg(PropertyChangedEventHandler propertyChangedEventHandler, StackPanel childWindowStackPanel, PelvoZa.libSvOpenDistricts.Districts.DistrictPlanTypes iDistrictPlanTypes)
        {
            // This runs before InitializeDlgWindow attaches the caller's handler, so the event
            // raised by this setter reaches no one.
            this.districtPlanTypes = iDistrictPlanTypes;
            // add reference to member data holder, for access to District Plan Types
            InitializeDlgWindow(propertyChangedEventHandler, childWindowStackPanel, DlgView);
            // The handler stays on the object passed in here; assigning districtPlanTypes later
            // does not move it to the new object.
            this.districtPlanTypes.PropertyChanged += new PropertyChangedEventHandler(OnDistrictPlanTypesPropertyChanged);

        }
        private void OnDistrictPlanTypesPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // The name is forwarded unchanged, so a binding on this dialog for that name re-reads
            // it.
            NotifyPropertyChanged(args.PropertyName);
        }
        public PelvoZa.libSvOpenDistricts.Districts.DistrictPlanTypes districtPlanTypes
        {
            get { return _districtPlanTypes; }
            set
            {
                if (_districtPlanTypes != value)
                {
                    _districtPlanTypes = value;
                    NotifyPropertyChanged("districtPlanTypes");
                }
            }
        }

        public string planName
        {
            get { return _planName; }
            set
            {
                if (_planName != value)
                {
                    _planName = value;
                    NotifyPropertyChanged("planName");
                }
            }
        }

        public string planDescription
        {
            get { return _planDescription; }
            set
            {
                if (_planDescription != value)
                {
                    _planDescription = value;
                    NotifyPropertyChanged("planDescription");
                }
            }
        }

        public int planDistrictCount
        {
            get { return districtPlanTypes.districtPlanTypeDistrictCount; }
        }


        public string planTypeID  // Plan Type is the tTrue, Proposed or Alternate Plan doc type
        {
            get
            {
                int selectedIndex = districtPlanTypes.districtPlanTypeSelectedIndex;
                // planTypeID and planTypeName use the same selected index, so at any moment they
                // describe the same list entry.
                return districtPlanTypes.districtPlanTypeList[selectedIndex].districtPlanTypeID;
            }
        }

        public string planTypeName
        {
            get
            {
                int selectedIndex = districtPlanTypes.districtPlanTypeSelectedIndex;
                return districtPlanTypes.districtPlanTypeList[selectedIndex].displayName;
            }
        }
    }
}
