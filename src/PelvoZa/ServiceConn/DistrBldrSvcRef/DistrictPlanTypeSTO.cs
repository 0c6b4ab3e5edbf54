/*
 * Serializable reply that carries district plan type data as a packed byte array, plus an error
 * message.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class DistrictPlanTypeSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public byte[] packedDataList { get; set; }
    }
}
