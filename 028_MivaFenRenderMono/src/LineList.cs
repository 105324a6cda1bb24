/*
 * Writes into a byte bitmap with two bytes per pixel, a gray level followed by alpha, through
 * pathCache.SortActivator. Packed ARGB colours are reduced to gray by averaging red, green and
 * blue. Source regions are read at the same two bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class LineList : DockingPaneInvoker
	{
		private PdfByteRenderingSurface surface;

		/// <summary>
		/// Holds 16384 gray and alpha pairs in 32768 bytes, matching MaxPixels.
		/// </summary>
		private byte[] colorBuffer;

		private const int MaxPixels = 16384;

		internal LineList(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			colorBuffer = new byte[32768];
		}

		internal override int ResolveSymbol(int color)
		{
			// Worked example: 0x80FF4020 gives (255 + 64 + 32) / 3 = 117, so the result is 0x8075,
			// with alpha in the high byte and gray in the low byte.
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)(color & 0xFF);
			byte gray = (byte)((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void EnableXmlFile(AspectResolver scanline)
		{
			int y = scanline.QuoteMethod;
			for (int spanCount = scanline.SearchView(), i = 1; i <= spanCount; i++)
			{
				StubSerializer span = scanline.addressInstance[i];
				// The byte offset is the pixel index relative to the Bounds origin, times two.
				pathCache.SortActivator(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.categoryList - surface.Bounds.X1)) * 2, span.parentValues, scanline.propStore, scanline.syncObjectToken, span.nodeCache);
			}
		}

		internal override void IncreaseLine(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			byte red;
			byte green;
			byte blue;
			byte alpha;
			for (int a = 0; a < count; a++)
			{
				alpha = (byte)((colors[colorOffset + a] >> 24) & 0xFF);
				red = (byte)((colors[colorOffset + a] >> 16) & 0xFF);
				green = (byte)((colors[colorOffset + a] >> 8) & 0xFF);
				blue = (byte)(colors[colorOffset + a] & 0xFF);
				// The sum is at most 765, so the truncated average never exceeds 255 and always
				// fits the byte.
				colorBuffer[2 * a] = (byte)((red + green + blue) / 3);
				colorBuffer[2 * a + 1] = alpha;
			}
			pathCache.SortActivator(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 2, count, colorBuffer, 0, coverage, coverageOffset);
		}

		internal override void UncheckQueue(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
		{
			byte[] sourcePixels = ((PdfByteRenderingSurface)source).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = source.Width;
			byte[] maskPixels;
			// A null mask is replaced by one opaque row of 255 bytes that is reused for every row,
			// because row step and offset are both zero.
			if (mask == null)
			{
				maskOffset = 0;
				maskRowStep = 0;
				maskPixels = new byte[source.Width];
				for (int i = 0; i < maskPixels.Length; i++)
				{
					maskPixels[i] = 255;
				}
			}
			else
			{
				maskPixels = ((PdfGray8RenderingSurface)mask).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				pathCache.SortActivator(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 2, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskPixels, row * maskRowStep + maskOffset);
			}
		}
	}
}
