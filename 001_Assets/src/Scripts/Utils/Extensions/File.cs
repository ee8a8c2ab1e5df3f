/*
 * Adds a Stream-to-Stream copy extension backed by a fixed 4096-byte buffer loop.
 */
using System.IO;

namespace EVTELIX.Extensions
{
    public static class IOExtensions
    {
        static void Copy(Stream source, Stream target)
        {
            byte[] buffer = new byte[4096];
            int read;

            // Copies from source's current position until Read returns 0; neither stream is
            // rewound or closed.
            while((read = source.Read(buffer, 0, buffer.Length)) != 0) {
                target.Write(buffer, 0, read);
            }
        }

        public static void CopyTo(this Stream source, Stream target)
        {
            Copy(source, target);
        }
    }
}
