/*
 * Colors map regions from a criteria dataset that it subscribes to through CriteriaDatasetManager
 * under a fixed subscriber name. Construction subscribes to "Census Only", and the returned list
 * of CriteriaDatasetDTO items is watched so that member changes surface as
 * RegionFillCriteriaChanged or RegionFillConditionsChanged. AggregateLayerData must run on a
 * layer's data before fills are meaningful, because it resets and then reloads every dictionary
 * item's min and max and each criteria dataset's value range. GetRegionFillColorBrush then checks
 * the query criteria, evaluates the selected criteria and passes the value and that range to the
 * base class's ranged brush.
 */
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using PelvoZa.libSvUtilities.CustomColors;
using System;
using System.Collections.ObjectModel;
using PelvoZa.libSvOpenDistricts.Criteria;
using System.Linq;
using PelvoZa.libSvUIControls;
using PelvoZa.libSvUtilities;
using PelvoZa.libSvUtilities.Logging;

namespace PelvoZa.libSvOpenDistricts.MapShapes
{
    public class RegionFill : RegionFillBase
    {
        /// <summary>
        /// CriteriaSubscriberName passed to CriteriaDatasetManager so manager can notify when changes occur
        /// </summary>
        public const string CriteriaSubscriberName = "RegionFill";

        #region Props

        #region CriteriaDataset Properties

        /// <summary>
        /// Starts empty, so the constructor's first LoadCriteriaDataset call sees a different name
        /// and subscribes.
        /// </summary>
        private string _criteriaDatasetName = "";
        public string criteriaDatasetName
        {
            get 
            { 
                return _criteriaDatasetName; 
            }
            set
            {
                // A new name also raises RegionFillCriteriaChanged, because the dataset that
                // drives the fill has switched; assigning the current name raises nothing.
                if (_criteriaDatasetName != value)
                {
                    _criteriaDatasetName = value;
                    NotifyPropertyChanged("criteriaDatasetName");
                    RaiseRegionFillCriteriaChanged(this);
                }
            }
        }

        /// <summary>
        /// Holds the list returned by CriteriaDatasetManager.Subscribe; the index setter, the
        /// aggregation methods and the brush method all read it, so it must be set before they run,
        /// which the constructor does.
        /// </summary>
        private ObservableCollection<CriteriaDatasetDTO> _datasetCriteriaList;
        public ObservableCollection<CriteriaDatasetDTO> datasetCriteriaList
        {
            get 
            { 
                return _datasetCriteriaList; 
            }
            set
            {
                if (_datasetCriteriaList != value)
                {
                    _datasetCriteriaList = value;
                    NotifyPropertyChanged("datasetCriteriaList");
                }
            }
        }

        /// <summary>
        /// -1 means no criteria is selected, and GetRegionFillColorBrush then leaves every region
        /// transparent.
        /// </summary>
        private int _selectedDatasetCriteriaIndex = -1;
        public int selectedDatasetCriteriaIndex
        {
            get { return _selectedDatasetCriteriaIndex; }
            // There is no equality check, so setting the same index still re-flags the item,
            // reports to the manager and raises both notifications; out-of-range values are stored
            // but flag no item.
            set
            {
                // Clears the flag on the item at the old index before the backing field moves, so
                // this setter leaves only the item at the new index flagged.
                if (selectedDatasetCriteriaIndex >= 0 & selectedDatasetCriteriaIndex < datasetCriteriaList.Count)
                {
                    datasetCriteriaList[selectedDatasetCriteriaIndex].isSelected = false;
                }
                _selectedDatasetCriteriaIndex = value;
                if (selectedDatasetCriteriaIndex >= 0 & selectedDatasetCriteriaIndex < datasetCriteriaList.Count)
                {
                    datasetCriteriaList[selectedDatasetCriteriaIndex].isSelected = true;
                }
                // Reports the index to the manager under this subscriber name even when it is out
                // of range, such as -1.
                CriteriaDatasetManager.UpdateSubscriberDisplayCriteriaIndex(RegionFill.CriteriaSubscriberName, selectedDatasetCriteriaIndex);

                NotifyPropertyChanged("selectedDatasetCriteriaIndex");
                RaiseRegionFillCriteriaChanged(this);
            }

        }

