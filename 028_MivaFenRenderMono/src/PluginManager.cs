/*
 * Writes into a byte bitmap with four bytes per pixel through pathCache.DisableToolbox, the helper
 * PathSerializer uses for int pixels, fed byte arrays here. Offsets are pixel indexes relative to
 * the Bounds origin, times four. Source regions are also read at four bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class PluginManager : DockingPaneInvoker
	{
		private PdfByteRenderingSurface surface;

		/// <summary>
		/// 131072 bytes give 32768 four-byte entries, matching MaxPixels.
		/// </summary>
		private byte[] colorBuffer;

		private const int MaxPixels = 32768;

		internal PluginManager(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			colorBuffer = new byte[131072];
		}

		internal override void EnableXmlFile(AspectResolver scanline)
		{
			int y = scanline.QuoteMethod;
			for (int spanCount = scanline.SearchView(), i = 1; i <= spanCount; i++)
			{
				StubSerializer span = scanline.addressInstance[i];
				pathCache.DisableToolbox(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.categoryList - surface.Bounds.X1)) * 4, span.parentValues, scanline.propStore, scanline.syncObjectToken, span.nodeCache);
			}
		}

		internal override void IncreaseLine(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			for (int a = 0; a < count; a++)
			{
				// The unpacking order is red, green, blue, alpha, so for 0x80FF4020 the four bytes
				// become FF, 40, 20, 80.
				colorBuffer[4 * a + 3] = (byte)(colors[colorOffset + a] >> 24 & 255);
				colorBuffer[4 * a] = (byte)(colors[colorOffset + a] >> 16 & 255);
				colorBuffer[4 * a + 1] = (byte)(colors[colorOffset + a] >> 8 & 255);
				colorBuffer[4 * a + 2] = (byte)(colors[colorOffset + a] & 255);
			}
			pathCache.DisableToolbox(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 4, count, colorBuffer, 0, coverage, coverageOffset);
		}

		internal override void UncheckQueue(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
		{
			byte[] sourcePixels = ((PdfByteRenderingSurface)source).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = source.Width;
			byte[] maskPixels;
			// A null mask becomes one fully opaque row reused for each row, as row step and offset
			// drop to zero.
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
				// Example: row 2, destY 5, Bounds.Y1 0, Width 100 and destX 10 give (7 * 100 + 10)
				// * 4 = 2840.
				pathCache.DisableToolbox(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 4, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskPixels, row * maskRowStep + maskOffset);
			}
		}
	}
}
