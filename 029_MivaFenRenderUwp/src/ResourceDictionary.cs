/*
 * Writes into a 2-byte-per-pixel grey-plus-alpha byte surface through the inherited uriList
 * helper's BuildStub, turning colours to grey by averaging red, green and blue. Spans, packed ARGB
 * rows and rectangle copies each become byte offsets (row - Bounds.Y1) * Width + (column -
 * Bounds.X1), times 2.
 */
namespace MivaFen.Render.Uwp
{
	internal class ResourceDictionary : AssistantEventArgs
	{
		private readonly MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;

		private byte[] rowBuffer;

		/// <summary>
		/// Caps a row at 16384 pixels, and the buffer is allocated at two bytes for each (32768
		/// bytes), which bounds ConnectEditor's count.
		/// </summary>
		private const int MaxPixels = 65536 / 4;

		internal ResourceDictionary(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.rowBuffer = new byte[MaxPixels * 2];
		}

		internal override int ProcessXmlFile(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)(color & 0xFF);

			byte grey = (byte)((red + green + blue) / 3);

			// Example: 0x80FF0000 gives alpha 0x80 and grey (255+0+0)/3 = 85, packed as 0x8055.
			return (alpha << 8) | grey;
		}

		internal override void ToggleControl(WindowProvider line)
		{
			int y = line.AddTeltanex;

			// Spans run from index 1 through ShowDrive() inclusive, and all of them sit on the
			// line's y.
			for (int count = line.ShowDrive(), i = 1; i <= count; i++)
			{
				Addin span = line.urlID[i];

				uriList.BuildStub(this.surface.Bitmap,
					((y - this.surface.Bounds.Y1) * this.surface.Width + (span.captionPosition - this.surface.Bounds.X1)) * 2,
					span.syncObject,
					line.currentVersion,
					line.lastHandler,
					span.nextTimer
				);
			}
		}

		internal override void ConnectEditor(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				byte alpha = (byte)((pixels[offset + i] >> 24) & 0xFF);
				byte red = (byte)((pixels[offset + i] >> 16) & 0xFF);
				byte green = (byte)((pixels[offset + i] >> 8) & 0xFF);
				byte blue = (byte)(pixels[offset + i] & 0xFF);

				byte grey = (byte)((red + green + blue) / 3);

				// Grey comes first and alpha second in each 2-byte pair, and the average
				// truncates, so 10, 10, 11 gives 10.
				this.rowBuffer[2 * i] = grey;
				this.rowBuffer[2 * i + 1] = alpha;
			}

			this.uriList.BuildStub(this.surface.Bitmap,
				((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2,
				count,
				this.rowBuffer,
				0,
				mask, maskOffset
			);
		}

		internal override void PublishFunction(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)source).Bitmap;

			int maskStart = sourceX;

			int maskStride = source.Width;

			byte[] maskBits;

			// With no mask, a single opaque row of source.Width bytes is reused for every row
			// through a zero stride and start. Otherwise the mask must be a
			// PdfGray8RenderingSurface, or the cast throws.
			if (mask == null)
			{
				maskOffset = 0;
				maskStart = 0;
				maskStride = 0;

				maskBits = new byte[source.Width];
				for (int i = 0; i < maskBits.Length; i++)
				{
					maskBits[i] = 255;
				}
			}
			else
			{
				maskBits = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface)mask).Bitmap;
			}

			for (int row = 0; row < height; row++)
			{
				// The source offset uses the source surface's own bounds and width, so source and
				// destination may differ in size.
				this.uriList.BuildStub(this.surface.Bitmap,
					((row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 2,
					width,
					sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2,
					maskBits, row * maskStride + maskStart);
			}
		}
	}
}
