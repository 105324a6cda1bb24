using System;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Writes mask coverage directly into an 8-bit gray surface, one byte per pixel, without
	/// blending.
	/// </summary>
	internal class PdfGray8MaskRenderer : SurfaceRenderer
	{
		Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface;

		internal PdfGray8MaskRenderer(Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface)
		{
			this.surface = surface;
		}

		internal override Rendering.RenderingSurfaces.IMaskRenderingSurface GetMaskSurface()
		{
			return this.surface;
		}

		internal override void RenderScanline(ScanLine scanLine)
		{
			int y = scanLine.Y;
			int length = scanLine.SpanCount();

			for (int i = 1; i <= length; i++)
			{
				ScanlineSpan segment = scanLine.Spans[i];

				// Copies each span's bytes unchanged, with the destination offset relative to the
				// surface bounds.
				Buffer.BlockCopy(scanLine.Covers, segment.coverOffset, this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (segment.x - this.surface.Bounds.X1), segment.length);
			}
		}
	}
}
