/*
 * Builds a one-inset PDF map layout of the northeast region. The constructor picks the page
 * orientation and an inset value from the page size. It then adds a single inset covering the
 * whole map area with shoreline, major highway, expressway and county layers, and finally starts
 * data retrieval and drawing.
 */
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.libSvOpenDistricts.DataService;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using System.Windows.Controls;
using Maps = Microsoft.Maps.MapControl;
using PelvoZa.libSvOpenDistricts.Dialogs;
using PelvoZa.SilverlightOpenDistricts;
using System.Windows;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.DataDictionary;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLayoutRegionalNortheast : HouseMap
    {
        public HouseMapLayoutRegionalNortheast(PDF_DAL pdfDAL, enumDistrictPlanPDFPrintSizes pageSize,
            DistrictPlan districtPlan, string mainTitle)
            : base(pdfDAL, pageSize, districtPlan, mainTitle)
        {
            // The starting 7 is replaced in both branches: 12 for the 8x11 landscape page, and 40
            // for every other size, which prints portrait.
            double insetMapFontSize = 7;

            //
            // Assemble the Print Document based on the given page size parameter
            //
            if (enumDistrictPlanPDFPrintSizes._8x11 == pageSize)
            {
                this.pageOrientation = enumPDFPageOrientation.Landscape;
                insetMapFontSize = 12;
            }
            else
            {
                this.pageOrientation = enumPDFPageOrientation.Portrait;
                insetMapFontSize = 40;
            }

            // Northeast regional inset
            HouseMapInset inset = new HouseMapInset(0, 0.0, 1, 1, northeastBoundingBoxLatLon, insetMapFontSize, true);
            // The inset spans the full map border (origin 0,0, size 1 by 1) with its border shown.
            // The layer entries are added in this order.
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            this.insetList.Add(inset);

            GetDataAndDrawDocument();
        }
    }
}
