/*
 * Serializable clipped piece of a district shape: its ids, a compressed byte array of shape data,
 * four edge coordinates and an embedded district shape reply.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class DistrictShapeClippedSTO
    {
        [DataMember]
        public int districtID { get; set; }

        [DataMember]
        public int clippedShapeID { get; set; }

        [DataMember]
        public byte[] compressedShapeList { get; set; }

        /// <summary>
        /// The edges are stored as four separate doubles rather than as a BoundingBoxDTO.
        /// </summary>
        [DataMember]
        public double north { get; set; }

        [DataMember]
        public double south { get; set; }

        [DataMember]
        public double east { get; set; }

        [DataMember]
        public double west { get; set; }

        [DataMember]
        public DistrictShapeSTO districtShapeSTO { get; set; }
    }
}
