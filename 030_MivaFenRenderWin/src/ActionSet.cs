/*
 * Writes rendered pixels into the flat byte bitmap of a PdfByteRenderingSurface at two bytes per
 * pixel, gray then alpha, where gray is the integer mean of red, green and blue. GenerateToolbar
 * writes the spans of one scanline, FindTemplate converts a run of packed ARGB ints through the
 * shared buffer, and SelectDisk copies a rectangle row by row from another flat byte surface.
 * Every write goes through wrapperMap.RegisterClient with byte offsets taken relative to the
 * surface bounds.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	class ActionSet : ToolbarQueue
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		private const int BufferPixels = 16384;

		internal ActionSet(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// Holds BufferPixels gray/alpha pairs, so FindTemplate throws IndexOutOfRangeException
			// when count exceeds 16384.
			this.buffer = new byte[BufferPixels * 2];
		}

		internal override int FindComponent(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xff);
			byte red = (byte)((color >> 16) & 0xff);
			byte green = (byte)((color >> 8) & 0xff);
			byte blue = (byte)((color >> 0) & 0xff);
			byte gray = (byte)((red + green + blue) / 3);
			// Example: 0x80FF0000 gives alpha 0x80 and gray 255 / 3 = 85, returning 0x8055.
			return (alpha << 8) | gray;
		}

		internal override void GenerateToolbar(AddinHelper scanline)
		{
			int y = scanline.ConnectMemory;

			for (int spanCount = scanline.ChangePlugin(), j = 1; j <= spanCount; ++j)
			{
				DockingPaneSite span = scanline.nameHandle[j];
				// Span indices run from 1 through spanCount inclusive; with Bounds at (10, 20) and
				// Width 100, a span starting at x 15 on row 22 begins at byte ((22 - 20) * 100 +
				// 5) * 2 = 410.
				wrapperMap.RegisterClient(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.lastFont - this.surface.Bounds.X1)) * 2, span.lastPath, scanline.pathSet, scanline.handlerInstance, span.wrapperCount);
			}
		}

		internal override void FindTemplate(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; ++i)
			{
				byte alpha = (byte)((pixels[offset + i] >> 24) & 0xff);
				byte red = (byte)((pixels[offset + i] >> 16) & 0xff);
				byte green = (byte)((pixels[offset + i] >> 8) & 0xff);
				byte blue = (byte)((pixels[offset + i] >> 0) & 0xff);
				this.buffer[2 * i + 0] = (byte)((red + green + blue) / 3);
				this.buffer[2 * i + 1] = alpha;
			}

			wrapperMap.RegisterClient(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2, count, this.buffer, offset * 2, mask, maskOffset);
		}

		internal override void SelectDisk(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[] sourcePixels = ((PdfByteRenderingSurface)source).Bitmap;
			int maskOffset = sourceX;
			int maskStride = source.Width;
			byte[] maskPixels;

			// Without a mask, one opaque row is built and the stride is 0, so every copied row
			// reads that same row from index 0.
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				maskStride = 0;
				maskPixels = new byte[source.Width];

				for (int j = 0; j < maskPixels.Length; j++)
				{
					maskPixels[j] = 0xff;
				}
			}
			else
			{
				maskPixels = ((PdfGray8RenderingSurface)mask).Bitmap;
			}

			for (int row = 0; row < height; row++)
			{
				wrapperMap.RegisterClient(this.surface.Bitmap, ((row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 2, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskPixels, row * maskStride + maskOffset);
			}
		}
	}
}
