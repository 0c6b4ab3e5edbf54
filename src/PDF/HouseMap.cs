/*
 * Lays out a house district map as a PDF page and fills it in as server answers arrive. A derived
 * layout fills insetList and insetLabelList and sets pageOrientation. GetDataAndDrawDocument then
 * draws the fixed page parts, sizes each inset in a square map border and sends one shape request
 * per inset layer through PDF_DAL. The region callbacks lower regionShapesRequestCount, and
 * AttemptDrawFinalMap does nothing until that count is zero. It then draws the map and sends one
 * clipped-shape request per inset for each district with a non-empty condensed entry; their
 * callbacks register the labels. The isMapDrawn and isMapComplete flags keep drawing and
 * completion to at most once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using C1.Silverlight.Pdf;
using Microsoft.Maps.MapControl;

using PelvoZa.libSvDTO;
using PelvoZa.libSvUtilities.Logging;
using PelvoZa.libSvOpenDistricts.Census;
using PelvoZa.libSvOpenDistricts.Districts;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    /// <summary>
    /// Base of every house map layout: the layout's constructor fills insetList (and insetLabelList)
    /// and calls GetDataAndDrawDocument, which draws the page and asks the server for each inset's
    /// layers. The map is drawn once every layer is in, then the district labels are placed, and
    /// PDFdocEvents.RaisePDFMapComplete reports the end (false on the first error).
    /// </summary>
    public class HouseMap : PDFdoc
    {
        #region Private vars
        /// <summary>
        /// Sends the server requests and calls back into this map. The map is registered with it in
        /// the constructor.
        /// </summary>
        private PDF_DAL pdfDAL;
        private DistrictPlan districtPlan;
        private string mainTitle;

        /// <summary>
        /// Layer requests still outstanding. It is raised by each inset's layer count in
        /// GetDataAndDrawDocument and lowered once by each region callback; the final drawing waits
        /// for zero.
        /// </summary>
        private int regionShapesRequestCount = 0;
        /// <summary>
        /// Clipped-district requests still outstanding. When it falls to zero, the district labels
        /// are drawn and completion is raised.
        /// </summary>
        private int clippedDistrictLabelRequestCount = 0;
        /// <summary>
        /// Keeps AttemptDrawFinalMap from drawing twice if it is called again after the count has
        /// reached zero.
        /// </summary>
        private bool isMapDrawn = false;
        /// <summary>
        /// Set only by RaiseMapComplete. Once it is true, every later callback returns early, so
        /// the completion event fires at most once.
        /// </summary>
        private bool isMapComplete = false;

        /// <summary>
        /// Set in GetDataAndDrawDocument and read again in AttemptDrawFinalMap to place the inset
        /// labels, so the first must have run before the second.
        /// </summary>
        private Rect mapBorderRect;
        private PDFShapeNameManager districtLabelManager;
        #endregion

        #region Properties
        /// <summary>
        /// Read by GetDataAndDrawDocument to choose the page layout, so a layout sets it before
        /// that call, as DrawSingleInsetMap does.
        /// </summary>
        public enumPDFPageOrientation pageOrientation { get; set; }

        /// <summary>
        /// A callback's inset index is a position in this list, so the list must not change while
        /// requests are outstanding.
        /// </summary>
        private List<HouseMapInset> _insetList = new List<HouseMapInset>();
        public List<HouseMapInset> insetList
        {
            get { return _insetList; }
        }

        private List<HouseMapLabel> _insetLabelList = new List<HouseMapLabel>();
        public List<HouseMapLabel> insetLabelList
        {
            get { return _insetLabelList; }
        }
        #endregion

        #region Bounding boxes (latitude / longitude)
        // New instances for each map: HouseMapInset.DetermineInsetBoundaries adjusts the southern latitude.
        public BoundingBoxDTO floridaLatLon { get; } = new BoundingBoxDTO(31.05, -87.70, 24.40, -79.90);
        /// <summary>
        /// Arguments run north-west latitude and longitude, then south-east latitude and longitude,
        /// the order MapShapeTools passes them. For example, the gold coast box spans 27.00 down to
        /// 25.10 north and -80.95 to -79.95 east.
        /// </summary>
        public BoundingBoxDTO goldCoastLatLon { get; } = new BoundingBoxDTO(27.00, -80.95, 25.10, -79.95);
        public BoundingBoxDTO jacksonvilleLatLon { get; } = new BoundingBoxDTO(30.65, -82.05, 29.95, -81.15);
        public BoundingBoxDTO orlandoLatLon { get; } = new BoundingBoxDTO(28.90, -81.75, 28.30, -80.95);
        public BoundingBoxDTO tampaLatLon { get; } = new BoundingBoxDTO(28.25, -82.95, 27.65, -82.15);

        public BoundingBoxDTO northwestPensacolaBoundingBoxLatLon { get; } = new BoundingBoxDTO(31.05, -87.70, 30.00, -85.30);
        public BoundingBoxDTO northwestTallahasseeBoundingBoxLatLon { get; } = new BoundingBoxDTO(31.05, -85.50, 29.85, -82.90);
        public BoundingBoxDTO bigBendBoundingBoxLatLon { get; } = new BoundingBoxDTO(30.75, -84.10, 28.90, -82.00);
        public BoundingBoxDTO northeastBoundingBoxLatLon { get; } = new BoundingBoxDTO(30.85, -82.50, 29.00, -80.90);
        public BoundingBoxDTO centralNorthBoundingBoxLatLon { get; } = new BoundingBoxDTO(29.70, -82.80, 28.30, -80.70);
        public BoundingBoxDTO centralSouthBoundingBoxLatLon { get; } = new BoundingBoxDTO(28.60, -82.10, 27.00, -80.20);
        public BoundingBoxDTO southeastBoundingBoxLatLon { get; } = new BoundingBoxDTO(27.30, -80.90, 25.95, -79.95);
        public BoundingBoxDTO southBoundingBoxLatLon { get; } = new BoundingBoxDTO(27.20, -82.50, 25.00, -80.30);
        public BoundingBoxDTO tampaBayBoundingBoxLatLon { get; } = new BoundingBoxDTO(28.55, -83.00, 27.20, -81.90);
        public BoundingBoxDTO miamiDadeBoundingBoxLatLon { get; } = new BoundingBoxDTO(25.98, -80.90, 25.10, -80.10);
        #endregion

        #region Constructors
        /// <summary>
        /// pageSize goes to the base class. Nothing is drawn or requested until a layout calls
        /// GetDataAndDrawDocument.
        /// </summary>
        public HouseMap(PDF_DAL pdfDAL, enumDistrictPlanPDFPrintSizes pageSize, DistrictPlan districtPlan, string mainTitle)
            : base(pageSize)
        {
            this.pdfDAL = pdfDAL;
            this.districtPlan = districtPlan;
            this.mainTitle = mainTitle;
            pdfDAL.RegisterMap(this);
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// The layout of one inset that fills the map border with the usual layers (the current view and the
        /// regional layouts): orientation and inset font by paper size, then the document is drawn.
        /// </summary>
        protected void DrawSingleInsetMap(enumDistrictPlanPDFPrintSizes pageSize, BoundingBoxDTO boundingBoxLatLon)
        {
            double insetMapFontSize;
            // The 8x11 size goes landscape with inset font size 12; every other size goes portrait
            // with size 40.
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

            HouseMapInset inset = new HouseMapInset(0.0, 0.0, 1.0, 1.0, boundingBoxLatLon, insetMapFontSize, true);
            // The order of these adds is the drawing order in AttemptDrawFinalMap, so county
            // borders are drawn over shorelines and roads.
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.shorelines));
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.majorHighways));
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.expressways));
            inset.mapLayerRegionsList.Add(new HouseMapLayerRegions(HouseMapShapeTypes.counties));
            insetList.Add(inset);

            // Called last, because the page layout reads both the orientation and the inset set
            // just above.
            GetDataAndDrawDocument();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Widen the shorter side of the box about its center so that it covers as many degrees
        /// of latitude as of longitude.
        /// </summary>
        public static void AdjustLatLonBoundingBoxToFitSquare(BoundingBoxDTO boundingBox)
        {
            // Spans are in degrees, and the box is changed in place. For example, a box from 30
            // down to 28 north and -84 to -81 east gives latSpan 2, lonSpan 3 and half side 1.5
            // about the center (29, -82.5). The result then runs 30.5 down to 27.5 north and -84
            // to -81 east.
            double latSpan = boundingBox.northWest.latitude - boundingBox.southEast.latitude;
            double lonSpan = boundingBox.southEast.longitude - boundingBox.northWest.longitude;
            double halfSide = Math.Max(latSpan, lonSpan) / 2.0;
            double centerLat = boundingBox.southEast.latitude + latSpan / 2.0;
            double centerLon = boundingBox.northWest.longitude + lonSpan / 2.0;

            boundingBox.northWest.latitude = centerLat + halfSide;
            boundingBox.southEast.latitude = centerLat - halfSide;
            boundingBox.northWest.longitude = centerLon - halfSide;
            boundingBox.southEast.longitude = centerLon + halfSide;
        }

        /// <summary>
        /// Draw the page (title, map border, legend, compass, mileage scale, seal, footer), size
        /// each inset and ask the server for the shapes of each inset's layers.
        /// </summary>
        public void GetDataAndDrawDocument()
        {
            bool isLandscape = (enumPDFPageOrientation.Landscape == pageOrientation);
            // The margin is 2% of the shorter page side, and the title strip below it takes 5% of
            // the page height.
            double margin = Math.Min(docWidth, docHeight) * 0.02;

            Rect titleRect = new Rect(margin, margin, docWidth - 2.0 * margin, docHeight * 0.05);
            double top = titleRect.Y + titleRect.Height + margin;
            double availableHeight = docHeight - top - margin;
            double side;
            Rect panelRect;
            // the map border is square: the layouts' bounding boxes and insets are laid out for a square map
            if (isLandscape)
            {
                // Landscape puts the map on the left; its side is the smaller of the free height
                // and 78% of the width left after three margins. For example, on a 1100 by 850
                // page the margin is 17, top is 76.5 and the side is min(756.5, 818.22) = 756.5.
                // The panel takes the rest on the right, with the same height.
                side = Math.Min(availableHeight, (docWidth - 3.0 * margin) * 0.78);
                mapBorderRect = new Rect(margin, top, side, side);
                panelRect = new Rect(mapBorderRect.Right + margin, top, docWidth - mapBorderRect.Right - 2.0 * margin, side);
            }
            else
            {
                // Portrait centres the map across the page; its side is the smaller of the width
                // inside the margins and 85% of the height left after one margin. The panel fills
                // the strip below it.
                side = Math.Min(docWidth - 2.0 * margin, (availableHeight - margin) * 0.85);
                mapBorderRect = new Rect((docWidth - side) / 2.0, top, side, side);
                panelRect = new Rect(margin, mapBorderRect.Bottom + margin, docWidth - 2.0 * margin, docHeight - mapBorderRect.Bottom - 2.0 * margin);
            }

            HouseMapTitle.Draw(pdf, titleRect, mainTitle, HouseMapPens.borderPen);
            pdf.DrawRectangle(HouseMapPens.borderPen, mapBorderRect.X, mapBorderRect.Y, mapBorderRect.Width, mapBorderRect.Height);
            pdf.DrawRectangle(HouseMapPens.borderPen, panelRect.X, panelRect.Y, panelRect.Width, panelRect.Height);

            // the panel holds, in order: legend, compass, mileage scale, seal, footer
            double[] shares = { 0.35, 0.20, 0.10, 0.20, 0.15 };
            // Cells split the panel by these shares, stacked top to bottom in landscape and left
            // to right in portrait. The shares sum to 1.0, so the last cell ends at the panel's
            // edge.
            Rect[] cells = new Rect[shares.Length];
            double offset = 0.0;
            for (int i = 0; i < shares.Length; i++)
            {
                if (isLandscape)
                {
                    cells[i] = new Rect(panelRect.X, panelRect.Y + offset, panelRect.Width, panelRect.Height * shares[i]);
                    offset += panelRect.Height * shares[i];
                }
                else
                {
                    cells[i] = new Rect(panelRect.X + offset, panelRect.Y, panelRect.Width * shares[i], panelRect.Height);
                    offset += panelRect.Width * shares[i];
                }
            }

            // The last argument is 1 in the tall landscape cell and 2 in the wide portrait one.
            HouseMapLegend.Draw(pdf, new PDFPoint(cells[0].X, cells[0].Y), cells[0].Width, cells[0].Height, isLandscape ? 1 : 2);
            // The compass and seal are squares at 90% of their cell's shorter side, centred in the
            // cell.
            double compassWidth = Math.Min(cells[1].Width, cells[1].Height) * 0.9;
            HouseMapCompass.Draw(pdf, new PDFPoint(cells[1].X + (cells[1].Width - compassWidth) / 2.0, cells[1].Y + (cells[1].Height - compassWidth) / 2.0), compassWidth);
            HouseMapMileageScale.Draw(pdf, new PDFPoint(cells[2].X, cells[2].Y), cells[2].Width, cells[2].Height);
            double sealWidth = Math.Min(cells[3].Width, cells[3].Height) * 0.9;
            HouseMapSeal.Draw(pdf, new PDFPoint(cells[3].X + (cells[3].Width - sealWidth) / 2.0, cells[3].Y + (cells[3].Height - sealWidth) / 2.0), sealWidth, sealWidth);
            HouseMapFooterCreatedOn.Draw(pdf, new PDFPoint(cells[4].X, cells[4].Y), cells[4].Width, cells[4].Height);

            PDFPoint mapBorderOrigin = new PDFPoint(mapBorderRect.X, mapBorderRect.Y);
            foreach (HouseMapInset inset in insetList)
            {
                inset.DetermineInsetBoundaries(mapBorderOrigin, mapBorderRect.Width, mapBorderRect.Height);
                // The full count is added for every inset before any request is sent, so an early
                // answer cannot bring the count to zero while requests are still unsent.
                regionShapesRequestCount += inset.mapLayerRegionsList.Count;
            }

            for (int insetIndex = 0; insetIndex < insetList.Count; insetIndex++)
            {
                HouseMapInset inset = insetList[insetIndex];
                foreach (HouseMapLayerRegions layer in inset.mapLayerRegionsList)
                {
                    // The inset's list position is sent as its id. SaveRegionShapes uses it to
                    // index insetList and uses the layer id to find the layer.
                    pdfDAL.GetRegionShapesInView(insetIndex, GetLayerID(layer.layerShapeType), inset.zoomLevel, inset.latLonInView);
                }
            }
        }
        #endregion

        #region Region shapes callbacks (PDF_DAL)
        /// <summary>
        /// Stores the regions on every layer of that inset whose type maps to layerID. The count
        /// drops once per answer, even if no layer matched.
        /// </summary>
        internal void SaveRegionShapes(int insetLayerListIndex, int layerID, List<RegionDTO> regionList)
        {
            foreach (HouseMapLayerRegions layer in insetList[insetLayerListIndex].mapLayerRegionsList)
            {
                if (GetLayerID(layer.layerShapeType) == layerID)
                {
                    layer.regionList = regionList;
                    layer.isRetrieved = true;
                }
            }
            --regionShapesRequestCount;
        }

        internal void GetRegionShapesNoShapes()
        {
            // the layer has nothing in this view: it stays empty
            --regionShapesRequestCount;
        }

        internal void GetRegionShapesError(string message)
        {
            // The count is still lowered, but RaiseMapComplete(false) sets isMapComplete, so
            // AttemptDrawFinalMap and every later callback then return early.
            --regionShapesRequestCount;
            Log.NotifyUser("Unable to get map shapes for PDF : " + message);
            RaiseMapComplete(false);
        }

        /// <summary>
        /// Once every layer of every inset is in: draw the insets (districts filled in their colours,
        /// then the layers), the region names and the inset labels, then ask for the district labels.
        /// </summary>
        internal void AttemptDrawFinalMap()
        {
            // Returns while layers are still outstanding, after the map has been drawn once, or
            // after completion, including completion by an error.
            if (isMapComplete || isMapDrawn || regionShapesRequestCount > 0)
            {
                return;
            }
            isMapDrawn = true;

            // One border pen is shared by every district in every inset.
            Pen districtBorderPen = new Pen(HouseMapPens.districtBoundaryBorderColor, HouseMapPens.districtBoundaryBorderThickness);
            foreach (HouseMapInset inset in insetList)
            {
                Rect rect = inset.insetXYRect;
                // A fresh name manager per inset; it is drawn at the end of that inset's pass, so
                // county names never mix between insets.
                PDFShapeNameManager regionNameManager = new PDFShapeNameManager(this);
                if (inset.showBorder)
                {
                    // A bordered inset gets a white background first, drawn over whatever lies
                    // beneath it on the page.
                    pdf.FillRectangle(Colors.White, rect.X, rect.Y, rect.Width, rect.Height);
                }

                foreach (District district in districtPlan.districtList)
                {
                    // Skips districts with an id below 1 and districts with no shape or vertices,
                    // so id 0 is never filled.
                    if (district.districtID < 1 || null == district.districtMultiMapShape || null == district.districtMultiMapShape.Vertices)
                    {
                        continue;
                    }
                    // The colour is chosen by district id, so a district has the same colour in
                    // every inset.
                    Pen fillPen = new Pen(DistrictColors.GetColorFromIndex(district.districtID));
                    List<Point[]> rings = new List<Point[]>();
                    foreach (LocationCollection ring in district.districtMultiMapShape.Vertices)
                    {
                        List<Point> points = new List<Point>();
                        foreach (Location location in ring)
                        {
                            // X is longitude and Y is latitude, the same order GetRegionPoints
                            // uses for the layers.
                            points.Add(new Point(location.Longitude, location.Latitude));
                        }
                        rings.Add(ConvertLatLonToXYList(points, inset.latLonInView, rect, ConvertZoomLevelToRoundingDecimalPoints(inset.zoomLevel)));
                    }
                    // the rings filled as one even-odd figure, so that a hole stays empty, then each ring's border
                    pdf.SetClipRect(rect);
                    pdf.FillPolygon(fillPen.Color, rings);
                    foreach (Point[] ring in rings)
                    {
                        pdf.DrawPolygon(districtBorderPen, ring);
                    }
                    pdf.ResetClipRect();
                }

                // Layers are drawn on top of the district fills, in list order.
                foreach (HouseMapLayerRegions layer in inset.mapLayerRegionsList)
                {
                    foreach (RegionDTO region in layer.regionList)
                    {
                        foreach (List<Point> points in GetRegionPoints(region))
                        {
                            DrawLayerShape(layer.layerShapeType, points, inset, rect);
                        }
                        // Only county regions with a name get a label. It is sized by the inset's
                        // zoom level and placed from the region's center and bounding box through
                        // this inset's manager.
                        if (HouseMapShapeTypes.counties == layer.layerShapeType && !string.IsNullOrEmpty(region.name))
                        {
                            PDFString name = new PDFString(pdf, "Arial", inset.zoomLevel, PdfFontStyle.Regular,
                                HouseMapPens.countyLabelColor, region.name, HouseMapPens.countyLabelPadding);
                            regionNameManager.RegisterLabel(region.regionID, GetLayerID(layer.layerShapeType), name,
                                new PointDTO(region.centerLatY, region.centerLngX), region.boundingBox,
                                inset.latLonInView, rect, inset.zoomLevel);
                        }
                    }
                }
                // Drawn after all of this inset's layers, so the county names sit on top of the
                // lines.
                regionNameManager.Draw();

                if (inset.showBorder)
                {
                    // The outline is drawn last, over the districts and layers.
                    pdf.DrawRectangle(HouseMapPens.houseMapOutlinePen, rect.X, rect.Y, rect.Width, rect.Height);
                }
            }

            PDFPoint mapBorderOrigin = new PDFPoint(mapBorderRect.X, mapBorderRect.Y);
            foreach (HouseMapLabel label in insetLabelList)
            {
                PDFString labelString = new PDFString(pdf, "Arial", label.fontSize, PdfFontStyle.Bold, Colors.Black, label.text, 1.0);
                // Inset labels are positioned from the map border's origin and size, not an
                // inset's, and are drawn after every inset so they sit on top.
                labelString.DrawLeftAbove(label.GetDrawingOrigin(mapBorderOrigin, mapBorderRect.Width, mapBorderRect.Height));
            }

            // the district labels: each district clipped to each inset, placed at the clipped shape's center
            districtLabelManager = new PDFShapeNameManager(this);
            // The list is read from index 1, so index 0 sends no request. An entry with empty text
            // also sends none.
            List<string> condensedList = CensusGeometryCondensed.ToCondensedList(districtPlan.districtCount);
            for (int districtID = 1; districtID < condensedList.Count; districtID++)
            {
                if (condensedList[districtID].Length > 0)
                {
                    // Each district counts once per inset because one request goes to each. For
                    // example, 3 insets and 5 non-empty districts give 15. The whole count is set
                    // before any request is sent.
                    clippedDistrictLabelRequestCount += insetList.Count;
                }
            }
            // With nothing to label, no callback will come, so completion is raised here.
            if (0 == clippedDistrictLabelRequestCount)
            {
                RaiseMapComplete(true);
                return;
            }
            for (int insetIndex = 0; insetIndex < insetList.Count; insetIndex++)
            {
                for (int districtID = 1; districtID < condensedList.Count; districtID++)
                {
                    if (condensedList[districtID].Length > 0)
                    {
                        // insetIndex travels as the clipped shape id that
                        // AttemptDrawClippedDistrictLabels uses to index insetList.
                        pdfDAL.GetDistrictShapeClipped(insetIndex, districtID, condensedList[districtID], insetList[insetIndex].latLonInView);
                    }
                }
            }
        }
        #endregion

        #region District label callbacks (PDF_DAL)
        /// <summary>
        /// The label text is the district number at 1.5 times the inset's zoom level. The center
        /// comes from the server's clipped shape, and no bounding box is passed.
        /// </summary>
        internal void AttemptDrawClippedDistrictLabels(int clippedShapeID, int districtID, PointDTO centerPoint)
        {
            if (isMapComplete)
            {
                return;
            }
            HouseMapInset inset = insetList[clippedShapeID];
            PDFString label = new PDFString(pdf, "Arial", inset.zoomLevel * 1.5, PdfFontStyle.Bold,
                HouseMapPens.districtLabelColor, districtID.ToString(), HouseMapPens.districtLabelPadding);
            districtLabelManager.RegisterDistrictLabel(districtID, label, centerPoint, null,
                inset.latLonInView, inset.insetXYRect, inset.zoomLevel);
            ClippedDistrictLabelAnswered();
        }

        internal void GetClippedDistrictLabelsNotInView()
        {
            // the district has no part in this inset: no label here
            ClippedDistrictLabelAnswered();
        }

        /// <summary>
        /// The count is not lowered here. Completion as a failure makes every later label callback
        /// return early.
        /// </summary>
        internal void GetClippedDistrictLabelsError(string message)
        {
            Log.NotifyUser("Unable to place district labels for PDF : " + message);
            RaiseMapComplete(false);
        }
        #endregion

        #region Private methods
        private void ClippedDistrictLabelAnswered()
        {
            if (isMapComplete)
            {
                return;
            }
            // Pre-decrement: the answer that brings the count to zero draws every registered label
            // once and ends the map.
            if (--clippedDistrictLabelRequestCount <= 0)
            {
                districtLabelManager.Draw();
                RaiseMapComplete(true);
            }
        }

        private void RaiseMapComplete(bool success)
        {
            // The first call, whether success or error, decides the reported result; later calls
            // do nothing.
            if (!isMapComplete)
            {
                isMapComplete = true;
                PDFdocEvents.RaisePDFMapComplete(this, success);
            }
        }

        /// <summary>
        /// Counties are drawn as filled polygons. Shorelines, expressways and every other type,
        /// major highways included, are drawn as lines with a border pen and a highlight pen.
        /// </summary>
        private void DrawLayerShape(HouseMapShapeTypes shapeType, List<Point> points, HouseMapInset inset, Rect rect)
        {
            switch (shapeType)
            {
                case HouseMapShapeTypes.counties:
                    DrawPolygon(points, HouseMapPens.countyBoundaryBorderPen, HouseMapPens.countyBoundaryBorderFillPen, inset.latLonInView, rect, inset.zoomLevel);
                    break;
                case HouseMapShapeTypes.shorelines:
                    DrawPolyline(points, HouseMapPens.shorelineBoundaryBorderPen, HouseMapPens.shorelineBoundaryHighlightPen, inset.latLonInView, rect, inset.zoomLevel);
                    break;
                case HouseMapShapeTypes.expressways:
                    DrawPolyline(points, HouseMapPens.interstateBoundaryBorderPen, HouseMapPens.interstateBoundaryBorderHighlightPen, inset.latLonInView, rect, inset.zoomLevel);
                    break;
                default:
                    DrawPolyline(points, HouseMapPens.majorHighwayBoundaryBorderPen, HouseMapPens.majorHighwayBoundaryBorderHighlightPen, inset.latLonInView, rect, inset.zoomLevel);
                    break;
            }
        }

        /// <summary>
        /// Returns one point list per entry's exterior ring, with X as longitude and Y as latitude.
        /// A region without shapes gives an empty list, so nothing is drawn for it.
        /// </summary>
        private static List<List<Point>> GetRegionPoints(RegionDTO region)
        {
            List<List<Point>> rings = new List<List<Point>>();
            if (null == region.mapMultiShapeDTO || null == region.mapMultiShapeDTO.shapeList)
            {
                return rings;
            }
            foreach (MapMultiShapeEntryDTO entry in region.mapMultiShapeDTO.shapeList)
            {
                List<Point> points = new List<Point>();
                foreach (PointDTO p in entry.ExteriorRing)
                {
                    points.Add(new Point(p.longitude, p.latitude));
                }
                rings.Add(points);
            }
            return rings;
        }

        /// <summary>
        /// The service's census layer ids of the map layers.
        /// </summary>
        private static int GetLayerID(HouseMapShapeTypes shapeType)
        {
            // Any type other than these three, majorHighways included, maps to 5. SaveRegionShapes
            // matches each answer to a layer by this id.
            switch (shapeType)
            {
                case HouseMapShapeTypes.counties:
                    return 2;
                case HouseMapShapeTypes.shorelines:
                    return 3;
                case HouseMapShapeTypes.expressways:
                    return 4;
                default:
                    return 5;
            }
        }
        #endregion
    }
}
