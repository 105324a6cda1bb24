/*
 * Copies spans from a processed row into an 8-bit gray surface stored as one contiguous array, and
 * exposes that surface as the mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class ServerTree : ImageTable
	{
		PdfGray8RenderingSurface s_filter;

		internal ServerTree(PdfGray8RenderingSurface filter)
		{
			s_filter = filter;
		}

		internal override IMaskRenderingSurface RebuildView()
		{
			return s_filter;
		}

		internal override void SplitOutline(AssemblyInfo s_process)
		{

			int y = s_process.TestDirectory;

			int processed_count = s_process.EditOutline();

			for (int i = 1; i <= processed_count; i++)
			{
				BookmarkTable source = s_process.messageInitialized[i];

				// The destination index is (y - Y1) * rootReason + (column - X1). For example,
				// with row 3, column 5, rootReason 100 and Bounds at 0,0, the index is 305.
				Buffer.BlockCopy(s_process.activeCategory, source.pathPosition,
					s_filter.Bitmap,
					(y - s_filter.Bounds.Y1) * s_filter.rootReason +
					(source.fontMap - s_filter.Bounds.X1), source.namesMap);
			}
		}
	}
}
