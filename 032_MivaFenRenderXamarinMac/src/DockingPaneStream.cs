/*
 * Writes gray-plus-alpha pixels, two bytes each, into a byte rendering surface. Every target
 * offset is ((y - Y1) * previousNames + (x - X1)) * 2, so previousNames acts as the row length in
 * pixels. GenerateCommand flushes the spans a PathType collected, SplitPath converts a run of
 * packed ARGB colors, and IncreaseAssembly copies rows from another byte surface; all three end in
 * handlerList.CopyMenu.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DockingPaneStream : PathStream
	{
		internal DockingPaneStream(PdfByteRenderingSurface surface) : base()
		{
			this.target = surface;
			this.buffer = new byte[BufferPixelCount * 2];
		}

		/// <summary>
		/// Packs alpha over the mean of red, green and blue: 0x80FF0000 gives alpha 0x80, gray 85,
		/// result 0x8055.
		/// </summary>
		internal override int CheckStub(int color)
		{
			byte a = (byte)((color >> 24) & 0xff);
			byte r = (byte)((color >> 16) & 0xff);
			byte g = (byte)((color >> 8) & 0xff);
			byte b = (byte)((color >> 0) & 0xff);

			byte l = (byte)((r + g + b) / 3);

			return (a << 8) | l;
		}

		internal override void GenerateCommand(PathType context)
		{
			int position = context.DisconnectLine;
			int count = context.ResolvePlugin();

			// Spans start at index 1 because PathType bumps its count before filling a slot.
			// Example: row 12, span x 8, bounds X1 5 and Y1 10, row length 100 gives offset (2 *
			// 100 + 3) * 2 = 406.
			for (int i = 1; i <= count; ++i)
			{
				Addin coverSpan = context.windowCache[i];
				handlerList.CopyMenu(this.target.Bitmap, ((position - this.target.Bounds.Y1) * this.target.previousNames + (coverSpan.urlPosition - this.target.Bounds.X1)) * 2, coverSpan.containerCache, context.messagePosition, context.optionsHandle, coverSpan.outputAvailable);
			}
		}

		internal override void SplitPath(int position, int positionY, int length, int[] colors, int colorOffset, byte[] covers, int coversOffset)
		{
			int ci;
			byte color;
			byte r;
			byte g;
			byte b;

			for (int i = 0; i < length; ++i)
			{
				ci = colors[colorOffset + i];
				r = (byte)((ci >> 16) & 0xff);
				g = (byte)((ci >> 8) & 0xff);
				b = (byte)((ci >> 0) & 0xff);
				color = (byte)((r + g + b) / 3);

				// Gray lands at even indexes and alpha at odd ones; length must stay within the
				// 16384 pixels the buffer holds.
				this.buffer[i * 2] = color;
				this.buffer[i * 2 + 1] = (byte)((ci >> 24) & 0xff);
			}

			this.handlerList.CopyMenu(this.target.Bitmap, ((positionY - this.target.Bounds.Y1) * this.target.previousNames + (position - this.target.Bounds.X1)) * 2, length, this.buffer, 0, covers, coversOffset);
		}

		internal override void IncreaseAssembly(PdfRenderingSurface surface, int left, int top, int width, int lines, int targetLeft, int targetTop, IMaskRenderingSurface maskSurface, int maskDepth)
		{
			PdfByteRenderingSurface backSurface = surface as PdfByteRenderingSurface;
			byte[] surfacePixels = backSurface.Bitmap;
			int maskLeft = left;
			int maskScanLength = surface.previousNames;

			byte[] maskPixels;

			// Without a mask, one row of 255s stands in and a scan length of 0 makes every line
			// read that same row.
			if (maskSurface == null)
			{
				maskDepth = 0;
				maskLeft = 0;
				maskScanLength = 0;
				maskPixels = new byte[surface.previousNames];

				for (int j = 0; j < surface.previousNames; ++j)
				{
					maskPixels[j] = 255;
				}
			}
			else
			{
				maskPixels = (maskSurface as PdfGray8RenderingSurface).Bitmap;
			}

			for (int j = 0; j < lines; ++j)
			{
				this.handlerList.CopyMenu(this.target.Bitmap, ((j + targetTop - this.target.Bounds.Y1) * this.target.previousNames + (targetLeft - this.target.Bounds.X1)) * 2, width, surfacePixels, ((j + top - surface.Bounds.Y1) * surface.previousNames + left) * 2, maskPixels, j * maskScanLength + maskLeft);
			}
		}

		private PdfByteRenderingSurface target;
		private byte[] buffer;
		private const int BufferPixelCount = 16384;
	}
}
