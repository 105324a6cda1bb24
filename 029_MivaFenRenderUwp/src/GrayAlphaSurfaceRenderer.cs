namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Blends spans and image rows onto a byte surface using two bytes per pixel, gray then alpha.
	/// </summary>
	internal class GrayAlphaSurfaceRenderer : SurfaceRenderer
	{
		Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		byte[] buffer;

		/// <summary>
		/// Largest run of samples the scratch buffer holds: 16384 pixels at two bytes each fills
		/// the 32768-byte array.
		/// </summary>
		const int colorInitialized = 16384;

		internal GrayAlphaSurfaceRenderer(Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.buffer = new byte[32768];
		}

		internal override int SetShape(int versionID)
		{
			// Packed sample layout is ARGB, with alpha in the top byte and blue in the lowest.
			byte alpha = (byte)((versionID >> 24) & 0xFF);
			byte red = (byte)((versionID >> 16) & 0xFF);
			byte green = (byte)((versionID >> 8) & 0xFF);
			byte blue = (byte)((versionID) & 0xFF);

			// Gray is the plain mean of the three channels, so (30, 60, 90) gives 60; the sum of
			// at most 765 fits in an int before dividing.
			byte gray = (byte)((red + green + blue) / 3);

			// Alpha ends up in the high byte and gray in the low byte, so alpha 255 with gray 60
			// gives 0xFF3C.
			return (alpha << 8) | gray;
		}

		internal override void RenderScanline(ScanLine versionID)
		{
			int y = versionID.Y;
			int length = versionID.SpanCount();

			// Span records start at index 1, so the loop runs up to and including the count
			// returned by SpanCount.
			for (int i = 1; i <= length; i++)
			{
				ScanlineSpan segment = versionID.Spans[i];

				// The destination offset is relative to the surface bounds and multiplied by two
				// because each pixel takes two bytes.
				this.blender.BlendGrayAlpha(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (segment.x - this.surface.Bounds.X1)) * 2, segment.length, versionID.Color, versionID.Covers, segment.coverOffset);
			}
		}

		internal override void BlendRow(int versionID, int lastData, int colorInitialized, int[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
		{
			{
				byte alpha;
				byte red;
				byte green;
				byte blue;

				// Each count must be at most 16384, otherwise the writes run past the 32768-byte
				// scratch buffer.
				for (int i = 0; i < colorInitialized; i++)
				{
					alpha = (byte)((reasonHeader[currentData + i] >> 24) & 0xFF);
					red = (byte)((reasonHeader[currentData + i] >> 16) & 0xFF);
					green = (byte)((reasonHeader[currentData + i] >> 8) & 0xFF);
					blue = (byte)((reasonHeader[currentData + i]) & 0xFF);

					this.buffer[2 * i] = (byte)((red + green + blue) / 3);
					this.buffer[2 * i + 1] = alpha;
				}
			}

			// The scratch samples were written from index 0, so they are read from there.
			this.blender.BlendGrayAlpha(this.surface.Bitmap, ((lastData - this.surface.Bounds.Y1) * this.surface.Width + (versionID - this.surface.Bounds.X1)) * 2, colorInitialized, this.buffer, 0, pathInstance, firstOptions);
		}

		internal override void DrawSurface(Rendering.RenderingSurfaces.PdfRenderingSurface versionID, int lastData, int colorInitialized, int reasonHeader, int currentData, int pathInstance, int firstOptions, Rendering.RenderingSurfaces.IMaskRenderingSurface userDataAvailable, int childContainer)
		{
			byte[] src = (versionID as Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			int anotherData = lastData;
			int width = versionID.Width;

			byte[] stub;

			// With no mask, a single row of 255 stands in as fully opaque coverage. Row stride and
			// start are zeroed so every row reuses that same row.
			if (userDataAvailable == null)
			{
				childContainer = 0;
				anotherData = 0;
				width = 0;

				stub = new byte[versionID.Width];

				for (int i = 0; i < stub.Length; i++)
				{
					stub[i] = byte.MaxValue;
				}
			}
			else
			{
				stub = (userDataAvailable as Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
			}

			for (int j = 0; j < currentData; j++)
			{
				// Source rows are addressed on the source surface's own bounds and width, at two
				// bytes per pixel.
				this.blender.BlendGrayAlpha(this.surface.Bitmap, ((j + firstOptions - this.surface.Bounds.Y1) * this.surface.Width + (pathInstance - this.surface.Bounds.X1)) * 2, reasonHeader, src, ((j + colorInitialized - versionID.Bounds.Y1) * versionID.Width + (lastData - versionID.Bounds.X1)) * 2, stub, (j * width) + anotherData);
			}
		}
	}
}
