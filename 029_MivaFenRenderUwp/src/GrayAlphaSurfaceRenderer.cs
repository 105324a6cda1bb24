/*
 * Blends into a byte surface that stores two bytes per pixel, gray then alpha. Each pixel is
 * addressed through the surface's Bounds origin and Width. Scanline spans, rows of packed ARGB
 * ints and rectangles copied from another byte surface all end in calls to the blender's
 * BlendGrayAlpha at that byte offset. Color becomes gray as the plain mean of red, green and blue.
 */
namespace MivaFen.Render.Uwp
{
	internal class GrayAlphaSurfaceRenderer : SurfaceRenderer
	{
		Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		byte[] buffer;

		const int maxRowLength = 16384;

		internal GrayAlphaSurfaceRenderer(Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// BlendRow writes two bytes per pixel here, so rows of up to 16384 pixels fit.
			this.buffer = new byte[32768];
		}

		internal override int SetShape(int value)
		{
			byte alpha = (byte)((value >> 24) & 0xFF);
			byte red = (byte)((value >> 16) & 0xFF);
			byte green = (byte)((value >> 8) & 0xFF);
			byte blue = (byte)((value) & 0xFF);

			// The mean is unweighted and truncated by integer division, so red 255, green 0, blue
			// 0 gives 85.
			byte gray = (byte)((red + green + blue) / 3);

			// Alpha lands in bits 8 to 15 and gray in bits 0 to 7, so 0x80FF0000 returns 0x8055.
			return (alpha << 8) | gray;
		}

		internal override void RenderScanline(ScanLine site)
		{
			int y = site.Y;
			int length = site.SpanCount();

			// Span records start at index 1, so the loop runs up to and including the count
			// returned by SpanCount.
			for (int i = 1; i <= length; i++)
			{
				ScanlineSpan segment = site.Spans[i];

				// The byte offset is the pixel index relative to Bounds times two. With X1 10, Y1
				// 20 and Width 100, a span at x 15 on y 22 starts at (2 * 100 + 5) * 2 = 410.
				this.blender.BlendGrayAlpha(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (segment.x - this.surface.Bounds.X1)) * 2, segment.length, site.Color, site.Covers, segment.coverOffset);
			}
		}

		internal override void BlendRow(int x, int y, int length, int[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			{
				byte alpha;
				byte red;
				byte green;
				byte blue;

				for (int i = 0; i < length; i++)
				{
					alpha = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
					red = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
					green = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
					blue = (byte)((source[sourceOffset + i]) & 0xFF);

					this.buffer[2 * i] = (byte)((red + green + blue) / 3);
					this.buffer[2 * i + 1] = alpha;
				}
			}

			// The scratch samples were written from index 0, so they are read from there.
			this.blender.BlendGrayAlpha(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2, length, this.buffer, 0, coverage, coverageOffset);
		}

		internal override void DrawSurface(Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			// The as cast yields null for any other surface type, so source must be a
			// PdfByteRenderingSurface before Bitmap is read.
			byte[] src = (source as Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			int maskOffsetX = sourceX;
			int maskWidth = source.Width;

			byte[] maskBitmap;

			// Without a mask, one fully opaque row of source.Width bytes is built and maskWidth is
			// zeroed, so every row below reads that same row from index 0.
			if (mask == null)
			{
				maskOffset = 0;
				maskOffsetX = 0;
				maskWidth = 0;

				maskBitmap = new byte[source.Width];

				for (int i = 0; i < maskBitmap.Length; i++)
				{
					maskBitmap[i] = byte.MaxValue;
				}
			}
			else
			{
				maskBitmap = (mask as Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (int j = 0; j < height; j++)
			{
				// The source is also read at two bytes per pixel. With a mask, row j starts j *
				// source.Width + sourceX bytes into the mask bitmap.
				this.blender.BlendGrayAlpha(this.surface.Bitmap, ((j + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1)) * 2, width, src, ((j + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, maskBitmap, (j * maskWidth) + maskOffsetX);
			}
		}
	}
}
