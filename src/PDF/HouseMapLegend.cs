/*
 * Draws the legend box of a house map PDF: a centered "Legend" title across the top fifth, then
 * six fixed rows, each a symbol beside its name, spread over the requested number of columns. Draw
 * places the title via DrawTitle and lays the rows out inside the middle 70% of the width. It fits
 * one font size using the first column and applies that size to every row so all columns match.
 * Row symbols take their colors from HouseMapPens.
 */
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Controls;
using C1.Silverlight.Pdf;


namespace PelvoZa.libSvOpenDistricts.PDF
{
    public static class HouseMapLegend
    {
        /// <summary>
        /// Returns without drawing if the document or cursor is null, the height is under 1, or
        /// there are no columns.
        /// </summary>
        public static void Draw(C1PdfDocument pdf, PDFPoint cursor, double borderWidth, double borderHeight, int columnCount)
        {
            if (null == pdf) return;
            if (null == cursor) return;
            if (borderHeight < 1.0) return;
            if (borderHeight < 1.0) return;
            if (columnCount < 1) return;

            Pen pen = new Pen(Colors.Black, 1.0);

            double cursorOffset = DrawTitle(pdf, cursor, borderWidth, borderHeight);

            List<HouseMapLegendRow> rowList = new List<HouseMapLegendRow>();
            rowList.Add(new HouseMapLegendRowWithTextSymbol(pdf, HouseMapPens.districtLabelColor, "District Number", "7"));
            rowList.Add(new HouseMapLegendRowWithLineSymbol(pdf, HouseMapPens.districtBoundaryHighlightColor, HouseMapPens.districtBoundaryBorderColor, "District Boundary"));
            rowList.Add(new HouseMapLegendRowWithLineSymbol(pdf, HouseMapPens.countyBoundaryHighlightColor, HouseMapPens.countyBoundaryBorderColor, "County Boundary"));
            rowList.Add(new HouseMapLegendRowWithLineSymbol(pdf, HouseMapPens.interstateBoundaryBorderHighlightColor, HouseMapPens.interstateBoundaryBorderColor, "Interstate Highway"));
            rowList.Add(new HouseMapLegendRowWithLineSymbol(pdf, HouseMapPens.majorHighwayBoundaryBorderHighlightColor, HouseMapPens.majorHighwayBoundaryBorderColor, "Major Highway"));
            rowList.Add(new HouseMapLegendRowWithLineSymbol(pdf, HouseMapPens.shorelineBoundaryHighlightColor, HouseMapPens.shorelineBoundaryBorderColor, "Shoreline"));

            // The rows get the height left under the title; with borderHeight 100, the title takes
            // 20 and the rows get 80.
            double legendHeight = borderHeight - cursorOffset;
                                                 
            double yMargin = 1.0;
            // Example with borderWidth 200 and 2 columns: each column is 140/2 = 70 wide and the
            // left margin is 30. Text is 56 wide, the symbol 7, and the symbol gap 3.5, so text
            // starts 40.5 right of cursor.x.
            double oneColumnWidth = (borderWidth * 0.7) / columnCount;
            double marginToLeftBorderAndColumn1Width = (borderWidth * (1.0 - 0.7) / 2.0);
            double columnWidth = oneColumnWidth;
            double textWidth = columnWidth * 0.80;
            double symbolWidth = columnWidth * 0.10;
            double symbolMargin = (columnWidth - textWidth - symbolWidth) / 2.0;

            double cursorToSymbol;
            double cursorToText;
            double legendRowHeight = 0.0;
            double legendRowFontSize = 0.0;

            cursorToSymbol = cursor.x + marginToLeftBorderAndColumn1Width;
            cursorToText = cursor.x + marginToLeftBorderAndColumn1Width + symbolWidth + symbolMargin;
            // Rows per column round up: 6 rows in 4 columns gives 1, and since 1*4 != 6 it becomes
            // 2, filling the columns 2, 2, 2, 0.
            int columnRowCount = rowList.Count / columnCount;
            int multipliedColumnRowCount = columnRowCount * columnCount;
            if (multipliedColumnRowCount != rowList.Count)
            {
                ++columnRowCount;
            }
            // rowIndex collects each column's strings while k walks the same rows again when
            // drawing, so both advance through rowList in step.
            for (int rowIndex = 0, k = 0, i = 0; i < columnCount; i++ )
            {
                List<PDFString> pdfStringList = new List<PDFString>();
                int j = 0;
                for (; j < columnRowCount; j++)
                {
                    if (rowIndex >= rowList.Count)
                    {
                        break;
                    }
                    pdfStringList.Add(rowList[rowIndex++].pdfString);
                }

                // Only the first column, which holds the most rows, is fitted; its row height and
                // font size are reused so rows line up across columns.
                if (i == 0)
                {
                    yMargin = PDFdoc.SetStringListFontSizeToFit(pdfStringList, textWidth, legendHeight, yMargin);
                    legendRowHeight = pdfStringList[0].textBoxSize.Height;
                    legendRowFontSize = pdfStringList[0].fontSize;
                }
                else
                {
                    // Each later column shifts right by one column width.
                    cursorToSymbol += oneColumnWidth;
                    cursorToText += oneColumnWidth;
                }

                double yOffset = cursor.y + cursorOffset + yMargin;
                for (j = 0; j < pdfStringList.Count; j++)
                {
                    if (k < rowList.Count)
                    {
                        Rect symbolRect = new Rect(cursorToSymbol, yOffset, symbolWidth, legendRowHeight);
                        Rect textRect = new Rect(cursorToText, yOffset, textWidth, legendRowHeight);
                        // The shared font size is applied before drawing so every column's text
                        // matches the fitted first column.
                        rowList[k].pdfString.UpdateFontSize(legendRowFontSize);
                        rowList[k].DrawSymbol(symbolRect);
                        rowList[k].DrawName(textRect);

                        yOffset += (legendRowHeight + yMargin);
                        ++k;
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Fits "Legend" into a box 40% of the width and 20% of the height, centers it horizontally
        /// across the full border width, and returns the box height as the vertical offset for the
        /// rows.
        /// </summary>
        private static double DrawTitle(C1PdfDocument pdf, PDFPoint legendCursor, double legendBorderWidth, double legendBorderHeight)
        {
            List<PDFString> titleStringList = new List<PDFString>();

            double legendYMargin = legendBorderHeight * 0.02;
            double legendTitleWidth = legendBorderWidth * 0.40;
            double legendTitleHeight = legendBorderHeight * 0.20;

            PDFString titleString = new PDFString(pdf, "Arial", 1, PdfFontStyle.Regular, Colors.Black, "Legend", 0);
            titleStringList.Add(titleString);
            legendYMargin = PDFdoc.SetStringListFontSizeToFit(titleStringList, legendTitleWidth, legendTitleHeight, legendYMargin);

            titleString.DrawCenteredX(new Rect(legendCursor.x, legendCursor.y, legendBorderWidth, legendTitleHeight));

            return legendTitleHeight;
        }
    }
}
