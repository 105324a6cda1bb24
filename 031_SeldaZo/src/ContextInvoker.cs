/*
 * Writes pixel runs into a byte strip surface at four bytes per pixel through
 * parentFilter.OrderMemory. The row index is y minus Bounds.Y1 and the byte offset is (x -
 * Bounds.X1) * 4; with X1 = 100, x = 103 starts at byte 12. The three overrides take spans from a
 * DriveList, packed int pixels, or a region of another strip surface.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	internal class ContextInvoker : OutlineFactory
	{
		private PdfStripRenderingSurface<byte> surface;
		private byte[] rowBuffer;
		/// <summary>
		/// rowBuffer holds this many pixels, so HideActivity accepts at most 65536 pixels per call.
		/// </summary>
		private const int MaxPixelCount = 65536;

		internal ContextInvoker(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			rowBuffer = new byte[4 * MaxPixelCount];
		}

		internal override void CloneXmlFile(DriveList line)
		{
			var colorHandle = line.DetachDomain;
			var count = line.ExitLine();

			// Entries are read from index 1 through the count ExitLine returns, and all of them
			// share the line's buffer and offset.
			for (var index = 1; index <= count; index++)
			{
				var pel = line.parentAddress[index];
				parentFilter.OrderMemory(this.surface.Bitmap[colorHandle - this.surface.Bounds.Y1], (pel.valuesEnabled - this.surface.Bounds.X1) * 4, pel.optionsCollection, line.urlDisposed, line.syncObject, pel.currentMessage);
			}
		}

		internal override void HideActivity(int x, int y, int count, int[] pixels, int pixelsOffset, byte[] mask, int maskOffset)
		{
			for (var indices = 0; indices < count; indices++)
			{
				// Bits 24-31 go to byte 3 and the rest fill bytes 0-2 in order. Example:
				// 0x80FF2010 becomes FF 20 10 80.
				this.rowBuffer[4 * indices + 3] = (byte)((pixels[pixelsOffset + indices] >> 24) & 255);
				this.rowBuffer[4 * indices + 0] = (byte)((pixels[pixelsOffset + indices] >> 16) & 255);
				this.rowBuffer[4 * indices + 1] = (byte)((pixels[pixelsOffset + indices] >> 8) & 255);
				this.rowBuffer[4 * indices + 2] = (byte)(pixels[pixelsOffset + indices] & 255);
			}
			
			// The buffer is filled from index 0 and is read starting at index 0.
			this.parentFilter.OrderMemory(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.rowBuffer, 0, mask, maskOffset);
		}

		internal override void BatchBuildForm(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskOffset)
		{
			// source must be a byte strip surface and a mask must be a Gray8 strip surface, or the
			// casts throw.
			var bitmapMask = ((PdfStripRenderingSurface<byte>)source).Bitmap;

			var offsetStrokeMask = sourceX;

			int increment = 0;

			byte[][] bitmapStrokeMask;

			// Without a mask, one row of 255s is used, and increment 0 makes every row read that
			// row at offset 0. With a mask, increment 1 selects mask rows counted from the top of
			// the copied region.
			if (maskSurface == null)
			{
				maskOffset = 0;

				offsetStrokeMask = 0;

				bitmapStrokeMask = new byte[1][];
				bitmapStrokeMask[0] = new byte[source.Width];

				for (int strokeMaskIndex = 0; strokeMaskIndex < bitmapStrokeMask[0].Length; strokeMaskIndex++)
				{
					bitmapStrokeMask[0][strokeMaskIndex] = 255;
				}
			}
			else
			{
				increment = 1;
				bitmapStrokeMask = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
			}

			for (var index = 0; index < height; index++)
			{
				this.parentFilter.OrderMemory(this.surface.Bitmap[index + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, bitmapMask[index + sourceY - source.Bounds.Y1], sourceX * 4, bitmapStrokeMask[index * increment], offsetStrokeMask);
			}
		}
	}
}
