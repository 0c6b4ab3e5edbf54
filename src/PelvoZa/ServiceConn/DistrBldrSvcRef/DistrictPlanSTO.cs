/*
 * Data contract that carries a district plan as a single string alongside an SVBase member.
 */
using PelvoZa.libSvDTO.supportDTO;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class DistrictPlanSTO
    {
        [DataMember]
        public SVBase sVBase{get; set;}

        [DataMember]
        public string districtPlan { get; set; }
    }
}
