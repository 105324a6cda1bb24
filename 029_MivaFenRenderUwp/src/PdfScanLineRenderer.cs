/*
 * Drives a rasterizer row by row. After RewindScanLines succeeds, the scan line is reset once to
 * the rasterizer bounds, and each swept row goes to the surface, either as a solid color through
 * CopyLine or as generated colors through CopyPixels.
 */
namespace MivaFen.Render.Uwp
{
	internal class PdfScanLineRenderer
	{
		internal int[] Colors;

		internal PdfScanLineRenderer(int[] colors)
		{
			this.Colors = colors;
		}

		internal void RenderSolid(PdfRasterizer rasterizer, PdfScanLine scanLine, PdfColorConversionRenderingSurface surface, bool evenOdd)
		{
			if (rasterizer.RewindScanLines())
			{
				scanLine.Reset(rasterizer.Bounds.MinX, rasterizer.Bounds.MaxX, null);
				while (rasterizer.SweepScanLine(scanLine, evenOdd))
				{
					surface.CopyLine(scanLine);
				}
			}
		}

		internal void Render(PdfRasterizer rasterizer, PdfScanLine scanLine, PdfColorConversionRenderingSurface surface, PdfSpanGenerator generator)
		{
			if (rasterizer.RewindScanLines())
			{
				scanLine.Reset(rasterizer.Bounds.MinX, rasterizer.Bounds.MaxX, null);
				generator.Prepare();
				while (rasterizer.SweepScanLine(scanLine, false))
				{
					RenderSpans(scanLine, surface, generator);
				}
			}
		}

		internal void RenderSpans(PdfScanLine scanLine, PdfColorConversionRenderingSurface surface, PdfSpanGenerator generator)
		{
			int y = scanLine.Y;
			for (int count = scanLine.SpanCount(), i = 1; i <= count; i++)
			{
				PdfScanSpan span = scanLine.Spans[i];
				// Colors is refilled from index 0 for each span, so it must hold the longest span.
				// Prepare runs once before the sweep.
				generator.Generate(Colors, 0, span.X, y, span.Length);
				surface.CopyPixels(span.X, y, span.Length, Colors, 0, scanLine.Covers, span.CoverIndex);
			}
		}
	}
}
