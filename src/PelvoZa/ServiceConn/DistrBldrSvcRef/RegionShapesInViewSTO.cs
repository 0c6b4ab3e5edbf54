/*
 * Carries one map layer's region shapes for a single map view as a data contract. It holds the
 * layer ID and inset index, the zoom level, the view's north, south, east and west bounds, the
 * regions packed into a byte array, and an error message.
 */
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class RegionShapesInViewSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public int insetLayerListIndex { get; set; }

        [DataMember]
        public int layerID { get; set; }

        [DataMember]
        public double zoomLevel { get; set; }

        [DataMember]
        public double north { get; set; }

        [DataMember]
        public double south { get; set; }

        [DataMember]
        public double east { get; set; }

        [DataMember]
        public double west { get; set; }

        [DataMember]
        public byte[] compressedRegionList { get; set; }
    }
}
