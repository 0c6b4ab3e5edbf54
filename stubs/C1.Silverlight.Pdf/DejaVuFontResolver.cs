// Replacement for ComponentOne's C1.Silverlight.Pdf: the fonts its documents use, served to PdfSharpCore from the DejaVu files on Linux.
using System;
using System.IO;
using System.Linq;
using PdfSharpCore.Fonts;

namespace C1.Silverlight.Pdf
{
    /// <summary>
    /// Maps every family ("Arial", "Verdana", ...) to DejaVu Sans in its regular, bold, oblique or bold oblique
    /// face; where a face is missing, the regular file is used with PdfSharpCore's simulated bold or italic, and
    /// where DejaVu is missing, any .ttf under /usr/share/fonts.
    /// </summary>
    internal class DejaVuFontResolver : IFontResolver
    {
        const string FontFolder = "/usr/share/fonts/truetype/dejavu";
        static readonly string[] FaceFiles = { "DejaVuSans.ttf", "DejaVuSans-Bold.ttf", "DejaVuSans-Oblique.ttf", "DejaVuSans-BoldOblique.ttf" };

        public string DefaultFontName { get { return "DejaVu Sans"; } }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string face = FaceFiles[(isBold ? 1 : 0) + (isItalic ? 2 : 0)];
            if (File.Exists(Path.Combine(FontFolder, face)))
            {
                return new FontResolverInfo(face);
            }
            return new FontResolverInfo(FaceFiles[0], isBold, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            string path = Path.Combine(FontFolder, faceName);
            if (!File.Exists(path))
            {
                path = Directory.Exists("/usr/share/fonts")
                    ? Directory.EnumerateFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories).OrderBy(p => p).FirstOrDefault()
                    : null;
                if (path == null)
                {
                    throw new FileNotFoundException("No TrueType font under /usr/share/fonts; install fonts-dejavu-core.");
                }
            }
            return File.ReadAllBytes(path);
        }
    }
}
