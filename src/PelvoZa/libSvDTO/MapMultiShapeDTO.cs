using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PelvoZa.libSvDTO
{
    public enum MapMultiShapeType
    {
        Polygon,
        MultiPolygon
    }

    /// <summary>
    /// One ring of a multi-shape, as a list of points.
    /// </summary>
    [DataContract]
    public class MapMultiShapeEntryDTO
    {
        [DataMember]
        public MapMultiShapeType shapeType { get; set; }

        [DataMember]
        public List<PointDTO> ExteriorRing { get; set; }
    }

    /// <summary>
    /// A shape made of several rings (a district or a census region on the map).
    /// </summary>
    [DataContract]
    public class MapMultiShapeDTO
    {
        [DataMember]
        public MapMultiShapeType shapeType { get; set; }

        [DataMember]
        public List<MapMultiShapeEntryDTO> shapeList { get; set; }
    }
}
