namespace PelvoZa.libSvOpenDistricts.PDF
{
    /// <summary>
    /// Where a shape's name goes on the page: its center point and the size of its text box.
    /// </summary>
    public class PDFShapeNamePosition
    {
        public PDFPoint centerPoint { get; set; }
        public double width { get; set; }
        public double height { get; set; }

        public PDFShapeNamePosition(PDFPoint centerPoint, double width, double height)
        {
            this.centerPoint = centerPoint;
            this.width = width;
            this.height = height;
        }
    }
}
