/*
 * Wraps GZip compression of byte arrays, with UTF-8 string overloads on each side. Compress and
 * DecompressToByteArray are inverses, so DecompressToString(Compress(s)) returns s for any
 * non-null string.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace PelvoZa.libSvCommonUtilities
{
    /// <summary>
    /// Compresses the payloads that go between the client, the service and isolated storage (GZip).
    /// </summary>
    public static class CompressionManager
    {
        public static byte[] Compress(string data)
        {
            // A null string is compressed as the empty string, so it comes back as "" and not as
            // null.
            return Compress(Encoding.UTF8.GetBytes(data ?? string.Empty));
        }

        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // leaveOpen keeps ms usable after the GZip stream is disposed; disposing it writes
                // the GZip footer, which is why ToArray follows the inner using.
                using (GZipStream gz = new GZipStream(ms, CompressionLevel.Optimal, true))
                {
                    gz.Write(data, 0, data.Length);
                }
                return ms.ToArray();
            }
        }

        public static byte[] DecompressToByteArray(byte[] compressedData)
        {
            using (MemoryStream output = new MemoryStream())
            {
                // The GZip stream owns the input MemoryStream and disposes it with itself.
                using (GZipStream gz = new GZipStream(new MemoryStream(compressedData), CompressionMode.Decompress))
                {
                    gz.CopyTo(output);
                }
                return output.ToArray();
            }
        }

        public static string DecompressToString(byte[] compressedData)
        {
            return Encoding.UTF8.GetString(DecompressToByteArray(compressedData));
        }
    }
}
