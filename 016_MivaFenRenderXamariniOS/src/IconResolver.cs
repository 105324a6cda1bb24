/*
 * Blits scan-line spans and surface rectangles into a PdfIntRenderingSurface through the inherited
 * nextData resolver. Each destination index is row-major relative to the surface bounds: (y - Y1)
 * * Width + (x - X1).
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    class IconResolver : MenuContext
    {
        PdfIntRenderingSurface surface;

        internal IconResolver(PdfIntRenderingSurface target)
		{
			surface = target;
        }

        internal override void OpenPlugin(DriveScope scanLine)
        {
            int y = scanLine.CheckTextFile;

            // Each span is blended with the scan line's addressCount and its alpha bytes, read
            // from the span's buffer offset.
            for (int count = scanLine.SearchActivity(), span = 1; span <= count; span++)
            {
				TreeNodeToken edgeToken = scanLine.variableAvailable[span];

				nextData.ConnectComponent(surface.Bitmap,
					(y - surface.Bounds.Y1) * surface.Width + (edgeToken.activeValues - surface.Bounds.X1),
					edgeToken.urlDisposed, scanLine.addressCount, scanLine.lastUrl, edgeToken.keywordsMap);                
            }
        }

		internal override void ReplaceToolbar(int x, int y, int length, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
		{
			nextData.ConnectComponent(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, colors, colorOffset, alpha, alphaOffset);
		}

		internal override void OpenContext(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskIndex)
		{
			int[] valueBitmap = (source as PdfIntRenderingSurface).Bitmap;
			int maskOffset = sourceX;
			int maskLen = source.Width;
			byte[] valueMask;

			// Without a mask, a row of 255s is used, and maskLen 0 makes every row read that same
			// row from index 0.
			if (mask == null)
			{
				maskIndex = 0;
				maskOffset = 0;
				maskLen = 0;
				valueMask = new byte[source.Width];
				for (int c = 0; c < source.Width; c++)
				{
					valueMask[c] = 255;
				}
			}
			else
			{
				valueMask = (mask as PdfGray8RenderingSurface).Bitmap;
			}

			// Rows are copied one at a time; the source index follows the source surface's own
			// bounds.
			for (int c = 0; c < height; c++)
			{
				this.nextData.ConnectComponent(this.surface.Bitmap,
					(c + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1),
					width, valueBitmap, (c + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1), valueMask, (c + sourceY - source.Bounds.Y1) * maskLen + maskOffset);
			}
		}
	}
}
