/*
 * Writes rendered pixels into a PdfGray8StripRenderingSurface, whose bitmap is an array of row
 * arrays, as gray/alpha byte pairs with gray the integer mean of red, green and blue. Each method
 * selects the destination row by y - Bounds.Y1 and passes it with a column offset to
 * wrapperMap.ConnectActivity. GenerateToolbar does this for each span of a scanline, FindTemplate
 * for a run of ARGB pixels converted into the shared buffer, and SelectDisk for each row of a
 * rectangle copied from a row-array source.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	class ActionToken : ToolbarQueue
	{
		private PdfGray8StripRenderingSurface surface;
		private byte[] buffer;
		private const int BufferPixels = 65536;

		internal ActionToken(PdfGray8StripRenderingSurface surface)
		{
			this.surface = surface;
			// Room for 65536 gray/alpha pairs; a FindTemplate run longer than that throws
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
			return (alpha << 8) | gray;
		}

		internal override void GenerateToolbar(AddinHelper scanline)
		{
			int y = scanline.ConnectMemory;
			int spanCount = scanline.ChangePlugin();

			var bitmap = this.surface.Bitmap;

			// Spans are read from index 1 through spanCount inclusive.
			for (int j = 1; j <= spanCount; ++j)
			{
				DockingPaneSite span = scanline.nameHandle[j];
				wrapperMap.ConnectActivity(bitmap[y - this.surface.Bounds.Y1], span.lastFont - this.surface.Bounds.X1, span.lastPath, scanline.pathSet, scanline.handlerInstance, span.wrapperCount);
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

			var bitmap = this.surface.Bitmap;

			wrapperMap.ConnectActivity(bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.buffer, offset * 2, mask, maskOffset);
		}

		internal override void SelectDisk(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
		{
			byte[][] sourcePixels = ((VectorAttribute)source).Bitmap;
			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskPixels;

			// With no mask, maskRowStep stays 0, so every row indexes the single fully opaque row
			// at position 0.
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
				// A strip mask advances one mask row per copied row, starting at mask row 0 and
				// reading from column sourceX.
				maskRowStep = 1;
				maskPixels = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}

			var bitmap = this.surface.Bitmap;

			for (int row = 0; row < height; row++)
			{
				wrapperMap.ConnectActivity(bitmap[row + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourcePixels[row + sourceY - source.Bounds.Y1], sourceX * 2, maskPixels[row * maskRowStep], maskOffset);
			}
		}
	}
}
