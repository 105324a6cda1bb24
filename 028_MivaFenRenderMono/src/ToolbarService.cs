/*
 * Writes gray and alpha pixels into a byte bitmap through pathCache.CleanServer, turning packed
 * ARGB colours into gray by averaging red, green and blue, as LineList does. Unlike LineList,
 * destination positions go to CleanServer as unscaled pixel indexes. The offset into a source
 * bitmap is scaled by two bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ToolbarService : DockingPaneInvoker
	{
		private PdfByteRenderingSurface surface;

		/// <summary>
		/// 32768 bytes hold 16384 gray and alpha pairs, matching MaxPixels.
		/// </summary>
		private byte[] colorBuffer;

		private const int MaxPixels = 16384;

		internal ToolbarService(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			colorBuffer = new byte[32768];
		}

		internal override int ResolveSymbol(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)(color & 0xFF);
			// Alpha goes into bits 8 to 15 and the gray average into bits 0 to 7. For 0xFF102030,
			// gray is (16 + 32 + 48) / 3 = 32, so the result is 0xFF20.
			byte gray = (byte)((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void EnableXmlFile(AspectResolver scanline)
		{
			int y = scanline.QuoteMethod;
			for (int spanCount = scanline.SearchView(), i = 1; i <= spanCount; i++)
			{
				StubSerializer span = scanline.addressInstance[i];
				pathCache.CleanServer(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.categoryList - surface.Bounds.X1), span.parentValues, scanline.propStore, scanline.syncObjectToken, span.nodeCache);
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
				// Each colour fills two buffer bytes, gray then alpha, so pixel a sits at 2a and
				// 2a + 1.
				colorBuffer[2 * a] = (byte)((red + green + blue) / 3);
				colorBuffer[2 * a + 1] = alpha;
			}
			pathCache.CleanServer(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), count, colorBuffer, 0, coverage, coverageOffset);
		}

		internal override void UncheckQueue(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
		{
			byte[] sourcePixels = ((PdfByteRenderingSurface)source).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = source.Width;
			byte[] maskPixels;
			// A null mask becomes one opaque row of 255 bytes, reused for every row through a zero
			// row step and offset.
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
				pathCache.CleanServer(surface.Bitmap, (row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1), width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskPixels, row * maskRowStep + maskOffset);
			}
		}
	}
}
