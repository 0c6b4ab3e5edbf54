/*
 * Serializable description of a district plan type: a string id, a display name and its district
 * count.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class DistrictPlanTypeDTO
    {
        [DataMember]
        public string districtPlanTypeID { get; set; }

        [DataMember]
        public string displayName { get; set; }

        [DataMember]
        public int districtCount { get; set; }
    }
}
