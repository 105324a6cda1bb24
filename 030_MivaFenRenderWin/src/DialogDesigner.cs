/*
 * Writes rendered pixels into the flat byte bitmap of a PdfByteRenderingSurface at four bytes per
 * pixel in red, green, blue, alpha order. GenerateToolbar writes each span of a scanline,
 * FindTemplate repacks a run of ARGB ints in the shared buffer, and SelectDisk copies a rectangle
 * row by row from another flat byte surface. Each calls wrapperMap.InsertMethod with byte offset
 * ((y - Bounds.Y1) * Width + (x - Bounds.X1)) * 4.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	class DialogDesigner : ToolbarQueue
	{
		private PdfByteRenderingSurface surface;
		private byte[] buffer;
		private const int BufferPixels = 32768;

		internal DialogDesigner(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// Room for 32768 pixels; a longer FindTemplate run throws IndexOutOfRangeException.
			this.buffer = new byte[BufferPixels * 4];
		}

		internal override void GenerateToolbar(AddinHelper scanline)
		{
			int y = scanline.ConnectMemory;

			for (int spanCount = scanline.ChangePlugin(), j = 1; j <= spanCount; ++j)
			{
				DockingPaneSite span = scanline.nameHandle[j];
				wrapperMap.InsertMethod(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.lastFont - this.surface.Bounds.X1)) * 4, span.lastPath, scanline.pathSet, scanline.handlerInstance, span.wrapperCount);
			}
		}

		internal override void FindTemplate(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; ++i)
			{
				this.buffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xff);
				this.buffer[4 * i + 0] = (byte)((pixels[offset + i] >> 16) & 0xff);
				this.buffer[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xff);
				this.buffer[4 * i + 2] = (byte)((pixels[offset + i] >> 0) & 0xff);
			}

			wrapperMap.InsertMethod(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, count, this.buffer, offset * 4, mask, maskOffset);
		}

		internal override void SelectDisk(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[] sourcePixels = ((PdfByteRenderingSurface)source).Bitmap;

			int maskOffset = sourceX;
			// A supplied mask is read with the source width as its stride, from its row 0 at
			// column sourceX.
			int maskStride = source.Width;
			byte[] maskPixels;

			if (mask == null)
			{
				maskX = 0;
				maskOffset = 0;
				// Stride 0 makes every row read the one opaque row built below.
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
				wrapperMap.InsertMethod(this.surface.Bitmap, ((row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 4, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskPixels, row * maskStride + maskOffset);
			}
		}
	}
}
