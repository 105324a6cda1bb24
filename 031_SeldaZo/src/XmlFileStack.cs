/*
 * Writes into a MemoryInfo surface whose rows are addressed at two bytes per pixel, going through
 * variableID.UnregisterPane. Every target offset is doubled to reach byte pairs. Pixel runs are
 * converted from ARGB to gray-plus-alpha in a scratch buffer, and rectangles are copied from
 * another MemoryInfo.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class XmlFileStack : MethodStream
	{
		internal XmlFileStack(MemoryInfo surface)
		{
			this.surface = surface;
			// Two bytes for each of MaxPixelCount (65536) pixels, so a run may hold at most 65536
			// pixels.
			this.buffer = new byte[131072];
		}

		internal override int AddPackage(int color)
		{
			byte alpha = (byte)(color >> 24 & 255);
			byte red = (byte)(color >> 16 & 255);
			byte green = (byte)(color >> 8 & 255);
			byte blue = (byte)(color & 255);
			byte gray = (byte)(((int)red + (int)green + (int)blue) / 3);
			// Alpha lands in the high byte and the truncated RGB mean in the low byte; red 3,
			// green 4 and blue 4 give gray 3.
			return (int)alpha << 8 | (int)gray;
		}

		internal override void PublishPartition(MenuItemAttribute span)
		{
			int row = span.InsertToolbox;
			int count = span.GenerateBuilder();
			for (int i = 1; i <= count; i++)
			{
				AssemblyScope segment = span.currentNames[i];
				this.variableID.UnregisterPane(this.surface.Bitmap[row - this.surface.Bounds.Y1], (segment.uriInitialized - this.surface.Bounds.X1) * 2, segment.generatorDisposed, span.lastColor, span.sessionInitialized, segment.childVersion);
			}
		}

		internal override void QuoteEmulator(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				byte alpha = (byte)(pixels[offset + i] >> 24 & 255);
				byte red = (byte)(pixels[offset + i] >> 16 & 255);
				byte green = (byte)(pixels[offset + i] >> 8 & 255);
				byte blue = (byte)(pixels[offset + i] & 255);
				// Each pixel becomes a gray byte followed by an alpha byte, which matches the
				// doubled offsets used below.
				this.buffer[2 * i] = (byte)(((int)red + (int)green + (int)blue) / 3);
				this.buffer[2 * i + 1] = alpha;
			}
			byte[][] bitmap = this.surface.Bitmap;
			// The buffer is filled from index 0, so it is read from index 0.
			this.variableID.UnregisterPane(bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.buffer, 0, mask, maskOffset);
		}

		internal override void ClearView(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] sourceRows = ((MemoryInfo)source).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// Without a mask, one all-255 row of source width is built, and row step 0 reuses it
			// for every output row.
			if (mask == null)
			{
				maskOffset = 0;
				maskX = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];
				for (int i = 0; i < maskRows[0].Length; i++)
				{
					maskRows[0][i] = byte.MaxValue;
				}
			}
			else
			{
				maskRowStep = 1;
				maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}
			byte[][] targetRows = this.surface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				// Both source and target offsets are doubled, while the mask column stays in
				// pixels.
				this.variableID.UnregisterPane(targetRows[i + targetY - this.surface.Bounds.Y1], (targetX - this.surface.Bounds.X1) * 2, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[i * maskRowStep], maskX);
			}
		}

		private MemoryInfo surface;

		private byte[] buffer;

		private const int MaxPixelCount = 65536;
	}
}
