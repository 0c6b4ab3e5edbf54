/*
 * Builds a house map page with one inset covering whatever latitude/longitude box the caller
 * passes in, such as the view on screen.
 */
using PelvoZa.libSvOpenDistricts.Districts;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLayoutCurrentView : HouseMap
    {
        //For the print of the view shown on the map.
        public HouseMapLayoutCurrentView(PDF_DAL pdfDAL, enumDistrictPlanPDFPrintSizes pageSize, DistrictPlan districtPlan, string mainTitle,
            PelvoZa.libSvDTO.BoundingBoxDTO currentViewBoundingBoxLatLon)
            : base(pdfDAL, pageSize, districtPlan, mainTitle)
        {
            // The base constructor has already run at this point, so its page setup comes before
            // the inset is drawn.
            DrawSingleInsetMap(pageSize, currentViewBoundingBoxLatLon);
        }
    }
}
