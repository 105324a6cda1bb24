/*
 * Converts 32-bit ARGB colors and pixels into a two-byte gray plus alpha form and writes them into
 * the bitmap of a PdfByteRenderingSurface. The writes go through propStoreCache, inherited from
 * SolutionInfo, which must be set before any write method runs. Each write turns a
 * surface-relative x and y into a byte offset by subtracting the surface's Bounds origin,
 * multiplying the row by previousContainer, adding the column, and doubling for two bytes per
 * pixel. For example, y = Y1 + 3, x = X1 + 5 and previousContainer = 100 give (300 + 5) * 2 = 610.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ConditionOptions : SolutionInfo
	{
		internal ConditionOptions(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// The scratch buffer holds 16384 pixels at 2 bytes each, so EditEditor needs count
			// to be at most 16384.
			this.buffer = new byte[32768];
		}

		/// <summary>
		/// Gray is the plain average of red, green and blue, with alpha in the high byte. For
		/// example, 0x80FF0000 gives alpha 128 and gray 255 / 3 = 85, so the result is 128 &lt;&lt;
		/// 8 | 85 = 32853.
		/// </summary>
		internal override int GenerateDisk(int color)
		{
			byte alpha = (byte)(color >> 24 & 255);
			byte red = (byte)(color >> 16 & 255);
			byte green = (byte)(color >> 8 & 255);
			byte blue = (byte)(color & 255);
			byte gray = (byte)((int)(red + green + blue) / 3);
			return (int)alpha << 8 | (int)gray;
		}

		internal override void CleanEditor(ToolbarType row)
		{
			int y = row.ExitDirectory;
			int count = row.DisableFile();
			// Spans are read from index 1 through count inclusive, so entry 0 of versionCollection
			// is never written.
			for (int i = 1; i <= count; i++)
			{
				ResourceDictionary span = row.versionCollection[i];
				// versionEnabled is the span's start x, colorEnabled is passed as its length, and
				// firstMessage is its offset into row.idCollection.
				propStoreCache.AttachForm(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.previousContainer + (span.versionEnabled - this.surface.Bounds.X1)) * 2, span.colorEnabled, row.uriMap, row.idCollection, span.firstMessage);
			}
		}

		internal override void EditEditor(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				byte alpha = (byte)(pixels[offset + i] >> 24 & 255);
				byte red = (byte)(pixels[offset + i] >> 16 & 255);
				byte green = (byte)(pixels[offset + i] >> 8 & 255);
				byte blue = (byte)(pixels[offset + i] & 255);
				// The converted pixels are written from buffer index 0, where AttachForm reads
				// from.
				this.buffer[2 * i] = (byte)((int)(red + green + blue) / 3);
				this.buffer[2 * i + 1] = alpha;
			}
			this.propStoreCache.AttachForm(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.previousContainer + (x - this.surface.Bounds.X1)) * 2, count, this.buffer, 0, mask, maskOffset);
		}

		internal override void AddFunction(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskY)
		{
			byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;
			int maskX = sourceX;
			int maskStride = source.previousContainer;
			byte[] mask;
			// With no mask surface, a single row of 255 bytes is built and the stride and x are
			// zeroed, so every row reads that same mask from index 0. This requires width to be at
			// most source.previousContainer.
			if (maskSurface == null)
			{
				maskY = 0;
				maskX = (maskStride = 0);
				mask = new byte[source.previousContainer];
				for (int i = 0; i < source.previousContainer; i++)
				{
					mask[i] = byte.MaxValue;
				}
			}
			else
			{
				// This cast throws if the mask surface is not a PdfGray8RenderingSurface.
				// Likewise, source must be a PdfByteRenderingSurface.
				mask = ((PdfGray8RenderingSurface)maskSurface).Bitmap;
			}
			for (int j = 0; j < height; j++)
			{
				this.propStoreCache.AttachForm(this.surface.Bitmap, ((j + destY - this.surface.Bounds.Y1) * this.surface.previousContainer + (destX - this.surface.Bounds.X1)) * 2, width, sourceBitmap, ((j + sourceY - source.Bounds.Y1) * source.previousContainer + (sourceX - source.Bounds.X1)) * 2, mask, j * maskStride + maskX);
			}
		}

		private PdfByteRenderingSurface surface;

		private byte[] buffer;

		private const int BufferPixels = 16384;
	}
}
