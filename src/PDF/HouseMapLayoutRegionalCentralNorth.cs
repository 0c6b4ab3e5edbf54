using PelvoZa.libSvOpenDistricts.Districts;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLayoutRegionalCentralNorth : HouseMap
    {
        public HouseMapLayoutRegionalCentralNorth(PDF_DAL pdfDAL, enumDistrictPlanPDFPrintSizes pageSize,
            DistrictPlan districtPlan, string mainTitle)
            : base(pdfDAL, pageSize, districtPlan, mainTitle)
        {
            double insetMapFontSize;
            if (enumDistrictPlanPDFPrintSizes._8x11 == pageSize)
            {
                this.pageOrientation = enumPDFPageOrientation.Landscape;
                insetMapFontSize = 12.0;
            }
            else
            {
                this.pageOrientation = enumPDFPageOrientation.Portrait;
                insetMapFontSize = 40.0;
            }

            HouseMapInset inset = new HouseMapInset(0.0, 0.0, 1.0, 1.0, centralNorthBoundingBoxLatLon, insetMapFontSize, true);
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(inset);

            GetDataAndDrawDocument();
        }
    }
}
