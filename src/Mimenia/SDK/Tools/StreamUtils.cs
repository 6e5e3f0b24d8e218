/*
 * Streams bytes from one stream to another in chunks sized by a caller-supplied, reusable buffer.
 */
using System;
using System.IO;

namespace Mimenia.SDK.Tools
{
    public static class StreamUtils
    {
        // Copies the rest of source into destination through buffer.
        public static void Copy(Stream source, Stream destination, byte[] buffer)
        {
            // Read with a zero count returns 0, so an empty buffer would silently copy nothing.
            if (buffer == null || buffer.Length == 0)
            {
                throw new ArgumentException("buffer is empty", "buffer");
            }
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                destination.Write(buffer, 0, read);
            }
        }
    }
}
