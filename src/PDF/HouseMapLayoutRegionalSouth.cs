namespace PelvoZa.libSvOpenDistricts.PDF
{
    /*
         the source data is stored in the database in different layers.
         Some layers are used in greater cases than others.   Some are combined together, more
         often than others.  For example, the combination that creates a
         single simpilified county rectangle needs to generally be in conjunction with
         the shorelines, as well as expressways and major highways.  For that reason
         we have combined those into one layer, called the counties layer.

         Other places though, that rectangle is not as important, and we need to see more
         streets, so shorelines comes out and the rectangle represents only the district outline, perhaps of
         the congressional district we are drawing.

         When you create these lists of mapped layers, that correspond to a map inset, in certain cases
         you might mix them in with shorelines, or mix in other layers.

         */

    public class HouseMapLayoutRegionalSouth : HouseMap
    {
        public HouseMapLayoutRegionalSouth(PDF_DAL pdfDAL,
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
                                        southBoundingBoxLatLon, insetMapFontSize, true);

            iMap.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            iMap.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            iMap.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            iMap.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(iMap);

            GetDataAndDrawDocument();
        }
    }
}
