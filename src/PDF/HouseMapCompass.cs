/*
 * Draws a black compass rose into a C1 PDF document, inside a square whose top-left corner is
 * compassOrigin and whose side is compassWidth. Draw derives every size from that width, places
 * the N, S, E and W letters with DrawLetter, then draws sixteen narrow triangles with
 * DrawCompassStarPoint, two for each of four straight and four diagonal rays. In each pair one
 * triangle is filled and the other outlined, on opposite sides of the same ray, so each point
 * shows a dark half and a light half. In this frame x grows rightward and y grows downward from
 * the origin.
 */
using C1.Silverlight.Pdf;
using System.Collections.Generic;
using System.Windows;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public static class HouseMapCompass
    {
        /// <summary>
        /// Only compassWidth scales the drawing. For a width of 80 the radius is 40, the letters
        /// are 10 high, straight tips reach 30 from the center, diagonal tips sit 15 along each
        /// axis (about 21 away), and inner corners use 9 and 4.5. The calls run around the center,
        /// starting and ending on the ray toward smaller x. On a straight ray the inner corner lies
        /// 0.3 of the tip length along it and 0.15 across it; on a diagonal it sits at those two
        /// values on x and y, swapped for the pair's other triangle.
        /// </summary>
        public static void Draw(C1PdfDocument pdf, PDFPoint compassOrigin, double compassWidth)
        {
            // The center lies half the width right of and below the origin, so the rose fills a
            // compassWidth square.
            PDFPoint compassCenter = new PDFPoint(compassOrigin.x + compassWidth / 2.0, compassOrigin.y + compassWidth / 2.0);
            double compassRadius = compassWidth / 2.0;

            // One eighth of the width is kept free at the edge. Tips stop that far short of the
            // radius to leave room for the letters, and the letter font height reuses the same
            // value.
            double compassArrowHeadWidth = compassWidth * 0.125;
            double compassCenterOffset = compassArrowHeadWidth / 2.0;
            double compassArrowMaxRadiusOffset = compassRadius - compassArrowHeadWidth;
            // Diagonal tips use half the straight tip length on both axes, so they land about 0.71
            // times as far from the center as straight tips.
            double compassDoubleArrowMaxRadiusOffset = compassArrowMaxRadiusOffset * 0.5;

            // Inner corners are fractions of the straight tip length, so the triangles keep the
            // same narrow shape at any compass size.
            double compassArrowInnerRadiusMinus = compassArrowMaxRadiusOffset * 0.15;
            double compassArrowInnerRadiusPlus = compassArrowMaxRadiusOffset * 0.3;

            double textOffset = compassArrowHeadWidth;
            double textFontHeight = textOffset;

            // Number of box heights by which the S letter is lifted above the bottom edge of the
            // square.
            double offsetMarkOffset = 1.5;

            // First set the Letters
            PDFString compassLetterN = 
                new PDFString(pdf, "Arial", textFontHeight, PdfFontStyle.Bold, System.Windows.Media.Colors.Black, "N", 1.0);
            PDFString compassLetterS = 
                new PDFString(pdf, "Arial", textFontHeight, PdfFontStyle.Bold, System.Windows.Media.Colors.Black, "S", 1.0);
            PDFString compassLetterE = 
                new PDFString(pdf, "Arial", textFontHeight, PdfFontStyle.Bold, System.Windows.Media.Colors.Black, "E", 1.0);
            PDFString compassLetterW = 
                new PDFString(pdf, "Arial", textFontHeight, PdfFontStyle.Bold, System.Windows.Media.Colors.Black, "W", 1.0);

            // Draw The Letters
            // Draw The North & South Letter Labels
            DrawLetter(pdf, compassLetterN, 
                new PDFPoint(compassOrigin.x + compassRadius - (compassLetterN.textBoxSize.Width / 2.0),
                compassOrigin.y)
                );
            // S is centered horizontally like N, which sits flush at the top, but S is raised by
            // offsetMarkOffset box heights from the bottom.
            DrawLetter(pdf, compassLetterS,
                new PDFPoint(compassOrigin.x + compassRadius - (compassLetterS.textBoxSize.Width / 2.0),
                compassOrigin.y + compassWidth - (compassLetterS.textBoxSize.Height * offsetMarkOffset))
                );

            // Draw The East & West Letter Labels
            DrawLetter(pdf, compassLetterE,
                new PDFPoint(compassOrigin.x + compassWidth - compassLetterE.textBoxSize.Width,
                    compassOrigin.y + compassRadius - (compassLetterE.textBoxSize.Height / 2.0))
                );
            // W sits flush with the left edge and E flush with the right edge; both are centered
            // vertically on the compass center using their own box heights.
            DrawLetter(pdf, compassLetterW,
                new PDFPoint(compassOrigin.x,
                    compassOrigin.y + compassRadius - (compassLetterW.textBoxSize.Height / 2.0))
                );

            // set the Pen width when not filling in the point
            double penSize = 1.0;

            // Draw The Compass Arrows, from each of 16 Points
            // Right
            DrawCompassStarPoint(pdf, compassCenter, 
                -compassArrowMaxRadiusOffset, 0.0, 
                -compassArrowInnerRadiusPlus, -compassArrowInnerRadiusMinus, 
                true, penSize);
            // Up and Right
            DrawCompassStarPoint(pdf, compassCenter,
                -compassDoubleArrowMaxRadiusOffset, -compassDoubleArrowMaxRadiusOffset, 
                -compassArrowInnerRadiusPlus, -compassArrowInnerRadiusMinus, 
                false, penSize);
            // Right and Up
            DrawCompassStarPoint(pdf, compassCenter,
                -compassDoubleArrowMaxRadiusOffset, -compassDoubleArrowMaxRadiusOffset, 
                -compassArrowInnerRadiusMinus, -compassArrowInnerRadiusPlus, 
                true, penSize);
            // Up
            DrawCompassStarPoint(pdf, compassCenter,
                 0.0, -compassArrowMaxRadiusOffset,  
                -compassArrowInnerRadiusMinus, -compassArrowInnerRadiusPlus, 
                false, penSize);
            // Up  
            DrawCompassStarPoint(pdf, compassCenter, 
                0.0, -compassArrowMaxRadiusOffset,          
                compassArrowInnerRadiusMinus, -compassArrowInnerRadiusPlus, 
                true, penSize);
            // Up and Left
            DrawCompassStarPoint(pdf, compassCenter, 
                compassDoubleArrowMaxRadiusOffset, -compassDoubleArrowMaxRadiusOffset,  
                compassArrowInnerRadiusMinus, -compassArrowInnerRadiusPlus, 
                false, penSize);
            // Left and Up
            DrawCompassStarPoint(pdf, compassCenter, 
                compassDoubleArrowMaxRadiusOffset, -compassDoubleArrowMaxRadiusOffset, 
             compassArrowInnerRadiusPlus, -compassArrowInnerRadiusMinus, 
                true, penSize);
            // Left
            DrawCompassStarPoint(pdf, compassCenter,
                 compassArrowMaxRadiusOffset, 0.0, 
                 compassArrowInnerRadiusPlus, -compassArrowInnerRadiusMinus, 
                 false, penSize);
            // Left
            DrawCompassStarPoint(pdf, compassCenter, 
                compassArrowMaxRadiusOffset, 0.0, 
                compassArrowInnerRadiusPlus, compassArrowInnerRadiusMinus, 
                true, penSize);
            // Left and Down
            DrawCompassStarPoint(pdf, compassCenter,
                compassDoubleArrowMaxRadiusOffset, compassDoubleArrowMaxRadiusOffset,  
                compassArrowInnerRadiusPlus, compassArrowInnerRadiusMinus, 
                false, penSize);
            // Down and Left
            DrawCompassStarPoint(pdf, compassCenter,
                compassDoubleArrowMaxRadiusOffset, compassDoubleArrowMaxRadiusOffset, 
                compassArrowInnerRadiusMinus, compassArrowInnerRadiusPlus, 
                true, penSize);
            // Down
            DrawCompassStarPoint(pdf, compassCenter,
                0.0, compassArrowMaxRadiusOffset,   
                compassArrowInnerRadiusMinus, compassArrowInnerRadiusPlus, 
                false, penSize);
            // Down    
            DrawCompassStarPoint(pdf, compassCenter,
                0, compassArrowMaxRadiusOffset,       
                -compassArrowInnerRadiusMinus, compassArrowInnerRadiusPlus, 
                true, penSize);
            // Down and Right
            DrawCompassStarPoint(pdf, compassCenter,
                -compassDoubleArrowMaxRadiusOffset, compassDoubleArrowMaxRadiusOffset,  
                -compassArrowInnerRadiusMinus, compassArrowInnerRadiusPlus, 
                false, penSize);
            // Right and Down
            DrawCompassStarPoint(pdf, compassCenter,
                -compassDoubleArrowMaxRadiusOffset, compassDoubleArrowMaxRadiusOffset,   
                -compassArrowInnerRadiusPlus, compassArrowInnerRadiusMinus, 
                true, penSize);

            // Draw Right
            DrawCompassStarPoint(pdf, compassCenter, 
                -compassArrowMaxRadiusOffset, 0.0, 
                -compassArrowInnerRadiusPlus, compassArrowInnerRadiusMinus, 
                false, penSize);
        }

        /// <summary>
        /// Builds a four-point polygon of center, outer tip, inner corner and center again, so the
        /// shape is a closed triangle. Offsets are added to the center, so negative values go left
        /// or up. fill chooses a solid black fill or a black outline drawn with a pen penSize wide.
        /// </summary>
        private static void DrawCompassStarPoint(C1PdfDocument pdf, PDFPoint compassCenter, 
                                    double offsetOuterX, double offsetOuterY, 
                                    double offsetInnerX, double offsetInnerY, bool fill, 
                                    double penSize)
        {
            List<Point> pointList = new List<Point>();

            pointList.Add(new Point(compassCenter.x, compassCenter.y));
            pointList.Add(new Point(compassCenter.x + offsetOuterX, compassCenter.y + offsetOuterY));
            pointList.Add(new Point(compassCenter.x + offsetInnerX, compassCenter.y + offsetInnerY));
            pointList.Add(new Point(compassCenter.x, compassCenter.y));

            Point[] points = pointList.ToArray();

            if (fill)
            {
                pdf.FillPolygon(System.Windows.Media.Colors.Black, points);
            }
            else
            {
                pdf.DrawPolygon(new Pen(System.Windows.Media.Colors.Black, penSize), points);
            }
        }

        /// <summary>
        /// Draws the text in black inside a rectangle at origin, sized by the PDFString's
        /// precomputed text box, so callers position each letter by the top-left corner of that
        /// box.
        /// </summary>
        private static void DrawLetter(C1PdfDocument pdf, PDFString direction, 
                    PDFPoint origin
                    )
        {
            pdf.DrawString(direction.text, direction.font, System.Windows.Media.Colors.Black,
                new System.Windows.Rect(origin.x, origin.y,
                    direction.textBoxSize.Width, direction.textBoxSize.Height));
        }
    }
}
