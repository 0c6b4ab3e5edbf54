/*
 * Holds the shared colors, thicknesses and pens used when drawing the house map PDF and its
 * legend, grouped by feature: district, county, interstate, major highway and shoreline. Every
 * member is a public static field that any code can reassign, so a change affects all later
 * drawing. Static initializers run in text order, so each pen is built once from the color and
 * thickness fields above it. Reassigning a color field afterwards does not change a pen already
 * built from it.
 */
using System.Windows.Media;
using PelvoZa.libSvUtilities;
using C1.Silverlight.Pdf;

namespace PelvoZa.libSvOpenDistricts.PDF
{
    public static class HouseMapPens
    {
        public static Pen borderPen = new Pen(Colors.Black, 1.5);
        public static Pen houseMapOutlinePen = new Pen(Colors.Black, 0.75);

        /// <summary>
        /// The legend passes each feature's highlight and border colors together to that feature's
        /// line symbol row.
        /// </summary>
        public static Color districtBoundaryHighlightColor = Colors.Transparent;
        public static Color districtBoundaryBorderColor = Colors.Black;
        public static double districtBoundaryBorderThickness = 1.0;
        /// <summary>
        /// The legend also uses this color for its sample district number text.
        /// </summary>
        public static Color districtLabelColor = PelvoZa.libSvUtilities.CustomColors.RGB.GetColorFromHex(1.0, "B22222"); // Firebrick
        public static int districtLabelPadding = 2;

        public static Color countyBoundaryHighlightColor = Colors.Transparent;
        public static Color countyBoundaryBorderColor = Colors.Gray;
        public static double countyBoundaryBorderThickness = 1.0;
        public static double countyBoundaryHighlightThickness = 1.0;
        /// <summary>
        /// The highlight pen below also uses the border color, paired with the highlight thickness.
        /// </summary>
        public static Pen countyBoundaryBorderPen = new Pen(countyBoundaryBorderColor, countyBoundaryBorderThickness);
        public static Pen countyBoundaryBorderHighlightPen = new Pen(countyBoundaryBorderColor, countyBoundaryHighlightThickness);
        public static Pen countyBoundaryBorderFillPen = new Pen(Colors.Transparent);
        public static Color countyLabelColor = Colors.Gray;
        public static int countyLabelPadding = 2;

        public static Color interstateBoundaryBorderColor = Colors.Yellow;
        public static Color interstateBoundaryBorderHighlightColor = Colors.Gray;
        public static double interstateBoundaryBorderThickness = 0.9;
        public static double interstateBoundaryBorderHighlightThickness = 2.0;
        public static Pen interstateBoundaryBorderPen = new Pen(interstateBoundaryBorderColor, interstateBoundaryBorderThickness);
        public static Pen interstateBoundaryBorderHighlightPen = new Pen(interstateBoundaryBorderHighlightColor, interstateBoundaryBorderHighlightThickness);
        public static Color interstateBoundaryLabelColor = Colors.Transparent;

        public static Color majorHighwayBoundaryBorderColor = Colors.Red;
        public static Color majorHighwayBoundaryBorderHighlightColor = Colors.Gray;
        public static double majorHighwayBoundaryBorderThickness = 0.10;
        public static double majorHighwayBoundaryBorderHighlightThickness = 0.20;
        public static Pen majorHighwayBoundaryBorderPen = new Pen(majorHighwayBoundaryBorderColor, majorHighwayBoundaryBorderThickness);
        public static Pen majorHighwayBoundaryBorderHighlightPen = new Pen(majorHighwayBoundaryBorderHighlightColor, majorHighwayBoundaryBorderHighlightThickness);
        public static Color majorHighwayLabelColor = Colors.Transparent;

        public static Color shorelineBoundaryBorderColor = PelvoZa.libSvUtilities.CustomColors.RGB.GetColorFromHex(1.0, "00BFFF");
        public static Color shorelineBoundaryHighlightColor = Colors.Transparent;
        public static double shorelineBoundaryBorderThickness = 0.15;
        public static double shorelineBoundaryBorderHighlightThickness = 0.40;
        public static Pen shorelineBoundaryBorderPen = new Pen(shorelineBoundaryBorderColor, shorelineBoundaryBorderThickness);
        public static Pen shorelineBoundaryHighlightPen = new Pen(shorelineBoundaryHighlightColor, shorelineBoundaryBorderHighlightThickness);
        public static Color shorelineLabelColor = Colors.Transparent;
    }
}
