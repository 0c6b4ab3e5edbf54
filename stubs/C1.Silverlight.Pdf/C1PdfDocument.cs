// Replacement for ComponentOne's C1.Silverlight.Pdf (C1PdfDocument): the same drawing calls, written through PdfSharpCore.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PdfSharpCore.Drawing;
using PdfSharpCore.Fonts;
using PdfSharpCore.Pdf;

namespace C1.Silverlight.Pdf
{
    /// <summary>
    /// A PDF document drawn in points with the origin at the top left of the page, as Silverlight draws.
    /// </summary>
    public class C1PdfDocument
    {
        readonly PdfDocument document = new PdfDocument();
        PdfPage page;
        XGraphics graphics;
        XGraphicsState clipState;

        static C1PdfDocument()
        {
            if (!(GlobalFontSettings.FontResolver is DejaVuFontResolver))
            {
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
        }

        public C1PdfDocument() : this(PaperKind.Letter) { }

        /// <summary>Letter size for every kind until PageSize sets the size.</summary>
        public C1PdfDocument(PaperKind paperKind)
        {
            page = document.AddPage();
            PageSize = new Size(8.5 * 72, 11 * 72); // points, 72 to the inch
            NumberDecimalDigits = 2;
        }

        /// <summary>Size of the current page in points.</summary>
        public Size PageSize
        {
            get { return new Size(page.Width.Point, page.Height.Point); }
            set
            {
                // XGraphics flips y with the page height it was made for, so a resized page gets a new one.
                CloseGraphics();
                page.Width = XUnit.FromPoint(value.Width);
                page.Height = XUnit.FromPoint(value.Height);
            }
        }

        /// <summary>Coordinates are rounded to this many decimals.</summary>
        public int NumberDecimalDigits { get; set; }

        public Rect PageRectangle
        {
            get { return new Rect(0, 0, page.Width.Point, page.Height.Point); }
        }

        XGraphics Graphics
        {
            get
            {
                if (graphics == null)
                {
                    graphics = XGraphics.FromPdfPage(page);
                }
                return graphics;
            }
        }

        void CloseGraphics()
        {
            if (graphics != null)
            {
                graphics.Dispose();
                graphics = null;
                clipState = null;
            }
        }

        public void Save(Stream stream)
        {
            CloseGraphics();
            document.Save(stream, false);
        }

        #region Conversions
        double R(double v) { return Math.Round(v, NumberDecimalDigits); }

        XPoint[] ToXPoints(Point[] points)
        {
            return points.Select(p => new XPoint(R(p.X), R(p.Y))).ToArray();
        }

        static XColor ToXColor(Color color) { return XColor.FromArgb(color.A, color.R, color.G, color.B); }

        static XPen ToXPen(Pen pen)
        {
            return new XPen(ToXColor(pen.Color), pen.Width) { LineJoin = XLineJoin.Round, LineCap = XLineCap.Round };
        }

        static XFont ToXFont(Font font)
        {
            XFontStyle style = XFontStyle.Regular;
            if ((font.Style & PdfFontStyle.Bold) != 0) style |= XFontStyle.Bold;
            if ((font.Style & PdfFontStyle.Italic) != 0) style |= XFontStyle.Italic;
            return new XFont(font.Name, font.Size, style, new XPdfFontOptions(PdfFontEncoding.Unicode));
        }
        #endregion Conversions

        #region Text
        /// <summary>Size of the text on one line per paragraph (no wrapping).</summary>
        public Size MeasureString(string text, Font font)
        {
            XFont xfont = ToXFont(font);
            string[] lines = (text ?? "").Split('\n');
            double width = lines.Max(l => Graphics.MeasureString(l.TrimEnd('\r'), xfont).Width);
            return new Size(width, lines.Length * xfont.GetHeight());
        }

        /// <summary>Draws the text from the rectangle's top left, wrapped at word breaks to the rectangle's width.</summary>
        public void DrawString(string text, Font font, Color color, Rect rc)
        {
            if (string.IsNullOrEmpty(text) || color.A == 0)
            {
                return;
            }
            XFont xfont = ToXFont(font);
            XBrush brush = new XSolidBrush(ToXColor(color));
            double y = rc.Y;
            foreach (string line in WrapLines(text, xfont, rc.Width))
            {
                Graphics.DrawString(line, xfont, brush, R(rc.X), R(y), XStringFormats.TopLeft);
                y += xfont.GetHeight();
            }
        }

        IEnumerable<string> WrapLines(string text, XFont font, double width)
        {
            foreach (string paragraph in text.Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.TrimEnd('\r').Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    // a little slack so that a rectangle made from MeasureString keeps its text on one line
                    if (line.Length > 0 && width > 0 && Graphics.MeasureString(candidate, font).Width > width + 0.5)
                    {
                        yield return line;
                        candidate = word;
                    }
                    line = candidate;
                }
                yield return line;
            }
        }
        #endregion Text

        #region Shapes
        public void DrawLine(Pen pen, Point pt1, Point pt2)
        {
            Graphics.DrawLine(ToXPen(pen), R(pt1.X), R(pt1.Y), R(pt2.X), R(pt2.Y));
        }

        public void DrawLines(Pen pen, Point[] points)
        {
            if (points.Length >= 2)
            {
                Graphics.DrawLines(ToXPen(pen), ToXPoints(points));
            }
        }

        public void DrawPolygon(Pen pen, Point[] points)
        {
            if (points.Length >= 2)
            {
                Graphics.DrawPolygon(ToXPen(pen), ToXPoints(points));
            }
        }

        public void FillPolygon(Color color, Point[] points)
        {
            FillPolygon(color, new[] { points });
        }

        /// <summary>Fills the rings as one figure, even-odd, so that a ring inside another (a hole) stays empty.</summary>
        public void FillPolygon(Color color, IEnumerable<Point[]> rings)
        {
            XGraphicsPath path = new XGraphicsPath { FillMode = XFillMode.Alternate };
            foreach (Point[] points in rings.Where(r => r.Length >= 3))
            {
                path.AddPolygon(ToXPoints(points));
            }
            if (color.A != 0)
            {
                Graphics.DrawPath(new XSolidBrush(ToXColor(color)), path);
            }
        }

        public void DrawRectangle(Pen pen, double x, double y, double width, double height)
        {
            Graphics.DrawRectangle(ToXPen(pen), R(x), R(y), R(width), R(height));
        }

        public void FillRectangle(Color color, double x, double y, double width, double height)
        {
            if (color.A != 0)
            {
                Graphics.DrawRectangle(new XSolidBrush(ToXColor(color)), R(x), R(y), R(width), R(height));
            }
        }

        /// <summary>Draws the bitmap's source image (PNG, JPEG, ...) stretched to the rectangle.</summary>
        public void DrawImage(WriteableBitmap img, Rect rc)
        {
            byte[] bytes = img.SourceBytes;
            using (XImage image = XImage.FromStream(() => new MemoryStream(bytes)))
            {
                Graphics.DrawImage(image, R(rc.X), R(rc.Y), R(rc.Width), R(rc.Height));
            }
        }
        #endregion Shapes

        #region Clipping
        /// <summary>Clips later drawing to the rectangle, replacing any clip set before.</summary>
        public void SetClipRect(Rect rc)
        {
            ResetClipRect();
            clipState = Graphics.Save();
            Graphics.IntersectClip(new XRect(R(rc.X), R(rc.Y), R(rc.Width), R(rc.Height)));
        }

        public void ResetClipRect()
        {
            if (clipState != null)
            {
                Graphics.Restore(clipState);
                clipState = null;
            }
        }
        #endregion Clipping
    }
}
