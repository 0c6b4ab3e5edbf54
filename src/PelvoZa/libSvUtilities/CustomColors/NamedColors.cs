/*
 * Turns a colour string into a SolidColorBrush, using black for anything it can't read.
 */
using System;
using System.Globalization;
using System.Windows.Media;

namespace PelvoZa.libSvUtilities.CustomColors
{
    /// <summary>
    /// Turns the colour strings of the layer definitions ("BLUE", "Red", "#AARRGGBB", "#RRGGBB") into brushes.
    /// </summary>
    public static class NamedColors
    {
        public static SolidColorBrush ConvertStringToColor(string colorName)
        {
            // Blank input gives black without a log entry.
            if (String.IsNullOrWhiteSpace(colorName))
            {
                return new SolidColorBrush(Colors.Black);
            }
            string name = colorName.Trim();
            if (name.StartsWith("#"))
            {
                string hex = name.Substring(1);
                uint argb;
                // Six digits carry no alpha, so 255 is used: "#FF0000" parses to 0x00FF0000 and
                // gives opaque red, while "#80FF0000" gives alpha 128.
                if ((hex.Length == 6 || hex.Length == 8) && UInt32.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
                {
                    byte alpha = hex.Length == 8 ? (byte)(argb >> 24) : (byte)255;
                    return new SolidColorBrush(Color.FromArgb(alpha, (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
                }
            }
            else
            {
                System.Drawing.Color known = System.Drawing.Color.FromName(name);
                // FromName returns an unknown colour when the name doesn't match, and IsKnownColor
                // rejects it.
                if (known.IsKnownColor)
                {
                    return new SolidColorBrush(Color.FromArgb(known.A, known.R, known.G, known.B));
                }
            }
            // Reached by a malformed hex string as well as by an unknown name.
            Logging.Log.RecordNonFatalError("Unknown colour [" + colorName + "], black used");
            return new SolidColorBrush(Colors.Black);
        }
    }
}
