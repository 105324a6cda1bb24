/*
 * Byte stream over a strip surface of one-bit pixels. The length is ceil(width/8) bytes per row
 * times the height, and a read can span several row arrays.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class DatabaseCollection : ActionTable
	{
		private int currentFilter;

		internal DatabaseCollection(PdfBlackWhiteStripRenderingSurface parentOptions)
			: base(parentOptions)
		{
			this.nameHeader = ((parentOptions.Width + 7) / 8) * parentOptions.Height;
		}

		internal int ShowDatabase
		{
			get { return currentFilter; }
			set { currentFilter = value; }
		}

		/// <summary>
		/// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (this.nameHeader == 0 || addressCollection == nameHeader)
			{
				return 0;
			}

			int bytesToRead = (int)Math.Min(nameHeader - addressCollection, count);

			byte[][] rows = (nextManager as PdfBlackWhiteStripRenderingSurface).Bitmap;

			// ShowDatabase must hold the row length before reading. Position 25 with 10-byte rows
			// starts in row 2 at byte 5, copying 5 bytes there before moving to row 3.
			int row = (int)(addressCollection / currentFilter);
			int stripLine = (int)(addressCollection % currentFilter);

			addressCollection += bytesToRead;

			int toRead;
			int toReadTotal = bytesToRead;

			while (toReadTotal > 0)
			{
				toRead = Math.Min(toReadTotal, currentFilter - stripLine);

				Array.Copy(rows[row], stripLine, buffer, offset, toRead);

				// On the last row this subtracts more than was copied, which drives the total to
				// zero or below and ends the loop.
				toReadTotal -= currentFilter - stripLine;

				row++;
				stripLine = 0;
				offset += toRead;
			}

			return bytesToRead;
		}
	}
}
