/*
 * Wraps one text string with its font settings and a PDF document, and keeps the measured size of
 * the text in textBoxSize. Every font size change made through UpdateFontSize rebuilds the Font
 * and measures again, so textBoxSize matches the current font. The drawing methods position text
 * using that size, and FitFontSize calls UpdateFontSize repeatedly to find the largest whole size
 * that fits a box. Setting text or fontSize directly does not measure again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Resources;
using C1.Silverlight.Pdf;

using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvOpenDistricts;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Dialogs;


namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class PDFString
    {

        C1PdfDocument pdf;

        string fontName;
        string _text = "";

        double _fontSize;
        PdfFontStyle fontStyle;
        Color color;

        /// <summary>
        /// Added on each side of the measured box when fitting, and once to the left offset in
        /// DrawCenteredX(Rect).
        /// </summary>
        double padding;		//padding sides

        private Font _font;
        private Size _textBoxSize;

        public string text
        {
            get
            {
                return this._text;
            }
            set
            {
                _text = value;
            }
        }

        public double fontSize
        {
            get
            {
                return this._fontSize;
            }
            set
            {
                _fontSize = value;
            }
        }

        public Font font
        {
            get
            {
                return this._font;
            }
            set
            {
                _font = value;
            }
        }

        public Size textBoxSize
        {
            get
            {
                return this._textBoxSize;
            }
            set
            {
                _textBoxSize = value;
            }
        }



        public PDFString(C1PdfDocument pdf, string fontName, double fontSize, PdfFontStyle fontStyle, Color color, string text, double padding)
        {

            this.pdf = pdf;

            this.fontName = fontName;
            this.fontSize = fontSize;
            this.fontStyle = fontStyle;
            this.color = color;
            this.text = text;
            this.padding = padding;

            // Measures the text at once, so textBoxSize is valid right after construction.
            UpdateFontSize(fontSize);
        }

        // if fontsize changes - resize measured font handle
        public void UpdateFontSize(double fontSize)
        {
            this.fontSize = fontSize;
            this.font = new Font(fontName, fontSize, fontStyle);

            this.textBoxSize = pdf.MeasureString(text, font);
        }

        public void Draw(System.Windows.Rect rect)
        {

            pdf.DrawString(text, font, color, rect);
        }

        // draw with xywh
        public void Draw(double x, double y, double width, double height)
        {

            pdf.DrawString(text, font, color, new Rect(x, y, width, height));
        }

        public void DrawCenteredX(Rect rect)
        {
            Rect myRect = new Rect(rect.X, rect.Y, rect.Width, rect.Height);

            // Centers by adding half the leftover width plus the padding. For example, rect width
            // 100, text width 60 and padding 1 give X + 21.
            myRect.X = myRect.X + (padding + (rect.Width - textBoxSize.Width) / 2.0);

            // Lowers Text
            double tuningFactor = 0.15;
            // Moves the rect up by 15% of the measured text height.
            myRect.Y = myRect.Y + (-textBoxSize.Height * tuningFactor);
            pdf.DrawString(text, font, color, myRect);
        }

        // x is center of draw, y is lower edge of draw.
        public void DrawCenteredX(PDFPoint cursor, Rect clipRect)
        {
            PDFPoint lowerLeft = new PDFPoint(cursor);
            // Shifts left by half the text width, so the center of the text sits on cursor.x.
            lowerLeft.AddX(-textBoxSize.Width / 2.0);

            Rect myRect = new Rect(lowerLeft.x, lowerLeft.y, textBoxSize.Width, textBoxSize.Height);

            // Lowers Text
            double tuningFactor = 0.1;
            myRect.Y = myRect.Y + (-textBoxSize.Height * tuningFactor);

            // The clip is set only around this single draw and reset right after it.
            pdf.SetClipRect(clipRect);
            pdf.DrawString(text, font, color, myRect);
            pdf.ResetClipRect();

        }

        // x is center of draw, y is lower edge of draw.
        public bool DrawInRectangle(PDFPoint cursor, Rect clipRect)
        {
            PDFPoint lowerLeft = new PDFPoint(cursor);
            bool bDrawn = false;

            // The test is inclusive and treats y as growing downward: the point counts as inside
            // when Left ≤ x ≤ Right and Top ≤ y ≤ Bottom, so points on an edge are drawn.
            // Otherwise nothing is drawn and false is returned.
            if ((clipRect.Left <= lowerLeft.x) && (lowerLeft.x <= clipRect.Right) &&
                (clipRect.Bottom >= lowerLeft.y) && (lowerLeft.y >= clipRect.Top))
            {
                DrawCenteredX(lowerLeft, clipRect);
                bDrawn = true;
            }

            return bDrawn;
        }

        // x is left edge, y is above cursor
        public void DrawLeftAbove(PDFPoint cursor)
        {
            PDFPoint lowerLeft = new PDFPoint(cursor);

            lowerLeft.AddY(-textBoxSize.Height);

            // Lowers Text - Make room for tail.
            double tuningFactor = 0.4;
            // Together with the line above, the total upward shift is 1.4 times the text height.
            lowerLeft.AddY(-textBoxSize.Height * tuningFactor);

            Rect myRect = new Rect(lowerLeft.x, lowerLeft.y, textBoxSize.Width, textBoxSize.Height);

            pdf.DrawString(text, font, color, myRect);

        }

        // Inflate font size till it encompasses max size given boundaries
        public void FitFontSize(double boundaryWidth, double boundaryHeight)
        {
            // Sizes are tried from 2 upward in whole steps, and the first size whose padded box
            // reaches either boundary stops the loop; the size before it is kept. Example: with
            // padding 1, boundary height 20, and text 17 high at size 16 but 19 high at size 17,
            // size 17 gives 21 ≥ 20, so the result is 16. If size 2 already reaches a boundary,
            // the result is 1.
            double fs = 1.0;	// start at 1
            bool fit = true;

            while (fit)
            {

                UpdateFontSize(++fs);

                double newHeight = padding + textBoxSize.Height + padding;
                double newWidth = padding + textBoxSize.Width + padding;

                if ((newWidth >= boundaryWidth) || (newHeight >= boundaryHeight))
                    fit = false;

            }

            fs = fs - 1;	// back up

            UpdateFontSize(fs);

        }


    }

}
