/*
 * Writes the coverage spans of one scanline into an 8-bit gray mask surface. Each band copies its
 * bytes directly into the surface bitmap row.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class Activity : SymbolList
	{

		private PdfGray8RenderingSurface surface;

		internal Activity(PdfGray8RenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface RebuildForm()
		{
			return this.surface;
		}

		internal override void TestVector(FileType scanLine)
		{
			int clipRow = scanLine.ConnectMemory;
			// Bands are indexed from 1 through the count, inclusive.
			int bands = scanLine.FormatWindow();

			for (int i = 1; i <= bands; ++i)
			{
				ResourceOptions range = scanLine.containerDisposed[i];

				// The target index is the row offset plus the column, both taken relative to the
				// surface bounds. For example, row 5, Y1 2, stride 100, x 10 and X1 0 give index
				// 310.
				Buffer.BlockCopy((byte[]) scanLine.captionSet, range.handler, this.surface.Bitmap,
					(clipRow - this.surface.Bounds.Y1) * this.surface.syncObjectAvailable +
					(range.activeWindow - this.surface.Bounds.X1), range.optionsAvailable);
			}
		}
	}
}
