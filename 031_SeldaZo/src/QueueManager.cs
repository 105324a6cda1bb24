/*
 * Writes coverage spans straight into a gray strip surface, which it also offers as the mask
 * surface. Each span's bytes are copied from the coverage buffer at its currentData offset into
 * the current line's row, at the span's column minus Bounds.X1.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
	internal class QueueManager : Activator
	{
		private PdfGray8StripRenderingSurface maskSurface;

		internal QueueManager(PdfGray8StripRenderingSurface surface)
		{
			maskSurface = surface;
		}

		internal override IMaskRenderingSurface PublishFunction()
		{
			return maskSurface;
		}

		internal override void SortOutline(ActivityCollection coverage)
		{
			int row = coverage.ProcessForm;
			int spanCount = coverage.ShowBitmap();
			for (int i = 1; i <= spanCount; i++)
			{
				SolutionList span = coverage.previousNode[i];
				Buffer.BlockCopy(coverage.valuesMap, span.currentData, maskSurface.Bitmap[row - maskSurface.Bounds.Y1], span.messageInitialized - maskSurface.Bounds.X1, span.userDataCache);
			}
		}
	}
}
