/*
 * Builds a house map page whose single inset covers bigBendBoundingBoxLatLon, a bounding box
 * inherited from the base class, after the base constructor has run.
 */
using PelvoZa.libSvOpenDistricts.Districts;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLayoutRegionalBigBend : HouseMap
    {
        public HouseMapLayoutRegionalBigBend(PDF_DAL pdfDAL, enumDistrictPlanPDFPrintSizes pageSize,
            DistrictPlan districtPlan, string mainTitle)
            : base(pdfDAL, pageSize, districtPlan, mainTitle)
        {
            DrawSingleInsetMap(pageSize, bigBendBoundingBoxLatLon);
        }
    }
}
