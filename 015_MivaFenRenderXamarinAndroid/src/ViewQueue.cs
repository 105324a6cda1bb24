/*
 * Blends into a PdfIntRenderingSurface that holds one int per pixel, so offsets are plain pixel
 * indices from the surface bounds and colors pass through without repacking. Scanline spans use
 * the scanline's covers and its single color previousData. IncreaseAspect copies a rectangle from
 * another int surface row by row.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ViewQueue : BookmarkCollection
	{
		private PdfIntRenderingSurface surface;
		internal ViewQueue(PdfIntRenderingSurface surface)
			: base()
		{
			this.surface = surface;
		}
		internal override void ExtractRegistry(SymbolHelper scanline)
		{
			int y = scanline.RemoveWindow;
			int spanCount = scanline.GeneratePartition();
			for (int i = 1; i <= spanCount; i++)
			{
				FunctionInvoker span = scanline.propStoreDisposed[i];
				// span.variable is the span's offset into the cover buffer, not its x.
				keywordsList.UncheckDisk(surface.Bitmap, (y - surface.Bounds.Y1) * surface.firstHandler + (span.handlerDisposed - surface.Bounds.X1), span.logID, scanline.previousData, scanline.propStoreHandle, span.variable);
			}
		}
		internal override void PrintFile(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			this.keywordsList.UncheckDisk(surface.Bitmap, (y - surface.Bounds.Y1) * surface.firstHandler + (x - surface.Bounds.X1), length, colors, colorOffset, covers, coverOffset);
		}
		internal override void IncreaseAspect(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			int[] sourceBitmap = (source as PdfIntRenderingSurface).Bitmap;
			int coverStart = sourceX;
			int coverStride = source.firstHandler;
			byte[] covers;
			// Without a mask, one row of 255 covers is shared by every row through stride 0. With
			// a mask, covers start at row * source width + sourceX.
			if (mask == null)
			{
				maskOffset = 0;
				coverStart = 0;
				coverStride = 0;
				covers = new byte[source.firstHandler];
				for (int i = 0; i < source.firstHandler; i++)
				{
					covers[i] = 0xff;
				}
			}
			else
			{
				covers = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				// The source offset subtracts both source.Bounds.Y1 and X1.
				this.keywordsList.UncheckDisk(surface.Bitmap, (row + destY - surface.Bounds.Y1) * surface.firstHandler + (destX - surface.Bounds.X1), width, sourceBitmap, (row + sourceY - source.Bounds.Y1) * source.firstHandler + (sourceX - source.Bounds.X1), covers, row * coverStride + coverStart);
			}
		}
	}
}
