/*
 * Turns a string into compact Base64 text and back. The text is UTF-8 encoded, gzip-compressed,
 * prefixed with its uncompressed byte length, then Base64 encoded. DecompressString reverses those
 * steps and uses the length prefix to size its output buffer, so it expects input in exactly the
 * form CompressString produces.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;

namespace QUAVOVEX.Mepo.DesktopManager.BLL
{
    /// <summary>
    /// According to http://stackoverflow.com/questions/10768558/how-to-compress-a-string-in-c-sharp-and-decompress-it
    /// </summary>
    static class ZipController
    {
        public static string CompressString(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            var memoryStream = new MemoryStream();
            // leaveOpen is true so the memory stream stays usable after the gzip stream is
            // disposed. Disposing flushes the last compressed block, which is why reading starts
            // only after this block ends.
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }

            // Rewinds the stream so the compressed bytes can be read back from the start.
            memoryStream.Position = 0;
            byte[] compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);
            byte[] gZipBuffer = new byte[compressedData.Length + 4];
            Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
            // Writes the original UTF-8 byte count into the first four bytes in the machine's byte
            // order. For example, "abc" is 3 bytes, so the prefix holds 3 and the compressed data
            // follows from offset 4.
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
            return Convert.ToBase64String(gZipBuffer);
        }

        public static string DecompressString(string compressedText)
        {
            byte[] gZipBuffer = Convert.FromBase64String(compressedText);
            using (var memoryStream = new MemoryStream())
            {
                // Reads the four-byte length prefix to size the output buffer; the compressed data
                // begins at offset 4 and is copied into the stream.
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                byte[] buffer = new byte[dataLength];

                memoryStream.Position = 0;
                using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    int offset = 0;
                    int read;
                    // Read may return fewer bytes than requested, so the loop continues until the
                    // buffer is full or the stream ends.
                    while (offset < buffer.Length && (read = gZipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                    {
                        offset += read;
                    }
                }

                // If the stream ends before the buffer is full, the unfilled tail stays zero and
                // decodes as NUL characters.
                return Encoding.UTF8.GetString(buffer);
            }
        }
    }
}
