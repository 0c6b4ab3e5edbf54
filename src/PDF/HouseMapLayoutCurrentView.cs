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

            HouseMapInset mapInset = new HouseMapInset(0, 0, 1, 1, currentViewBoundingBoxLatLon, insetMapFontSize, true);
            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(mapInset);

            GetDataAndDrawDocument();
        }
    }
}
