using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using C1.Silverlight.Pdf;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapLegendRowWithLineSymbol : HouseMapLegendRow
    {
        private Color symbolColor;
        private Color highlightColor;
        public HouseMapLegendRowWithLineSymbol(C1PdfDocument pdf, Color highlightColor, Color symbolColor, string name)
            : base(pdf, name)
        {
            this.symbolColor = symbolColor;
            this.highlightColor = highlightColor;
        }

        internal override void DrawSymbol(Rect rect)
        {
            double halfGuessAtSymbolHeight = rect.Y + (rect.Height / 2);
            double lineWidth = pdfString.fontSize / 4;
            double overlapLineWidth = lineWidth*2;
            // if youDraw a small line on a larger, it looks terrible
            // instead, 
            // first draw a larger wider line and then
            // draw the smaller realfeature line on top of it
            // the effect is of a very clean line right in the middle of a slightly wider line

            // draw the wider, highlight line first
            pdf.DrawLine(new Pen(highlightColor, overlapLineWidth), new Point(rect.X, halfGuessAtSymbolHeight), new Point(rect.X + rect.Width, halfGuessAtSymbolHeight));
            // draw the real line on top
            pdf.DrawLine(new Pen(symbolColor, lineWidth), new Point(rect.X, halfGuessAtSymbolHeight), new Point(rect.X + rect.Width, halfGuessAtSymbolHeight));
        }
    }

}
