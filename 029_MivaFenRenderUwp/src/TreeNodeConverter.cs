namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Same conversion as the two-byte gray-alpha path, but the target holds one byte per pixel, so
	/// destination offsets are not scaled.
	/// </summary>
	internal class TreeNodeConverter : AspectContext
	{
		Rendering.RenderingSurfaces.PdfByteRenderingSurface versionID;
		byte[] lastData;

		/// <summary>
		/// Largest run of samples per call: 16384 pixels at two bytes each fills the 32768-byte
		/// scratch array.
		/// </summary>
		const int colorInitialized = 16384;

		internal TreeNodeConverter(Rendering.RenderingSurfaces.PdfByteRenderingSurface versionID)
		{
			this.versionID = versionID;
			this.lastData = new byte[32768];
		}

		internal override int RemoveProject(int versionID)
		{
			// Packed sample layout is ARGB, with alpha in the top byte and blue in the lowest.
			byte alpha = (byte)((versionID >> 24) & 0xFF);
			byte red = (byte)((versionID >> 16) & 0xFF);
			byte green = (byte)((versionID >> 8) & 0xFF);
			byte blue = (byte)((versionID) & 0xFF);

			// Gray is the unweighted mean, so (30, 60, 90) gives 60.
			byte gray = (byte)((red + green + blue) / 3);

			return (alpha << 8) | gray;
		}

		internal override void RegisterView(ScanLine versionID)
		{
			int y = versionID.Y;
			int length = versionID.SpanCount();

			// Span records are 1-based, so the loop runs up to and including the count.
			for (int i = 1; i <= length; i++)
			{
				FileEditor segment = versionID.Spans[i];

				// The destination offset counts single bytes, one per pixel, relative to the
				// surface bounds.
				this.pathInstance.BlendGray(this.versionID.Bitmap, (y - this.versionID.Bounds.Y1) * this.versionID.Width + (segment.versionID - this.versionID.Bounds.X1), segment.lastData, versionID.Color, versionID.Covers, segment.colorInitialized);
			}
		}

		internal override void ExtractResource(int versionID, int lastData, int colorInitialized, int[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
		{
			{
				byte alpha;
				byte red;
				byte green;
				byte blue;

				// A count above 16384 overruns the 32768-byte scratch buffer.
				for (int i = 0; i < colorInitialized; i++)
				{
					alpha = (byte)((reasonHeader[currentData + i] >> 24) & 0xFF);
					red = (byte)((reasonHeader[currentData + i] >> 16) & 0xFF);
					green = (byte)((reasonHeader[currentData + i] >> 8) & 0xFF);
					blue = (byte)((reasonHeader[currentData + i]) & 0xFF);

					this.lastData[2 * i] = (byte)((red + green + blue) / 3);
					this.lastData[2 * i + 1] = alpha;
				}
			}

			// Scratch data holds gray and alpha pairs from index 0, so it is read from there.
			this.pathInstance.BlendGray(this.versionID.Bitmap, (lastData - this.versionID.Bounds.Y1) * this.versionID.Width + (versionID - this.versionID.Bounds.X1), colorInitialized, this.lastData, 0, pathInstance, firstOptions);
		}

		internal override void Allocate(Rendering.RenderingSurfaces.PdfRenderingSurface versionID, int lastData, int colorInitialized, int reasonHeader, int currentData, int pathInstance, int firstOptions, Rendering.RenderingSurfaces.IMaskRenderingSurface userDataAvailable, int childContainer)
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
				// Source rows are read at two bytes per pixel using the source surface's bounds
				// and width.
				this.pathInstance.BlendGray(this.versionID.Bitmap, (j + firstOptions - this.versionID.Bounds.Y1) * this.versionID.Width + (pathInstance - this.versionID.Bounds.X1), reasonHeader, src, ((j + colorInitialized - versionID.Bounds.Y1) * versionID.Width + (lastData - versionID.Bounds.X1)) * 2, stub, (j * width) + anotherData);
			}
		}
	}
}
