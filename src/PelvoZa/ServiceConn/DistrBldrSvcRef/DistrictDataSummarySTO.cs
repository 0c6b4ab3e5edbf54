/*
 * Serializable reply holding the region data rows for one districtID, plus an error message field;
 * the rows reuse RegionDataDTO.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class DistrictDataSummarySTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public int districtID { get; set; }

        [DataMember]
        public ObservableCollection<RegionDataDTO> districtDataSummaryList { get; set; }
    }
}
