namespace PelvoZa.libSvOpenDistricts.PDF
{

    /*
    * Miami Dade County is very elongated East and West.
    * Maybe in a similar fashion we can create a simpler label for these less seen maps
    * that just has the county name and a box outline in that abutting location.    This saves significant
    * real estate, since those counties really aren't that important.
    */

    public class HouseMapLayoutRegionalMiamiDade : HouseMap
    {
        public HouseMapLayoutRegionalMiamiDade(PDF_DAL pdfDAL,
                    enumDistrictPlanPDFPrintSizes pageSize,
                    libSvOpenDistricts.Districts.DistrictPlan districtPlan, 
                    string mainTitle)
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
            HouseMapInset iMap = new HouseMapInset(0.0, 0.0, 1.0, 1.0, 
                                    miamiDadeBoundingBoxLatLon, insetMapFontSize, true);

            iMap.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            iMap.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            iMap.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            iMap.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(iMap);

            GetDataAndDrawDocument();
        }
    }
}
