/*
 * Writes into an int bitmap with one packed int per pixel through pathCache.DisableToolbox.
 * Offsets are plain pixel indexes, with no byte scaling: the row minus Bounds.Y1 times Width, plus
 * the column minus Bounds.X1. Colours are passed on as given.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class PathSerializer : DockingPaneInvoker
	{
		private PdfIntRenderingSurface surface;

		internal PathSerializer(PdfIntRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override void EnableXmlFile(AspectResolver scanline)
		{
			int y = scanline.QuoteMethod;
			for (int spanCount = scanline.SearchView(), i = 1; i <= spanCount; i++)
			{
				StubSerializer span = scanline.addressInstance[i];
				pathCache.DisableToolbox(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.categoryList - surface.Bounds.X1), span.parentValues, scanline.propStore, scanline.syncObjectToken, span.nodeCache);
			}
		}

		internal override void IncreaseLine(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			// No conversion is needed here, so the caller's colour array and offset go straight
			// through.
			pathCache.DisableToolbox(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), count, colors, colorOffset, coverage, coverageOffset);
		}

		internal override void UncheckQueue(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
		{
			int[] sourcePixels = ((PdfIntRenderingSurface)source).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = source.Width;
			byte[] maskPixels;
			// With no mask, one row of 255 bytes stands in for every row, since row step and
			// offset are zero. Otherwise mask row r starts at r times the source Width plus
			// sourceX.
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
				pathCache.DisableToolbox(surface.Bitmap, (row + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1), width, sourcePixels, (row + sourceY - source.Bounds.Y1) * source.Width + sourceX, maskPixels, row * maskRowStep + maskOffset);
			}
		}
	}
}
