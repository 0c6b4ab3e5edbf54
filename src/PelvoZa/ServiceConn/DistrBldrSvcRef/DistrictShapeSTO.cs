/*
 * Serializable reply describing one district shape: its center, its overall bounding box, one box
 * per sub-shape and per hole, and its geometry.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
    [DataContractAttribute]
    public class DistrictShapeSTO
    {
        [DataMember]
        public string errorMessage { get; set; }

        [DataMember]
        public int districtID { get; set; }

        [DataMember]
        public PointDTO centerPoint { get; set; }

        [DataMember]
        public BoundingBoxDTO districtShapeBoundingBox { get; set; }

        [DataMember]
        public ObservableCollection<BoundingBoxDTO> districtSubShapeList { get; set; }

        [DataMember]
        public ObservableCollection<BoundingBoxDTO> districtHolesList { get; set; }

        /// <summary>
        /// The geometry can travel in two forms, as a compressed byte array or as an expanded
        /// MapMultiShapeDTO; nothing in this type requires both to be set.
        /// </summary>
        [DataMember]
        public byte[] mapMultiShapeDTOCompressed { get; set; }

        [DataMember]
        public MapMultiShapeDTO mapMultiShapeDTO { get; set; }
    }
}
