/*
 * Builds the fixed criteria datasets and tracks, per subscriber name, that subscriber's own copy
 * of one dataset and the index of the criterion it displays. GetCriteriaDataset makes new
 * CriteriaDatasetDTO objects on every call, so Subscribe gives each subscriber state it can change
 * on its own. GetActiveDictionaryIDs walks all subscribers and gathers each displayed criterion
 * and every criterion flagged as a query. It then turns them, through CriteriaDataset, into the
 * dictionary IDs needed. Subscriber state lives in a static dictionary shared across the process;
 * the constructor only creates the layers' data dictionary from the service layer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using PelvoZa.libSvOpenDistricts.DataDictionary;
using PelvoZa.libSvOpenDistricts.DataService;

namespace PelvoZa.libSvOpenDistricts.Criteria
{
    /// <summary>
    /// Holds the named criteria datasets of the program and the subscribers (grid, labels, fill) using them.
    /// Every subscriber gets its own copy of a dataset, since it keeps its own min/max and selection in it.
    /// </summary>
    public class CriteriaDatasetManager
    {
        #region Dataset Names and Dictionaries

        /// <summary>
        /// These names are both the switch cases in GetCriteriaDataset and the entries of
        /// GetDatasetNames, so a new dataset has to be added in both places.
        /// </summary>
        public const string CensusOnlyDatasetName = "Census Only";
        public const string CensusVotingAgeDatasetName = "Census Voting Age";
        public const string CensusMinorityDatasetName = "Census Minority";

        // census counts of the data dictionary, all on the census block layer
        private const int censusBlockLayerID = 0;
        /// <summary>
        /// Dictionary IDs handed to CriteriaDictionaryDTO for each criterion; every one is read on
        /// censusBlockLayerID.
        /// </summary>
        private const int totalPopulationDictionaryID = 148077;
        private const int votingAgePopulationDictionaryID = 148078;
        private const int blackPopulationDictionaryID = 148079;
        private const int hispanicPopulationDictionaryID = 148080;

        #endregion

        #region private vars
        /// <summary>
        /// Because this is static, every manager instance shares it. A later Subscribe under the
        /// same name replaces the earlier entry and its dataset copy.
        /// </summary>
        private static Dictionary<string, CriteriaSubscriberInfo> subscriberList = new Dictionary<string, CriteriaSubscriberInfo>();
        #endregion

        #region Constructor
        /// <summary>
        /// The serviceDAL is passed only to the new LayersDataDictionary; the manager keeps nothing
        /// of it.
        /// </summary>
        public CriteriaDatasetManager(ServiceDAL serviceDAL)
        {
            // the layers' data dictionary keeps its own instance (LayersDataDictionary.layersDataDictionaryInstance)
            new LayersDataDictionary(serviceDAL);
        }
        #endregion

        #region Datasets

        public static List<string> GetDatasetNames()
        {
            return new List<string> { CensusOnlyDatasetName, CensusVotingAgeDatasetName, CensusMinorityDatasetName };
        }

        /// <summary>
        /// returns a new copy of the named criteria dataset
        /// </summary>
        /// <param name="criteriaDatasetName"></param>
        /// <returns></returns>
        public static ObservableCollection<CriteriaDatasetDTO> GetCriteriaDataset(string criteriaDatasetName)
        {
            // A new collection of new DTOs is built on each call, so two callers never share
            // selection, query limits or value range.
            ObservableCollection<CriteriaDatasetDTO> dataset = new ObservableCollection<CriteriaDatasetDTO>();
            switch (criteriaDatasetName)
            {
                case CensusOnlyDatasetName:
                    dataset.Add(NewCriteria("Total Population", enumCriteriaType.Total, totalPopulationDictionaryID));
                    dataset.Add(NewCriteria("Voting Age Population", enumCriteriaType.Total, votingAgePopulationDictionaryID));
                    dataset.Add(NewCriteria("Black Population", enumCriteriaType.Total, blackPopulationDictionaryID));
                    dataset.Add(NewCriteria("Hispanic Population", enumCriteriaType.Total, hispanicPopulationDictionaryID));
                    break;
                case CensusVotingAgeDatasetName:
                    dataset.Add(NewCriteria("Total Population", enumCriteriaType.Total, totalPopulationDictionaryID));
                    dataset.Add(NewCriteria("Voting Age Population", enumCriteriaType.Total, votingAgePopulationDictionaryID));
                    // The order of IDs decides how CriteriaDataset combines them. Here total comes
                    // before voting age for the difference, and voting age before total for the
                    // percentage.
                    dataset.Add(NewCriteria("Under Voting Age", enumCriteriaType.TotalDifference, totalPopulationDictionaryID, votingAgePopulationDictionaryID));
                    dataset.Add(NewCriteria("% Voting Age", enumCriteriaType.Percent, votingAgePopulationDictionaryID, totalPopulationDictionaryID));
                    break;
                case CensusMinorityDatasetName:
                    dataset.Add(NewCriteria("Total Population", enumCriteriaType.Total, totalPopulationDictionaryID));
                    dataset.Add(NewCriteria("% Black", enumCriteriaType.Percent, blackPopulationDictionaryID, totalPopulationDictionaryID));
                    dataset.Add(NewCriteria("% Hispanic", enumCriteriaType.Percent, hispanicPopulationDictionaryID, totalPopulationDictionaryID));
                    // PercentDifference takes four IDs as two pairs, black over total and then
                    // hispanic over total, matching the four dictionaries this type needs.
                    dataset.Add(NewCriteria("% Black - % Hispanic", enumCriteriaType.PercentDifference, blackPopulationDictionaryID, totalPopulationDictionaryID, hispanicPopulationDictionaryID, totalPopulationDictionaryID));
                    dataset.Add(NewCriteria("Black / Hispanic Balance", enumCriteriaType.TotalDifferenceRelativeMagnitude, blackPopulationDictionaryID, hispanicPopulationDictionaryID));
                    break;
                default:
                    // A name that is unknown or null reaches this default and throws, instead of
                    // returning an empty dataset.
                    throw new Exception("Unknown criteria dataset [" + criteriaDatasetName + "]");
            }
            return dataset;
        }

        /// <summary>
        /// Each ID becomes a CriteriaDictionaryDTO on the census block layer with null as its third
        /// argument, in the order given. This keeps the order that the criterion type relies on.
        /// </summary>
        private static CriteriaDatasetDTO NewCriteria(string criteriaName, enumCriteriaType criteriaType, params int[] dictionaryIDs)
        {
            List<CriteriaDictionaryDTO> dictionaryList = new List<CriteriaDictionaryDTO>();
            foreach (int dictionaryID in dictionaryIDs)
            {
                dictionaryList.Add(new CriteriaDictionaryDTO(censusBlockLayerID, dictionaryID, null));
            }
            return new CriteriaDatasetDTO(criteriaName, criteriaType, dictionaryList);
        }

        #endregion

        #region Subscribers

        /// <summary>
        /// registers the subscriber and hands it its own copy of the named dataset
        /// </summary>
        /// <param name="criteriaDatasetName"></param>
        /// <param name="subscriberName"></param>
        /// <returns></returns>
        public static ObservableCollection<CriteriaDatasetDTO> Subscribe(string criteriaDatasetName, string subscriberName)
        {
            CriteriaSubscriberInfo subscriber = new CriteriaSubscriberInfo();
            subscriber.subscriberName = subscriberName;
            // -1 matches no index, so until UpdateSubscriberDisplayCriteriaIndex is called the
            // subscriber adds only its query criteria to GetActiveDictionaryIDs.
            subscriber.displayCriteriaIndex = -1;
            subscriber.datasetCriteriaList = GetCriteriaDataset(criteriaDatasetName);
            // Assigning through the indexer adds or overwrites, so subscribing again under an
            // existing name replaces its dataset instead of throwing.
            subscriberList[subscriberName] = subscriber;
            return subscriber.datasetCriteriaList;
        }

        /// <summary>
        /// An unknown subscriber name is ignored without an error.
        /// </summary>
        public static void UpdateSubscriberDisplayCriteriaIndex(string subscriberName, int displayCriteriaIndex)
        {
            if (subscriberList.ContainsKey(subscriberName))
            {
                // The entry is read, changed and written back, so the stored value is updated
                // whether CriteriaSubscriberInfo is a struct or a class.
                CriteriaSubscriberInfo subscriber = subscriberList[subscriberName];
                subscriber.displayCriteriaIndex = displayCriteriaIndex;
                subscriberList[subscriberName] = subscriber;
            }
        }

        /// <summary>
        /// the layers and dictionaries the region data must hold for the subscribers: 
        /// the criteria each one displays and every query criteria
        /// </summary>
        /// <returns></returns>
        public static DataDictionaryIDList GetActiveDictionaryIDs()
        {
            List<CriteriaDatasetDTO> activeCriteriaList = new List<CriteriaDatasetDTO>();
            foreach (CriteriaSubscriberInfo subscriber in subscriberList.Values)
            {
                for (int i = 0; i < subscriber.datasetCriteriaList.Count; i++)
                {
                    // Example: a subscriber showing index 2 whose criterion 0 is flagged as a
                    // query adds criteria 0 and 2. Criteria with the same dictionaries may come
                    // from several subscribers before the calls below reduce them.
                    if (i == subscriber.displayCriteriaIndex || subscriber.datasetCriteriaList[i].isQueryCriteria)
                    {
                        activeCriteriaList.Add(subscriber.datasetCriteriaList[i]);
                    }
                }
            }
            return CriteriaDataset.GetUniqueDictionaryIDListFromSourceDataSpecificationList(
                CriteriaDataset.GetUniqueSourceDataSpecificationFromCriteriaDataset(activeCriteriaList));
        }

        #endregion
    }
}
