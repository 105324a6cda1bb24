namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Same conversion as the two-byte gray-alpha path, but the target holds one byte per pixel, so
	/// destination offsets are not scaled.
	/// </summary>
	internal class PdfGray8RenderingWorkerThreadInfo : SurfaceRenderer
	{
		Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		byte[] filler;

		/// <summary>
		/// Largest run of samples per call: 16384 pixels at two bytes each fills the 32768-byte
		/// scratch array.
		/// </summary>
		const int maxRowLength = 16384;

		internal PdfGray8RenderingWorkerThreadInfo(Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.filler = new byte[32768];
		}

		internal override int SetShape(int color)
		{
			// Packed sample layout is ARGB, with alpha in the top byte and blue in the lowest.
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)((color) & 0xFF);

			// Gray is the unweighted mean, so (30, 60, 90) gives 60.
			byte gray = (byte)((red + green + blue) / 3);

			return (alpha << 8) | gray;
		}

		internal override void RenderScanline(ScanLine job)
		{
			int y = job.Y;
			int length = job.SpanCount();

			// Span records are 1-based, so the loop runs up to and including the count.
			for (int i = 1; i <= length; i++)
			{
				ScanlineSpan segment = job.Spans[i];

				// The destination offset counts single bytes, one per pixel, relative to the
				// surface bounds.
				this.blender.BlendGray(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (segment.x - this.surface.Bounds.X1), segment.length, job.Color, job.Covers, segment.coverOffset);
			}
		}

		internal override void BlendRow(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
		{
			{
				byte alpha;
				byte red;
				byte green;
				byte blue;

				// A count above 16384 overruns the 32768-byte scratch buffer.
				for (int i = 0; i < count; i++)
				{
					alpha = (byte)((colors[offset + i] >> 24) & 0xFF);
					red = (byte)((colors[offset + i] >> 16) & 0xFF);
					green = (byte)((colors[offset + i] >> 8) & 0xFF);
					blue = (byte)((colors[offset + i]) & 0xFF);

					this.filler[2 * i] = (byte)((red + green + blue) / 3);
					this.filler[2 * i + 1] = alpha;
				}
			}

			// Scratch data holds gray and alpha pairs from index 0, so it is read from there.
			this.blender.BlendGray(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), count, this.filler, 0, mask, maskOffset);
		}

		internal override void DrawSurface(Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, Rendering.RenderingSurfaces.IMaskRenderingSurface softMask, int softMaskOffset)
		{
			byte[] src = (source as Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			int maskOffsetX = sourceX;
			int maskWidth = source.Width;

			byte[] maskBitmap;

			// With no mask, one opaque row of 255 is reused for every row, because stride and
			// start are zero.
			if (softMask == null)
			{
				softMaskOffset = 0;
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
				maskBitmap = (softMask as Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (int j = 0; j < height; j++)
			{
				// Source rows are read at two bytes per pixel using the source surface's bounds
				// and width.
				this.blender.BlendGray(this.surface.Bitmap, (j + y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), width, src, ((j + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, maskBitmap, (j * maskWidth) + maskOffsetX);
			}
		}
	}
}
