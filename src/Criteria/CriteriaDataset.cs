/*
 * Builds data-dictionary request lists from criteria datasets and evaluates criteria against
 * per-region data. The management methods flatten each CriteriaDatasetDTO member into its
 * CriteriaDictionaryDTO entries, group those into one SourceDataSpecificationDTO per layer, and
 * join the result into two parallel comma-separated strings of dictionary and layer IDs. The
 * evaluation methods choose an evaluator from criteriaType. Each evaluator calls
 * GetDataForCriteria, which joins the criteria's dictionary entries with the region data, requires
 * an exact number of matches and parses them to integers. The evaluator then computes a value and,
 * when asked, tests it against queryMin and queryMax. All methods are static and keep no state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using PelvoZa.libSvUtilities.Logging;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Criteria
{
    /// <summary>
    /// Has no fields, so every result depends only on the arguments, plus the dataset lookup in
    /// GetUniqueDictionaryIDListFromDatasetName.
    /// </summary>
    public class CriteriaDataset
    {
        #region Management

        /// <summary>
        /// return a list of all the unique dictionaryID's from the joined CriteriaDatasetDTO objects
        /// </summary>
        /// <param name="criteriaDatasetName"></param>
        /// <returns></returns>
        public static DataDictionaryIDList GetUniqueDictionaryIDListFromDatasetName(string criteriaDatasetName)
        {
            // The members are materialized into a list, then reduced in two steps: first to one
            // spec per layer, then from those specs to the paired ID strings.
            List<CriteriaDatasetDTO> lstMembers = CriteriaDatasetManager.GetCriteriaDataset(criteriaDatasetName).ToList();
            List<SourceDataSpecificationDTO> uniqueDataList = GetUniqueSourceDataSpecificationFromCriteriaDataset(lstMembers);  
            return GetUniqueDictionaryIDListFromSourceDataSpecificationList(uniqueDataList);
        }

        /// <summary>
        /// return a list of all the unique dictionaryID's and layerID's from a list of full unique sourceDataSpecificationDTO's
        /// </summary>
        /// <param name="sourceDataList"></param>
        /// <returns></returns>
        public static DataDictionaryIDList GetUniqueDictionaryIDListFromSourceDataSpecificationList(List<SourceDataSpecificationDTO> sourceDataList)
        {
            DataDictionaryIDList dictionaryList = new DataDictionaryIDList();
            List<string> listOfDictionaryID              = new List<string>();
            List<string> listOfLayerID                   = new List<string> ();
            // Each spec adds its dictionary IDs as one comma-joined chunk, and adds its
            // sourceLayerID once per dictionary ID, so the two final strings line up position by
            // position. Example: layer 3 with dictionaries [10, 11] and layer 5 with [12] give
            // dictionaryIDList "10,11,12" and layerIDList "3,3,5".
            foreach (SourceDataSpecificationDTO sds in sourceDataList)
            {
                listOfDictionaryID.Add(string.Join(",", sds.dictionaryIDList));
                // The loop variable is not read; the loop only repeats the layer ID once for each
                // dictionary ID to keep the positional pairing.
                foreach (var diID in sds.dictionaryIDList)
                {
                    listOfLayerID.Add(sds.sourceLayerID.ToString());
                }
            }

            // An empty sourceDataList leaves both lists empty, so both strings come back empty.
            dictionaryList.layerIDList      = string.Join(",", listOfLayerID);
            dictionaryList.dictionaryIDList = string.Join(",", listOfDictionaryID);

            return dictionaryList;
        }

        /// <summary>
        /// Return a unique list of SourceDataSpecificationDTO from a list of CriteriaDatasetDTO
        /// </summary>
        /// <param name="criteriaDataset"></param>
        /// <returns></returns>
        public static List<SourceDataSpecificationDTO> GetUniqueSourceDataSpecificationFromCriteriaDataset(List<CriteriaDatasetDTO> criteriaDataset)
        {
            // Every dictionary entry of every member is collected, duplicates included;
            // de-duplication by layer and dictionary ID happens in the next method.
            List<CriteriaDictionaryDTO> list = new List<CriteriaDictionaryDTO>();
            foreach(CriteriaDatasetDTO dataset in criteriaDataset)
            {
                foreach(CriteriaDictionaryDTO dict in dataset.dictionaryList)
                {
                    list.Add(dict);
                }
            }
            return GetUniqueSourceDataSpecificationFromCriteriaDictionaryList(list);
        }

        /// <summary>
        /// Return a unique list of SourceDataSpecificationDTO from a list of CriteriaDictionaryDTO
        /// </summary>
        /// <param name="criteriaDictionaryList"></param>
        /// <returns></returns>
        public static List<SourceDataSpecificationDTO> GetUniqueSourceDataSpecificationFromCriteriaDictionaryList(List<CriteriaDictionaryDTO> criteriaDictionaryList)
        {
            List<SourceDataSpecificationDTO> dataList = new List<SourceDataSpecificationDTO>();

            // Distinct over layerID gives exactly one output spec per layer, however many criteria
            // or dataset members refer to that layer.
            var layersToRetrieve = (from criteria in criteriaDictionaryList select criteria.layerID).Distinct();

            SourceDataSpecificationDTO newSpec;
            IEnumerable<int> dataDictionaryIDforLayer;
            foreach (int layerID in layersToRetrieve)
            {
                newSpec  = new SourceDataSpecificationDTO();
                // Rescans the whole input for each layer and drops repeated dictionary IDs within
                // that layer. A dictionary ID used by two criteria on the same layer is listed
                // once, while the same dictionary ID on two different layers stays in both specs.
                dataDictionaryIDforLayer = (from criteria in criteriaDictionaryList where criteria.layerID == layerID select criteria.dictionaryID).Distinct();

                newSpec.sourceLayerID   = layerID;
                newSpec.dictionaryIDList = dataDictionaryIDforLayer.ToList();
                dataList.Add(newSpec);
            }
            // An empty input gives an empty list.
            return dataList;
        }

        #endregion

        #region Criteria Evaluation

        /// <summary>
        /// Evaluate the query criteria of the dataset members against the region data,
        /// returns true only if every query criteria is met
        /// </summary>
        /// <param name="regionData"></param>
        /// <param name="datasetMemberList"></param>
        /// <returns></returns>
        public static bool MeetsQueryCriteria(List<RegionDataDTO> regionData, ObservableCollection<CriteriaDatasetDTO> datasetMemberList)
        {
            // Only members flagged isQueryCriteria are tested, and always with
            // includeOnlyIfMeetsCriteria set. Each result is therefore true only when the data was
            // found, parsed, and fell inside the inclusive queryMin..queryMax range.
            List<bool> results = new List<bool>();
            foreach (var criteriaItem in datasetMemberList)
            {
                if (criteriaItem.isQueryCriteria)
                {
                    var computedValue = 0;
                    results.Add( EvaluateCriteria(regionData, criteriaItem, true, out computedValue));
                }
            }
            // Every query criterion is evaluated before any result is checked. When the collection
            // holds no query criteria, the result list is empty and the method returns true.
            foreach (var item in results)
            {
                if (!item) return false;
            }
            return true;
        }

        /// <summary>
        /// Return the result of the evaluation of a criteria, this can be only integer or floating point output.
        /// </summary>
        /// <param name="regionData"></param>
        /// <param name="criteria"></param>
        /// <param name="includeOnlyIfMeetsCriteria"></param>
        /// <param name="regionComputedDataValue"></param>
        /// <returns></returns>
        public static bool EvaluateCriteria(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, bool includeOnlyIfMeetsCriteria, out int regionComputedDataValue) 
        {
            // Dispatches on criteriaType. The two percent types go through wrappers that truncate
            // their float result to int, so a caller needing the fractional percentage should use
            // EvaluateFloatCriteria instead.
            switch (criteria.criteriaType)
            {
                case enumCriteriaType.Total:
                    {
                        return EvaluateCriteriaType_Total(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValue);
                    }
                case enumCriteriaType.TotalDifference:
                    {
                        return EvaluateCriteriaType_TotalDifference(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValue);
                    }
                case enumCriteriaType.TotalDifferenceRelativeMagnitude:
                    {
                        return EvaluateCriteriaType_TotalDifferenceRelativeMagnitude(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValue);
                    }
                case enumCriteriaType.Percent:
                    {
                        return EvaluateCriteriaType_Percent(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValue);
                    }
                case enumCriteriaType.PercentDifference:
                    {
                        return EvaluateCriteriaType_PercentDifference(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValue);
                    }
                default:
                    {
                        // A criteriaType outside the five handled values throws rather than
                        // returning false.
                        throw new Exception("invalid enumCriteriaType [" + criteria.criteriaType.ToString() + "]");
                    }
            }
        }


        /// <summary>
        /// Return the result of a criteria against the region data, assuming the output is an integer
        /// </summary>
        /// <param name="regionData"></param>
        /// <param name="criteria"></param>
        /// <param name="includeOnlyIfMeetsCriteria"></param>
        /// <param name="regionComputedDataValue"></param>
        /// <returns></returns>
        public static bool EvaluateIntCriteria(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, bool includeOnlyIfMeetsCriteria, out int regionComputedDataValue)
        {
            // Accepts only the three types whose computation is integral; Percent and
            // PercentDifference fall to the default case and throw.
            switch (criteria.criteriaType)
            {
                case enumCriteriaType.Total:
                    {
                        return EvaluateCriteriaType_Total(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValue);
                    }
                case enumCriteriaType.TotalDifference:
                    {
                        return EvaluateCriteriaType_TotalDifference(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValue);
                    }
                case enumCriteriaType.TotalDifferenceRelativeMagnitude:
                    {
                        return EvaluateCriteriaType_TotalDifferenceRelativeMagnitude(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValue);
                    }
                default:
                    {
                        throw new Exception("invalid enumCriteriaType for integer evaluation[" + criteria.criteriaType.ToString() + "]");
                    }
            }
        }

        /// <summary>
        /// Return the result of a criteria against the region data, assuming the output is a float
        /// </summary>
        /// <param name="regionData"></param>
        /// <param name="criteria"></param>
        /// <param name="includeOnlyIfMeetsCriteria"></param>
        /// <param name="regionComputedDataValueFloat"></param>
        /// <returns></returns>
        public static bool EvaluateFloatCriteria(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, bool includeOnlyIfMeetsCriteria, out float regionComputedDataValueFloat)
        {
            // Accepts only the two percent types; Total-style types throw here, so the caller must
            // pick this method or EvaluateIntCriteria according to criteriaType.
            switch (criteria.criteriaType)
            {
                case enumCriteriaType.Percent:
                    {
                        return EvaluateCriteriaType_PercentFloat(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValueFloat); 
                    }
                case enumCriteriaType.PercentDifference:
                    {
                        return EvaluateCriteriaType_PercentDifferenceFloat(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValueFloat); 
                    }
                default:
                    {
                        throw new Exception("invalid enumCriteriaType for floating point evaluation [" + criteria.criteriaType.ToString() + "]");
                    }
            }
        }

        #endregion Evaluate Public Functions

        #region Criteria Evaluation by criteria type

        private static bool EvaluateCriteriaType_Total(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, bool includeOnlyIfMeetsCriteria, out int regionComputedDataValue)
        {
            // The out value stays 0 whenever the data cannot be fetched or parsed, and the method
            // then returns false whatever includeOnlyIfMeetsCriteria is.
            regionComputedDataValue = 0;
            // Total is only storing the one value
            List<QueryCriteriaData> criteriaDataList;            
            // Exactly one joined region value is required; zero matches or several matches both
            // fail the fetch.
            if (GetDataForCriteria(regionData, criteria, 1, out criteriaDataList))
            {
                regionComputedDataValue = criteriaDataList[0].data;

                // With includeOnlyIfMeetsCriteria false, any successfully fetched value passes.
                // The range test runs only when the flag is true, and both bounds are inclusive.
                if (includeOnlyIfMeetsCriteria)
                {
                    if (regionComputedDataValue >= criteria.queryMin && regionComputedDataValue <= criteria.queryMax)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private static bool EvaluateCriteriaType_TotalDifference(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, bool includeOnlyIfMeetsCriteria, out int regionComputedDataValue)
        {
            regionComputedDataValue = 0;
            List<QueryCriteriaData> criteriaDataList;
            if (GetDataForCriteria(regionData, criteria, 2 , out criteriaDataList))
            {
                int data1 = criteriaDataList[0].data;
                int data2 = criteriaDataList[1].data;

                // Subtracts the second joined value from the first, in criteria.dictionaryList
                // order. For example, 700 and 250 give 450, and swapping the two dictionary
                // entries gives -450.
                regionComputedDataValue = data1 - data2;

                if (includeOnlyIfMeetsCriteria)
                {
                    if (regionComputedDataValue >= criteria.queryMin && regionComputedDataValue <= criteria.queryMax)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private static bool EvaluateCriteriaType_TotalDifferenceRelativeMagnitude(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, bool includeOnlyIfMeetsCriteria, out int regionComputedDataValue)
        {
            regionComputedDataValue = 0;
            List<QueryCriteriaData> criteriaDataList;

            if (GetDataForCriteria(regionData, criteria, 2 , out criteriaDataList))
            {
                int data1 = criteriaDataList[0].data;
                int data2 = criteriaDataList[1].data;

                // Maps the pair onto a 0..100 scale where 50 means equal values; the range test
                // then applies to that scaled number.
                regionComputedDataValue = CalculateRelativeMagnitude(data1, data2);
                             
                if (includeOnlyIfMeetsCriteria)
                {
                    if (regionComputedDataValue >= criteria.queryMin && regionComputedDataValue <= criteria.queryMax)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private static bool EvaluateCriteriaType_Percent(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, bool includeOnlyIfMeetsCriteria, out int regionComputedDataValue)
        {
            // floating point intercept functions
            // as luck would have it this math is the same for the these two okay ONLY BECAUSE NO PERCENT HAS 4 VALUES
            float regionComputedDataValueFloat;
            // Delegates to the float version and truncates toward zero, so 12.5 becomes 12; the
            // range test has already run on the unrounded float.
            bool returnValue = EvaluateCriteriaType_PercentFloat(regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValueFloat);            
            regionComputedDataValue = (int)regionComputedDataValueFloat;
            return returnValue;
        }


        private static bool EvaluateCriteriaType_PercentFloat(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, bool includeOnlyIfMeetsCriteria, out float regionComputedDataValueFloat)
        {
             regionComputedDataValueFloat = 0;
            List<QueryCriteriaData> criteriaDataList;
            if (GetDataForCriteria(regionData, criteria, 2 , out criteriaDataList))
            {
                int data1 = criteriaDataList[0].data;
                int data2 = criteriaDataList[1].data;

                // A zero denominator yields 0 instead of a division. That 0 is still range-tested,
                // so a range that contains 0 accepts such a region.
                if (data2 == 0)
                {
                    regionComputedDataValueFloat = 0;
                }
                else
                {
                    // Example: 25 of 200 gives (25 / 200) * 100 = 12.5.
                    regionComputedDataValueFloat = (((float)data1) / (((float)data2))) * 100;
                }

                if (includeOnlyIfMeetsCriteria)
                {
                    // queryMin and queryMax are compared with the float directly, so the bounds
                    // apply to the fractional percentage.
                    if (regionComputedDataValueFloat >= criteria.queryMin && regionComputedDataValueFloat <= criteria.queryMax)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        private static bool EvaluateCriteriaType_PercentDifference(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, bool includeOnlyIfMeetsCriteria, out int regionComputedDataValue)
        {
            // floating point intercept functions
            // as luck would have it this math is the same for the these two okay ONLY BECAUSE NO PERCENT HAS 4 VALUES
            float regionComputedDataValueFloat;
            bool returnValue = EvaluateCriteriaType_PercentDifferenceFloat( regionData, criteria, includeOnlyIfMeetsCriteria, out regionComputedDataValueFloat);
            // Uses the same truncation toward zero as the Percent wrapper; for example, -7.5
            // becomes -7.
            regionComputedDataValue = (int)regionComputedDataValueFloat;
            return returnValue;
        }

        private static bool EvaluateCriteriaType_PercentDifferenceFloat(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, bool includeOnlyIfMeetsCriteria, out float regionComputedDataValueFloat)
        {
            regionComputedDataValueFloat = 0;
            List<QueryCriteriaData> criteriaDataList;
            // Four values are required. The first pair forms one percentage and the second pair
            // forms another, taken in criteria.dictionaryList order.
            if (GetDataForCriteria(regionData, criteria, 4, out criteriaDataList))
            {
                int data1 = criteriaDataList[0].data;
                int data2 = criteriaDataList[1].data;

                // When either denominator is zero the result is 0; data3 and data4 are read only
                // after the first denominator has been checked.
                if (data2 == 0)
                {
                    regionComputedDataValueFloat = 0;
                }
                else
                {
                    float percent1 = ((((float)data1) / (((float)data2))) * 100);

                    int data3 = criteriaDataList[2].data;
                    int data4 = criteriaDataList[3].data;

                    if (data4 == 0)
                    {   
                        regionComputedDataValueFloat = 0;
                    }
                    else
                    {
                        // Example: 30 of 60 gives 50 and 20 of 80 gives 25, so the result is 50 -
                        // 25 = 25.
                        float percent2 = ((((float)data3) / (((float)data4))) * 100);
                        if (percent2 == 0)
                        {
                            regionComputedDataValueFloat = percent1;
                        }
                        else
                        {
                            regionComputedDataValueFloat = percent1 - percent2;
                        }
                    }
                }

                if (includeOnlyIfMeetsCriteria)
                {
                    if (regionComputedDataValueFloat >= criteria.queryMin && regionComputedDataValueFloat <= criteria.queryMax)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Criteria Evaluation by criteria type

        #region Common Critera Functions

        private static int CalculateRelativeMagnitude(int data1, int data2)
        {
            // Returns a value on 0..100. It is 0 when data1 is 0 (even if data2 is also 0), 100
            // when only data2 is 0, and 50 when the values are equal. It is below 50 when data1 is
            // smaller and above 50 when it is larger; the starting 50 is replaced by whichever
            // branch applies.
            int computation = 50;
            if (data1 == 0)
            {
                computation = 0;
            }
            else if (data2 == 0)
            {
                computation = 100;
            }
            else if (data1 == data2)
            {
                computation = 50; 
            }
            else if (data1 < data2)
            {
                // Example: 25 and 100 give 0.25 * 50 = 12.5, truncated to 12.
                computation = (int)(((double)data1 / (double)data2) * 50d);
            }
            else if (data1 > data2)
            {
                // Example: 100 and 25 give 50 + (1 - 0.25) * 50 = 50 + 37.5, truncated to 87.
                computation = 50 + (int)((1d - ((double)data2 / (double)data1)) * 50d);
            }
            
            return computation;
        }

        /// <summary>
        /// Get the data for an evaluation 
        /// </summary>
        /// <param name="regionData"></param>
        /// <param name="criteria"></param>
        /// <param name="expectedDataCount"></param>
        /// <param name="criteriaDataList"></param>
        /// <returns></returns>
        private static bool GetDataForCriteria(List<RegionDataDTO> regionData, CriteriaDatasetDTO criteria, int expectedDataCount, out List<QueryCriteriaData> criteriaDataList)
        {
            // Join the dictionary entries with the region data to match the correct
            // region with the correct criteria and return the data value in an object that contains
            // the name of the criteria included
            // The QueryCriteriaData object will later be checked to ensure it meets the min/max
            // of the criteria
            criteriaDataList = (from crit in criteria.dictionaryList
                                join data in regionData
                                    on new { layerID = crit.layerID, dictionaryID = crit.dictionaryID } equals new { layerID = data.sourceLayerID, dictionaryID = data.dictionaryID }
                                select new QueryCriteriaData(data.sourceLayerID, data.regionID, data.dictionaryID, data.dataValue)
                                ).ToList<QueryCriteriaData>();

            // The join produces one entry per matching (layer, dictionary) pair, in dictionaryList
            // order. A region missing a value, or holding duplicate rows for one entry, therefore
            // changes the count and fails here before any parsing.
            if (criteriaDataList.Count == expectedDataCount )
            {
                // Parsing writes each entry's integer into its data field in place, and one parse
                // failure makes the whole fetch fail.
                if (!ConvertDataToCriteriaData(criteriaDataList))
                    return false;

                return true;
            }
            
            return false;
        }

        /// <summary>
        /// convert the criteria data to integer values
        /// </summary>
        /// <param name="criteriaDataList"></param>
        /// <returns></returns>
        private static bool ConvertDataToCriteriaData(List<QueryCriteriaData> criteriaDataList)
        {
            // Stops at the first value that is not a valid int, such as a decimal or an empty
            // string. Earlier entries are already converted, but callers ignore the list once
            // false is returned.
            foreach (QueryCriteriaData data in criteriaDataList)
            {
                // could not convert to integer
                if (!int.TryParse(data.dataValue , out data.data ))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion Common Critera Functions
    }
}
