/*
 * Describes a text label placed on a PDF map by fractional offsets within the map border.
 * GetDrawingOrigin turns those fractions into a point measured from the border origin.
 */
namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLabel
    {
        public double originWidthPercent { get; set; }
        public double originHeightPercent { get; set; }
        public string text { get; set; }
        public int fontSize { get; set; }

        public HouseMapLabel(double originWidthPercent, double originHeightPercent, string text, int fontSize)
        {
            this.originWidthPercent = originWidthPercent;
            this.originHeightPercent = originHeightPercent;
            this.text = text;
            this.fontSize = fontSize;
        }

        /// <summary>
        /// get the drawing origin, percentages differ per label so pass mapBorderOrigin
        /// </summary>
        /// <returns></returns>
        public PDFPoint GetDrawingOrigin(PDFPoint mapBorderOrigin, double mapBorderWidth, double mapBorderHeight)
        {
            // Offsets are scaled by the border size. For example, a 500 by 400 border with
            // percentages 0.1 and 0.25 moves the point 50 in X and 100 in Y from mapBorderOrigin.
            PDFPoint ret = new PDFPoint(mapBorderOrigin);

            ret.AddX(mapBorderWidth * originWidthPercent);
            ret.AddY(mapBorderHeight * originHeightPercent);

            return ret;
        }
    }
}
