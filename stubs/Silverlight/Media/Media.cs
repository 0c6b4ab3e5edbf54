// Stand-in for Silverlight's System.Windows.Media: colours, brushes and fonts as plain values (nothing is drawn).
using System;
using System.IO;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
        public static bool operator ==(Color a, Color b) { return a.A == b.A && a.R == b.R && a.G == b.G && a.B == b.B; }
        public static bool operator !=(Color a, Color b) { return !(a == b); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return (A << 24) | (R << 16) | (G << 8) | B; }
        public override string ToString() { return "#" + A.ToString("X2") + R.ToString("X2") + G.ToString("X2") + B.ToString("X2"); }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color Blue { get { return Color.FromArgb(255, 0, 0, 255); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
        public static Color Green { get { return Color.FromArgb(255, 0, 128, 0); } }
        public static Color LightGray { get { return Color.FromArgb(255, 211, 211, 211); } }
        public static Color Magenta { get { return Color.FromArgb(255, 255, 0, 255); } }
        public static Color Orange { get { return Color.FromArgb(255, 255, 165, 0); } }
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Yellow { get { return Color.FromArgb(255, 255, 255, 0); } }
    }

    public class Brush : DependencyObject
    {
        public double Opacity { get; set; } = 1.0;
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString() { return Color.ToString(); }
    }

    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; private set; }
        public override string ToString() { return Source; }
    }

    public abstract class ImageSource : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>An image: it keeps the raw image bytes (the PDF replacement draws from them).</summary>
    public abstract class BitmapSource : ImageSource
    {
        public byte[] SourceBytes { get; protected set; }

        public void SetSource(Stream streamSource)
        {
            var ms = new MemoryStream();
            // The stream is copied from its current position to its end and never decoded, so
            // bytes that are not an image are accepted; Silverlight decodes the image here.
            streamSource.CopyTo(ms);
            SourceBytes = ms.ToArray();
        }
    }

    public class BitmapImage : BitmapSource
    {
    }

    public class WriteableBitmap : BitmapSource
    {
        /// <summary>
        /// Copies the source's raw bytes, and null stays null, where Silverlight's WriteableBitmap
        /// builds a decoded pixel array.
        /// </summary>
        public WriteableBitmap(BitmapSource source) { SourceBytes = source.SourceBytes == null ? null : (byte[])source.SourceBytes.Clone(); }
    }
}
