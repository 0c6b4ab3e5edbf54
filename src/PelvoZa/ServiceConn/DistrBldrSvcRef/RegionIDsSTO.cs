/*
 * Serializable reply that carries region ids for one layerID as a compressed byte array, plus an
 * error message field.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class RegionIDsSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public int layerID { get; set; }

        [DataMember]
        public byte[] compressedRegionIDList { get; set; }
    }
}
