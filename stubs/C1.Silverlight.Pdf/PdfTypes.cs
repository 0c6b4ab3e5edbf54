// Replacement for ComponentOne's C1.Silverlight.Pdf: fonts, pens and paper kinds of C1PdfDocument.
using System;
using System.Windows.Media;

namespace C1.Silverlight.Pdf
{
    public enum PaperKind { Custom, Letter }

    [Flags]
    public enum PdfFontStyle { Regular = 0, Bold = 1, Italic = 2 }

    public class Font
    {
        public Font(string name, double size, PdfFontStyle style)
        {
            Name = name;
            Size = size;
            Style = style;
        }

        public string Name { get; private set; }
        public double Size { get; private set; }
        public PdfFontStyle Style { get; private set; }
    }

    public class Pen
    {
        public Pen(Color color) : this(color, 1.0) { }

        public Pen(Color color, double width)
        {
            Color = color;
            Width = width;
        }

        public Color Color { get; set; }
        public double Width { get; set; }
    }
}
