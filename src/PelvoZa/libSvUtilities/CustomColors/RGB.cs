using System;
using System.Globalization;
using System.Windows.Media;

namespace PelvoZa.libSvUtilities.CustomColors
{
    /// <summary>
    /// Colours computed from numbers: the shading ramp and hexadecimal colours.
    /// </summary>
    public static class RGB
    {
        /// <summary>
        /// The shading ramp: 0 % is blue, then cyan, green and yellow, to red at 100 %
        /// (percent is clamped to 0..100).
        /// </summary>
        public static Color GetColorFromPercent(byte alpha, double percent)
        {
            if (Double.IsNaN(percent))
            {
                percent = 0;
            }
            percent = Math.Max(0.0, Math.Min(100.0, percent));

            // hue from 240 (blue) down to 0 (red), full saturation and value
            double hue = 240.0 * (1.0 - percent / 100.0);
            double sector = hue / 60.0;
            int i = Math.Min((int)Math.Floor(sector), 3);
            byte rising = (byte)Math.Round(255 * (sector - i));
            byte falling = (byte)(255 - rising);
            switch (i)
            {
                case 0: return Color.FromArgb(alpha, 255, rising, 0);   // red -> yellow
                case 1: return Color.FromArgb(alpha, falling, 255, 0);  // yellow -> green
                case 2: return Color.FromArgb(alpha, 0, 255, rising);   // green -> cyan
                default: return Color.FromArgb(alpha, 0, falling, 255); // cyan -> blue
            }
        }

        /// <summary>A colour from "RRGGBB" (a leading '#' is allowed) with the opacity 0..1.</summary>
        public static Color GetColorFromHex(double opacity, string hexRgb)
        {
            string hex = hexRgb.Trim().TrimStart('#');
            if (hex.Length != 6)
            {
                throw new FormatException("Expected a colour as RRGGBB, got [" + hexRgb + "]");
            }
            uint rgb = UInt32.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            byte alpha = (byte)Math.Round(255 * Math.Max(0.0, Math.Min(1.0, opacity)));
            return Color.FromArgb(alpha, (byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        }
    }
}
