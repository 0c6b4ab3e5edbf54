/*
 * Draws a two-row checkered bar scale into a PDF box. Draw sizes the bars from the box, and
 * DrawBars lays out two rows of four bars with opposite fill. DrawUnitBar draws one bar and moves
 * the shared cursor right by its width.
 */
using C1.Silverlight.Pdf;
using System.Windows.Media;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public static class HouseMapMileageScale
    {
        public static void Draw(C1PdfDocument pdf, PDFPoint scaleCursor, double scaleBorderWidth, double scaleBorderHeight)
        {
            Pen mileageScalePen = new Pen(Colors.Black);
            mileageScalePen.Width = 1;
            double barHeight = scaleBorderHeight * 0.1;

            // Bars of half, half, one and one unit add up to three units, so together they span
            // 80% of the width with 10% left at each side. For example, a width of 300 gives a
            // margin of 30 and bars of 40, 40, 80 and 80, ending at 270.
            double barUnitWidth = scaleBorderWidth * 0.8 / 3.0; // to make room for margins
            double adjustableMargin = scaleBorderWidth * 0.1;
            DrawBars(pdf, scaleCursor, mileageScalePen, barUnitWidth, adjustableMargin, barHeight);
        }

        private static void DrawBars(C1PdfDocument pdf, PDFPoint scaleCursor, Pen mileageScalePen, double barUnitWidth, double adjustableMargin, double barHeight)
        {
            // Works on a new PDFPoint, so the moves below leave scaleCursor where it was.
            PDFPoint barCursor = new PDFPoint(scaleCursor);
            barCursor.AddX(adjustableMargin);
            barCursor.AddY(barHeight + barHeight * 0.5);
            barCursor = DrawUnitBar(pdf, mileageScalePen, barUnitWidth / 2, barHeight, barCursor, true);
            barCursor = DrawUnitBar(pdf, mileageScalePen, barUnitWidth / 2, barHeight, barCursor, false);
            barCursor = DrawUnitBar(pdf, mileageScalePen, barUnitWidth, barHeight, barCursor, true);
            barCursor = DrawUnitBar(pdf, mileageScalePen, barUnitWidth, barHeight, barCursor, false);
            // Goes back to the left margin and one bar height down, so the second row touches the
            // first: the rows start 1.5 and 2.5 bar heights below scaleCursor.
            barCursor.x = scaleCursor.x;
            barCursor.AddX(adjustableMargin);
            barCursor.AddY(barHeight);
            barCursor = DrawUnitBar(pdf, mileageScalePen, barUnitWidth / 2, barHeight, barCursor, false);
            barCursor = DrawUnitBar(pdf, mileageScalePen, barUnitWidth / 2, barHeight, barCursor, true);
            barCursor = DrawUnitBar(pdf, mileageScalePen, barUnitWidth, barHeight, barCursor, false);
            barCursor = DrawUnitBar(pdf, mileageScalePen, barUnitWidth, barHeight, barCursor, true);
        }

        private static PDFPoint DrawUnitBar(C1PdfDocument pdf, Pen mileageScalePen, double barWidth, double barHeight, PDFPoint barCursor, bool isFilled)
        {
            if (isFilled == true)
            {
                pdf.FillRectangle(Colors.Black, barCursor.x, barCursor.y, barWidth, barHeight);
            }
            pdf.DrawRectangle(mileageScalePen, barCursor.x, barCursor.y, barWidth, barHeight);
            // Returns the cursor advanced by this bar's width, ready for the next bar.
            barCursor.AddX(barWidth);
            return barCursor;
        }
    }
}
