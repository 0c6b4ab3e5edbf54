/*
 * Describes a sub-rectangle of a container, such as a page, as four fractions of the container's
 * width and height, and turns them into absolute coordinates. GetDrawingOrigin offsets a copy of
 * the container origin, and GetDrawingRect reuses that origin and adds the scaled width and
 * height.
 */
using System.Windows;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    /*
     * Used to define the drawing rectangle within a larger container (like a page).
     */
    public class HouseMapRectSpecification
    {
        private double _originWidthPercent;
        public double originWidthPercent
        {
            get { return _originWidthPercent; }
            set { _originWidthPercent = value; }
        }

        private double _originHeightPercent;
        public double originHeightPercent
        {
            get { return _originHeightPercent; }
            set { _originHeightPercent = value; }
        }

        private double _rectWidthPercent;
        public double rectWidthPercent
        {
            get { return _rectWidthPercent; }
            set { _rectWidthPercent = value; }
        }

        private double _rectHeightPercent;
        public double rectHeightPercent
        {
            get { return _rectHeightPercent; }
            set { _rectHeightPercent = value; }
        }

        public HouseMapRectSpecification(double originWidthPercent, double originHeightPercent,
                        double rectWidthPercent, double rectHeightPercent)
        {
            this.originWidthPercent = originWidthPercent;
            this.originHeightPercent = originHeightPercent;
            this.rectWidthPercent = rectWidthPercent;
            this.rectHeightPercent = rectHeightPercent;
        }

        /// <summary>
        /// Works on a copy made by the PDFPoint copy constructor, so the caller's mapBorderOrigin
        /// is not moved. The values are multipliers rather than whole percentages, so 0.25 means a
        /// quarter.
        /// </summary>
        public PDFPoint GetDrawingOrigin(PDFPoint mapBorderOrigin, double mapBorderWidth, double mapBorderHeight)
        {
            PDFPoint drawingOrigin = new PDFPoint(mapBorderOrigin);
            drawingOrigin.AddX(mapBorderWidth * originWidthPercent);
            drawingOrigin.AddY(mapBorderHeight * originHeightPercent);

            return drawingOrigin;
        }

        /// <summary>
        /// Example: a border origin of (100, 50) with width 400 and height 300, and a spec of (0.1,
        /// 0.2, 0.5, 0.5), give an origin of (140, 110) and a size of 200 by 150.
        /// </summary>
        public Rect GetDrawingRect(PDFPoint mapBorderOrigin, double mapBorderWidth, double mapBorderHeight)
        {
            PDFPoint drawingOrigin = GetDrawingOrigin(mapBorderOrigin, mapBorderWidth, mapBorderHeight);
            double outputWidth = mapBorderWidth * rectWidthPercent;
            double outputHeight = mapBorderHeight * rectHeightPercent;
            return new Rect(drawingOrigin.x, drawingOrigin.y, outputWidth, outputHeight);
        }

    }
}
