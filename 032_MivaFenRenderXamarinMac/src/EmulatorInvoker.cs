/*
 * Writes pixels into a byte strip surface holding four bytes per pixel in red, green, blue, alpha
 * order. Spans, single rows and rectangles copied from a same-layout surface are passed row by row
 * to currentNames.ReplaceSelection. Each call's byte offset is (x - Bounds.X1) * 4. It follows the
 * two-byte gray writer step for step but keeps the color channels instead of averaging them.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class EmulatorInvoker : VectorDesigner
	{

		PdfStripRenderingSurface<byte> surface;
		byte[] rowBuffer;
		/// <summary>
		/// rowBuffer has room for this many pixels at four bytes each per OrderBuilder call.
		/// </summary>
		const int MaxPixels = 0x10000;
		internal EmulatorInvoker(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			rowBuffer = new byte[MaxPixels * 4];
		}

		internal override void ReplaceDockingPane(SolutionDictionary span)
		{
			int y = span.PublishVector;
			int count = span.ListTeltanex();
			for (int i = 1; i <= count; i++)
			{
				// As in the gray writer, segments run from index 1 through count inclusive.
				MenuStack segment = span.lineToken[i];
				currentNames.ReplaceSelection(this.surface.Bitmap[y - this.surface.Bounds.Y1], (segment.firstGenerator - this.surface.Bounds.X1) * 4, segment.childData, span.parentOutput, span.captionID, segment.addressDisposed);
			}
		}

		internal override void OrderBuilder(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// The ARGB int is reordered so alpha moves from the top byte to the last slot.
				// Example: 0x80FF4020 is stored as FF 40 20 80.
				this.rowBuffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xFF);
				this.rowBuffer[4 * i + 0] = (byte)((pixels[offset + i] >> 16) & 0xFF);
				this.rowBuffer[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xFF);
				this.rowBuffer[4 * i + 2] = (byte)(pixels[offset + i] & 0xFF);
			}

			this.currentNames.ReplaceSelection(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.rowBuffer, 0, mask, maskOffset);
		}

		internal override void DeleteProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
		{
			byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;

			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;

			// Without a mask, a single all-0xFF row is reused for every copied row because
			// maskRowStep stays 0. With a mask, row n of the copy reads mask row n starting at
			// sourceX.
			if (maskSurface == null)
			{
				maskX = 0;
				maskOffset = 0;

				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];
				for (int i = 0; i < maskRows[0].Length; i++)
				{
					maskRows[0][i] = 0xFF;
				}
			}
			else
			{
				maskRowStep = 1;
				maskRows = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int row = 0; row < height; row++)
			{
				this.currentNames.ReplaceSelection(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskOffset);
			}
		}
	}
}
