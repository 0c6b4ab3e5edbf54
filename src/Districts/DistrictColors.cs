/*
 * Maps district IDs to fill colours using a shared opacity setting. When that setting changes it
 * raises a static event, so listeners can redraw.
 */
using System;
using System.Windows.Media;

namespace PelvoZa.libSvOpenDistricts.Districts
{
    /// <summary>
    /// The colour scheme of the districts: one colour per district id (hues spread by the golden angle so
    /// that neighbouring ids differ) at the districts' fill opacity.  District 0 (unassigned) has no colour.
    /// </summary>
    public class DistrictColors
    {
        #region Events
        /// <summary>
        /// Raised only by the opacity setter, and only when the value actually changes.
        /// </summary>
        public static event DistrictColorConditionsChangedEventHandler DistrictColorConditionsChanged;

        private static void RaiseDistrictColorConditionsChanged()
        {
            if (DistrictColorConditionsChanged != null)
            {
                DistrictColorConditionsChanged();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The static colour methods read the opacity from this single instance.
        /// </summary>
        private static DistrictColors _districtColorsInstance = new DistrictColors();
        public static DistrictColors districtColorsInstance
        {
            get { return _districtColorsInstance; }
        }

        private int _opacity = 50;
        /// <summary>
        /// fill opacity of the districts in percent
        /// </summary>
        public int opacity
        {
            get { return _opacity; }
            set
            {
                if (_opacity != value)
                {
                    _opacity = value;
                    RaiseDistrictColorConditionsChanged();
                }
            }
        }
        #endregion

        #region Colors
        public static SolidColorBrush GetBrushFromIndex(int districtID)
        {
            return new SolidColorBrush(GetColorFromIndex(districtID));
        }

        public static Color GetColorFromIndex(int districtID)
        {
            // Zero and negative IDs give Transparent, so unassigned units draw no fill.
            if (districtID <= 0)
            {
                return Colors.Transparent;
            }

            // Example: opacity 50 gives 50 / 100.0 * 255 = 127.5, which the cast truncates to
            // alpha 127.
            byte alpha = (byte)(_districtColorsInstance.opacity / 100.0 * 255);
            // Example: district 1 gets hue 137.508, district 2 gets 275.016, and district 3 gets
            // 412.524 mod 360 = 52.524.
            double hue = (districtID * 137.508) % 360.0;
            return ColorFromHue(alpha, hue, 0.75, 0.9);
        }

        private static Color ColorFromHue(byte alpha, double hue, double saturation, double value)
        {
            // Hue, saturation and value are turned into RGB. chroma is the coloured part, x is the
            // second channel within the 60 degree sector, and m raises all channels up to the
            // value.
            double chroma = value * saturation;
            double x = chroma * (1 - Math.Abs((hue / 60.0) % 2 - 1));
            double m = value - chroma;
            double r = 0, g = 0, b = 0;
            // Example: hue 137.508 is sector 2. Then chroma = 0.675, x ≈ 0.197 and m = 0.225,
            // giving r = 57, g = 229, b = 107.
            switch ((int)(hue / 60.0))
            {
                case 0: r = chroma; g = x; break;
                case 1: r = x; g = chroma; break;
                case 2: g = chroma; b = x; break;
                case 3: g = x; b = chroma; break;
                case 4: r = x; b = chroma; break;
                // This case covers sector 5. The modulo above keeps the hue below 360, so
                // (int)(hue / 60) is never more than 5.
                default: r = chroma; b = x; break;
            }
            // The casts truncate, so a channel of 0.9 becomes 229 rather than 230.
            return Color.FromArgb(alpha, (byte)((r + m) * 255), (byte)((g + m) * 255), (byte)((b + m) * 255));
        }
        #endregion
    }
}
