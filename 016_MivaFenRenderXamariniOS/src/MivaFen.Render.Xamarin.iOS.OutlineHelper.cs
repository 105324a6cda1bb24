/*
 * Writes rasterizer output into a byte surface of 3 bytes per pixel through
 * managerCollection.CloseBookmark. Destination offsets are ((y - Bounds.Y1) * nodeCount + (x -
 * Bounds.X1)) * 3, e.g. 609 for (3, 2) with bounds at 0 and nodeCount 100, while color runs and
 * source pixels are still read at 4 bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class OutlineHelper : BuilderDictionary
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		private const int BufferPixels = 16384;

		internal OutlineHelper(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			buffer = new byte[BufferPixels * 4];
		}

		internal override void DeleteDisk(CommandScope scanline)
		{
			int y = scanline.ChangeVector;
			int spanCount = scanline.UnregisterDatabase();
			// Spans sit at indices 1 through the count UnregisterDatabase returns.
			for (int i = 1; i <= spanCount; i++)
			{
				DriveService span = scanline.queryCollection[i];
				managerCollection.CloseBookmark(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.nodeCount + (span.optionsToken - surface.Bounds.X1)) * 3, span.variableHandle, scanline.userDataInitialized, scanline.versionCount, span.nodeSet);
			}
		}

		internal override void NavigateComponent(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			// Packs colors into the 4-byte buffer as red, green, blue, alpha; count may not exceed
			// its 16384 pixels.
			for (int i = 0; i < count; i++)
			{
				int color = colors[colorOffset + i];
				buffer[4 * i + 3] = (byte)(color >> 24 & 255);
				buffer[4 * i] = (byte)(color >> 16 & 255);
				buffer[4 * i + 1] = (byte)(color >> 8 & 255);
				buffer[4 * i + 2] = (byte)(color & 255);
			}
			managerCollection.CloseBookmark(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.nodeCount + (x - surface.Bounds.X1)) * 3, count, buffer, 0, covers, coverOffset);
		}

		internal override void PrintWindow(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.nodeCount;
			byte[] maskPixels;
			// Without a mask, one row of 255s with stride 0 serves every row, so width must fit in
			// source.nodeCount; with a mask, row r reads from r * source.nodeCount + sourceX.
			if (mask == null)
			{
				maskX = 0;
				maskStride = 0;
				maskPixels = new byte[source.nodeCount];
				for (int i = 0; i < source.nodeCount; i++)
				{
					maskPixels[i] = 255;
				}
			}
			else
			{
				maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				managerCollection.CloseBookmark(surface.Bitmap, ((row + destinationY - surface.Bounds.Y1) * surface.nodeCount + (destinationX - surface.Bounds.X1)) * 3, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.nodeCount + (sourceX - source.Bounds.X1)) * 4, maskPixels, row * maskStride + maskX);
			}
		}
	}
}
