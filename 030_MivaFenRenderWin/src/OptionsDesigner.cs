/*
 * Writes the spans of a scanline as byte runs straight into the rows of a strip surface.
 */
namespace MivaFen.Render.Win
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class OptionsDesigner : OptionsScope
	{
		private PdfGray8StripRenderingSurface surface;

		internal OptionsDesigner(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override IMaskRenderingSurface ExitIcon()
		{
			return (IMaskRenderingSurface)surface;
		}

		internal override void SearchQueue(ControlEventArgs scanline)
		{
			int y = scanline.ProcessTeltanex;
			// Span indexes run from 1 through CleanAction() inclusive.
			for (int spanCount = scanline.CleanAction(), i = 1; i <= spanCount; i++)
			{
				MenuEditor span = scanline.firstCaption[i];
				// The destination is made local to the strip: with Bounds.X1 = 100 and a span at
				// 120, copying starts at byte 20 of row y - Y1.
				System.Buffer.BlockCopy(scanline.nextGenerator, span.lastReason, surface.Bitmap[y - surface.Bounds.Y1], span.filterInstance - surface.Bounds.X1, span.queryList);
			}
		}
	}
}
