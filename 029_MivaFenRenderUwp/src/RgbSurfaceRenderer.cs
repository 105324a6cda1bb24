namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Blends onto a three-bytes-per-pixel RGB surface from four-byte scratch samples.
	/// </summary>
	internal class RgbSurfaceRenderer : SurfaceRenderer
	{
		Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
		byte[] buffer;

		/// <summary>
		/// 16384 samples at four bytes each fill the 65536-byte scratch buffer exactly.
		/// </summary>
		const int colorInitialized = 16384;

		internal RgbSurfaceRenderer(Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.buffer = new byte[64 * 1024];
		}

		internal override void RenderScanline(ScanLine versionID)
		{
			int y = versionID.Y;
			int length = versionID.SpanCount();

			// Span records are 1-based, so the loop runs up to and including the count.
			for (int i = 1; i <= length; i++)
			{
				ScanlineSpan segment = versionID.Spans[i];

				// Three bytes per destination pixel, hence the offset is multiplied by 3.
				this.blender.BlendRgb(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (segment.x - this.surface.Bounds.X1)) * 3, segment.length, versionID.Color, versionID.Covers, segment.coverOffset);
			}
		}

		internal override void BlendRow(int versionID, int lastData, int colorInitialized, int[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
		{
			for (int i = 0; i < colorInitialized; i++)
			{
				// Unpacks ARGB into R, G, B, A byte order, with alpha stored last in each
				// four-byte group.
				this.buffer[4 * i + 3] = (byte)((reasonHeader[currentData + i] >> 24) & 0xFF);
				this.buffer[4 * i] = (byte)((reasonHeader[currentData + i] >> 16) & 0xFF);
				this.buffer[4 * i + 1] = (byte)((reasonHeader[currentData + i] >> 8) & 0xFF);
				this.buffer[4 * i + 2] = (byte)((reasonHeader[currentData + i]) & 0xFF);
			}

			// The scratch samples were written from index 0, so they are read from there.
			this.blender.BlendRgb(this.surface.Bitmap, ((lastData - this.surface.Bounds.Y1) * this.surface.Width + (versionID - this.surface.Bounds.X1)) * 3, colorInitialized, this.buffer, 0, pathInstance, firstOptions);
		}

		internal override void DrawSurface(Rendering.RenderingSurfaces.PdfRenderingSurface versionID, int lastData, int colorInitialized, int reasonHeader, int currentData, int pathInstance, int firstOptions, Rendering.RenderingSurfaces.IMaskRenderingSurface userDataAvailable, int childContainer)
		{
			byte[] src = (versionID as Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

			int anotherData = lastData;
			int width = versionID.Width;

			byte[] stub;

			// With no mask, one opaque row of 255 is reused for every row, because stride and
			// start are zero.
			if (userDataAvailable == null)
			{
				childContainer = 0;
				anotherData = 0;
				width = 0;

				stub = new byte[versionID.Width];

				for (int i = 0; i < versionID.Width; i++)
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
				// Destination is addressed at three bytes per pixel, while the source is read at
				// four bytes per pixel.
				this.blender.BlendRgb(this.surface.Bitmap, ((j + firstOptions - this.surface.Bounds.Y1) * this.surface.Width + (pathInstance - this.surface.Bounds.X1)) * 3, reasonHeader, src, ((j + colorInitialized - versionID.Bounds.Y1) * versionID.Width + (lastData - versionID.Bounds.X1)) * 4, stub, (j * width) + anotherData);
			}
		}
	}
}
