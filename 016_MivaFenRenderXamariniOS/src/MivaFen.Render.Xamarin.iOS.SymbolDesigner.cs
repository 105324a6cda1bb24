/*
 * Writes rasterizer output into an int surface holding one packed color per element, so offsets
 * are element indices, (y - Bounds.Y1) * nodeCount + (x - Bounds.X1), and color runs reach
 * managerCollection.RemoveGroup unchanged without a staging buffer.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class SymbolDesigner : BuilderDictionary
	{
		private PdfIntRenderingSurface surface;

		internal SymbolDesigner(PdfIntRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override void DeleteDisk(CommandScope scanline)
		{
			int y = scanline.ChangeVector;
			int spanCount = scanline.UnregisterDatabase();
			// Spans sit at indices 1 through the count UnregisterDatabase returns.
			for (int i = 1; i <= spanCount; i++)
			{
				DriveService span = scanline.queryCollection[i];
				managerCollection.RemoveGroup(surface.Bitmap, (y - surface.Bounds.Y1) * surface.nodeCount + (span.optionsToken - surface.Bounds.X1), span.variableHandle, scanline.userDataInitialized, scanline.versionCount, span.nodeSet);
			}
		}

		internal override void NavigateComponent(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			// Colors are passed as is from colorOffset, with covers from coverOffset.
			managerCollection.RemoveGroup(surface.Bitmap, (y - surface.Bounds.Y1) * surface.nodeCount + (x - surface.Bounds.X1), count, colors, colorOffset, covers, coverOffset);
		}

		internal override void PrintWindow(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
		{
			int[] sourcePixels = (source as PdfIntRenderingSurface).Bitmap;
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
			// With a mask, row r reads from (r + sourceY) * source.nodeCount + sourceX.
			for (int row = 0; row < height; row++)
			{
				managerCollection.RemoveGroup(surface.Bitmap, (row + destinationY - surface.Bounds.Y1) * surface.nodeCount + (destinationX - surface.Bounds.X1), width, sourcePixels, (row + sourceY - source.Bounds.Y1) * source.nodeCount + (sourceX - source.Bounds.X1), maskPixels, (row + sourceY) * maskStride + maskX);
			}
		}
	}
}
