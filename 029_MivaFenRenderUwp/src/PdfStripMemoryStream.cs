/*
 * Reads a black-and-white strip surface, stored as one byte array per row, as one continuous byte
 * stream, building each read from consecutive rows.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
	internal class PdfStripMemoryStream : RenderingSurfaceReadStream
	{
		private int rowLength;

		/// <summary>
		/// RowLength must be set to the row length in bytes before Read, or the divisions below
		/// fail.
		/// </summary>
		internal PdfStripMemoryStream(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
		{
			length = ((surface.Width + 7) / 8) * surface.Height;
		}

		internal int RowLength { get => rowLength; set => rowLength = value; }

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (length == 0 || position == length)
				return 0;

			int readCnt = (int)Math.Min(length - position, count);
			var bmp = ((PdfBlackWhiteStripRenderingSurface)surface).Bitmap;

			//determine stripe
			int stripeRow = (int)(position / rowLength);
			int startOffset = (int)(position % rowLength);

			position += readCnt;
			int chunk;
			int totalRemaining = readCnt;
			// Copies the rest of the current row, then further rows from offset 0, until readCnt
			// bytes have been copied.
			while (totalRemaining > 0)
			{
				chunk = Math.Min(totalRemaining, rowLength - startOffset);
				Array.Copy(bmp[stripeRow], startOffset, buffer, offset, chunk);
				totalRemaining -= rowLength - startOffset;
				stripeRow++;
				startOffset = 0;
				offset += chunk;
			}

			return readCnt;
		}
	}
}
