/*
 * Writes rendered pixels into a VectorAttribute surface, whose bitmap is an array of row arrays,
 * at two bytes per pixel, gray then alpha, with gray the integer mean of red, green and blue.
 * GenerateToolbar fills each span of a scanline, FindTemplate converts a run of packed ARGB ints
 * into the shared buffer, and SelectDisk copies a rectangle row by row from another
 * VectorAttribute. Each passes a row array and a byte offset (x - Bounds.X1) * 2 to
 * wrapperMap.RegisterClient.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	class VectorContext : ToolbarQueue
	{
		private VectorAttribute surface;
		private byte[] buffer;
		private const int BufferPixels = 65536;

		internal VectorContext(VectorAttribute surface)
		{
			this.surface = surface;
			// Holds 65536 gray/alpha pairs; a longer FindTemplate run throws
			// IndexOutOfRangeException.
			this.buffer = new byte[BufferPixels * 2];
		}

		internal override int FindComponent(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xff);
			byte red = (byte)((color >> 16) & 0xff);
			byte green = (byte)((color >> 8) & 0xff);
			byte blue = (byte)((color >> 0) & 0xff);
			byte gray = (byte)((red + green + blue) / 3);
			// Example: 0xFF102030 gives gray (16 + 32 + 48) / 3 = 32, returning 0xFF20.
			return (alpha << 8) | gray;
		}

		internal override void GenerateToolbar(AddinHelper scanline)
		{
			int y = scanline.ConnectMemory;
			int spanCount = scanline.ChangePlugin();

			byte[][] rows = this.surface.Bitmap;

			for (int j = 1; j <= spanCount; ++j)
			{
				DockingPaneSite span = scanline.nameHandle[j];
				// Span indices run from 1 through spanCount; with Bounds.X1 of 10, a span at x 15
				// starts at byte 10 of its row.
				wrapperMap.RegisterClient(rows[y - this.surface.Bounds.Y1], (span.lastFont - this.surface.Bounds.X1) * 2, span.lastPath, scanline.pathSet, scanline.handlerInstance, span.wrapperCount);
			}
		}

		internal override void FindTemplate(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			byte alpha, red, green, blue;
			for (int i = 0; i < count; i++)
			{
				alpha = (byte)((pixels[offset + i] >> 24) & 0xff);
				red = (byte)((pixels[offset + i] >> 16) & 0xff);
				green = (byte)((pixels[offset + i] >> 8) & 0xff);
				blue = (byte)((pixels[offset + i] >> 0) & 0xff);
				this.buffer[2 * i + 0] = (byte)((red + green + blue) / 3);
				this.buffer[2 * i + 1] = alpha;
			}

			byte[][] bitmap = this.surface.Bitmap;
			// The buffer was filled from index 0, so it is read from index 0.
			wrapperMap.RegisterClient(bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.buffer, 0, mask, maskOffset);
		}

		internal override void SelectDisk(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourcePixels = ((VectorAttribute)source).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskPixels;

			// No mask means one opaque row reused for every copied row, since maskRowStep stays 0.
			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				maskPixels = new byte[1][];
				maskPixels[0] = new byte[source.Width];

				for (int j = 0; j < maskPixels[0].Length; j++)
				{
					maskPixels[0][j] = 0xff;
				}
			}
			else
			{
				maskRowStep = 1;
				maskPixels = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}

			var bitmap = this.surface.Bitmap;

			for (int row = 0; row < height; row++)
			{
				wrapperMap.RegisterClient(bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, sourcePixels[row + sourceY - source.Bounds.Y1], sourceX * 2, maskPixels[row * maskRowStep], maskOffset);
			}
		}
	}
}
