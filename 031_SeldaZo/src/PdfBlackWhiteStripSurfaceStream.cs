using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Represents the stream over a 1 bit per pixel black and white strip rendering surface.
    /// </summary>
    internal class PdfBlackWhiteStripSurfaceStream : RenderingSurfaceReadStream
    {
        private int _MaximumRowLength;

        /// <summary>
        /// Creates a new instance of a PdfBlackWhiteStripSurfaceStream.
        /// </summary>
        /// <param name="surface">A <see cref="PdfBlackWhiteStripRenderingSurface"/> object.</param>
        internal PdfBlackWhiteStripSurfaceStream(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            // Each row is packed to whole bytes. A width of 10 gives 2 bytes per row.
            this.length = (((surface.Width + 7) >> 3) * surface.Height);
        }

        internal int MaximumRowLength
        {
            get { return _MaximumRowLength; }
            set { _MaximumRowLength = value; }
        }

        /// <summary>
        /// Reads the specified number of bytes into the specified buffer at the specified offset.
        /// </summary>
        /// <param name="buffer">When this method returns, this parameter holds a specified array of bytes.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
        /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
        /// <returns>The total number of bytes read into the buffer. This might be less than the number of bytes requested if that number of bytes are not currently available, or zero if the end of the stream is reached.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // An empty surface or a stream already at its end returns 0.
            if (length == 0L || position == length)
                return 0;

            int toRead = (int)Math.Min(length - position, (long)count);

            byte[][] bmp = (this.surface as PdfBlackWhiteStripRenderingSurface).Bitmap;
            // This assumes MaximumRowLength has been set to the row byte length. A value of zero
            // makes this division throw.
            int rowIndex = (int)(position / _MaximumRowLength);
            int rowPos = (int)(position % _MaximumRowLength);
            position += toRead;

            int tmp;
            int n = toRead;

            while (n > 0)
            {
                tmp = Math.Min(n, _MaximumRowLength - rowPos);
                Array.Copy(bmp[rowIndex], rowPos, buffer, offset, tmp);
                // When the last chunk is partial, n goes negative and the loop ends. rowIndex then
                // advances past the final row, but it is never used again.
                n -= _MaximumRowLength - rowPos;
                rowIndex++;
                rowPos = 0;
                offset += tmp;
            }

            return toRead;
        }
    }
}
