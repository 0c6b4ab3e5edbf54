using System.Collections.ObjectModel;

namespace PelvoZa.libSvOpenDistricts.Criteria
{
    /// <summary>
    /// For pipeline MEF the manager must hold the subscriber reference, otherwise it gets garbage collected.
    /// In fact, the subscriber (subsciber being the caller, the view model), isn't even told
    /// at the time of registeration.   It is only used as a key into the manager at the time of a call.
    /// So we have to keep this strut around.
    /// </summary>
    public struct CriteriaSubscriberInfo
    {
        public string subscriberName;
        public int displayCriteriaIndex;
        public ObservableCollection<CriteriaDatasetDTO> datasetCriteriaList;
    }

    public enum enumCriteriaType
    {
        Total = 0,
        Percent = 1, 
        PercentDifference = 2,
        TotalDifference = 3,
        TotalDifferenceRelativeMagnitude = 4
    }
}
