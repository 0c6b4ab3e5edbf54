/*
 * Carries one layer's regions as a compressed byte array, with its layer ID and an error message,
 * and no view bounds or zoom.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class RegionsShapesSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public int layerID { get; set; }

        [DataMember]
        public byte[] compressedRegionList { get; set; }
    }
}
