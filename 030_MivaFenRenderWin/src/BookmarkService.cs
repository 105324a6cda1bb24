/*
 * Writes rendered pixels into a PdfStripRenderingSurface<byte>, an array of byte rows at four
 * bytes per pixel in red, green, blue, alpha order. GenerateToolbar writes each scanline span,
 * FindTemplate repacks ARGB ints into the shared buffer before a single write, and SelectDisk
 * copies a rectangle row by row from a source of the same type. All three go through
 * wrapperMap.InsertMethod with the column scaled by 4.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	class BookmarkService : ToolbarQueue
	{
		private PdfStripRenderingSurface<byte> surface;
		private byte[] buffer;
		private const int BufferPixels = 65536;

		internal BookmarkService(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// Holds 65536 four-byte pixels; longer FindTemplate runs throw
			// IndexOutOfRangeException.
			this.buffer = new byte[BufferPixels * 4];
		}

		internal override void GenerateToolbar(AddinHelper scanline)
		{
			int y = scanline.ConnectMemory;

			for (int spanCount = scanline.ChangePlugin(), j = 1; j <= spanCount; ++j)
			{
				DockingPaneSite span = scanline.nameHandle[j];
				wrapperMap.InsertMethod(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.lastFont - this.surface.Bounds.X1) * 4, span.lastPath, scanline.pathSet, scanline.handlerInstance, span.wrapperCount);
			}
		}

		internal override void FindTemplate(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; ++i)
			{
				// Alpha from the top byte of the ARGB int goes last and red goes first; for
				// 0x80FF0000 the bytes are 255, 0, 0, 128.
				this.buffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xff);
				this.buffer[4 * i + 0] = (byte)((pixels[offset + i] >> 16) & 0xff);
				this.buffer[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xff);
				this.buffer[4 * i + 2] = (byte)((pixels[offset + i] >> 0) & 0xff);
			}

			// The buffer was filled from index 0, so the source offset into it is 0.
			wrapperMap.InsertMethod(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.buffer, 0, mask, maskOffset);
		}

		internal override void SelectDisk(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourcePixels = ((PdfStripRenderingSurface<byte>)source).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskPixels;

			// Without a mask, one opaque row of source.Width bytes is built and maskRowStep stays
			// 0, so each copied row reuses it.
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

			for (int row = 0; row < height; row++)
			{
				wrapperMap.InsertMethod(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, sourcePixels[row + sourceY - source.Bounds.Y1], sourceX * 4, maskPixels[row * maskRowStep], maskOffset);
			}
		}
	}
}
