/*
 * Serializable bounding box given by its northwest and southeast corner points.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class BoundingBoxDTO
    {
        [DataMember]
        public PointDTO northWest { get; set; }

        [DataMember]
        public PointDTO southEast { get; set; }
    }
}