        #endregion

        #endregion

        #region methods

        public RegionFill()
        {
            // Runs after the base constructor has already built the color scale and the default
            // brushes.
            LoadCriteriaDataset("Census Only");
        }

        /// <summary>
        /// subscribes to the named criteria dataset and listens for changes on its members
        /// </summary>
        /// <param name="newCriteriaDatasetName"></param>
        public void LoadCriteriaDataset(string newCriteriaDatasetName)
        {
            // Reloading the current name does nothing, so handlers are not attached a second time
            // to the same members.
            if (criteriaDatasetName != newCriteriaDatasetName)
            {
                // The list is assigned before the name, so listeners of the criteria-changed event
                // raised by the name setter already see the new dataset's members.
                datasetCriteriaList = CriteriaDatasetManager.Subscribe(newCriteriaDatasetName, RegionFill.CriteriaSubscriberName);
                criteriaDatasetName = newCriteriaDatasetName;

                
                // Handlers are attached after the name setter has raised its event, so that raise
                // comes only from the name change itself.
                foreach (CriteriaDatasetDTO datasetMember in datasetCriteriaList)
                {
                    datasetMember.PropertyChanged += new PropertyChangedEventHandler(datasetMember_PropertyChanged);
                }
            }
        }

        void datasetMember_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to isQueryCriteria alters which regions pass the query, so it counts as a
            // criteria change; any other member property is treated as a display condition change.
            if (e.PropertyName.ToString() == "isQueryCriteria")
            {
                RaiseRegionFillCriteriaChanged(this);
            }
            else
            {
                RaiseRegionFillConditionsChanged(this);
            }
        }

        #region SetData

        /// <summary>
        /// loads the min and max data values of each dictionary for the layer into the criteria dataset
        /// </summary>
        /// <param name="layerID"></param>
        /// <param name="regionsDataList"></param>
        /// 
        public override void AggregateLayerData(int layerID, ObservableCollection<RegionDataDTO> regionsDataList)
        {
            // Resetting first means that dictionary items with no data in this call end at 0..0
            // instead of keeping values from an earlier layer.
            ZeroCritieriaItemsMinMax(layerID);
            // Layers 1 and 2 are read as layer 0, both for the row filter below and for the
            // dictionary items matched in LoadLayerMinMax.
            layerID = AdjustLayerIDforConfigLayers(layerID);

            // Dictionary IDs are gathered from every row regardless of layer, so a dictionary
            // without rows on this layer reaches Max on an empty sequence.
            var distinctDictionaries = regionsDataList.Select(regionData => regionData.dictionaryID).Distinct();
            foreach (var dictionaryID in distinctDictionaries)
            {//for each dictionary id
                // Max and Min throw InvalidOperationException on an empty sequence and int.Parse
                // throws on non-integer text; either is logged and the loop moves on, leaving that
                // dictionary's items at 0. Example: values "5", "12" and "3" give min 3 and max
                // 12.
                try
                {
                    //get the max from this layer
                    var maxDataitem = regionsDataList
                        .Where(dat => dat.dictionaryID == dictionaryID & dat.sourceLayerID == layerID)
                        .Select(dat => int.Parse(dat.dataValue)).Max();

                    //get the min from this layer
                    var minDataItem = regionsDataList
                        .Where(dat => dat.dictionaryID == dictionaryID & dat.sourceLayerID == layerID)
                        .Select(dat => int.Parse(dat.dataValue)).Min();

                    LoadLayerMinMax(layerID, dictionaryID, minDataItem, maxDataitem);
                }
                catch (Exception exc)
                {
                    Log.RecordNonFatalError("Unable to get the min and max of dictionary " + dictionaryID + " on layer " + layerID + " : " + exc.Message);
                }


            }
        }

