/*
 * Blends into a byte surface with three bytes per pixel, addressed from its Bounds origin and
 * Width. Spans, converted rows and copied rectangles are all passed to the blender's BlendRgb.
 * BlendRow unpacks ARGB ints into four-byte scratch slots, and DrawSurface reads its source at
 * four bytes per pixel.
 */
namespace MivaFen.Render.Uwp
{
	internal class RgbSurfaceRenderer : SurfaceRenderer
	{
		Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		byte[] buffer;

		const int maxRowLength = 16384;

		internal RgbSurfaceRenderer(Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// BlendRow writes four bytes per pixel, so 65536 bytes hold rows of up to 16384
			// pixels.
			this.buffer = new byte[64 * 1024];
		}

		internal override void RenderScanline(ScanLine site)
		{
			int y = site.Y;
			int length = site.SpanCount();

			for (int i = 1; i <= length; i++)
			{
				ScanlineSpan segment = site.Spans[i];

				// The target offset is the pixel index relative to Bounds times three. A pixel one
				// row and two columns past the origin of a 100-wide surface starts at (100 + 2) *
				// 3 = 306.
				this.blender.BlendRgb(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (segment.x - this.surface.Bounds.X1)) * 3, segment.length, site.Color, site.Covers, segment.coverOffset);
			}
		}

		internal override void BlendRow(int x, int y, int length, int[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			for (int i = 0; i < length; i++)
			{
				// Each ARGB int becomes red, green, blue, alpha at offsets 0, 1, 2 and 3 of its
				// four-byte slot.
				this.buffer[4 * i + 3] = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
				this.buffer[4 * i] = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
				this.buffer[4 * i + 1] = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
				this.buffer[4 * i + 2] = (byte)((source[sourceOffset + i]) & 0xFF);
			}

			// The scratch samples were written from index 0, so they are read from there.
			this.blender.BlendRgb(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 3, length, this.buffer, 0, coverage, coverageOffset);
		}

		internal override void DrawSurface(Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] src = (source as Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			int maskOffsetX = sourceX;
			int maskWidth = source.Width;

			byte[] maskBitmap;

			// With no mask, one opaque row of 255s is built and maskWidth becomes 0, so every row
			// of the copy reuses it from index 0.
			if (mask == null)
			{
				maskOffset = 0;
				maskOffsetX = 0;
				maskWidth = 0;

				maskBitmap = new byte[source.Width];

				for (int i = 0; i < source.Width; i++)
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
				// Source rows are addressed at four bytes per pixel and target rows at three, so
				// the source surface has to hold four-byte pixels.
				this.blender.BlendRgb(this.surface.Bitmap, ((j + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1)) * 3, width, src, ((j + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskBitmap, (j * maskWidth) + maskOffsetX);
			}
		}
	}
}
