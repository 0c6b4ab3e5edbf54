using Microsoft.Maps.MapControl;
using PelvoZa.libSvDTO;
using System.Collections.Generic;
using System.Windows;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class PDFShapeNameManager
    {
        private PDFdoc pdf = null;
        private List<PDFShapeName> shapeNameList = new List<PDFShapeName>();
        public List<PDFShapeName> clippedShapeNameList = new List<PDFShapeName>();
        public List<PDFShapeName> clippedDistrictNameList = new List<PDFShapeName>();

        // Assume there are many PDFs to a set.   PDFs are contained in a Set.
        public PDFShapeNameManager(PDFdoc pdf)
        {
            this.pdf = pdf;
        }

        internal void RegisterDistrictLabel(int districtID,
                                PDFString shapeName, PointDTO shapeCenterLatLon,
                                BoundingBoxDTO shapeBoundingBoxLatLon,
                                BoundingBoxDTO mapBoundingBoxLatLon, Rect mapInsetXYRect,
                                double zoomLevel)
        {
            if (!(string.Empty == shapeName.text))
            {
                PDFShapeName pdfShapeName = new PDFShapeName(districtID, -1, shapeName, shapeCenterLatLon,
                          shapeBoundingBoxLatLon, mapBoundingBoxLatLon,
                          mapInsetXYRect, zoomLevel);
                clippedDistrictNameList.Add(pdfShapeName);
            }
        }

        // Called for every shape in the map set.   
        // named inconsistently.  Should be District Labels for consistency with above function name.
        public void RegisterLabel(int regionID, int layerID,
                                PDFString shapeName, PointDTO shapeCenterLatLon,
                                BoundingBoxDTO shapeBoundingBoxLatLon,
                                BoundingBoxDTO mapBoundingBoxLatLon, Rect clipRect,
                                double zoomLevel)
        {
            if (!(string.Empty == shapeName.text))
            {
                PDFShapeName pdfShapeName = new PDFShapeName(regionID, layerID, shapeName, shapeCenterLatLon,
                          shapeBoundingBoxLatLon, mapBoundingBoxLatLon,
                          clipRect, zoomLevel);
                shapeNameList.Add(pdfShapeName);
            }
        }


        public List<PDFClippedDistrictLabel> Draw()
        {
            foreach (PDFShapeName pdfShapeName in shapeNameList)
            {
                pdfShapeName.name.DrawCenteredX(
                    pdfShapeName.position.centerPoint, pdfShapeName.mapInsetXYRect);
            }

            // Draw the clipped district names and store the ones that didn't work out.
            List<PDFClippedDistrictLabel>
                clippedDistrictLabelsList = new List<PDFClippedDistrictLabel>();
            int clippedNameIndex = 0;
            foreach (PDFShapeName pdfShapeName in clippedDistrictNameList)
            {
                // if false it didn't fit.
                if (!pdfShapeName.name.DrawInRectangle(
                    pdfShapeName.position.centerPoint, pdfShapeName.mapInsetXYRect))
                {
                    clippedDistrictLabelsList.Add(new PDFClippedDistrictLabel(clippedNameIndex++, pdfShapeName));
                }
            }

            return clippedDistrictLabelsList;
        }
    }

    // Initially holds the representation of a shape in the original Set, with the
    // original geographic typology bounding box.
    // When this shape is placed into a PDF together with other shapes
    // that don't follow the exact same type and scale (according to the design choice),
    // Those shapes are then laid down in a new scaled fixed rectangular region, and manipulated so
    // they scale into that new rectangle.
    // When a name is put into that Set, the set needs to know about those possibilities, and 
    // then rescale the name to the new rectangle if the shape is repositioned and resized.   
    public class PDFShapeName
    {
        private PDFString _name;
        public PDFString name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _regionID;
        public int regionID
        {
            get { return _regionID; }
            set { _regionID = value; }
        }

        private int _layerID;
        public int layerID
        {
            get { return _layerID; }
            set { _layerID = value; }
        }

        private PDFShapeNamePosition _position;
        public PDFShapeNamePosition position
        {
            get { return _position; }
            set { _position = value; }
        }

        private BoundingBoxDTO _shapeBoundingBoxLatLon;
        public BoundingBoxDTO shapeBoundingBoxLatLon
        {
            get { return _shapeBoundingBoxLatLon; }
            set { _shapeBoundingBoxLatLon = value; }
        }

        private BoundingBoxDTO _mapBoundingBoxLatLon;
        public BoundingBoxDTO mapBoundingBoxLatLon
        {
            get { return _mapBoundingBoxLatLon; }
            set { _mapBoundingBoxLatLon = value; }
        }

        private Rect _mapInsetXYRect;
        public Rect mapInsetXYRect
        {
            get { return _mapInsetXYRect; }
            set { _mapInsetXYRect = value; }
        }

        private double _zoomLevel;
        public double zoomLevel
        {
            get { return _zoomLevel; }
            set { _zoomLevel = value; }
        }

        // These are built at the time the source bounding box, and map bounding box are known.
        // That is when the name is sent to this layout class.
        public PDFShapeName(int regionID, int layerID, PDFString shapeName,
                      PointDTO shapeCenterLatLon,
                      BoundingBoxDTO shapeBoundingBoxLatLon,
                      BoundingBoxDTO mapBoundingBoxLatLon, Rect mapInsetXYRect,
                      double zoomLevel)
        {
            this.layerID = layerID;
            this.regionID = regionID;
            this.name = shapeName;
            this.shapeBoundingBoxLatLon = shapeBoundingBoxLatLon;
            this.mapBoundingBoxLatLon = mapBoundingBoxLatLon;
            this.mapInsetXYRect = mapInsetXYRect;
            this.zoomLevel = zoomLevel;

            this.mapInsetXYRect = UpdateCenterPoint(shapeCenterLatLon);
        }

        public Rect UpdateCenterPoint(PointDTO shapeCenterLatLon)
        {
            PDFPoint centerPoint = PDFdoc.ConvertPointToXY(mapBoundingBoxLatLon,
                        mapInsetXYRect, shapeCenterLatLon.longitude,
                        shapeCenterLatLon.latitude, zoomLevel);
            position = new PDFShapeNamePosition(centerPoint,
                        name.textBoxSize.Width, name.textBoxSize.Height);

            return mapInsetXYRect;
        }
    }
}
