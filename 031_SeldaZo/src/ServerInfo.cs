/*
 * Writes into a gray 8-bit strip surface through variableID.RegisterTemplate, converting ARGB
 * input to gray-plus-alpha byte pairs. Gray is the truncated mean of red, green and blue. Target
 * offsets stay in pixels. Pixel runs pass through a two-byte-per-pixel scratch buffer, and
 * rectangle sources are MemoryInfo rows read at two bytes per pixel.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;

	internal class ServerInfo : MethodStream
	{
		internal ServerInfo(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
			// 131072 bytes holds MaxPixelCount (65536) pixels at two bytes each, which caps one
			// run at 65536 pixels.
			this.buffer = new byte[131072];
		}

		internal override int AddPackage(int color)
		{
			byte alpha = (byte)(color >> 24 & 255);
			byte red = (byte)(color >> 16 & 255);
			byte green = (byte)(color >> 8 & 255);
			byte blue = (byte)(color & 255);
			// For example, 0xFF0A141F averages 10, 20 and 31 to 20, giving (255<<8)|20 = 65300.
			byte gray = (byte)(((int)red + (int)green + (int)blue) / 3);
			return (int)alpha << 8 | (int)gray;
		}

		internal override void PublishPartition(MenuItemAttribute span)
		{
			int row = span.InsertToolbox;
			int count = span.GenerateBuilder();
			for (int i = 1; i <= count; i++)
			{
				AssemblyScope segment = span.currentNames[i];
				this.variableID.RegisterTemplate(this.surface.Bitmap[row - this.surface.Bounds.Y1], segment.uriInitialized - this.surface.Bounds.X1, segment.generatorDisposed, span.lastColor, span.sessionInitialized, segment.childVersion);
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
				// Gray goes in the even byte and alpha in the odd byte of each pair.
				this.buffer[2 * i] = (byte)(((int)red + (int)green + (int)blue) / 3);
				this.buffer[2 * i + 1] = alpha;
			}
			byte[][] bitmap = this.surface.Bitmap;
			this.variableID.RegisterTemplate(bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.buffer, 0, mask, maskOffset);
		}

		internal override void ClearView(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] sourceRows = ((MemoryInfo)source).Bitmap;
			int maskX = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows;
			// A null mask becomes one fully opaque row that every output row reuses.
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
				// The source offset doubles to step over its byte pairs, but the target offset
				// does not.
				this.variableID.RegisterTemplate(targetRows[i + targetY - this.surface.Bounds.Y1], targetX - this.surface.Bounds.X1, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[i * maskRowStep], maskX);
			}
		}

		private PdfGray8StripRenderingSurface surface;

		private byte[] buffer;

		private const int MaxPixelCount = 65536;
	}
}
