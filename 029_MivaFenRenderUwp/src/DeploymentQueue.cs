using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	/// <summary>
    /// Represents a class that allows to read monochrome bitmap data from <see cref="PdfBlackWhiteStripRenderingSurface"/>.
	/// </summary>
	internal class DeploymentQueue : ActionOptions
	{
		/// <summary>
		/// Constructs instance of <see cref="DeploymentQueue"/> for specified bitmap.
		/// </summary>
        /// <param name="surface">Surface to read from.</param>
        internal DeploymentQueue(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            // Total size is the padded bytes per row times the height, using the same 1-bit
            // packing as ReferenceSite.
            dataSize = (surface.Width + 7) / 8 * surface.Height;
        }


        /// <summary>
        /// Bytes per strip row. This must be set before Read, which divides by it.
        /// </summary>
        private int lineSize;
        internal int ClearControl { get { return lineSize; } set { lineSize = value; } }


        /// <summary>
		/// Reads bytes from a stream and advances the position within the stream by the number of bytes read.
		/// </summary>
		/// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
		/// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
		/// <param name="count">The maximum number of bytes to be read from the current stream..</param>
		/// <returns>The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.</returns>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (dataSize == 0 || position == dataSize)
				return 0;

			int bytesToRead = (int)(Math.Min(dataSize - position, count));

			byte[][] bytes = (surface as PdfBlackWhiteStripRenderingSurface).Bitmap;

			// The linear position is split into a row index and an offset within that row; for
			// example, with lineSize 4, position 10 maps to row 2, offset 2.
			int lineIdx = (int)(position / lineSize);
			int lineOffset = (int)(position % lineSize);

			// Position advances up front; the loop below works from the local copies.
			position += bytesToRead;

			int bytesFromLine;
			int bytesLeft = bytesToRead;

			while (bytesLeft > 0)
			{

				bytesFromLine = Math.Min(bytesLeft, lineSize - lineOffset);
				System.Array.Copy(bytes[lineIdx], lineOffset, buffer, offset, bytesFromLine);

				// Subtracts the whole remainder of the row rather than bytesFromLine; on the last
				// row this can drive bytesLeft negative, which simply ends the loop.
				bytesLeft -= lineSize - lineOffset;
				lineIdx++;
				lineOffset = 0;
				offset += bytesFromLine;
			}

			return bytesToRead;
		}
	}
}
