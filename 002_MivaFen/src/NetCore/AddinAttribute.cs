using System.IO;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Feeds a source stream to a decoder in fixed-size chunks, then finishes the decoder and
    /// rewinds the stream it was built on.
    /// </summary>
    internal class AddinAttribute
    {
        private Stream stream;

        private ZlibBaseStream decoder;

        // Read buffer.
        private byte[] buffer = new byte[16384];

        internal AddinAttribute(Stream stream)
        {
            this.stream = stream;

            // The decoder is bound to the stream given here, not to the source later read by
            // SelectStore.
            decoder = new ZlibBaseStream(stream, CompressionMode.Compress, CompressionLevel.Default);
        }

        internal void SelectStore(Stream source)
        {
            // Read bytes to buffer.
            int bytesRead = source.Read(buffer, 0, buffer.Length);

            // Each pass hands over only the bytes just read, so a short final read of 100 bytes
            // passes 100, not the full 16384.
            int bytesProcessed;
            while (bytesRead > 0)
            {
                // Pass bytes to the library.
                bytesProcessed = this.decoder.Write(this.buffer, 0, bytesRead);

                // Read bytes to buffer.
                bytesRead = source.Read(this.buffer, 0, this.buffer.Length);
            }
        }

        /// <summary>
        /// Finishes and releases the decoder before rewinding, so the stream can be read again from
        /// its start.
        /// </summary>
        internal void AttachToolbar()
        {
            decoder.Finish();

            decoder.End();

            stream.Position = 0;
        }
    }
}
