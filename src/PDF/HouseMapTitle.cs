/*
 * Draws a title as bold, black, upper-cased Arial text centered horizontally in the given
 * rectangle, with the font grown to the largest whole size that fits inside it with 1.0 of padding
 * on each side.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Resources;
using C1.Silverlight.Pdf;

using PelvoZa.libSvBingMapsMultiShape;
using PelvoZa.libSvOpenDistricts;
using PelvoZa.ServiceConn.DistrBldrSvcRef;
using PelvoZa.libSvOpenDistricts.Dialogs;

using PelvoZa.libSvOpenDistricts.Criteria;


namespace PelvoZa.libSvOpenDistricts.PDF
{
    public static class HouseMapTitle
    {
        public static void Draw(C1PdfDocument pdf, Rect titleRect, string titleText, C1.Silverlight.Pdf.Pen borderPen)
        {
            // Lettering padding
            double padding = 1.0;

            // Null becomes empty, so the ToUpper call below has a string to work on.
            if (string.IsNullOrEmpty(titleText)) titleText = string.Empty;

            // The starting size of rectangle height minus twice the padding is replaced by
            // FitFontSize, which searches upward from size 1.
            PDFString pdfTitle = new PDFString(pdf, "Arial", titleRect.Height - 2.0 * padding,
                                                PdfFontStyle.Bold, Colors.Black, titleText.ToUpper(), padding);

            pdfTitle.FitFontSize(titleRect.Width, titleRect.Height);
            pdfTitle.DrawCenteredX(titleRect);
        }

    }
}
