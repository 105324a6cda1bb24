/*
 * Copies spans from a processed row into the matching row of an 8-bit gray strip surface, and
 * returns that surface as the mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class ConditionDesigner : ImageTable
	{
		PdfGray8StripRenderingSurface s_filter;

		internal ConditionDesigner(PdfGray8StripRenderingSurface filter)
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

			// Span records are read from index 1 through processed_count.
			for (int i = 1; i <= processed_count; i++)
			{
				BookmarkTable source = s_process.messageInitialized[i];

				// The destination row and column are taken relative to the surface's Bounds
				// origin.
				Buffer.BlockCopy(s_process.activeCategory, source.pathPosition,
					s_filter.Bitmap[y - s_filter.Bounds.Y1],
					source.fontMap - s_filter.Bounds.X1, source.namesMap);
			}
		}
	}
}
