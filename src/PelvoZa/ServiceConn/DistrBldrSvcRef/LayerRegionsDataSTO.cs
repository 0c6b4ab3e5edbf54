/*
 * Serializable reply holding the region data rows for one layerID, plus an error message field; it
 * uses the same row type as the district summary.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class LayerRegionsDataSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public int layerID { get; set; }

        [DataMember]
        public ObservableCollection<RegionDataDTO> regionsDataList { get; set; }
    }
}
