/*
 * Writes rasterizer output into a byte surface of 2 bytes per pixel, a gray byte then an alpha
 * byte, through managerCollection.GenerateRegistry. Gray is the integer mean of red, green and
 * blue, and both destination and source offsets use 2 bytes per pixel, e.g. (2 * 100 + 3) * 2 =
 * 406 for (3, 2) with bounds at 0 and nodeCount 100.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ReferenceHelper : BuilderDictionary
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		private const int BufferPixels = 16384;

		internal ReferenceHelper(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			buffer = new byte[BufferPixels * 2];
		}

		/// <summary>
		/// Packs a color as alpha in the high byte and gray in the low byte: 0x80FF0000 gives alpha
		/// 128, gray 255 / 3 = 85, result 32853.
		/// </summary>
		internal override int CheckMenuItem(int color)
		{
			byte alpha = (byte)(color >> 24 & 255);
			byte red = (byte)(color >> 16 & 255);
			byte green = (byte)(color >> 8 & 255);
			byte blue = (byte)(color & 255);
			byte gray = (byte)((red + green + blue) / 3);
			return alpha << 8 | gray;
		}

		internal override void DeleteDisk(CommandScope scanline)
		{
			int y = scanline.ChangeVector;
			int spanCount = scanline.UnregisterDatabase();
			// Spans sit at indices 1 through the count UnregisterDatabase returns.
			for (int i = 1; i <= spanCount; i++)
			{
				DriveService span = scanline.queryCollection[i];
				managerCollection.GenerateRegistry(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.nodeCount + (span.optionsToken - surface.Bounds.X1)) * 2, span.variableHandle, scanline.userDataInitialized, scanline.versionCount, span.nodeSet);
			}
		}

		internal override void NavigateComponent(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			// count may not exceed the 16384 pixels the buffer holds.
			for (int i = 0; i < count; i++)
			{
				int color = colors[colorOffset + i];
				byte alpha = (byte)(color >> 24 & 255);
				byte red = (byte)(color >> 16 & 255);
				byte green = (byte)(color >> 8 & 255);
				byte blue = (byte)(color & 255);
				buffer[2 * i] = (byte)((red + green + blue) / 3);
				buffer[2 * i + 1] = alpha;
			}
			managerCollection.GenerateRegistry(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.nodeCount + (x - surface.Bounds.X1)) * 2, count, buffer, 0, covers, coverOffset);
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
				managerCollection.GenerateRegistry(surface.Bitmap, ((row + destinationY - surface.Bounds.Y1) * surface.nodeCount + (destinationX - surface.Bounds.X1)) * 2, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.nodeCount + (sourceX - source.Bounds.X1)) * 2, maskPixels, row * maskStride + maskX);
			}
		}
	}
}
