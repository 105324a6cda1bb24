/*
 * Writes rasterized rows into a surface whose bitmap is one flat int array with one element per
 * pixel, so colors pass through unchanged and need no scratch buffer. Spans, color rows and
 * rectangles copied from another int surface all go to windowDisposed.ViewWindow, with indices
 * (row − Bounds.Y1) * lineLength + (x − Bounds.X1).
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ControlContext : QueueTree
	{
		private PdfIntRenderingSurface surface;

		internal ControlContext(PdfIntRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override void DisconnectPage(MemoryStream scanline)
		{
			int y = scanline.UnregisterXmlFile;
			int spanCount = scanline.PublishWindow();
			for (int i = 1; i <= spanCount; i++)
			{
				EmulatorInvoker span = scanline.firstNode[i];
				// Indices count ints, not bytes: with Bounds at (0,0), lineLength 100, y 2 and x
				// 5, the index is 205.
				windowDisposed.ViewWindow(surface.Bitmap, (y - surface.Bounds.Y1) * surface.lineLength + (span.firstTimer - surface.Bounds.X1), span.versionMap, scanline.pathInitialized, scanline.timerInstance, span.outputToken);
			}
		}

		internal override void DisconnectView(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			windowDisposed.ViewWindow(surface.Bitmap, (y - surface.Bounds.Y1) * surface.lineLength + (x - surface.Bounds.X1), count, colors, colorOffset, coverage, coverageOffset);
		}

		internal override void InsertActivator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskY)
		{
			int[] sourceBitmap = ((source as PdfIntRenderingSurface).Bitmap);

			int maskOffset = sourceX;
			int maskRowStep = source.lineLength;
			byte[] maskBitmap;
			// Without a mask, one line of 255s serves every row because maskRowStep and maskOffset
			// become 0.
			if (mask == null)
			{
				maskY = 0;
				maskOffset = 0;
				maskRowStep = 0;
				maskBitmap = new byte[source.lineLength];
				for (int i = 0; i < source.lineLength; i++)
				{
					maskBitmap[i] = 255;
				}
			}
			else
			{
				maskBitmap = ((mask as PdfGray8RenderingSurface).Bitmap);
			}
			for (int row = 0; row < height; row++)
			{
				// Mask offsets advance by source.lineLength per row, matching the source indexing.
				windowDisposed.ViewWindow(surface.Bitmap, (row + destinationY - surface.Bounds.Y1) * surface.lineLength + (destinationX - surface.Bounds.X1), width, sourceBitmap, (row + sourceY - source.Bounds.Y1) * source.lineLength + sourceX, maskBitmap, row * maskRowStep + maskOffset);
			}
		}
	}
}
