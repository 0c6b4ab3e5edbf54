using System;
using System.Runtime.Serialization;

namespace PelvoZa.libSvDTO
{
    /// <summary>
    /// A region of a map layer with its shape, centre and bounds.
    /// </summary>
    [DataContract]
    public class RegionDTO
    {
        [DataMember]
        public int regionID { get; set; }

        [DataMember]
        public string name { get; set; }

        [DataMember]
        public MapMultiShapeDTO mapMultiShapeDTO { get; set; }

        [DataMember]
        public double centerLngX { get; set; }

        [DataMember]
        public double centerLatY { get; set; }

        [DataMember]
        public BoundingBoxDTO boundingBox { get; set; }
    }
}
