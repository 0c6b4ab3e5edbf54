using System;
using System.IO;
using System.IO.Compression;
using PelvoZa.libSvKMZ.KML;

namespace PelvoZa.libSvKMZ
{
    /// <summary>
    /// A district plan file: a zip holding the plan's KML document and its DOJ block-equivalency file.
    /// </summary>
    public static class KMZ
    {
        private const string KmlExtension = ".kml";
        private const string DojExtension = ".doj";

        #region Write
        /// <summary>
        /// Writes the zip into kmzFileStream (left at its start): "name.kml" first, as KMZ readers take the first KML, then "name.doj".
        /// </summary>
        public static void CreateKmzStream(string safeFileName, MemoryStream kmzFileStream, MemoryStream kmlFileStream, MemoryStream dojFileStream)
        {
            using (ZipArchive archive = new ZipArchive(kmzFileStream, ZipArchiveMode.Create, true))
            {
                AddEntry(archive, safeFileName + KmlExtension, kmlFileStream);
                AddEntry(archive, safeFileName + DojExtension, dojFileStream);
            }
            kmzFileStream.Position = 0;
        }

        private static void AddEntry(ZipArchive archive, string entryName, MemoryStream contents)
        {
            ZipArchiveEntry entry = archive.CreateEntry(entryName, CompressionLevel.Optimal);
            using (Stream entryStream = entry.Open())
            {
                contents.WriteTo(entryStream);
            }
        }
        #endregion

        #region Read
        /// <summary>
        /// Reads a plan file: hands back its DOJ and KML parts (each at its start) and returns the parsed KML.
        /// </summary>
        public static kml ExtractKML(Stream kmzStream, ref MemoryStream dojStream, ref MemoryStream kmlStream)
        {
            MemoryStream foundKml = null;
            MemoryStream foundDoj = null;
            using (ZipArchive archive = new ZipArchive(kmzStream, ZipArchiveMode.Read, true))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string extension = Path.GetExtension(entry.FullName).ToLowerInvariant();
                    if (extension == KmlExtension && foundKml == null)
                    {
                        foundKml = CopyEntry(entry);
                    }
                    else if (extension == DojExtension && foundDoj == null)
                    {
                        foundDoj = CopyEntry(entry);
                    }
                }
            }

            if (foundKml == null)
            {
                throw new Exception("Invalid KMZ file - it holds no KML document");
            }
            if (foundDoj == null)
            {
                throw new Exception("Invalid KMZ file - it holds no DOJ file of district assignments");
            }

            kmlStream = foundKml;
            dojStream = foundDoj;
            kml result = kml.Deserialize(kmlStream);
            kmlStream.Position = 0;
            return result;
        }

        private static MemoryStream CopyEntry(ZipArchiveEntry entry)
        {
            MemoryStream copy = new MemoryStream();
            using (Stream entryStream = entry.Open())
            {
                entryStream.CopyTo(copy);
            }
            copy.Position = 0;
            return copy;
        }
        #endregion
    }
}
