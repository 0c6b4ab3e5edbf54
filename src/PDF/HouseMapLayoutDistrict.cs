/*
 * Builds a map page for one district. After the base constructor runs with the PDF access object,
 * page size, plan and title, it validates the district ID, converts that district's bounding box
 * and passes it to the square adjustment. It then picks page orientation and inset font size from
 * the paper size, and adds one full-page inset carrying shoreline, major highway, expressway and
 * county layers. GetDataAndDrawDocument runs last.
 */
using System;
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
    public class HouseMapLayoutDistrict : HouseMap
    {

        //For public static print of a district.
        public HouseMapLayoutDistrict(PDF_DAL pdfDAL, enumDistrictPlanPDFPrintSizes pageSize, DistrictPlan districtPlan, string mainTitle, int districtID) : base(pdfDAL, pageSize, districtPlan, mainTitle)
        {

            // Accepted IDs run from 1 to districtList.Count - 1. With 5 entries, IDs 0 and 5 throw
            // while 1 through 4 pass. The non-short-circuit | evaluates both tests every time.
            if (districtID < 1 | districtID >= districtPlan.districtList.Count)
            {
                throw new Exception("No district defined for district " + districtID);
            }

            // the district map is a square so width and hieight have to be the same.
            PelvoZa.libSvDTO.BoundingBoxDTO districtBoundingBoxLibSv = MapShapeTools.ConvertServiceBoundingBoxDTOtoLibSvDTO(districtPlan.districtList[districtID].boundingBox);
            // The converted box is passed to this square adjustment and then handed to the inset
            // below.
            HouseMap.AdjustLatLonBoundingBoxToFitSquare(districtBoundingBoxLibSv);

            double insetMapFontSize = 7.0;
            // 8x11 paper prints landscape with 12-point inset labels; every other size prints
            // portrait at 40.
            if (enumDistrictPlanPDFPrintSizes._8x11 == pageSize) {
                this.pageOrientation = enumPDFPageOrientation.Landscape;
                insetMapFontSize = 12.0;
            }

            else {
                this.pageOrientation = enumPDFPageOrientation.Portrait;
                insetMapFontSize = 40.0;
            }


            HouseMapInset mapInset = new HouseMapInset(
              0, 0, 1, 1,
              districtBoundingBoxLibSv,
               insetMapFontSize,
                true);

            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            mapInset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));

            insetList.Add(mapInset);

            // Called last, once insetList holds the inset with its four layers.
            GetDataAndDrawDocument();


        }
    }
}
