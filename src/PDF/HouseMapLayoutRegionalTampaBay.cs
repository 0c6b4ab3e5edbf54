/*
 * Builds a regional map page over the tampaBayBoundingBoxLatLon area inherited from HouseMap.
 * After the base constructor runs, it chooses page orientation and inset font size from the paper
 * size. It then adds one full-page inset carrying shoreline, major highway, expressway and county
 * layers and calls GetDataAndDrawDocument. Unlike the district layout, it takes no district ID and
 * makes no square adjustment.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Resources;
using C1.Silverlight.Pdf;

using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvOpenDistricts.MapShapes;
using PelvoZa.libSvOpenDistricts.Districts;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Dialogs;

using PelvoZa.libSvDTO;


namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLayoutRegionalTampaBay : HouseMap
    {

        //For public static print.
        public HouseMapLayoutRegionalTampaBay(PDF_DAL pdfDAL, enumDistrictPlanPDFPrintSizes pageSize, DistrictPlan districtPlan, string mainTitle)
            : base(pdfDAL, pageSize, districtPlan, mainTitle)
        {

            double insetMapFontSize;
            // 8x11 paper gives landscape with font size 12; any other size gives portrait with
            // font size 40.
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

            HouseMapInset mapInset = new HouseMapInset(
               0, 0, 1, 1,
               tampaBayBoundingBoxLatLon,
               insetMapFontSize,
                true);

            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));

            insetList.Add(mapInset);

            GetDataAndDrawDocument();


        }
    }
}
