/*
 * Defines a House map PDF layout with one inset framed on southeastBoundingBoxLatLon, built with
 * the arguments 0, 0, 1, 1. The inset shows four layers: shorelines, major highways, expressways
 * and counties. The 8x11 page size gives landscape with inset text size 12, and any other size
 * gives portrait with 40. The constructor finishes by calling GetDataAndDrawDocument, so
 * orientation and insets must all be set before that call.
 */
using Microsoft.Maps.MapControl.Core;
using Microsoft.Maps.MapControl.Core.Imagery;
using PelvoZa.libSvBingMapsMultiShape; 
using PelvoZa.libSvUtilities.CustomColors;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Districts;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLayoutRegionalSoutheast : HouseMap
    {
        public HouseMapLayoutRegionalSoutheast(
            PDF_DAL pdfDAL,
            enumDistrictPlanPDFPrintSizes pageSize,
            DistrictPlan districtPlan,
            string mainTitle            
        ) : base(pdfDAL, pageSize, districtPlan, mainTitle)
        {
            double insetMapFontSize;
            // Only the 8x11 size is landscape, and every other size falls through to portrait.
            if (enumDistrictPlanPDFPrintSizes._8x11 == pageSize)
            {
                pageOrientation = enumPDFPageOrientation.Landscape;
                insetMapFontSize = 12;
            }
            else
            {
                pageOrientation = enumPDFPageOrientation.Portrait;
                insetMapFontSize = 40;
            }

            HouseMapInset insetSE = new HouseMapInset(
                0, 0, 1, 1
                , southeastBoundingBoxLatLon
                , insetMapFontSize,true
            );
            insetSE.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            insetSE.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            insetSE.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            insetSE.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(insetSE);

            // Must stay last, since drawing reads the orientation and inset list configured above.
            GetDataAndDrawDocument();    
        }
    }
}
