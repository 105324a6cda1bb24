using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents a class that allows to read monochrome bitmap data from <see cref="PdfRenderingSurface"/>.
    /// </summary>
    internal class ReferenceSite : ActionOptions
    {
        internal ReferenceSite(PdfBlackWhiteRenderingSurface surface):base(surface)
        {
            // Rows are packed 1 bit per pixel and padded to whole bytes. For example, width 10
            // gives 2 bytes per row, so a 10x3 surface is 6 bytes.
            dataSize = (surface.Width + 7)/8 * surface.Height;
        }

        /// <summary>
		/// Reads bytes from a stream and advances the position within the stream by the number of bytes read.
		/// </summary>
		/// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
		/// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
		/// <param name="count">The maximum number of bytes to be read from the current stream..</param>
		/// <returns>The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.</returns>
		public override int Read(byte[] buffer, int offset, int count)
		{
			// An empty surface or a finished read returns 0, which ends WriteTo's loop.
			if (dataSize == 0 || position == dataSize)
				return 0;


			// The count is clamped to what remains, so the copy never goes past dataSize.
			int bytesToRead = (int)(Math.Min(dataSize - position, count));

			System.Array.Copy((surface as PdfBlackWhiteRenderingSurface).Bitmap, (int)position, buffer, offset, bytesToRead);

			position += bytesToRead;

			return bytesToRead;
		}
    }
}
