/*
 * Writes spans and bitmap blocks into the int pixel array of a PdfIntRenderingSurface by handing
 * each row to the inherited parentData.DisposeResource, along with a flat start index into that
 * array.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ControlStack : AssistantTable
	{
		private PdfIntRenderingSurface surface;

		internal ControlStack(PdfIntRenderingSurface target)
		{
			surface = target;
		}

		/// <summary>
		/// Spans are read from index 1 through FindQueue() inclusive, and all of them lie on row
		/// EnableXmlFile.
		/// </summary>
		internal override void AddIcon(ControlHelper scanline)
		{
			int y = scanline.EnableXmlFile;
			int spanCount = scanline.FindQueue();
			for (int i = 1; i <= spanCount; i++)
			{
				ActionSettings span = scanline.wrapperEnabled[i];
				// The index is row-major and relative to the surface bounds: with Bounds (10,20)
				// and Width 100, pixel (15,22) starts at 2*100+5 = 205.
				parentData.DisposeResource(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.keywordsAvailable - surface.Bounds.X1), span.lastUserData, scanline.generator, scanline.outputInitialized, span.namesCount);
			}
		}

		internal override void InsertMenu(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
			parentData.DisposeResource(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, colors, colorOffset, covers, coverOffset);
		}

		/// <summary>
		/// Without a mask, one row of 255 covers is built and maskStride is 0, so every row reuses
		/// it from offset 0. With a mask, covers are read at row*source.Width+sourceX.
		/// </summary>
		internal override void ToggleToolbox(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
		{
			int[] bitmap = (source as PdfIntRenderingSurface).Bitmap;
			int maskX = sourceX;
			int maskStride = source.Width;
			byte[] covers;
			if (mask != null)
			{
				covers = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			else
			{
				maskX = 0;
				maskStride = 0;
				covers = new byte[source.Width];
				for (int i = 0; i < source.Width; i++)
				{
					covers[i] = byte.MaxValue;
				}
			}
			for (int row = 0; row < height; row++)
			{
				parentData.DisposeResource(surface.Bitmap, (row + targetY - surface.Bounds.Y1) * surface.Width + (targetX - surface.Bounds.X1), width, bitmap, (row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1), covers, row * maskStride + maskX);
			}
		}
	}
}
