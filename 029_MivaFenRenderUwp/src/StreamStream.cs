/*
 * Writes grey-plus-alpha pixels into a byte surface through the inherited uriList helper's
 * ChangePartition, turning ARGB colours into a truncated average of red, green and blue paired
 * with alpha. Destination positions are passed as pixel indexes, (row - Bounds.Y1) * Width +
 * (column - Bounds.X1), without the factor of 2 that ResourceDictionary applies. The rectangle
 * copy's source offset is still scaled by 2.
 */
namespace MivaFen.Render.Uwp
{
	internal class StreamStream : AssistantEventArgs
	{
		private readonly MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;

		private byte[] rowBuffer;

		/// <summary>
		/// Caps a row at 16384 pixels, and the row buffer holds two bytes for each, so
		/// ConnectEditor's count must stay within that.
		/// </summary>
		private const int MaxPixels = 65536 / 4;

		internal StreamStream(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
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

			// Alpha lands in bits 8-15 and grey in bits 0-7, so 0xFF0000FF gives grey 255/3 = 85
			// and a result of 0xFF55.
			return (alpha << 8) | grey;
		}

		internal override void ToggleControl(WindowProvider line)
		{
			int y = line.AddTeltanex;

			// Index 0 of urlID is not read, because spans run from 1 through ShowDrive()
			// inclusive.
			for (int count = line.ShowDrive(), i = 1; i <= count; i++)
			{
				Addin span = line.urlID[i];

				uriList.ChangePartition(this.surface.Bitmap,
					(y - this.surface.Bounds.Y1) * this.surface.Width + (span.captionPosition - this.surface.Bounds.X1),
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

				// Each pixel takes two bytes, grey then alpha, so pixel i starts at byte 2*i.
				this.rowBuffer[2 * i] = grey;
				this.rowBuffer[2 * i + 1] = alpha;
			}

			// The destination is a pixel index; the row buffer is read from its start, where it was
			// filled.
			this.uriList.ChangePartition(this.surface.Bitmap,
				(y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1),
				count, this.rowBuffer,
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

			// With no mask, one opaque row of source.Width bytes serves every row, because stride
			// and start become zero.
			if (mask == null)
			{
				maskOffset = 0;

				maskStart = 0;

				maskStride = 0;

				maskBits = new byte[source.Width];
				for (int i = 0; i < source.Width; i++)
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
				// Example destination: destY=3, row=1, Y1=0, Width=50, destX=4 and X1=0 give index
				// 4*50+4 = 204.
				this.uriList.ChangePartition(this.surface.Bitmap,
					(row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1),
					width,
					sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2,
					maskBits,
					row * maskStride + maskStart);
			}
		}
	}
}
