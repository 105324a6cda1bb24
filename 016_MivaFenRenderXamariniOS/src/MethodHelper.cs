/*
 * Paints into an int bitmap surface by handing each row of pixels and its coverage to the
 * inherited syncObjectSet blender, with the target index computed row-major as (y - Bounds.Y1) *
 * Width + (x - Bounds.X1).
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MethodHelper : PaneConverter
	{
		private PdfIntRenderingSurface surface;

		internal MethodHelper(PdfIntRenderingSurface target)
		{
			surface = target;
		}

		internal override void BuildPage(EditorLayout layout)
		{
			int line = layout.ChangeResource;
			int spanCount = layout.FreeAddin();
			// Each recorded run is drawn with layout.parentSession, taking coverage from the
			// layout's line buffer at the run's relative start.
			for (int i = 1; i <= spanCount; i++)
			{
				QueueLoader span = layout.filterAvailable[i];
				syncObjectSet.BatchBuildLine(surface.Bitmap, (line - surface.Bounds.Y1) * surface.Width + (span.nodeInitialized - surface.Bounds.X1), span.nextData, layout.parentSession, layout.parentAddress, span.childId);
			}
		}

		internal override void SplitBookmark(int x, int y, int count, int[] source, int sourceIndex, byte[] coverage, int coverageIndex)
		{
			syncObjectSet.BatchBuildLine(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), count, source, sourceIndex, coverage, coverageIndex);
		}

		internal override void ReplaceFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskX)
		{
			int[] bitmap = (source as PdfIntRenderingSurface).Bitmap;
			int maskOffset = sourceX;
			int maskStride = source.Width;
			byte[] maskBitmap;
			// Without a mask, one row of 255 with offset and stride 0 serves every copied row as
			// full coverage.
			if (mask == null)
			{
				maskOffset = 0;
				maskStride = 0;
				maskBitmap = new byte[source.Width];
				for (int i = 0; i < source.Width; i++)
				{
					maskBitmap[i] = byte.MaxValue;
				}
			}
			else
			{
				// With a mask, its rows are indexed with the source surface's width and start at
				// sourceX.
				maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				syncObjectSet.BatchBuildLine(surface.Bitmap, (row + targetY - surface.Bounds.Y1) * surface.Width + (targetX - surface.Bounds.X1), width, bitmap, (row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1), maskBitmap, (row + sourceY - source.Bounds.Y1) * maskStride + maskOffset);
			}
		}
	}
}
