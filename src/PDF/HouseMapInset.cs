using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PelvoZa.libSvDTO;
using Maps = Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapInset
    {
        public HouseMapRectSpecification rectSpecification { get; set; }
        public BoundingBoxDTO latLonInView { get; set; }
        public Rect insetXYRect { get; set; }
        public List<HouseMapLayerRegions> mapLayerRegionsList { get; set; }
        public double zoomLevel { get; set; }
        public bool showBorder { get; set; }

        public bool isRetrieved
        {
            get
            {
                foreach (HouseMapLayerRegions item in mapLayerRegionsList)
                {
                    if (!item.isRetrieved)
                    {
                        return false;
                    }
                }
                return true;
            }
            set { foreach (HouseMapLayerRegions item in mapLayerRegionsList) item.isRetrieved = value; }
         }

        public HouseMapInset(double originWidthPercent, double originHeightPercent, double rectWidthPercent, double rectHeightPercent,
            BoundingBoxDTO latLonInView, double zoomLevel, bool showBorder)
        {
            rectSpecification = new HouseMapRectSpecification(originWidthPercent, originHeightPercent, rectWidthPercent, rectHeightPercent);
            this.latLonInView = latLonInView;
            this.zoomLevel = zoomLevel;
            this.mapLayerRegionsList = new List<HouseMapLayerRegions>();
            this.showBorder = showBorder;
        }

        /// <summary>
        /// determine the actual XY values for this map inset within the overall PDF
        /// and create the rectangle.  Then adjust the SouthEast bounding box latItude to compensate.
        /// </summary>
        /// <returns></returns>
        public Rect DetermineInsetBoundaries(PDFPoint mapBorderOriginCursor, double mapBorderWidth, double mapBorderHeight)
        {
            insetXYRect = this.rectSpecification.GetDrawingRect(mapBorderOriginCursor, mapBorderWidth, mapBorderHeight);

            //
            // Compensate LAT data in SouthEast & NorthWest corners of BoundingBoxDTO
            // because the LAT->XY conversion formulas do not work linearly, especially
            // against vertical distances.  HORIZONTAL conversion from LatLon to X coordinates
            // is linear, so we use that to compensate for our vertical Y coordinates.
            //
            double longDifference = Math.Abs(latLonInView.southEast.longitude - latLonInView.northWest.longitude);
            double width = insetXYRect.Width;
            double height = insetXYRect.Height;

            double XtoUnitLonRelation = longDifference / width;

            // adjust the latitude so the vertical distance of the bounding box is the same as the XY rectangle we're working with
            latLonInView.southEast.latitude = latLonInView.northWest.latitude - (XtoUnitLonRelation * height);

            return this.insetXYRect;
        }
    }
}
