/*
 * Writes span runs straight into the per-row byte arrays of a PdfGray8StripRenderingSurface, and
 * returns that same surface from ReplacePage so it can serve as a mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DatabaseConverter : SolutionInfo
	{
		internal DatabaseConverter(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface ReplacePage()
		{
			return this.surface;
		}

		internal override void CleanEditor(ToolbarType row)
		{
			int y = row.ExitDirectory;
			int count = row.DisableFile();
			for (int i = 1; i <= count; i++)
			{
				ResourceDictionary span = row.versionCollection[i];
				// Bitmap holds one array per row, so y minus Bounds.Y1 picks the row. Each span
				// copies colorEnabled bytes from idCollection at firstMessage to column
				// versionEnabled minus Bounds.X1.
				Buffer.BlockCopy(row.idCollection, span.firstMessage, this.surface.Bitmap[y - this.surface.Bounds.Y1], span.versionEnabled - this.surface.Bounds.X1, span.colorEnabled);
			}
		}

		private PdfGray8StripRenderingSurface surface;
	}
}
