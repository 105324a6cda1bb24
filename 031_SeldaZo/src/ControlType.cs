/*
 * Writes ARGB pixels into a byte strip surface laid out as four bytes per pixel, so every x offset
 * into a row is multiplied by 4 before variableID.AllocatePlugin is called. Pixel runs are first
 * repacked into a shared scratch buffer. Spans, and rectangles copied from another byte strip
 * surface, go straight through.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class ControlType : MethodStream
	{
		internal ControlType(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// 262144 bytes is MaxPixelCount (65536) times 4, so a run passed to QuoteEmulator may
			// hold at most 65536 pixels.
			this.buffer = new byte[262144];
		}

		internal override void PublishPartition(MenuItemAttribute span)
		{
			int row = span.InsertToolbox;
			int count = span.GenerateBuilder();
			for (int i = 1; i <= count; i++)
			{
				AssemblyScope segment = span.currentNames[i];
				this.variableID.AllocatePlugin(this.surface.Bitmap[row - this.surface.Bounds.Y1], (segment.uriInitialized - this.surface.Bounds.X1) * 4, segment.generatorDisposed, span.lastColor, span.sessionInitialized, segment.childVersion);
			}
		}

		internal override void QuoteEmulator(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				// Each int is split into bytes in red, green, blue, alpha order, so 0xFF102030
				// becomes 0x10, 0x20, 0x30, 0xFF.
				this.buffer[4 * i + 3] = (byte)(pixels[offset + i] >> 24 & 255);
				this.buffer[4 * i] = (byte)(pixels[offset + i] >> 16 & 255);
				this.buffer[4 * i + 1] = (byte)(pixels[offset + i] >> 8 & 255);
				this.buffer[4 * i + 2] = (byte)(pixels[offset + i] & 255);
			}
			// The buffer is filled from index 0, so it is read from index 0.
			this.variableID.AllocatePlugin(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.buffer, 0, mask, maskOffset);
		}

		internal override void ClearView(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] sourceRows = ((PdfStripRenderingSurface<byte>)source).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// A null mask is replaced by one fully opaque row of source width that every output
			// row reuses.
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
			for (int i = 0; i < height; i++)
			{
				// Source and target offsets are scaled by 4, while the mask offset stays in
				// pixels.
				this.variableID.AllocatePlugin(this.surface.Bitmap[i + targetY - this.surface.Bounds.Y1], (targetX - this.surface.Bounds.X1) * 4, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[i * maskRowStep], maskX);
			}
		}

		private PdfStripRenderingSurface<byte> surface;

		private byte[] buffer;

		private const int MaxPixelCount = 65536;
	}
}
