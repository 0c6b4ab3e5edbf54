using System.Collections.Generic;
using Maps = Microsoft.Maps.MapControl;

using PelvoZa.ServiceConn.DistrBldrSvcRef;

//
// used by serializer for io to storage
//
namespace PelvoZa.libSvOpenDistricts.Districts
{
    public class District_XML
    {
        [System.Xml.Serialization.XmlAttributeAttribute]
        public int districtID;
        public string condensedRegionList;
        public bool isLocked;
        public int targetPopulation;

        public BoundingBoxDTO boundingBox;

        // subshape of the district shape, i.e. donut boundaries around broken up districts
        public List<DistrictSubShapeMetadata> districtSubShapeList;

        // holes in the district shape
        public List<DistrictSubShapeMetadata> districtHoleList;

        public string districtMultiMapShapeType;

        // primary shape of district consisting of subshapes
        public List<Maps.LocationCollection> districtMultiMapShapeVertices;
    }
}
