using System.Collections.Generic;
using System.Collections.ObjectModel;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// The extent of one part (straggler) or hole of a district shape, with the icon that shows it in the ribbon
    /// </summary>
    public class DistrictSubShapeMetadata
    {
        public const string stragglerIconUriString = "Images/IconDistrictStraggler.jpg";
        public const string holeIconUriString = "Images/IconDistrictHole.jpg";

        public BoundingBoxDTO boundingBox { get; set; }
        public string uriString { get; set; }

        /// <summary>
        /// one entry per part of a district that is not contiguous, none for a contiguous district
        /// </summary>
        public static List<DistrictSubShapeMetadata> GetSubShapeMetadata(bool sizeIs0Or1, ObservableCollection<BoundingBoxDTO> districtSubShapeList)
        {
            if (sizeIs0Or1)
            {
                return new List<DistrictSubShapeMetadata>();
            }
            return BuildMetadataList(districtSubShapeList, stragglerIconUriString);
        }

        public static List<DistrictSubShapeMetadata> GetSubShapeHoleMetadata(ObservableCollection<BoundingBoxDTO> districtHolesList)
        {
            return BuildMetadataList(districtHolesList, holeIconUriString);
        }

        private static List<DistrictSubShapeMetadata> BuildMetadataList(ObservableCollection<BoundingBoxDTO> boundingBoxList, string icon)
        {
            List<DistrictSubShapeMetadata> metadataList = new List<DistrictSubShapeMetadata>();
            if (boundingBoxList != null)
            {
                foreach (BoundingBoxDTO boundingBox in boundingBoxList)
                {
                    DistrictSubShapeMetadata metadata = new DistrictSubShapeMetadata();
                    metadata.boundingBox = boundingBox;
                    metadata.uriString = icon;
                    metadataList.Add(metadata);
                }
            }
            return metadataList;
        }
    }
}
