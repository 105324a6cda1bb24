/*
 * Writes into a 4-byte-per-pixel byte surface by turning span lists, packed ARGB rows and
 * rectangle copies from another byte surface into byte offsets, then handing each row to the
 * inherited uriList helper. Every offset is (row - Bounds.Y1) * Width + (column - Bounds.X1),
 * times 4.
 */
namespace MivaFen.Render.Uwp
{
	internal class DeploymentStream : AssistantEventArgs
	{
		private readonly MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;

		private byte[] rowBuffer;

		/// <summary>
		/// Caps a converted row at 32768 pixels, and the buffer below holds four bytes for each, so
		/// ConnectEditor's count must stay within this.
		/// </summary>
		private const int MaxPixels = 131072 / 4;

		internal DeploymentStream(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			this.rowBuffer = new byte[MaxPixels * 4];
		}

		internal override void ToggleControl(WindowProvider line)
		{
			int y = line.AddTeltanex;

			// Spans are read from index 1 through ShowDrive() inclusive, and all of them share the
			// line's y. Example: X1=10, Y1=5, Width=100, y=7 and captionPosition=12 give
			// ((2*100)+2)*4 = 808.
			for (int count = line.ShowDrive(), i = 1; i <= count; i++)
			{
				Addin span = line.urlID[i];

				uriList.ChangePage(this.surface.Bitmap,
					((y - this.surface.Bounds.Y1) * this.surface.Width + (span.captionPosition - this.surface.Bounds.X1)) * 4,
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
				// Unpacks ARGB into R, G, B, A byte order, so 0xFF102030 becomes 0x10, 0x20, 0x30,
				// 0xFF.
				this.rowBuffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xFF);
				this.rowBuffer[4 * i] = (byte)((pixels[offset + i] >> 16) & 0xFF);
				this.rowBuffer[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xFF);
				this.rowBuffer[4 * i + 2] = (byte)(pixels[offset + i] & 0xFF);
			}

			// The row buffer was filled from index 0, so 0 is passed as its start.
			this.uriList.ChangePage(this.surface.Bitmap,
				((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4,
				count, this.rowBuffer, 0,
				mask, maskOffset
			);
		}

		internal override void PublishFunction(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
		{
			byte[] sourceBitmap = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)source).Bitmap;

			int maskStart = sourceX;

			int maskStride = source.Width;

			byte[] maskBits;

			// With no mask, one fully opaque row of source.Width bytes is used instead, and a zero
			// stride and start make every row read that same row.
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
				this.uriList.ChangePage(this.surface.Bitmap,
					((row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 4,
					width,
					sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4,
					maskBits, row * maskStride + maskStart);
			}
		}
	}
}
