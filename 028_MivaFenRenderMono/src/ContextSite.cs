/*
 * Blends spans, single colour runs and whole regions into a byte bitmap with three bytes per
 * destination pixel, sending every write to the inherited pathCache helper. Each entry point turns
 * a surface coordinate into a byte offset. It subtracts the Bounds origin, multiplies the row by
 * Width and scales by three. Source regions are read at four bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ContextSite : DockingPaneInvoker
	{
		private PdfByteRenderingSurface surface;

		/// <summary>
		/// Scratch space for unpacked colours: 65536 bytes hold 16384 four-byte entries, matching
		/// MaxPixels.
		/// </summary>
		private byte[] colorBuffer;

		private const int MaxPixels = 16384;

		internal ContextSite(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			colorBuffer = new byte[65536];
		}

		internal override void EnableXmlFile(AspectResolver scanline)
		{
			int y = scanline.QuoteMethod;
			// Spans are read from index 1 up to and including the count that SearchView returns.
			for (int spanCount = scanline.SearchView(), i = 1; i <= spanCount; i++)
			{
				StubSerializer span = scanline.addressInstance[i];
				pathCache.ViewPath(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.categoryList - surface.Bounds.X1)) * 3, span.parentValues, scanline.propStore, scanline.syncObjectToken, span.nodeCache);
			}
		}

		internal override void IncreaseLine(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			for (int a = 0; a < count; a++)
			{
				// Each packed int is split into bytes ordered red, green, blue, alpha, so
				// 0x80FF4020 becomes FF, 40, 20, 80.
				colorBuffer[4 * a + 3] = (byte)(colors[colorOffset + a] >> 24 & 255);
				colorBuffer[4 * a] = (byte)(colors[colorOffset + a] >> 16 & 255);
				colorBuffer[4 * a + 1] = (byte)(colors[colorOffset + a] >> 8 & 255);
				colorBuffer[4 * a + 2] = (byte)(colors[colorOffset + a] & 255);
			}
			pathCache.ViewPath(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 3, count, colorBuffer, 0, coverage, coverageOffset);
		}

		internal override void UncheckQueue(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
		{
			byte[] sourcePixels = ((PdfByteRenderingSurface)source).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = source.Width;
			byte[] maskPixels;
			// Without a mask, one row of 255 bytes serves as a fully opaque mask for every row,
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
				pathCache.ViewPath(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 3, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskPixels, row * maskRowStep + maskOffset);
			}
		}
	}
}
