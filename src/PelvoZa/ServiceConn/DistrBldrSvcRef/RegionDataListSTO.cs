/*
 * Serializable reply that carries a list of name and value string pairs, plus an error message
 * field.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class RegionDataListSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public ObservableCollection<RegionDataNameAndValueDTO> regionDataList { get; set; }
    }
}
