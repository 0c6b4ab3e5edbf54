/*
 * Holds the census geometry tree as a flat list of CensusGeometryNode objects and tracks which
 * district each node belongs to; parent links and most lookups use a node's position in that list.
 * The constructor asks the service layer for data. The completion handler either unpacks fresh
 * server data or reloads the cached copy from isolated storage, links children to parents, counts
 * unassigned blocks and split VTDs, and raises the static initialized event. Districts are
 * assigned at block level, either per selection with history or in bulk from a loaded file. The
 * changes are then pushed upward level by level, so each parent shows its children's common
 * district or the multi-district marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

using PelvoZa.libSvUtilities;
using PelvoZa.libSvUtilities.Logging;
using PelvoZa.libSvCommonUtilities;
using PelvoZa.libSvOpenDistricts.DataService;
using PelvoZa.libSvOpenDistricts.StorageIsolated;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvDTO;

namespace PelvoZa.libSvOpenDistricts.Census
{
    /// <summary>
    /// Bound views get PropertyChanged for the counters and initialization flags, and each setter
    /// raises it only when the value actually changes.
    /// </summary>
    public class CensusGeometry : INotifyPropertyChanged
    {
        #region Events

        /// <summary>
        /// Raised at the end of the completion handler whether loading succeeded or failed;
        /// subscribers check isInitializeError to tell which.
        /// </summary>
        public static event CensusGeometryInitializedEventHandler CensusGeometryInitialized;

        /// <summary>
        /// Marks the static instance complete before calling subscribers, so handlers already see
        /// isInitializeComplete as true. With no subscribers it throws instead. It is called after
        /// the handler's try/catch, so that exception leaves the completion handler.
        /// </summary>
        private static void RaiseCensusGeometryInitialized(object sender)
        {
            if (CensusGeometryInitialized != null)
            {
                _censusGeometryInstance.isInitializeComplete = true;
                CensusGeometryInitialized();
            }
            else
                throw (new NotImplementedException("No Subscribers to CensusGeometryInitialized Event"));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private bool _isInitializeComplete = false;
        public bool isInitializeComplete
        {
            get { return _isInitializeComplete; }
            set
            {
                if (_isInitializeComplete != value)
                {
                    _isInitializeComplete = value;
                    NotifyPropertyChanged("isInitializeComplete");
                }
            }
        }


        /// <summary>
        /// Set by the completion handler on any load failure. isInitializeComplete still becomes
        /// true afterwards when there are subscribers, so consumers need both flags.
        /// </summary>
        private bool _isInitializeError = false;
        public bool isInitializeError
        {
            get { return _isInitializeError; }
            set
            {
                if (_isInitializeError != value)
                {
                    _isInitializeError = value;
                    NotifyPropertyChanged("isInitializeError");
                }
            }
        }

        /// <summary>
        /// Overwritten by every constructor call, so it refers to the most recently constructed
        /// instance.
        /// </summary>
        private static CensusGeometry _censusGeometryInstance;
        public static CensusGeometry censusGeometryInstance
        {
            get { return _censusGeometryInstance; }
        }


        #region Plan Counters

        /// <summary>
        /// Census blocks still in the unassigned district. CheckPlanComplete recomputes it after
        /// loads, resets and assignments.
        /// </summary>
        private int _blocksRemaining = 0;
        public int blocksRemaining
        {
            get { return _blocksRemaining; }
            set
            {
                if (_blocksRemaining != value)
                {
                    _blocksRemaining = value;
                    NotifyPropertyChanged("blocksRemaining");
                }
            }
        }

        /// <summary>
        /// VTD nodes whose districtID is the multi-district marker, meaning their blocks span more
        /// than one district.
        /// </summary>
        private int _splitVTDs = 0;
        public int splitVTDs
        {
            get { return _splitVTDs; }
            set
            {
                if (_splitVTDs != value)
                {
                    _splitVTDs = value;
                    NotifyPropertyChanged("splitVTDs");
                }
            }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Subscribes to the static ServiceDAL completion event before calling GetCensusGeometry,
        /// so the handler is attached when the result arrives. The node list stays null until that
        /// handler runs.
        /// </summary>
        public CensusGeometry(ServiceDAL serviceDAL)
        {
            _censusGeometryInstance = this;
            ServiceDAL.GetCensusGeometryCompleted
                += new ServiceDALGetCensusGeometryCompletedEventHandler(OnServiceDALGetCensusGeometryCompleted);
            serviceDAL.GetCensusGeometry();
        }



        /// <summary>
        /// A non-empty packedDataList means server data: it is decompressed, deserialized, built
        /// into nodes behind a synthetic root, and cached to isolated storage. An empty one means
        /// the cached list is reloaded instead. Either way the final node count must equal
        /// sto.rowCount. Any failure sets isInitializeError, deletes the cached copy and is logged,
        /// and the initialized event is still raised.
        /// </summary>
        void OnServiceDALGetCensusGeometryCompleted(CensusGeometrySTO sto)
        {
            // initialize the object to default
            bool storeLocally = false;
            CensusGeometryListDTO uogListDTO;
            byte[] decompressedData;

            try
            {
                // A null packedDataList throws here and lands in the outer catch like any other
                // load failure.
                if (sto.packedDataList.Length > 0)
                {
                    uogListDTO = new CensusGeometryListDTO();
                    // decompress and deserialize incoming object to a CensusGeometryListDTO object
                    try
                    {
                        decompressedData = CompressionManager.DecompressToByteArray(sto.packedDataList);
                        uogListDTO = (CensusGeometryListDTO)SerializationManager
                            .Deserialize(typeof(CensusGeometryListDTO), decompressedData);
                        storeLocally = true;
                    }
                    catch (Exception ex)
                    {
                        // Inner failures are rethrown with a stage-specific prefix, and the outer
                        // catch logs that combined message.
                        throw (new Exception("Failed to unpack data from server : " + ex.Message));
                    }


                    // transform the incoming CensusGeometryListDTO object to CensusGeometryNode list
                    try
                    {
                        // The root must be added first so it takes index 0 and server rows follow
                        // in received order. Later code indexes the list by uogID, which relies on
                        // each row's uogID equalling its resulting position.
                        CreateRootNode();
                        AddCensusGeometry(uogListDTO.censusGeometryList.ToList<CensusGeometryDTO>());
                    }
                    catch (Exception ex)
                    {
                        throw (new Exception("Failed to build census geometry list : " + ex.Message));
                    }


                    if (storeLocally == true)
                    {
                        try
                        {
                            // clear out isolated storage and store echo the results from the server into isolated storage
                            IsolatedStorageHelper.DeleteCensusGeometry();
                            // The cache is cleared before saving so the stored copy matches this
                            // load. A failure here is only logged because the in-memory list is
                            // already complete.
                            IsolatedStorageHelper.SaveCensusGeometry(censusGeometryNodeList);
                        }
                        catch (Exception ex)
                        {
                            Log.RecordNonFatalError("Unable to save census geometry to isolated storage for future quick start (you may continue using application) : " + ex.Message);
                        }
                    }

                }
                else
                {
                    // load list from isolated storage
                    try
                    {
                        censusGeometryNodeList = new List<CensusGeometryNode>();
                        // Child lists are rebuilt from the parentuogID links rather than trusted
                        // from the cached data.
                        censusGeometryNodeList.AddRange(IsolatedStorageHelper.LoadCensusGeometry());

                        // determine childNodeLists
                        DetermineChildNodeLists();
                    }
                    catch (Exception ex)
                    {
                        throw (new Exception("Failed to load census geometry from isolated storage : " + ex.Message));
                    }
                }


                // When built from server data the count includes the synthetic root; for example,
                // one root plus 999 rows must match a rowCount of 1000.
                if (censusGeometryNodeList.Count() != sto.rowCount)
                {
                    throw (new Exception("Number of records loaded [" + censusGeometryNodeList.Count() + "] doesn't match expected size [" + sto.rowCount.ToString() + "]"));
                }

            }
            catch (Exception ex)
            {
                isInitializeError = true;
                try 
                {
                    // Errors while deleting the cache are swallowed so the original error still
                    // gets logged.
                    IsolatedStorageHelper.DeleteCensusGeometry();
                }
                catch { }
                Log.HandleInternalError("There was an error loading the Census Geometry.  Please close all browsers and restart :" + Environment.NewLine + ex.Message);
            }


            // The list is still null when unpacking fails before CreateRootNode runs. In that case
            // the counters are left alone, but initialization is still reported.
            if (null != censusGeometryNodeList)
            {
                CheckPlanComplete();
            }
            RaiseCensusGeometryInitialized(this);
        }


        /// <summary>
        /// Root node added separate from other rows because there is no parent record
        /// unless you create one and the ParentProjectArea column wouldn’t make any 
        /// sense as it would have to be a negative number which would conflict with 
        /// the rule that all parent project areas are indexes in the collection
        /// </summary>
        private void CreateRootNode()
        {
            // Replaces any existing list, so each server load is a fresh build, not an append.
            censusGeometryNodeList = new List<CensusGeometryNode>();

            CensusGeometryDTO dto = new CensusGeometryDTO();
            // uogID 0 matches the root's list position, keeping the index-equals-uogID rule.
            dto.uogID = 0;
            dto.uogType = CensusGeometryConstants.censusRootNodeUogType;
            dto.parentUogID = CensusGeometryConstants.noParentNode;

            var cgn = new CensusGeometryNode(dto);
            censusGeometryNodeList.Add(cgn);
        }


        private void AddCensusGeometry(List<CensusGeometryDTO> uogList)
        {
            foreach (CensusGeometryDTO dto in uogList)
                censusGeometryNodeList.Add(new CensusGeometryNode(dto));

            DetermineChildNodeLists();
        }


        /// <summary>
        /// Runs two passes. First every child list is cleared so a rebuild never duplicates
        /// children, then each node is appended to the child list of the node at index parentuogID.
        /// A parent id outside 0..Count-1 gets no link. Example: a node with parentuogID 3 is added
        /// to censusGeometryNodeList[3].childNodeList, in list order.
        /// </summary>
        private void DetermineChildNodeLists()
        {
            foreach (CensusGeometryNode cgn in censusGeometryNodeList)
                cgn.childNodeList = new List<CensusGeometryNode>();

            foreach (CensusGeometryNode cgn in censusGeometryNodeList)
            {
                if ((cgn.parentuogID >= 0) & (cgn.parentuogID < censusGeometryNodeList.Count()))
                {
                    censusGeometryNodeList[cgn.parentuogID].childNodeList.Add(cgn);
                }
            }

        }

        
        /// <summary>
        /// Recounts both counters from scratch over the whole list, so the result is correct after
        /// any mix of edits. Assigning the properties raises PropertyChanged only when a count
        /// changes.
        /// </summary>
        private void CheckPlanComplete() 
        {
            blocksRemaining = censusGeometryNodeList
                .Where(node => node.districtID == CensusGeometryConstants.unassignedDistrictID & node.uogType == CensusGeometryConstants.censusBlockUogType)
                .Select(node => node.districtID).Count();

            splitVTDs = censusGeometryNodeList
                .Where(node => node.districtID == CensusGeometryConstants.multiDistrictID & node.uogType == CensusGeometryConstants.censusVTDUogType)
                .Select(node => node.districtID).Count();
                    
        }

        #endregion



        /// <summary>
        /// Returns the same list object as censusGeometryNodeList, so callers that modify it change
        /// this instance's data.
        /// </summary>
        public List<CensusGeometryNode> nodeList
        {
            get { return censusGeometryNodeList; }
        }

        private List<CensusGeometryNode> _censusGeometryNodeList;
        public List<CensusGeometryNode> censusGeometryNodeList
        {
            set { _censusGeometryNodeList = value; }
            get { return _censusGeometryNodeList; }
        }


        /// <summary>
        /// Nodes are matched by their own districtID, so this covers every level, not just blocks.
        /// Passing the unassigned or multi-district id selects nodes that SetNodesLock then skips,
        /// so nothing changes.
        /// </summary>
        public void SetLockByDistrict(int districtID, bool newLockValue)
        {
            IEnumerable<CensusGeometryNode> nodeLockList = censusGeometryNodeList.Where(dist => dist.districtID == districtID);
            SetNodesLock(nodeLockList.ToList<CensusGeometryNode>(), newLockValue);
        }


        public void SetDistrictLockAll(bool newLockValue)
        {
            SetNodesLock(censusGeometryNodeList, newLockValue);
        }


        /// <summary>
        /// Unassigned and multi-district nodes keep their lock state here; only nodes with a single
        /// real district are locked or unlocked.
        /// </summary>
        private void SetNodesLock(IEnumerable<CensusGeometryNode> nodeLockList, bool newLockValue)
        {
            foreach (CensusGeometryNode node in nodeLockList)
            {
                if (node.districtID != CensusGeometryConstants.unassignedDistrictID & node.districtID != CensusGeometryConstants.multiDistrictID)
                {
                    node.isLocked = newLockValue;
                }

            }
        }



        private int maxDistrictCount { get; set; }
        /// <summary>
        /// Sets every node, at all levels, to the unassigned district and unlocked;
        /// ResetAllNodesForBypassLoad instead marks non-block nodes multi-district. It also creates
        /// or resets history, which AssignBlockOnlyUogListToDistrict writes to, and recomputes the
        /// counters.
        /// </summary>
        public void ResetDistrictAll(int districtCount)
        {
            maxDistrictCount = districtCount;

            // resets district and lock to false
            for (int x = 0; x < censusGeometryNodeList.Count; x++)
            {
                censusGeometryNodeList[x].districtID = CensusGeometryConstants.unassignedDistrictID;
                censusGeometryNodeList[x].isLocked = false;
            }

            ResetCensusGeometryHistory();
        }



        /// <summary>
        /// Null until ResetDistrictAll runs or a caller sets it; AssignBlockOnlyUogListToDistrict
        /// records into it without a null check.
        /// </summary>
        public CensusGeometryHistory history { get; set; }
        private void ResetCensusGeometryHistory()
        {
            if (history == null)
            {
                history = new CensusGeometryHistory();
            }
            else
            {
                history.Reset();
            }
            CheckPlanComplete();

        }


        /// <summary>
        /// Collects the regionID of each entry whose uogID falls outside the list and joins them
        /// with commas. Example: entries with uogID -1 (regionID 7) and uogID equal to Count
        /// (regionID 9) give "7,9".
        /// </summary>
        internal string ScrubUogIDList(List<UOG> uogIDList)
        {
            List<int> invalidUogIDList = uogIDList.Where(id => id.uogID < 0 | id.uogID >= censusGeometryNodeList.Count()).Select(id => id.regionID).ToList<int>();
            return string.Join(",", invalidUogIDList);
        }


        /// <summary>
        /// Two checks guard the assignment: the join rejects any id that matches a non-block node,
        /// and the loop rejects ids outside the list. An id matching no node passes the join and is
        /// caught only by the range check. That check throws partway through the loop, after
        /// earlier ids have already been assigned and recorded.
        /// </summary>
        public void AssignBlockOnlyUogListToDistrict(int newDistrict, List<int> blockOnlyUogIDList)
        {
            // check to make sure they are all "blocks"
            int errorCount = blockOnlyUogIDList.Join(censusGeometryNodeList, uogID => uogID,
                node => node.uogID, (uogID, node) => new { uogID, node })
                .Where(e => e.node.uogType != CensusGeometryConstants.censusBlockUogType).Select(e => e.node.uogID).Count();

            if (errorCount > 0)
            {
                throw (new Exception("Unable to make district assignment, could not reduce all selected items to census blocks"));
            }

            int prevDistrict;
            // now set by census id
            foreach (int uogID in blockOnlyUogIDList)
            {
                if (uogID < 0 | uogID >= censusGeometryNodeList.Count())
                {
                    throw (new Exception("Unable to make district assignment, attempted to use an invalid uogID [" + uogID.ToString() + "]"));
                }

                // Locked blocks and blocks already in newDistrict are skipped and leave no history
                // entry. Each recorded entry stores the previous district, the new district and
                // the uogID.
                if (censusGeometryNodeList[uogID].isLocked == false) // skip locked uogIDs
                {
                    prevDistrict = censusGeometryNodeList[uogID].districtID;
                    if (prevDistrict != newDistrict) // skip assignment
                    {
                        censusGeometryNodeList[uogID].districtID = newDistrict;
                        history.SaveChange(prevDistrict, newDistrict, uogID);
                    }
                }
            }

            // Block districts changed, so parent levels are recomputed upward from the level above
            // blocks before the counters are refreshed.
            UpdateNodeListAfterBypass(CensusGeometryConstants.censusBlockUogType);
            CheckPlanComplete();
        }


        /// <summary>
        /// A node with no children yields the multi-district marker with hasChildren false.
        /// Children sharing one distinct district yield that district; otherwise it is the
        /// multi-district marker. Example: children in districts 2, 2, 2 give 2, while 2 and 3 give
        /// the marker.
        /// </summary>
        private UogDistrictStruct GetCensusNodeChildrenDistricts(int parentIndex)
        {
            UogDistrictStruct uogDistrict = new UogDistrictStruct();

            IEnumerable<int> childNodesIDList = censusGeometryNodeList[parentIndex].childNodeList
                .Select(node => node.districtID).Distinct();

            if (censusGeometryNodeList[parentIndex].childNodeList.Count() == 0)
            {
                uogDistrict.hasChildren = false;
                uogDistrict.allChildrenInSameDistrict = true;
                uogDistrict.allChildrenDistrictID = CensusGeometryConstants.multiDistrictID;
            }
            else if (childNodesIDList.Count() == 1)
            {
                uogDistrict.hasChildren = true;
                uogDistrict.allChildrenInSameDistrict = true;
                uogDistrict.allChildrenDistrictID = censusGeometryNodeList[parentIndex].childNodeList[0].districtID;
            }
            else
            {
                uogDistrict.hasChildren = true;
                uogDistrict.allChildrenInSameDistrict = false;
                uogDistrict.allChildrenDistrictID = CensusGeometryConstants.multiDistrictID;
            }

            return uogDistrict;
        }


        /// <summary>
        /// Expands each selected UOG into its descendant blocks. The results are new node objects
        /// carrying only uogID, lock and district, so editing them leaves the tree unchanged.
        /// Duplicate or overlapping selections produce duplicate blocks.
        /// </summary>
        public List<CensusGeometryNode> GetCensusBlocksFromUogIDList(List<UOG> uogIDList)
        {
            List<CensusGeometryNode> planBlockOnlyList = new List<CensusGeometryNode>();

            foreach (UOG uogID in uogIDList)
            {
                List<CensusGeometryNode> subList = GetCensusBlocksFromUogID(uogID.uogID);
                planBlockOnlyList.AddRange(subList);
            }

            return planBlockOnlyList;
        }


        /// <summary>
        /// Recurses by type: a block returns a copy of itself, and any other node returns the
        /// blocks under its children. A non-block node with no children therefore contributes
        /// nothing. An out-of-range uogID throws from the list indexer.
        /// </summary>
        private List<CensusGeometryNode> GetCensusBlocksFromUogID(int uogID)
        {
            List<CensusGeometryNode> subList = new List<CensusGeometryNode>();

            if (censusGeometryNodeList[uogID].uogType == CensusGeometryConstants.censusBlockUogType)
            {
                CensusGeometryNode block = new CensusGeometryNode();
                block.uogID = uogID;
                block.isLocked = censusGeometryNodeList[uogID].isLocked;
                block.districtID = censusGeometryNodeList[uogID].districtID;
                subList.Add(block);
            }
            else
            {
                foreach (CensusGeometryNode node in censusGeometryNodeList[uogID].childNodeList)
                {
                    List<CensusGeometryNode> nextLevelList = GetCensusBlocksFromUogID(node.uogID);
                    subList.AddRange(nextLevelList);
                }
            }
            return subList;
        }


        /// <summary>
        /// Descends only through multi-district nodes. Any other node stops the descent and
        /// contributes its district if it is unlocked. Districts may repeat, since the same list
        /// collects results from every branch.
        /// </summary>
        private void GetUnlockedUogDistricts(ref List<int> districtList, int uogID)
        {
            if (censusGeometryNodeList[uogID].districtID == CensusGeometryConstants.multiDistrictID)
            {
                foreach (CensusGeometryNode node in censusGeometryNodeList[uogID].childNodeList)
                {
                    GetUnlockedUogDistricts(ref districtList, node.uogID);
                }
            }
            else
            {
                if (censusGeometryNodeList[uogID].isLocked == false)
                {
                    districtList.Add(censusGeometryNodeList[uogID].districtID);
                }
            }
        }

        /// <summary>
        /// Returns "xxx" when no node or more than one node matches the layer and region, and the
        /// district number as text when exactly one matches. A district of 0 is shown as
        /// "UnAssigned".
        /// </summary>
        public string GetDistrictFromRegionID(int layerID, int regionID)
        {
            string districtID = "xxx";

            IEnumerable<string> districtList =
                (from planNode in censusGeometryNodeList
                 where planNode.layerID == layerID & planNode.regionID == regionID
                 select planNode.districtID.ToString()).ToList<string>();

            if (districtList.Count() == 1)
            {
                districtID = districtList.First();
                if (districtID == "0") districtID = "UnAssigned";
            }

            return districtID;
        }


        #region Bypass Load
        
        /// <summary>
        /// Census ids are translated to uogIDs first, so ids with no matching node drop out before
        /// validation.
        /// </summary>
        public bool BypassLoadWithCensusBlocks(List<DistrictToCensusIDStruct> districtCensusIDList, int districtCount)
        {
            return BypassLoadWithUogIDBlocks(ConvertDistrictCensusIDListToUogID(districtCensusIDList), districtCount);
        }


        /// <summary>
        /// The group join followed by from temp in data acts as an inner join on doj00 = censusID:
        /// unmatched census ids are dropped, and a node matched by two entries appears twice.
        /// Output follows node list order, not input order.
        /// </summary>
        public List<DistrictToUogIDStruct> ConvertDistrictCensusIDListToUogID(List<DistrictToCensusIDStruct> districtCensusIDList)
        {
            return
                (from node in censusGeometryNodeList
                 join assignment in districtCensusIDList on node.doj00 equals assignment.censusID
                     into data
                 from temp in data
                 select new DistrictToUogIDStruct(temp.districtID, node.uogID, node.uogType))
                .ToList<DistrictToUogIDStruct>();
        }


        /// <summary>
        /// An empty list counts as blocks only.
        /// </summary>
        public bool IsDistrictUogIDListBlocksOnly(List<DistrictToUogIDStruct> districtUogIDList)
        {
            return (districtUogIDList.Where(node => node.uogType != CensusGeometryConstants.censusBlockUogType).Count() == 0);
        }


        /// <summary>
        /// Returns true when at least one entry is out of range, which is how
        /// BypassLoadWithUogIDBlocks rejects a file; districts 0 through districtCount inclusive
        /// pass. Example: with districtCount 5, an entry with district 6 or -1 makes it return
        /// true.
        /// </summary>
        public bool IsDistrictUogIDListValidDistricts(List<DistrictToUogIDStruct> districtUogIDList, int districtCount)
        {
            return (districtUogIDList.Where(node => node.districtID < 0 | node.districtID > districtCount).Count() > 0);
        }
        
            
        /// <summary>
        /// Expands each id to the leaf nodes beneath it. Unlike GetCensusBlocksFromUogID, this
        /// tests for an empty child list rather than the block type, so a childless non-block node
        /// is returned as itself.
        /// </summary>
        public List<int> convertIntUogIDListToBlocksOnly(List<int> uogIDList)
        {
            List<int> blockUogIDList = new List<int>();
            List<int> fullSubList;

            foreach (int baseLayerUogID in uogIDList)
            {
                fullSubList = GetUogIDBlocks(baseLayerUogID);

                foreach (int nextlayerUogID in fullSubList)
                {
                    blockUogIDList.Add(nextlayerUogID);
                }
            }

            return blockUogIDList;
        }


        private List<int> GetUogIDBlocks(int uogID)
        {
            List<int> subList = new List<int>();

            if (censusGeometryNodeList[uogID].childNodeList.Count() == 0)
            {
                subList.Add(uogID);
            }
            else
            {
                foreach (CensusGeometryNode node in censusGeometryNodeList[uogID].childNodeList)
                {
                    subList.AddRange(GetUogIDBlocks(node.uogID));
                }
            }
            return subList;
        }


        /// <summary>
        /// Validation runs before any node is touched, so a rejected list leaves the current plan
        /// as it was. Once accepted, every node is reset and block districts are written directly,
        /// ignoring locks and recording no history. Parents are then recomputed and the counters
        /// refreshed. An out-of-range uogID throws after the reset has already happened.
        /// </summary>
        public bool BypassLoadWithUogIDBlocks(List<DistrictToUogIDStruct> districtUogIDList, int districtCount)
        {
            if (districtUogIDList == null)
            {
                Log.HandleInternalError("There was an unspecified error reading the file.  Sorry, don't have any more information than that.");
                return false;
            }

            if (IsDistrictUogIDListValidDistricts(districtUogIDList, districtCount))
            {
                // The list cannot be empty here because an out-of-range entry was found, so Max
                // has a value to return.
                int maxDistrictID = districtUogIDList.Select(node => node.districtID).Max();
                Log.HandleInternalError("You said there where " + districtCount +
                    " districts, but the highest districtID in the file is " + maxDistrictID);
                return false;
            }
            else
            {
                if (IsDistrictUogIDListBlocksOnly(districtUogIDList) == false)
                {
                    Log.HandleInternalError("You tried to load Census block data with list of census ID's that are NOT all census blocks");
                    return false;
                }

                ResetAllNodesForBypassLoad();

                foreach (DistrictToUogIDStruct assignment in districtUogIDList)
                {
                    censusGeometryNodeList[assignment.uogID].districtID = assignment.districtID;
                }

                UpdateNodeListAfterBypass(CensusGeometryConstants.censusBlockUogType);
                CheckPlanComplete();

                return true;
            }
        }


        /// <summary>
        /// Blocks start unassigned and every higher level starts multi-district;
        /// UpdateNodeListAfterBypass then overwrites parent values from their children.
        /// </summary>
        public void ResetAllNodesForBypassLoad()
        {
            foreach (CensusGeometryNode node in censusGeometryNodeList)
            {
                if (node.uogType == CensusGeometryConstants.censusBlockUogType)
                {
                    node.districtID = CensusGeometryConstants.unassignedDistrictID; // census blocks
                }
                else
                {
                    node.districtID = CensusGeometryConstants.multiDistrictID; // any VTD, county, or vd (any split area)
                }
            }
        }

        /// <summary>
        /// Each call handles the type one above nodeType, so the argument is the child level, not
        /// the level to update. Every node at that level takes its children's common district or
        /// the multi-district marker, using children updated in the previous call, which is why
        /// levels go upward in order. It recurses until a type number has no nodes. Example: called
        /// with block type T, it updates T+1, then T+2, and so on.
        /// </summary>
        public void UpdateNodeListAfterBypass(int nodeType)
        {
            nodeType += 1;
            // This is a deferred query, so both the foreach and Count below evaluate it against
            // the list again.
            IEnumerable<CensusGeometryNode> nodeList = censusGeometryNodeList.Where(node => node.uogType == nodeType);

            foreach (CensusGeometryNode nextNode in nodeList)
            {
                censusGeometryNodeList[nextNode.uogID].districtID =
                    GetCensusNodeChildrenDistricts(nextNode.uogID).allChildrenDistrictID;
            }

            // recursive until all county districtID = -1 fixed
            if (nodeList.Count() > 0)
            {
                UpdateNodeListAfterBypass(nodeType);
            }

        }
        #endregion

    }
}
