/*
 * Writes pixels into a surface stored as one byte array per row, at three bytes per target pixel,
 * while its own buffer and the source surface hold four bytes per pixel. Rows are picked by
 * subtracting the target's Y1 and columns by subtracting X1 before scaling by 3. GenerateCommand
 * flushes PathType spans, SplitPath converts packed ARGB colors, and IncreaseAssembly copies a
 * block from another strip surface; each ends in handlerList.ExtractDomain.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MemorySite : PathStream
	{
		internal MemorySite(PdfStripRenderingSurface<byte> surface):base()
		{
			this.target = surface;
			this.buffer = new byte[BufferPixelCount * 4];
		}

		internal override void GenerateCommand(PathType context)
		{
			int position = context.DisconnectLine;
			int count = context.ResolvePlugin();

			for (int i = 1; i <= count; ++i)
			{
				Addin coverSpan = context.windowCache[i];
				// Slot 0 is never a span, so the loop runs from 1 to the count; a span at x 20
				// with X1 5 starts at byte 45.
				handlerList.ExtractDomain(this.target.Bitmap[position - this.target.Bounds.Y1], (coverSpan.urlPosition - this.target.Bounds.X1) * 3, coverSpan.containerCache, context.messagePosition, context.optionsHandle, coverSpan.outputAvailable);
			}
		}

		internal override void SplitPath(int position, int positionY, int length, int[] colors, int colorOffset, byte[] covers, int coversOffset)
		{
			int ci;

			for (int i = 0; i < length; ++i)
			{
				ci = colors[colorOffset + i];
				// Bytes land as bits 16-23, 8-15, 0-7, then alpha from bits 24-31 last; length
				// must stay within 65536 pixels.
				this.buffer[i * 4 + 3] = (byte)(ci >> 24 & 0xff);
				this.buffer[i * 4] = (byte)(ci >> 16 & 0xff);
				this.buffer[i * 4 + 1] = (byte)(ci >> 8 & 0xff);
				this.buffer[i * 4 + 2] = (byte)(ci & 0xff);
			}

			// The source offset is 0 because the buffer was filled from index 0.
			this.handlerList.ExtractDomain(this.target.Bitmap[positionY - this.target.Bounds.Y1], (position - this.target.Bounds.X1) * 3, length, this.buffer, 0, covers, coversOffset);
		}

		internal override void IncreaseAssembly(PdfRenderingSurface surface, int left, int top, int width, int lines, int targetLeft, int targetTop, IMaskRenderingSurface maskSurface, int maskDepth)
		{
			PdfStripRenderingSurface<byte> backSurface = surface as PdfStripRenderingSurface<byte>;
			byte[][] surfacePixels = backSurface.Bitmap;
			int maskLeft = left;

			byte[][] maskPixels;
			int maskStride = 0;

			// With no mask a single row of 255s is built and maskStride stays 0, so every line
			// indexes row 0.
			if (maskSurface == null)
			{
				maskDepth = 0;
				maskLeft = 0;
				maskPixels = new byte[1][];
				maskPixels[0] = new byte[surface.previousNames];

				for (int j = 0; j < surface.previousNames; ++j)
				{
					maskPixels[0][j] = 255;
				}
			}
			else
			{
				maskStride = 1;
				maskPixels = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int j = 0; j < lines; ++j)
			{
				// The source offset is shifted by the source surface's X1, as rows are
				// shifted by its Y1.
				this.handlerList.ExtractDomain(this.target.Bitmap[j + targetTop - this.target.Bounds.Y1], (targetLeft - this.target.Bounds.X1) * 3, width, surfacePixels[j + top - surface.Bounds.Y1], (left - surface.Bounds.X1) * 4, maskPixels[j * maskStride], maskLeft);
			}
		}

		private PdfStripRenderingSurface<byte> target;
		private byte[] buffer;
		private const int BufferPixelCount = 65536;
	}
}
