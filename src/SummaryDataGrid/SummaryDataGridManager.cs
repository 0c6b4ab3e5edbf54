/*
 * Keeps one summary row per district, fills each row from asynchronous service replies and exposes
 * the rows to a DataGrid through a sorted PagedCollectionView. The constructor stores itself in a
 * static field, so the static entry points (Initialize, SetTargetPopulation,
 * BuildAllDistrictSummaries and the rest) act on the most recently constructed manager, which must
 * exist before they are called. A criteria dataset name decides the grid columns, the position of
 * the total-population column, and the layer and dictionary ID lists sent with each request.
 * Initialize creates placeholder rows; each build call then requests data per district, and the
 * reply replaces that district's row, recomputes its deviation and the running total, and raises
 * SummaryDataGridDataChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.ComponentModel;
using System.Collections.ObjectModel;
using PelvoZa.libSvUtilities.Commands;
using PelvoZa.libSvUtilities.Logging;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.DataService;
using System.Windows.Controls;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.enumerations;
using PelvoZa.libSvOpenDistricts.Criteria;
using System.Windows;
using System.Windows.Documents;

namespace PelvoZa.libSvOpenDistricts.SummaryDataGrid
{
    // Class to manage the SummaryDataGrid which shows data for all districts
    public partial class SummaryDataGridManager : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached; the property setters
        /// below call it to refresh bindings.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        //-------
        // Constructors
        //---

        public SummaryDataGridManager(ServiceDAL serviceDAL, DataGrid UIDataGridForDistrictSummaries) {
            // Every static member reads this field, so creating a second manager redirects all
            // static calls to the new one.
            _summaryDataGridInstance = this;
            this.serviceDAL = serviceDAL;
            this.UIDataGridForDistrictSummaries = UIDataGridForDistrictSummaries;


            // criteriaDatasetName starts out null, so this call always builds the columns.
            // _districtCount is still 0 at this point, so no district summaries are requested yet.
            LoadCriteriaDataset("Census Only");
            IntializeSummaryDataGridCommands();

            // The view wraps the same collection instance that Reset later clears and refills in
            // place, so the grid binding keeps working after each reset.
            dataGridView = new PagedCollectionView(dataGridList);
        }

        //-----------
        // Events & Delegates
        //---
        public static event SummaryDataGridDataChangedEventHandler SummaryDataGridDataChanged;

        /// <summary>
        /// Static event that fires after any district row is replaced, whichever manager instance
        /// replaced it.
        /// </summary>
        public static void RaiseSummaryDataGridDataChanged() {
            if (SummaryDataGridDataChanged != null) {
                SummaryDataGridDataChanged(new System.EventArgs());
            }
        }

        #region publicServices 
        //-------
        // Public Services 
        //---

        public static void Initialize(int districtCount) {
            // Builds the placeholder rows; a count of 0 or less leaves the existing rows
            // unchanged.
            _summaryDataGridInstance.Reset(districtCount);
        }

        public static void SetTargetPopulation(int defaultTargetPopulation) {
            // Stores the new default and pushes it to every existing row, recomputing each row's
            // deviation and the working total.
            _summaryDataGridInstance._defaultDistrictTargetPopulation = defaultTargetPopulation;
            _summaryDataGridInstance.UpdateDistrictPopulationDeviationAll(defaultTargetPopulation);
        }

        public static void SetTargetPopulation(int districtID, int targetPopulation) {
            // Changes only this row's target; its deviation column is not recomputed until the
            // district's row is next replaced. The district ID must lie between 1 and the row
            // count, or the indexer throws.
            _summaryDataGridInstance._dataGridList[GetDataGridListDistrictIDIndex(districtID)].targetPopulation
                = targetPopulation;
        }

        public static int GetTargetPopulation(int districtID) {
            return _summaryDataGridInstance._dataGridList[GetDataGridListDistrictIDIndex(districtID)].targetPopulation;
        }

        public static void BuildAllDistrictSummaries() {
            // Timestamps are cleared first so that GetLastChangedTimeStamp gives every rebuilt row
            // the same stamp instead of a spread of times.
            _summaryDataGridInstance.ResetLastChangedTimeStamp();
            _summaryDataGridInstance.BuildDistrictSummaryAll();
        }

        public static void BuildChangedDistrictSummaries(List<int> changedDistrictsList, List<String> condensedDistrictList) {
            // The condensed list is indexed directly by district ID, while the grid rows use ID
            // minus 1.
            foreach (int districtID in changedDistrictsList) {
                _summaryDataGridInstance.GetDistrictDataSummary(districtID,condensedDistrictList[districtID]);
            }
        }

        public static void ResetAllChangedIndicators() {
            _summaryDataGridInstance.ResetLastChanged();
        }

        public static int GetPopulationDeviation(int districtID) {
            // Returns Int32.MaxValue for a district ID outside the current rows.
            return _summaryDataGridInstance.GetDistrictPopulationDeviation(districtID);
        }

        #endregion

        #region utilities
        //----------
        // Utilities
        //---

        private static int GetDataGridListDistrictIDIndex(int districtID) {
            // District IDs are 1-based and rows are 0-based: district 1 is row 0 and district 5 is
            // row 4.
            return districtID - 1;
        }

        private static int FindPopulationColumnIndex(List<DataGridColumnDescription> columnList) {
            // Starts at -1 so that after the first increment the index matches the column's
            // position. For columns [ID, deviation, total population, ...] the loop stops with
            // index 2.
            int index = -1;
            bool found = false;
            foreach (DataGridColumnDescription col in columnList) {
                index += 1;
                if (IsDataGridColumnTotalPopulation(col)) {
                    found = true;
                    break;
                }
            }

            if (!found) {
                // The user is told when no total-population column exists; the -1 result then
                // makes the deviation updates fail inside their try blocks.
                Log.NotifyUser("The Summary Grid criteria you specified doesn't have Census Total Population in it.  " +
                    "District deviation from desired population will not work.");
            }
            return found ? index : -1;
        }

        private static bool IsDataGridColumnTotalPopulation(DataGridColumnDescription col) {
            bool isTotPop = false;
            if (col != null) {
                if (col.critera != null) {
                    if (col.critera.dictionaryList != null) {
                        // A column counts only if its criteria hold exactly one dictionary entry,
                        // with ID 148077 and layer 0; a column that combines that entry with
                        // others is not matched.
                        if (col.critera.dictionaryList.Count == 1) {
                            if ((col.critera.dictionaryList[0].dictionaryID == 148077) // TPOP
                                & (col.critera.dictionaryList[0].layerID == 0)) {
                                isTotPop = true;
                            }     
                        }
                    }    
                }           
            }
            return isTotPop;
        }

        #endregion

        #region loadCriteria

        //-----------
        // LoadCriteria

        public void LoadCriteriaDataset(string newCriteriaDatasetName) {
            // Asking for the name already loaded does nothing, so no columns or summaries are
            // rebuilt.
            if (criteriaDatasetName != newCriteriaDatasetName) {
                criteriaDatasetName = newCriteriaDatasetName;
                // Order matters: the column descriptions must exist before the population column
                // is located, and the ID lists must be set before SetUpSummaryDataGridColumns can
                // trigger service requests that read them.
                _summaryDataGridColumnDescriptionList =
                    DataGridColumnBuilder.BuildDataGridColumnDescriptions(criteriaDatasetName);
                _dataGridTotalPopluationIndex = FindPopulationColumnIndex(summaryDataGridColumnDescriptionList);
                summaryDataGridDataIDs = CriteriaDataset.GetUniqueDictionaryIDListFromDatasetName(criteriaDatasetName);
                SetUpSummaryDataGridColumns();
            }
        }


        public int GetDistrictPopulationDeviation(int districtID) {
            // Any ID outside 1 to the row count returns Int32.MaxValue instead of throwing.
            if ((districtID > 0) & (districtID <= dataGridList.Count)) {
                return dataGridList[GetDataGridListDistrictIDIndex(districtID)].valuesList[
                    TpopDevGridColumnIndex].intValue;
            } else {
                return Int32.MaxValue;
            }
        }

        #endregion

        #region layers

        public string activeLayerIDList {
            // Sent to the service as the layer ID string with every district summary request.
            get { return summaryDataGridDataIDs.layerIDList; }
        }

        public string activeDictionaryIDList {
            get { return summaryDataGridDataIDs.dictionaryIDList; }
        }
        public List<DataGridColumnDescription> summaryDataGridColumnDescriptionList {
            get {
                return _summaryDataGridColumnDescriptionList;
            }
        }

        #endregion    

        #region CRUD
        //-----------
        // CRUD 

        private void SetUpSummaryDataGridColumns() {
            // This method sets up the columns that will be used to display information
            // on the UIDatagrid based on the current active dictionary items.

            DataGridColumnBuilder.BuildDataGridColumns(UIDataGridForDistrictSummaries,
                summaryDataGridColumnDescriptionList);
            // Keeps the first three columns in place during horizontal scrolling.
            UIDataGridForDistrictSummaries.FrozenColumnCount = 3;
            // Summaries are rebuilt only once Initialize has set a district count; until then
            // there are no rows to fill.
            if (_districtCount > 0) {
                BuildDistrictSummaryAll();
            }
        }

        private void BuildDistrictSummaryAll() {
            // Builds the condensed lists once for all districts, then issues one request per
            // district. The replies arrive later through GetDistrictDataSummaryCompleted.
            var condensedList = CensusGeometryCondensed.ToCondensedList(_districtCount);
            for(int districtID = 1;districtID <= _districtCount; districtID++) {
                GetDistrictDataSummary(districtID,condensedList[districtID]);
            }
        }

        private void GetDistrictDataSummary(int districtID, string condensedDistrictList) {
            // An empty condensed list means the district has no geometry, so it gets a placeholder
            // row right away and no service request is made.
            if (condensedDistrictList.Length > 0) {
                // IDs outside the current rows are dropped without a request.
                if ((districtID > 0) & (districtID <= dataGridList.Count)) {
                    serviceDAL.GetDistrictDataSummary(districtID, condensedDistrictList,
                        activeLayerIDList, activeDictionaryIDList, GetDistrictDataSummaryCompleted);
                }
            } else {
                // Special case (if district is empty)
                ReplaceSummaryDataGridDataRow(districtID, new ObservableCollection<RegionDataDTO>());
            }
        }

        private void GetDistrictDataSummaryCompleted(object sender,
            GetDistrictDataSummaryCompletedEventArgs args) {
            // Decremented before the error checks, so the counter falls for failed replies as well
            // as successful ones.
            serviceDAL.getDistrictDataSummaryRequestCount -= 1;
            // The row is replaced only when neither the exception handler nor ServiceDAL.IsError
            // reports a problem with the reply.
            if (!Log.HandleException(args.Error) && !ServiceDAL.IsError("GetDistrictDataSummaryCompleted", args.Error, args.Result,
                args.Result.errorMessage)) {
                try {
                    ReplaceDistrictDataSummary(args.Result);
                } catch (Exception ex) {
                    // A failure while building the row is logged and not rethrown, so one bad
                    // reply does not stop the replies for other districts.
                    Log.HandleInternalError("Unable to replace district summary: " + ex.Message);
                }
            }
        }


        private void ReplaceDistrictDataSummary(DistrictDataSummarySTO result) {
            // A null summary list is logged and the existing row is kept, whereas an empty list
            // would reset the row to a placeholder.
            if (result.districtDataSummaryList == null) {
                Log.HandleInternalError("Database returned a null districtDataSummaryList for District ID " +
                    result.districtID);
                return;
            }
            ReplaceSummaryDataGridDataRow(result.districtID, result.districtDataSummaryList);
        }

        private void ResetLastChanged() {
            foreach (SummaryDataGridRow row in dataGridList) {
                row.lastChanged = false;
            }
        }

        private void ResetLastChangedTimeStamp() {
            foreach (SummaryDataGridRow row in dataGridList) {
                // DateTime.MinValue marks a row as "not yet stamped" for GetLastChangedTimeStamp.
                row.lastChangedTimeStamp = DateTime.MinValue;
            }
        }


        private void Reset(int districtCount) {
            // Counts of 0 or less leave all state untouched.
            if (districtCount > 0) {
                if (_districtCount != districtCount) {
                    // The default target is recomputed only when the count changes, so a target
                    // set through SetTargetPopulation survives a reset with the same count. For
                    // example, 10 districts give 18801310 / 10 = 1880131; integer division drops
                    // any remainder.
                    _defaultDistrictTargetPopulation = 18801310 / districtCount;
                }
                _districtCount = districtCount;
                // Cleared in place instead of replaced, because dataGridView wraps this exact
                // collection.
                dataGridList.Clear();
                for (int districtID = 1; districtID <= districtCount; districtID++) {
                    // Build structure with the number of columns required 
                    //  for the current summary grid criteria dataset
                    List<SummaryDataGridRowValue> vList = new List<SummaryDataGridRowValue>();
                    foreach (DataGridColumnDescription col in summaryDataGridColumnDescriptionList) {
                        vList.Add(new SummaryDataGridRowValue());
                    }
                    // Position 0 of each row always holds the district ID.
                    vList[0].intValue = districtID;
                    SummaryDataGridRow row = new SummaryDataGridRow();
                    row.valuesList = vList;
                    row.districtID = districtID;
                    row.targetPopulation = _defaultDistrictTargetPopulation;
                    row.lastChanged = false;
                    // Initial rows get today's date, which is not MinValue, so their first
                    // replacement stamps them with the current time.
                    row.lastChangedTimeStamp = DateTime.Today;
                    dataGridList.Add(row);

                    // The new row holds fresh values, so its deviation is whatever the population
                    // slot holds minus the target.
                    UpdateSummaryDataGridDataRowPopulationDeviation(districtID);
                    
                }
            }
        }

        private static int GetDistrictTotalPopulation(ObservableCollection<RegionDataDTO> districtDataSummaryList) {
            int pop = 0;
            // Finds summary entries with dictionary ID 148077 from layer 0; the same pair is what
            // IsDataGridColumnTotalPopulation looks for in a column.
            IEnumerable<RegionDataDTO> countQ =
                from districtDataSummaryValues in districtDataSummaryList where
                    (districtDataSummaryValues.dictionaryID == 148077) & // TPOP
                    (districtDataSummaryValues.sourceLayerID == 0)
                select districtDataSummaryValues;

            IEnumerable<string> totalPopValueQ = from districtDataSummaryValues in countQ select
                                                     districtDataSummaryValues.dataValue;

            // Only the first matching entry is used. A value that does not parse leaves pop at 0
            // through TryParse, and no match also gives 0.
            if (totalPopValueQ.Count() > 0) {
                string totalPopValue = totalPopValueQ.First();
                Int32.TryParse(totalPopValue, out pop);
            } else {
                pop = 0;
            }
            return pop;
        }

        private void ReplaceSummaryDataGridDataRow(int districtID, ObservableCollection<RegionDataDTO> districtDataSummaryList) {
            // District IDs outside the current rows are ignored without any message.
            if ((districtID >= 1) & (districtID <= dataGridList.Count())) {
                // Get target population
                int targetPopulation = _dataGridList[GetDataGridListDistrictIDIndex(districtID)].targetPopulation;
                SummaryDataGridRow row = new SummaryDataGridRow();
                row.valuesList = new List<SummaryDataGridRowValue>();
                row.districtID = districtID;
                row.targetPopulation = targetPopulation;
                // A new row object is built and assigned by index, so the ObservableCollection
                // raises a replace notification and the grid redraws that row.
                row.lastChanged = true;
                row.lastChangedTimeStamp = GetLastChangedTimeStamp(districtID);

                if (districtID <= (from rw in dataGridList select rw).Count()) {
                    bool isEmpty = false;
                    if (districtDataSummaryList == null) {
                        isEmpty = true;
                    } else if (districtDataSummaryList.Count() == 0) {
                        isEmpty = true;
                    }

                    // Null and empty lists are handled the same way: a placeholder row with one
                    // value per column, where the district ID is at position 0 and the deviation
                    // at position 1.
                    if (isEmpty) {
                        row.valuesList.Clear();
                        foreach (DataGridColumnDescription col in summaryDataGridColumnDescriptionList) {
                            row.valuesList.Add(new SummaryDataGridRowValue());
                        }
                        row.valuesList[0].intValue = districtID;
                        // With no population the deviation is 0 minus the target; a target of
                        // 1880131 gives -1880131.
                        row.valuesList[TpopDevGridColumnIndex].intValue = -targetPopulation;// Note: Population deviation
                        // has been set
                    } else {
                        // Get district population
                        int districtPopulation = GetDistrictTotalPopulation(districtDataSummaryList);
                        // Add population deviation
                        int populationDeviation = districtPopulation - targetPopulation;
                        // Positions 0 and 1 are added first (district ID and deviation), and each
                        // column that has criteria then appends its evaluated value in column
                        // order; columns without criteria add nothing.
                        row.valuesList.Add(new SummaryDataGridRowValue(districtID));
                        row.valuesList.Add(new SummaryDataGridRowValue(populationDeviation));

                        // Evaluate each summary datagrid criteria data set value for the district
                        foreach (DataGridColumnDescription col in summaryDataGridColumnDescriptionList) {
                            if (col.critera != null) {
                                // The column's value type decides whether the criteria are
                                // evaluated as a float or as an int.
                                if (DataGridColumnDescriptionValueType.floatDataType == col.valueType) {
                                    // Evaluate-d as float
                                    float floatResult = 0;
                                    CriteriaDataset.EvaluateFloatCriteria(districtDataSummaryList.ToList(),
                                        col.critera, false, out floatResult);
                                    row.valuesList.Add(new SummaryDataGridRowValue(floatResult));
                                }
                                else {
                                    // Evaluate-d as int
                                    int intResult = 0;
                                    CriteriaDataset.EvaluateIntCriteria(districtDataSummaryList.ToList(),
                                        col.critera, false, out intResult);
                                    row.valuesList.Add(new SummaryDataGridRowValue(intResult));
                                }
                            }
                        }
                    }
                    // Set DataGridList row
                    dataGridList[GetDataGridListDistrictIDIndex(districtID)] = row;

                    // Update Working Population Deviation
                    UpdateWorkingPopulationDeviation();

                    // Signal changed 
                    RaiseSummaryDataGridDataChanged();

                } else {
                    Log.HandleInternalError("Unable to display district data summary for district [" + districtID +
                        "]," +
                        "Only [" + dataGridList.Count() + "] districts defined for data grid");
                }
            }
        }

        private DateTime GetLastChangedTimeStamp(int districtID) {
            SummaryDataGridRow districtGridRow = _dataGridList[GetDataGridListDistrictIDIndex(districtID)];
            DateTime timeStamp;
            // A MinValue stamp means BuildAllDistrictSummaries cleared it. The first rebuilt row
            // then gets Now, and every later rebuilt row picks up that same maximum stamp. All
            // rows from one full rebuild therefore tie and sort by district ID, while a later
            // single-district change gets a fresh Now and moves to the top in Changed mode.
            if (districtGridRow.lastChangedTimeStamp == DateTime.MinValue) {
                DateTime maxTime = (from row in dataGridList select row.lastChangedTimeStamp).Max();
                if (DateTime.MinValue == maxTime) {
                    timeStamp = DateTime.Now;
                } else {
                    timeStamp = maxTime;
                }
            } else {
                timeStamp = DateTime.Now;
            }
            return timeStamp;
        }

        private void UpdateDistrictPopulationDeviationAll(int targetPopulation) {
            // The row count is re-read on each pass; the loop sets every row's target and
            // recomputes its deviation.
            for (int districtID = 1;
                districtID <= (from rw in dataGridList select rw).Count(); districtID++) {
                _dataGridList[GetDataGridListDistrictIDIndex(districtID)].targetPopulation = targetPopulation;
                UpdateSummaryDataGridDataRowPopulationDeviation(districtID);
            }
        }

        private void UpdateSummaryDataGridDataRowPopulationDeviation(int districtID) {
            try {
                // Reads the district's population from the column found by
                // FindPopulationColumnIndex. A population of 1900000 against a target of 1880131
                // gives a deviation of 19869.
                int districtPopulation =
                    _dataGridList[GetDataGridListDistrictIDIndex(districtID)].valuesList[
                        _dataGridTotalPopluationIndex].intValue;
                int targetPopulation = _dataGridList[GetDataGridListDistrictIDIndex(districtID)].targetPopulation;
                int populationDeviation = districtPopulation - targetPopulation;
                _dataGridList[GetDataGridListDistrictIDIndex(districtID)].valuesList[
                    TpopDevGridColumnIndex].intValue = populationDeviation;
                UpdateWorkingPopulationDeviation();
            } catch (Exception ex) {
                // A failure, such as a -1 population index, is logged, and the row keeps its old
                // deviation until the district is next replaced.
                Log.HandleException(new Exception("Unable to update district Population Deviation for the datagrid" +
                    ", " +
                    "each row will update when that district changes :" + ex.Message));
            }
        }

        private void ChangeDataGridSort() {
            switch (_dataGridMode) {
                // Any mode other than Changed sorts by district ID.
                default:
                    dataGridView.SortDescriptions.Clear();
                    dataGridView.SortDescriptions.Add(new SortDescription("districtID", ListSortDirection.Ascending));
                    break;
                case enumDataGridMode.Changed:
                    // Changed mode lists the most recent stamps first and breaks ties by ascending
                    // district ID.
                    dataGridView.SortDescriptions.Clear();
                    dataGridView.SortDescriptions.Add(new SortDescription("lastChangedTimeStamp",
                        ListSortDirection.Descending));
                    dataGridView.SortDescriptions.Add(new SortDescription("districtID", ListSortDirection.Ascending));
                    break;
            }
        }

        public void UpdateWorkingPopulationDeviation() {
            int workingPopDev = 0;
            foreach (SummaryDataGridRow row in dataGridList) {
                try {
                    int popThisDistrict = row.valuesList[_dataGridTotalPopluationIndex].intValue;
                    // Districts with no population are left out of the total, so empty districts
                    // do not add their negative deviations.
                    if (popThisDistrict > 0) {
                        // Ignore districts without population
                        workingPopDev += row.valuesList[TpopDevGridColumnIndex].intValue;
                    }
                } catch (Exception) {
                    MessageBox.Show("Unable to calculate total population deviation for the datagrid");
                    // Any failure stops the sum and stores -99990; the field starts at -99999
                    // before the first calculation.
                    workingPopDev = -99990; // Error code
                    break;
                }
            }
            // Update the property
            workingPopulationDeviation = workingPopDev;
        }

        #endregion

        #region properties

        //-------------
        // Properties
        //---

        public PagedCollectionView dataGridView {
            get { return _dataGridView; }

            set {
                // Notifies only on a real change of the view instance.
                if (_dataGridView != value) {
                    _dataGridView = value;
                    NotifyPropertyChanged("dataGridView");
                }
            }
        }

        public ObservableCollection<SummaryDataGridRow> dataGridList {
            get { return _dataGridList; }

            set {
                if (_dataGridList != value) {
                    _dataGridList = value;
                    NotifyPropertyChanged("dataGridList");
                }
            }
        }

        public enumDataGridMode dataGridMode {
            get { return _dataGridMode; }

            set {
                if (_dataGridMode != value) {
                    _dataGridMode = value;
                    // Re-sorts the view before notifying, so bound controls see the new order
                    // right away.
                    ChangeDataGridSort();
                    NotifyPropertyChanged("dataGridMode");
                }
            }
        }

        public int workingPopulationDeviation {
            get { return _workingPopulationDeviation; }

            set {
                if (_workingPopulationDeviation != value) {
                    _workingPopulationDeviation = value;
                    NotifyPropertyChanged("workingPopulationDeviation");
                }
            }
        }

        public string criteriaDatasetName {
            get { return _criteriaDatasetName; }

            // Notifies on every assignment, even when the name has not changed.
            set {
                _criteriaDatasetName = value;
                NotifyPropertyChanged("criteriaDatasetName");
            }
        }

        #endregion

        #region InitializeCommands
        //----------------
        // Intialize Commands
        //---

        public DelegateCommand CmdFileSaveDataGrid {
            get;
            set;
        }

        public void IntializeSummaryDataGridCommands() {
            // Must run before the grid binds to CmdFileSaveDataGrid, which stays null until this
            // call; the constructor calls it.
            CmdFileSaveDataGrid = DelegateCommand.CreateCommand(this, CmdFileSaveDataGridExecute,
                CmdFileSaveDataGridCanExecute);
        }

        private bool CmdFileSaveDataGridCanExecute(object parameter) {
            // Always true, so the save command is always enabled.
            return true;
        }

        #endregion

        #region Inner Vars

        //---------------
        // Inner variables
        //---
        private static SummaryDataGridManager _summaryDataGridInstance;

        private PagedCollectionView _dataGridView;
        private string _criteriaDatasetName;
        /// <summary>
        /// Position of the total-population value in each row; it is -1 when the active criteria
        /// have no matching column.
        /// </summary>
        private int _dataGridTotalPopluationIndex;


        private DataGrid UIDataGridForDistrictSummaries;
        private ServiceDAL serviceDAL;
        /// <summary>
        /// Starts with null ID lists and is replaced whenever LoadCriteriaDataset loads a new
        /// dataset.
        /// </summary>
        DataDictionaryIDList summaryDataGridDataIDs = new DataDictionaryIDList();
        private List<DataGridColumnDescription> _summaryDataGridColumnDescriptionList =
            new List<DataGridColumnDescription>();
        private ObservableCollection<SummaryDataGridRow> _dataGridList =
            new ObservableCollection<SummaryDataGridRow>();

        private enumDataGridMode _dataGridMode = enumDataGridMode.District;

        /// <summary>
        /// Initial value that shows no total has been computed yet.
        /// </summary>
        private int _workingPopulationDeviation = -99999;

        // vars for calculating the district deviation from optimal value, managed inside this class
        private int _districtCount = 0;
        /// <summary>
        /// Per-district target used for newly built rows; it is set by Reset or by the one-argument
        /// SetTargetPopulation.
        /// </summary>
        private int _defaultDistrictTargetPopulation = 0;

        // index of columns in Data Grid
        private int TpopDevGridColumnIndex = 1;


        #endregion
    }
}