        /// <summary>
        /// zeroes min and max of every dictionary item in every criteria dataset, so no stale data remains
        /// </summary>
        private void ZeroCritieriaItemsMinMax(int layerID)
        {
            // Covers every item of every dataset, whatever its layer.
            foreach (var criteriaDatasetDTO in datasetCriteriaList)
            {
                foreach (var dictionaryItem in criteriaDatasetDTO.dictionaryList)
                {
                    dictionaryItem.min = 0;
                    dictionaryItem.max = 0;
                }
            }

        }

        /// <summary>
        /// Called once per dictionary, and it recomputes the value ranges on each call, so after
        /// the last call they reflect every loaded item.
        /// </summary>
        private void LoadLayerMinMax(int layerID, int dictionaryID, int min, int max)
        {
            foreach (CriteriaDatasetDTO criteriaDatasetDTO in datasetCriteriaList)
            {
                //load the min and max
                var query = from dictionaryItem in criteriaDatasetDTO.dictionaryList
                            where dictionaryItem.dictionaryID == dictionaryID & dictionaryItem.layerID == layerID
                            select dictionaryItem;
                // Several datasets may hold an item for the same dictionary and layer; each
                // matching item gets the same min and max.
                foreach (var dictionaryItem in query)
                {
                    dictionaryItem.min = min;
                    dictionaryItem.max = max;
                }

                //calc the criteria value range
                if (criteriaDatasetDTO.criteriaType == enumCriteriaType.Total)
                {
                    criteriaDatasetDTO.valueMax = criteriaDatasetDTO.dictionaryList[0].max;
                    criteriaDatasetDTO.valueMin = criteriaDatasetDTO.dictionaryList[0].min;
                }

                // TotalDifference spans the widest possible first-minus-second range: first 10..50
                // and second 5..20 give max 50-5=45 and min 10-20=-10. It needs two items, and
                // other criteria types keep their existing range.
                if (criteriaDatasetDTO.criteriaType == enumCriteriaType.TotalDifference)
                {
                    criteriaDatasetDTO.valueMax = criteriaDatasetDTO.dictionaryList[0].max - criteriaDatasetDTO.dictionaryList[1].min;
                    criteriaDatasetDTO.valueMin = criteriaDatasetDTO.dictionaryList[0].min - criteriaDatasetDTO.dictionaryList[1].max;
                }
            }
        }

        /// <summary>
        /// maps layers 1 and 2 to layer 0
        /// </summary>
        /// <param name="layerID"></param>
        /// <returns></returns>
        private int AdjustLayerIDforConfigLayers(int layerID)
        {
            // Every other ID, including 0, passes through unchanged.
            if (layerID == 1 | layerID == 2)
            {
                return 0;
            }
            else
            {
                return layerID;
            }
        }

        #endregion

        /// <summary>
        /// gets the fill brush for a region from the selected criteria
        /// </summary>
        /// <param name="regionID"></param>
        /// <param name="regionData"></param>
        /// <returns></returns>
        public override SolidColorBrush GetRegionFillColorBrush(int regionID, List<RegionDataDTO> regionData)
        {
            // Transparent is the result whenever fill is off, the query criteria fail or no valid
            // criteria index is selected.
            SolidColorBrush tempBrush = new SolidColorBrush(Colors.Transparent);

            if (showFill)
            {
                // The query criteria are checked across the whole list before the selected
                // criteria is looked at.
                if(CriteriaDataset.MeetsQueryCriteria(regionData, datasetCriteriaList))
                {
                   if (selectedDatasetCriteriaIndex >= 0 & selectedDatasetCriteriaIndex < datasetCriteriaList.Count())
                   {
                        CriteriaDatasetDTO fillCriteria = datasetCriteriaList[selectedDatasetCriteriaIndex];
                        int outValue = 0;
                       // outValue is the region's evaluated value, placed within
                       // valueMin..valueMax by the base class; when the condition is not met the
                       // base class returns gray and ignores it.
                       bool criteriaConditionMet = CriteriaDataset.EvaluateCriteria(regionData, fillCriteria, false, out outValue);
                        tempBrush = GetRangedFillBrush(criteriaConditionMet, fillCriteria.valueMin, fillCriteria.valueMax, outValue);

                   }

                }
            }
            return tempBrush;
        }


        #endregion



    }
}
