/*
 * Draws a two-line footer into a PDF box: the text "Map Generated On" and today's date. Both lines
 * are sized to fit the given width and height, stacked downward from the cursor and centred across
 * the box.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using C1.Silverlight.Pdf;
using System.Windows.Media;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public class HouseMapFooterCreatedOn
    {
        public static void Draw(C1PdfDocument pdf, PDFPoint cursor, double borderWidth, double borderHeight)
        {
            // A null argument, or a box under one unit in either size, makes the call draw
            // nothing.
            if (null == pdf) return;
            if (null == cursor) return;
            if (borderHeight < 1) return;
            if (borderWidth < 1) return;

            Pen borderPen = new Pen(Colors.Black);
            borderPen.Width = 1;
            List<PDFString> borderTextList = new List<PDFString>();
            const double heightMarginPercent = 0.05;
            borderTextList.Clear();
            PDFString createdTitleString = new PDFString(pdf, "Arial", 1.0, PdfFontStyle.Regular, Colors.Black, "Map Generated On", 1.0);
            borderTextList.Add(createdTitleString);
            // The date uses the current culture's short date format at the moment of drawing.
            PDFString dateString = new PDFString(pdf, "Arial", 1.0, PdfFontStyle.Regular, Colors.Black, DateTime.Now.ToShortDateString(), 1.0);
            borderTextList.Add(dateString);
            double verticalMargin = PDFdoc.SetStringListFontSizeToFit(borderTextList, borderWidth, borderHeight, 3);
            double titleFontSize = createdTitleString.fontSize;
            double titleHeight = createdTitleString.textBoxSize.Height;
            PDFPoint textCursor = new PDFPoint(cursor.x, cursor.y);
            textCursor = new PDFPoint(cursor.x, cursor.y);
            // Text starts 5% of the box height plus one gap below the cursor; for example, a
            // 100-high box with a gap of 4 starts at y + 9.
            textCursor.AddY(borderHeight * heightMarginPercent + verticalMargin);
            foreach (PDFString pdfString in borderTextList)
            {
                pdfString.DrawCenteredX(new Rect(textCursor.x, textCursor.y, borderWidth, pdfString.textBoxSize.Height));
                // Moves down by this line's height plus the gap returned by the font-fitting step.
                textCursor.AddY(pdfString.textBoxSize.Height + verticalMargin);
            }
        }
    }
}
