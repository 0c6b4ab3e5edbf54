/*
 * Serializable wrapper for a list of district plan type descriptions.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class DistrictPlanTypeListDTO
    {
        [DataMember]
        public ObservableCollection<DistrictPlanTypeDTO> districtPlanTypeList { get; set; }
    }
}
