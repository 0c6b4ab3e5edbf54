/*
 * Builds a house map page whose single inset covers centralSouthBoundingBoxLatLon, a bounding box
 * inherited from the base class, after the base constructor has run.
 */
using PelvoZa.libSvOpenDistricts.Districts;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLayoutRegionalCentralSouth : HouseMap
    {
        public HouseMapLayoutRegionalCentralSouth(PDF_DAL pdfDAL, enumDistrictPlanPDFPrintSizes pageSize,
            DistrictPlan districtPlan, string mainTitle)
            : base(pdfDAL, pageSize, districtPlan, mainTitle)
        {
            DrawSingleInsetMap(pageSize, centralSouthBoundingBoxLatLon);
        }
    }
}
