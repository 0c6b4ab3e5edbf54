using System.Windows;
using System.Windows.Media;

using C1.Silverlight.Pdf;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    /// <summary>
    /// One row of the legend: a symbol drawn by the derived class and the row's name beside it.
    /// </summary>
    public abstract class HouseMapLegendRow
    {
        internal C1PdfDocument pdf;
        internal PDFString pdfString;

        protected HouseMapLegendRow(C1PdfDocument pdf, string name)
        {
            this.pdf = pdf;
            this.pdfString = new PDFString(pdf, "Arial", 1.0, PdfFontStyle.Regular, Colors.Black, name, 0.0);
        }

        internal abstract void DrawSymbol(Rect rect);

        internal void DrawName(Rect rect)
        {
            pdfString.Draw(rect);
        }
    }
}
