/*
 * Holds one district plan's state for a WPF map editor and raises PropertyChanged so bindings
 * follow it. It keeps a district list where index 0 is the unassigned bucket and each later index
 * equals its district ID, plus the current selection and ribbon visibility flags. Cut, paste and
 * undo edits end in the shared CensusGeometry: MoveShapesToNewDistrict and MoveUogIDsToDistrict
 * reassign census blocks, record history and save a Snapshot. Map display runs from
 * GetDistrictsInView through districtMapLayer to LoadRegionList, and ToKMZ packs a KML of the
 * district shapes together with a DOJ export. The constructor only stores collaborators, so
 * InitializeDistrictPlan must run before the list, selection or clipboard are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvDTO;
using PelvoZa.libSvKMZ.KML;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.SummaryDataGrid;
using PelvoZa.libSvUtilities;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvKMZ;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// IsReference=true makes the DataContractSerializer keep shared object references instead of
    /// duplicating them, and KnownType registers CensusGeometryNode so the serializer accepts it
    /// where a more general type is declared.
    /// </summary>
    [KnownTypeAttribute(typeof(CensusGeometryNode))]
    [DataContract(IsReference=true)]
    public class DistrictPlan : INotifyPropertyChanged
    {
        /// <summary>
        /// Static event, so subscribers hear about a file load from any plan instance, not from one
        /// particular plan.
        /// </summary>
        public static event DistrictPlanFileLoadedHandler DistrictPlanFileLoaded;

        /// <summary>
        /// Passes the caller's sender with empty event args, and does nothing when no handler is
        /// attached.
        /// </summary>
        public static void RaiseDistrictPlanFileLoaded(Object sender)
        {
            if (DistrictPlanFileLoaded != null)
            {
                DistrictPlanFileLoaded(sender, new DistrictPlanFileLoadedEventArgs());
            }
        }

        /// <summary>
        /// Keeps only the text before the first '.' as the base name, so "plan.v2.kmz" becomes
        /// "plan"; a name with no '.' makes IndexOf return -1 and Substring throw
        /// ArgumentOutOfRangeException. The KML and DOJ streams are built first and then packed
        /// into the returned KMZ stream.
        /// </summary>
        public MemoryStream ToKMZ(string safeFileName)
        {
            safeFileName = safeFileName.Substring(0, safeFileName.IndexOf('.'));
            MemoryStream kmzFileStream = new MemoryStream();
            MemoryStream kmlFileStream = ToKML();
            MemoryStream dojFileStream = CensusGeometryIODOJ.ToDOJ(this.censusGeometry, safeFileName);
            KMZ.CreateKmzStream(safeFileName, kmzFileStream, kmlFileStream, dojFileStream);
            return kmzFileStream;
        }

        /// <summary>
        /// Rebuilds each real district's shape (ID above 0, DTO present) at a fixed zoom level of
        /// 14 before building the KML, so the export's point reduction does not depend on the map's
        /// current zoom. District 0 and districts without shape data keep whatever shape they
        /// already had.
        /// </summary>
        private MemoryStream ToKML()
        {
            foreach (District dist in this.districtList)
            {
                if (dist.districtID > 0)
                {
                    if (dist.mapMultiShapeDTO != null)
                    {
                        dist.districtMultiMapShape = MapShapeTools.BuildShape(dist.districtID, 
                            MapMultiShapeTools.ReducePointsByZoomLevel(dist.mapMultiShapeDTO, 14));
                    }
                }
            }

            kml kmlFile = DistrictPlanDataContract.BuildKML(this);
            return kml.Serialize(kmlFile);
        }

        /// <summary>
        /// File dialog filter made of description|pattern pairs, offering two choices: a full .kmz
        /// plan or a .doj file.
        /// </summary>
        public void SetupFileImport(out string filter)
        {
            filter = "Complete District Plan (.kmz) | *.kmz|Dept. of Justice (.doj) | *.doj";
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The property setters below call this only when a value really changes, so bound views
        /// are not refreshed for no-op assignments.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /////////////////// Start Of Base Members ///////////////////////////////
        private bool _isCensusGeometryInitializeCompleted = false;
        public bool isCensusGeometryInitializeCompleted
        {
            get { return this._isCensusGeometryInitializeCompleted; }
            // Notification fires only on the change to true; setting the flag back to false is
            // silent, so listeners only ever see completion.
            set
            {
                if (this._isCensusGeometryInitializeCompleted != value)
                {
                    this._isCensusGeometryInitializeCompleted = value;
                    if (value == true) NotifyPropertyChanged("isCensusGeometryInitializeCompleted");
                }
            }
        }

        private bool _isShowDistrictRibbonSelected = true;
        public bool isShowDistrictRibbonSelected
        {
            get { return this._isShowDistrictRibbonSelected; }
            // isDistrictRibbonVisible is computed from this flag, so it is notified too, keeping
            // the bound ribbon in step.
            set
            {
                if (this._isShowDistrictRibbonSelected != value)
                {
                    this._isShowDistrictRibbonSelected = value;
                    NotifyPropertyChanged("isShowDistrictRibbonSelected");
                    NotifyPropertyChanged("isDistrictRibbonVisible");
                }
            }
        }

        private bool _isShowDistrictStragglerRibbonSelected = false;
        public bool isShowDistrictStragglerRibbonSelected
        {
            get { return this._isShowDistrictStragglerRibbonSelected; }
            // Also refreshes the derived flags that are bound alongside this one, so their views
            // re-read them.
            set
            {
                if (this._isShowDistrictStragglerRibbonSelected != value)
                {
                    this._isShowDistrictStragglerRibbonSelected = value;

                    NotifyPropertyChanged("isShowDistrictStragglerRibbonSelected");
                    NotifyPropertyChanged("isDistrictStragglerRibbonVisible");
                    NotifyPropertyChanged("isDistrictExtentVisible");
                }
            }
        }
        
        /// <summary>
        /// Both conditions must hold: with districtCount 0 the ribbon stays hidden even when the
        /// user has selected it.
        /// </summary>
        public bool isDistrictRibbonVisible
        {
            get { return (this.districtCount > 0) && this.isShowDistrictRibbonSelected; }
        }

        public bool isDistrictStragglerRibbonVisible
        {
            get { return this.isShowDistrictStragglerRibbonSelected; }
        }

        public bool isDistrictExtentVisible
        {
            // True only when the selected district has at least one sub-shape listed; a null list
            // counts as none.
            get {
                if (selectedDistrictSubShapeList == null) return false;
                return selectedDistrictSubShapeList.Count() > 0; }
        }

        private string _districtPlanName = "District Plan Name";
        public string districtPlanName
        {
            get { return this._districtPlanName; }
            set
            {
                if (this._districtPlanName != value)
                {
                    this._districtPlanName = value;
                    NotifyPropertyChanged("districtPlanName");
                }
            }
        }

        private string _districtPlanFileName = "";
        public string districtPlanFileName
        {
            get { return this._districtPlanFileName; }
            set
            {
                if (this._districtPlanFileName != value)
                {
                    this._districtPlanFileName = value;
                    NotifyPropertyChanged("districtPlanFileName");
                }
            }
        }

        private string _districtPlanDescription = "District Plan Description";
        public string districtPlanDescription
        {
            get { return this._districtPlanDescription; }
            set
            {
                if (this._districtPlanDescription != value)
                {
                    this._districtPlanDescription = value;
                    NotifyPropertyChanged("districtPlanDescription");
                }
            }
        }

        private string _districtPlanTypeName = "";
        public string districtPlanTypeName
        {
            get { return this._districtPlanTypeName; }
            set
            {
                if (this._districtPlanTypeName != value)
                {
                    this._districtPlanTypeName = value;
                    NotifyPropertyChanged("districtPlanTypeName");
                }
            }
        }
        
        private int _districtCount;
        public int districtCount
        {
            get { return this._districtCount; }
            // Several computed flags and the selected lists read districtCount, so each is
            // notified here along with the count itself.
            set
            {
                if (this._districtCount != value)
                {
                    this._districtCount = value;
                    NotifyPropertyChanged("districtCount");
                    NotifyPropertyChanged("isDistrictRibbonVisible");
                    NotifyPropertyChanged("isDistrictStragglerRibbonVisible");
                    NotifyPropertyChanged("isDistrictExtentVisible");
                    NotifyPropertyChanged("selectedDistrictSubShapeList");
                    NotifyPropertyChanged("selectedDistrictHoleList");
                }
            }
        }

        private ObservableCollection<District> _districtList = new ObservableCollection<District>();
        public ObservableCollection<District> districtList
        {
            get { return this._districtList; }
            // Replacing the collection is notified here, while adds and removes inside the
            // existing collection raise its own CollectionChanged instead.
            set
            {
                if (this._districtList != value)
                {
                    this._districtList = value;
                    NotifyPropertyChanged("districtList");
                    NotifyPropertyChanged("selectedDistrictSubShapeList");
                }
            }

        }

        private ObservableCollection<DistrictSubShapeMetadata> _selectedDistrictSubShapeList = new ObservableCollection<DistrictSubShapeMetadata>();
        public ObservableCollection<DistrictSubShapeMetadata> selectedDistrictSubShapeList
        {
            get { return this._selectedDistrictSubShapeList; }
            // No equality check, so every assignment notifies. UpdateSelectedDistrictSubShapeList
            // clears and refills the existing instance rather than assigning a new one.
            set
            {
                this._selectedDistrictSubShapeList = value;
                NotifyPropertyChanged("selectedDistrictSubShapeList");
                NotifyPropertyChanged("isDistrictExtentVisible");
            }

        }

        private ObservableCollection<DistrictSubShapeMetadata> _selectedDistrictHoleList = new ObservableCollection<DistrictSubShapeMetadata>();
        public ObservableCollection<DistrictSubShapeMetadata> selectedDistrictHoleList
        {
            get { return this._selectedDistrictHoleList; }
            set
            {
                this._selectedDistrictHoleList = value;
                NotifyPropertyChanged("selectedDistrictHoleList");
            }
        }

        /// <summary>
        /// Indexes districtList by the selected district ID, which works only because ID equals
        /// index. With no selection the ID is -1 and the indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ServiceConn.DistrBldrSvcRef.BoundingBoxDTO selectedDistrictBoundingBox
        {
            get
            {
                return this.districtList[this.selectedDistrict].boundingBox;
            }
        }

        /// <summary>
        /// -1 means no district is selected.
        /// </summary>
        private int _districtSelectedIndex = -1;
        public int districtSelectedIndex
        {
            get { return this._districtSelectedIndex; }
            set
            {
                if (this._districtSelectedIndex != value)
                {
                    this._districtSelectedIndex = value;

                    // make sure only one district is selected
                    if (districtSelectedIndex > -1)
                    {
                        // Clearing every flag and then setting one leaves exactly one district
                        // marked selected. An index past the end of the list throws on the
                        // assignment below.
                        foreach (District district in districtList)
                        {
                            district.isSelected = false;
                        }
                        districtList[districtSelectedIndex].isSelected = true;
                    }

                    // The sub-shape lists are refilled before the notifications go out, so bound
                    // views read the new district's data.
                    UpdateSelectedDistrictSubShapeList();
                    NotifyPropertyChanged("districtSelectedIndex");
                    NotifyPropertyChanged("selectedDistrict");
                    NotifyPropertyChanged("isDistrictRibbonVisible");
                    NotifyPropertyChanged("districtSelectedFillColorBrush");
                    NotifyPropertyChanged("isDistrictStragglerRibbonVisible");
                    NotifyPropertyChanged("isDistrictExtentVisible");
                }
            }
        }

        public SolidColorBrush districtSelectedFillColorBrush
        {
            get
            {
                // Colour comes from the district ID at the selected index; no selection or an
                // out-of-range index gives a transparent brush.
                if (districtSelectedIndex >= 0 && districtSelectedIndex < districtList.Count())
                {
                    return DistrictColors.GetBrushFromIndex(districtList[districtSelectedIndex].districtID);
                }
                return new SolidColorBrush(Colors.Transparent);
            }
        }

        public int selectedDistrict
        {
            // Maps the selected index to its district ID, and returns -1 when the list is null or
            // the index is out of range.
            get
            {
                if (districtList == null) return -1;
                if (districtSelectedIndex >= 0 && districtSelectedIndex < districtList.Count)
                {

                    return districtList[districtSelectedIndex].districtID;
                }
                return -1;
            }
            set
            {
                // Assignment never changes state; it only shows a message box.
                MessageBox.Show("Can't set selected district, should be read only");
            }
        }

        private string _currentDistrict = "Unassigned";
        public string currentDistrict
        {
            get { return this._currentDistrict; }
            set
            {
                if (this._currentDistrict != value)
                {
                    this._currentDistrict = value;
                    NotifyPropertyChanged("currentDistrict");
                }
            }
        }

        /// <summary>
        /// Default target until a caller sets one; no method in this class derives it.
        /// </summary>
        private int _districtPlanTargetPopulation = 18801310;
        public int districtPlanTargetPopulation
        {
            get { return this._districtPlanTargetPopulation; }
            set
            {
                if (this._districtPlanTargetPopulation != value)
                {
                    this._districtPlanTargetPopulation = value;
                    NotifyPropertyChanged("districtPlanTargetPopulation");
                }
            }
        }
        private bool _districtLockAllState = false;
        public bool districtLockAllState
        {
            get { return this._districtLockAllState; }
            set
            {
                if (this._districtLockAllState != value)
                {
                    this._districtLockAllState = value;
                    NotifyPropertyChanged("districtLockAllState");
                }
            }
        }

        /// <summary>
        /// Plain public field, so changing it raises no PropertyChanged, unlike the properties
        /// above.
        /// </summary>
        public string districtPlanTypeID = "";
        /////////////////// End Of Base Members ///////////////////////////////



        /////////////////// Start Of xmlDistrictPlan Members ///////////////////////////////
        DistrictPlan_XML _xmlDistrictPlan;
        public DistrictPlan_XML xmlDistrictPlan
        {
            get { return this._xmlDistrictPlan; }
            set { this._xmlDistrictPlan = value; }
        }
        /////////////////// End Of xmlDistrictPlan Members ///////////////////////////////

        /////////////////// Start Of districtClipboard Members ///////////////////////////////
        private DistrictClipboard districtClipboard { get; set; }
        /////////////////// End Of districtClipboard Members ///////////////////////////////


        /////////////////// Start Of changedDistrictsList Members ///////////////////////////////
        private List<int> _changedDistrictsList = new List<int>();
        /// <summary>
        /// District IDs touched by the latest move or undo. MoveUogIDsToDistrict and UndoChanges
        /// clear and refill it, and callers can read it after those calls return.
        /// </summary>
        public List<int> changedDistrictsList
        {
            get { return this._changedDistrictsList; }
            set { this._changedDistrictsList = value; }
        }
        /////////////////// End Of changedDistrictsList Members ///////////////////////////////



        /////////////////// Start Of censusGeometry Members ///////////////////////////////
        private CensusGeometry _censusGeometry = null;
        public CensusGeometry censusGeometry
        {
            get { return this._censusGeometry; }
            set { this._censusGeometry = value; }
        }
        /////////////////// End Of censusGeometry Members ///////////////////////////////

        private DistrictLabel _districtLabel = null;
        public DistrictLabel districtLabel
        {
            get { return this._districtLabel; }
            set { this._districtLabel = value; }
        }

        private DistrictFill _districtFill = null;
        public DistrictFill districtFill
        {
            get { return this._districtFill; }
            set { this._districtFill = value; }
        }

        private MapShapeLayer districtMapLayer = null;
        /// <summary>
        /// Only stores the collaborators. The district list stays empty and the clipboard null
        /// until InitializeDistrictPlan runs, so copy, cut or paste before that throws
        /// NullReferenceException.
        /// </summary>
        public DistrictPlan(MapShapeLayer districtMapLayer, CensusGeometry censusGeometry, DistrictLabel districtLabel, DistrictFill districtFill)
        {
            this.censusGeometry = censusGeometry;
            this.districtMapLayer = districtMapLayer;
            this.districtLabel = districtLabel;
            this.districtFill = districtFill;
        }

        /// <summary>
        /// Creates newDistrictCount + 1 districts so index 0 is the unassigned bucket. For example,
        /// 3 gives IDs 0, 1, 2, 3 named "Unassigned", "1", "2", "3", and ID equals index, which the
        /// other lookups here depend on. A count of 0 leaves only index 0, so selecting index 1
        /// below throws.
        /// </summary>
        public void InitializeDistrictPlan(string newDistrictPlanName, string newPlanDescription, int newDistrictCount, string newDistrictPlanTypeID, string newDistrictPlanTypeName)
        {
            this.districtCount = newDistrictCount;
            this.districtPlanName = newDistrictPlanName;
            this.districtPlanDescription = newPlanDescription;
            this.districtPlanTypeID = newDistrictPlanTypeID;
            this.districtPlanTypeName = newDistrictPlanTypeName;

            this.districtList = new ObservableCollection<District>();

            for (int i = 0; i <= newDistrictCount; i++)
            {
                District newDistrict = new District(i, i.ToString());
                this.districtList.Add(newDistrict);
            }

            this.districtList[0].displayName = "Unassigned";

            // District 1 is selected by default. The setter fills the selected lists from it, and
            // the next two lines then swap in fresh empty collections.
            this.districtSelectedIndex = 1;
            this.selectedDistrictSubShapeList = new ObservableCollection<DistrictSubShapeMetadata>();
            this.selectedDistrictHoleList = new ObservableCollection<DistrictSubShapeMetadata>();

            this.districtClipboard = new DistrictClipboard();
            this.changedDistrictsList = new List<int>();

            // Clears every block's district assignment in the shared geometry for the new district
            // count.
            this.censusGeometry.ResetDistrictAll(this.districtCount);

            SummaryDataGridManager.Initialize(newDistrictCount);
            // The label's handler is added on each call to this method, and nothing in this class
            // removes it.
            SummaryDataGridManager.SummaryDataGridDataChanged += new SummaryDataGridDataChangedEventHandler(this.districtLabel.OnSummaryDataGridDataChanged);

            this.isShowDistrictRibbonSelected = true;
        }

        /// <summary>
        /// Re-raises a child object's PropertyChanged under the same property name, so listeners
        /// bound to the plan also see it.
        /// </summary>
        private void MemberPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.NotifyPropertyChanged(e.PropertyName);

        }

        /// <summary>
        /// The layer records which districts are now in view and returns the IDs that still need
        /// shapes drawn; only those IDs are then built and loaded.
        /// </summary>
        public void GetDistrictsInView()
        {
            if (districtList != null)
            {
                List<int> newRegionsIDsWithoutShapes = districtMapLayer.SaveRegionsInView(this.GetDistrictIDsInView());
                LoadRegionList(newRegionsIDsWithoutShapes);
            }
        }


        /// <summary>
        /// Only districts with shape data are tested, and the test uses each district's bounding
        /// box against the layer's current view.
        /// </summary>
        public List<int> GetDistrictIDsInView()
        {
            List<int> districtIDsInView = new List<int>();
            foreach (District dist in this.districtList)
            {
                if (dist.mapMultiShapeDTO != null)
                {
                    if (districtMapLayer.IsRegionInView(dist.boundingBox))
                    {
                        districtIDsInView.Add(dist.districtID);
                    }
                }
            }
            return districtIDsInView;
        }

        /// <summary>
        /// Returns one entry per input ID, each being the layer's current regionDetails object, so
        /// the list length matches the ID count.
        /// </summary>
        public List<RegionDetails> GetDistrictListDetails(List<int> newRegionsIDsWithoutShapes)
        {
            List<RegionDetails> details = new System.Collections.Generic.List<RegionDetails>();
            foreach (int rgnID in newRegionsIDsWithoutShapes)
            {
                details.Add(districtMapLayer.regionDetails);
            }
            return details;
        }

        /// <summary>
        /// Fills censusGeometry from the DOJ text and returns the parser's success flag.
        /// </summary>
        public bool LoadDistrictPlanFromDOJ(StreamReader importFileStreamReader, int districtCount)
        {
            return CensusGeometryIODOJ.FromDOJ(censusGeometry, importFileStreamReader, districtCount);
        }

        public string GetDistrictFromRegionID(int layerID, int regionID)
        {
            return censusGeometry.GetDistrictFromRegionID(layerID, regionID);
        }

        /// <summary>
        /// Cut changes assignments, so it needs a real district (index above 0, inside the list)
        /// that is not locked.
        /// </summary>
        public bool DistrictCutCanExecute()
        {
            if (districtSelectedIndex > 0 && districtSelectedIndex < districtList.Count())
            {
                if (!districtList[districtSelectedIndex].isLocked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves the selected district's blocks to the unassigned district. The clipboard is filled
        /// only when that move succeeds, so a failed cut leaves the old clipboard untouched.
        /// </summary>
        public bool DistrictCut()
        {
            List<UOG> uogIDList = GetDistrictUogIDs(districtCount, districtSelectedIndex);
            if (MoveShapesToNewDistrict(CensusGeometryConstants.unassignedDistrictID, uogIDList) == true)
            {
                districtClipboard.SaveDistrictsToClipboard(uogIDList);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copy changes nothing, so locked districts are allowed and only index 0 and no selection
        /// are refused.
        /// </summary>
        public bool DistrictCopyCanExecute()
        {
            if (districtSelectedIndex > 0)
            {
                return true;
            }
            return false;
        }

        public void DistrictCopy()
        {
            List<UOG> uogIDList = GetDistrictUogIDs(districtCount, districtSelectedIndex);
            districtClipboard.SaveDistrictsToClipboard(uogIDList);
        }

        /// <summary>
        /// Same rules as cut, because paste writes into the selected district.
        /// </summary>
        public bool DistrictPasteCanExecute()
        {
            if (districtSelectedIndex > 0 && districtSelectedIndex < districtList.Count())
            {
                if (!districtList[districtSelectedIndex].isLocked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pastes into the selected index as the target ID. MoveShapesToNewDistrict refuses a null
        /// or empty clipboard with a message and returns false.
        /// </summary>
        public bool DistrictPaste()
        {
            List<UOG> uogIDList = districtClipboard.LoadDistrictsFromClipboard();
            return MoveShapesToNewDistrict(districtSelectedIndex, uogIDList);
        }

        /// <summary>
        /// Index 0 is skipped, so the unassigned entry's flag in the list never changes, while the
        /// geometry receives the all-lock state as a whole.
        /// </summary>
        public void ToggleDistrictLockAll()
        {
            districtLockAllState = !districtLockAllState;
            for (int i = 1; i < districtList.Count; i++)
            {
                districtList[i].isLocked = districtLockAllState;
            }
            censusGeometry.SetDistrictLockAll(districtLockAllState);
        }

        /// <summary>
        /// Flips the selected district's lock, then passes the new state to the geometry keyed by
        /// district ID.
        /// </summary>
        public void ToggleSelectedDistrictLock()
        {
            if (districtList[districtSelectedIndex].isLocked)
            {
                districtList[districtSelectedIndex].isLocked = false;
            }
            else
            {
                districtList[districtSelectedIndex].isLocked = true;
            }
            censusGeometry.SetLockByDistrict(this.selectedDistrict, districtList[districtSelectedIndex].isLocked);
        }

        /// <summary>
        /// Pushes every district's lock flag, index 0 included, into the geometry so block locks
        /// match the list.
        /// </summary>
        internal void UpdateDistrictLocks()
        {
            foreach (District dist in this.districtList)
            {
                censusGeometry.SetLockByDistrict(dist.districtID, dist.isLocked);
            }
        }

        /// <summary>
        /// Checks run in order: a locked target gives a message and false; a null list and an empty
        /// list each give a message and false; otherwise the move runs and returns true.
        /// targetDistrictID is used as a list index.
        /// </summary>
        public bool MoveShapesToNewDistrict(int targetDistrictID, List<UOG> uogIDList)
        {
            if (districtList[targetDistrictID].isLocked)
            {
                MessageBox.Show("Target District is Locked");
                return false;
            }
            if (uogIDList == null)
            {
                MessageBox.Show("Could not find any shapes within Florida, please try again.");
            }
            else if (uogIDList.Count == 0)
            {
                MessageBox.Show("Could not find any shapes , please try again.");
            }
            else
            {
                MoveUogIDsToDistrict(targetDistrictID, uogIDList);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The ID is used as the index. The setter already refreshes the lists when the index
        /// changes, and the explicit call covers the case where it does not change.
        /// </summary>
        public void SetActiveDistrict(int districtID)
        {
            this.districtSelectedIndex = districtID;

            UpdateSelectedDistrictSubShapeList();
        }

        /// <summary>
        /// Treats 0 or 1 sub-shapes as contiguous, so 2 sub-shapes mark the district
        /// non-contiguous. hasHole follows from the hole metadata count, and the open sub-shape
        /// panel is refreshed afterwards.
        /// </summary>
        public void UpdateDistrictMetaData(DistrictShapeSTO districtShapeSTO)
        {
            int districtId = districtShapeSTO.districtID;
            bool sizeIs0Or1 = districtShapeSTO.districtSubShapeList.Count <= 1;

            this.districtList[districtId].lastChangedTimeStamp = System.DateTime.Now;
            this.districtList[districtId].boundingBox = districtShapeSTO.districtShapeBoundingBox;
            this.districtList[districtId].centerPoint = districtShapeSTO.centerPoint;
            this.districtList[districtId].subShapeMetadataList = DistrictSubShapeMetadata.GetSubShapeMetadata(sizeIs0Or1, districtShapeSTO.districtSubShapeList);
            this.districtList[districtId].subShapeHoleMetadataList = DistrictSubShapeMetadata.GetSubShapeHoleMetadata(districtShapeSTO.districtHolesList);
            this.districtList[districtId].isContiguous = sizeIs0Or1;
            this.districtList[districtId].hasHole = this.districtList[districtId].subShapeHoleMetadataList.Count > 0;

            UpdateSelectedDistrictSubShapeList();
        }

        /// <summary>
        /// Builds the shape from the full DTO with no point reduction, unlike LoadRegionList, which
        /// reduces by zoom level.
        /// </summary>
        public void UpdateDistrictShape(int districtID, libSvDTO.MapMultiShapeDTO newMapMultiShapeDTO)
        {
            this.districtList[districtID].mapMultiShapeDTO = newMapMultiShapeDTO;
            this.districtList[districtID].districtMultiMapShape = MapShapeTools.BuildShape(districtID, newMapMultiShapeDTO); 
        }

        /// <summary>
        /// The DTO is set to an empty object rather than null, so GetDistrictIDsInView and ToKML
        /// still process this district.
        /// </summary>
        public void ClearDistrictShape(int districtID)
        {
            this.districtList[districtID].mapMultiShapeDTO = new libSvDTO.MapMultiShapeDTO();
            this.districtList[districtID].districtMultiMapShape = null;
        }

        /// <summary>
        /// Reuses the same two collection instances. selectedDistrict is an ID used as an index,
        /// and with no selection both lists are just cleared and the explicit notifications are
        /// skipped.
        /// </summary>
        public void UpdateSelectedDistrictSubShapeList()
        {
            if (this.selectedDistrictSubShapeList != null)
            {
                this.selectedDistrictSubShapeList.Clear();
                this.selectedDistrictHoleList.Clear();
                if (selectedDistrict >= 0 && selectedDistrict < districtList.Count())
                {
                    if (this.districtList[selectedDistrict].subShapeMetadataList != null)
                    {
                        foreach (DistrictSubShapeMetadata subShape in this.districtList[selectedDistrict].subShapeMetadataList)
                        {
                            this.selectedDistrictSubShapeList.Add(subShape);
                        }
                        // Runs only when the sub-shape list is non-null; a null hole list at this
                        // point would throw.
                        foreach (DistrictSubShapeMetadata subShape in this.districtList[selectedDistrict].subShapeHoleMetadataList)
                        {
                            this.selectedDistrictHoleList.Add(subShape);
                        }
                        NotifyPropertyChanged("selectedDistrictSubShapeList");
                        NotifyPropertyChanged("selectedDistrictHoleList");
                    }
                }
            }
        }

        /// <summary>
        /// Each entry in the condensed list, indexed by district, is a comma-separated list of UOG
        /// IDs, and empty items are skipped, so "12,15," yields 12 and 15. A non-numeric item makes
        /// Convert.ToInt32 throw FormatException.
        /// </summary>
        public List<UOG> GetDistrictUogIDs(int maxDistricts, int cutDistrictID)
        {
            List<UOG> uogIDList = new List<UOG> {};
            List<string> condensedData = CensusGeometryCondensed.ToCondensedList(maxDistricts);
            string[] strList = condensedData[cutDistrictID].Split(',');
            foreach (string item in strList)
            {
                if (item.Length>0)
                {
                    uogIDList.Add(new UOG(Convert.ToInt32(item)));
                }
            }
            return uogIDList;
        }

        /// <summary>
        /// Collects every old and new district ID in the history, then gives each district back the
        /// UOGs whose old district it was. For example, changes uog 5: 2→3 and uog 7: 2→3 give the
        /// list [2, 3]: district 2 gets 5 and 7 back, and district 3 gets an empty list but stays
        /// listed for refresh. The method always returns true.
        /// </summary>
        public bool UndoChanges()
        {
            List<CensusGeometryHistoryChange> changeList = censusGeometry.history.GetChangeList();
            changedDistrictsList.Clear();
            int distID = 0;


            foreach (int i in changeList.Select(chng => chng.oldDistrictID).Distinct())
            {
               
                if (!changedDistrictsList.Contains(i))
                {
                    changedDistrictsList.Add(i);
                    distID = i;
                }
            }
            foreach (int i in changeList.Select(chng => chng.newDistrictID).Distinct())
            {
                if (!changedDistrictsList.Contains(i))
                {
                    changedDistrictsList.Add(i);
                }
            }



            foreach (int changedDistrictID in changedDistrictsList)
            {

                IEnumerable<int> changedIDList = changeList.Where(chng => chng.oldDistrictID == changedDistrictID).Select(chng => chng.uogID);
                // History holds UOG IDs, which are narrowed to block-level IDs before the
                // assignment.
                List<int> uogIDList = censusGeometry.convertIntUogIDListToBlocksOnly(changedIDList.ToList());
                censusGeometry.AssignBlockOnlyUogListToDistrict(changedDistrictID, uogIDList);
            }

                      
            // Clearing the history means a second undo has nothing left to replay. The snapshot
            // then stores the restored assignment.
            censusGeometry.history.Reset();

            Snapshot.Save(districtPlanName, districtPlanTypeName, districtCount, CensusGeometryCondensed.ToCondensedList(districtCount));

            return true;
        }

        /// <summary>
        /// Expands the UOGs to census blocks and drops locked blocks. changedDistrictsList gets
        /// each source district except the unassigned and multi-district IDs, plus the requested
        /// target.
        /// </summary>
        public void MoveUogIDsToDistrict(int targetDistrictID, List<UOG> uogIDList)
        {
            try
            {
                List<CensusGeometryNode> censusBlockList = censusGeometry.GetCensusBlocksFromUogIDList(uogIDList);
                List<CensusGeometryNode> cleanList = censusBlockList.Where(node => node.isLocked==false).ToList();
                this.changedDistrictsList.Clear();


                List<int> sourceDistrictIDs = cleanList.Where(node => ((node.districtID != CensusGeometryConstants.unassignedDistrictID) && (node.districtID != CensusGeometryConstants.multiDistrictID)) ).Select(node => node.districtID).Distinct().ToList();
                foreach (int i in sourceDistrictIDs) {
                    this.changedDistrictsList.Add(i);
                }
               
                    if (!this.changedDistrictsList.Contains(targetDistrictID)) {
                        this.changedDistrictsList.Add(targetDistrictID);
                    }
                


                

                // When no unlocked block lies outside the target (all already in it, or none
                // left), the target becomes unassigned. So pasting district 4's own blocks onto
                // district 4 unassigns them, and changedDistrictsList still holds 4.
                if (cleanList.Where(node => node.districtID != targetDistrictID).Select(node => node.districtID).Count() == 0) {
                    targetDistrictID = CensusGeometryConstants.unassignedDistrictID;                
                }                


                List<int> uogIDs = new List<int>();
                foreach (CensusGeometryNode node in cleanList)
                {
                    uogIDs.Add(node.uogID);
                }

                // Wrapping the assignment in ChangeStarting/ChangeComplete records it in the
                // history that UndoChanges replays. The snapshot then saves the condensed result.
                censusGeometry.history.ChangeStarting();
                censusGeometry.AssignBlockOnlyUogListToDistrict(targetDistrictID, uogIDs);
                censusGeometry.history.ChangeComplete();
                Snapshot.Save(districtPlanName, districtPlanTypeName, districtCount, CensusGeometryCondensed.ToCondensedList(districtCount));
            }
            catch (Exception e)
            {
                throw (e);
            }
        }
  
        internal void ShowDistricts()
        {
            // Same refresh as GetDistrictsInView.
            this.GetDistrictsInView();
        }

        /// <summary>
        /// Loads the district's shape only when its bounding box is in the current view; otherwise
        /// nothing is sent to the layer.
        /// </summary>
        internal void ShowNewDistrictShape(int districtID)
        {
            bool isRegionInView = districtMapLayer.IsRegionInView(this.districtList[districtID].boundingBox);
            if (isRegionInView)
            {
                List<int> newRegionsIDsWithoutShapes = new List<int>();
                newRegionsIDsWithoutShapes.Add(districtID);
                this.LoadRegionList(newRegionsIDsWithoutShapes);
            }
        }

        /// <summary>
        /// The join keeps only districts whose ID is in the request, and IDs with no matching
        /// district are ignored. Each region gets its shape reduced to the layer's current zoom
        /// level, its center (longitude first) and its north-west and south-east corners (latitude
        /// first), and is loaded with the details and label.
        /// </summary>
        private void LoadRegionList(List<int> newRegionsIDsWithoutShapes)
        {
            List<MapRegionDTO> mapRegions = (from dist in this.districtList join rgnID in newRegionsIDsWithoutShapes on dist.districtID equals rgnID 
                                        select new MapRegionDTO(dist.districtID, dist.districtID.ToString(), 
                                        MapShapeTools.BuildShape(dist.districtID, MapMultiShapeTools.ReducePointsByZoomLevel(dist.mapMultiShapeDTO,  districtMapLayer.zoomLevel)), 
                                        dist.centerPoint.longitude, dist.centerPoint.latitude, dist.boundingBox.northWest.latitude, dist.boundingBox.northWest.longitude, dist.boundingBox.southEast.latitude, dist.boundingBox.southEast.longitude)).ToList<MapRegionDTO>();

            districtMapLayer.LoadRegions(mapRegions, this.GetDistrictListDetails(newRegionsIDsWithoutShapes), districtLabel);
        }
    }
}
