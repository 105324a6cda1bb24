/*
 * Writes rasterizer output into a byte surface of 4 bytes per pixel, passing spans, color runs and
 * surface copies to managerCollection.RemoveGroup with byte offsets. Offsets are ((y - Bounds.Y1)
 * * nodeCount + (x - Bounds.X1)) * 4; with bounds at 0, nodeCount 100 and point (3, 2) that is
 * 812.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class WindowSet : BuilderDictionary
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		private const int BufferPixels = 32768;

		internal WindowSet(PdfByteRenderingSurface surface)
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
				managerCollection.RemoveGroup(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.nodeCount + (span.optionsToken - surface.Bounds.X1)) * 4, span.variableHandle, scanline.userDataInitialized, scanline.versionCount, span.nodeSet);
			}
		}

		internal override void NavigateComponent(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			// Repacks each ARGB int as red, green, blue, alpha bytes; count may not exceed the
			// 32768 pixels the buffer holds.
			for (int i = 0; i < count; i++)
			{
				int color = colors[colorOffset + i];
				buffer[4 * i + 3] = (byte)(color >> 24 & 255);
				buffer[4 * i] = (byte)(color >> 16 & 255);
				buffer[4 * i + 1] = (byte)(color >> 8 & 255);
				buffer[4 * i + 2] = (byte)(color & 255);
			}
			managerCollection.RemoveGroup(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.nodeCount + (x - surface.Bounds.X1)) * 4, count, buffer, 0, covers, coverOffset);
		}

		internal override void PrintWindow(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.nodeCount;
			byte[] maskPixels;
			// Without a mask, one row of 255s with stride 0 serves every row, so width must fit in
			// source.nodeCount.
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
				managerCollection.RemoveGroup(surface.Bitmap, ((row + destinationY - surface.Bounds.Y1) * surface.nodeCount + (destinationX - surface.Bounds.X1)) * 4, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.nodeCount + (sourceX - source.Bounds.X1)) * 4, maskPixels, row * maskStride + maskX);
			}
		}
	}
}
