/*
 * Copies a stream, from its current position to the end, into a new byte array.
 */
using NorraLix.Models.Services.Response;
using System.IO;
using System.Linq;

namespace NorraLix.Helpers
{
    public static class ImageHelper
    {
        public static byte[] GetImageStreamAsBytes(Stream input)
        {
            var buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                // Reads chunks of up to 16384 bytes until Read returns 0, so a 40000-byte stream
                // takes at least three reads. The input stream is left open for its owner.
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
    }
}
