using System.IO;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Feeds a source stream to a Flate compressor in fixed-size chunks, then finishes the compressor and
    /// rewinds the stream it was built on.
    /// </summary>
    internal class FlateCompressor
    {
        private Stream stream;

        private ZlibBaseStream compressor;

        // Read buffer.
        private byte[] buffer = new byte[16384];

        internal FlateCompressor(Stream stream)
        {
            this.stream = stream;

            // The compressor is bound to the stream given here, not to the source later read by
            // Compress.
            compressor = new ZlibBaseStream(stream, CompressionMode.Compress, CompressionLevel.Default);
        }

        internal void Compress(Stream source)
        {
            // Read bytes to buffer.
            int bytesRead = source.Read(buffer, 0, buffer.Length);

            // Each pass hands over only the bytes just read, so a short final read of 100 bytes
            // passes 100, not the full 16384.
            int bytesProcessed;
            while (bytesRead > 0)
            {
                // Pass bytes to the library.
                bytesProcessed = this.compressor.Write(this.buffer, 0, bytesRead);

                // Read bytes to buffer.
                bytesRead = source.Read(this.buffer, 0, this.buffer.Length);
            }
        }

        /// <summary>
        /// Finishes and releases the compressor before rewinding, so the stream can be read again from
        /// its start.
        /// </summary>
        internal void Finish()
        {
            compressor.Finish();

            compressor.End();

            stream.Position = 0;
        }
    }
}
