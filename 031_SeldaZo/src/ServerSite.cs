/*
 * Writes into a surface whose rows hold two bytes per pixel: gray first, then alpha. The actual
 * blending is done by previousLog.FindCommand. Colours arrive as packed ARGB ints and become gray
 * as the truncated average of red, green and blue. Pixels come in three ways: spans taken from a
 * DatabaseConverter, a run of colours staged in a scratch buffer, or row-by-row copies from
 * another such surface with an optional mask.
 */
namespace SeldaZo
{
	using MivaFen.Rendering.RenderingSurfaces;
	
	internal class ServerSite : ActivatorDesigner
	{
		SelectionQueue handler;
		byte[] next;
		const int Cap = 0x10000;

		internal ServerSite(SelectionQueue handler)
		{
			this.handler = handler;
			// Two bytes per pixel give the scratch room for 0x10000 pixels in one BuildToolbar
			// call.
			next = new byte[0x20000];
		}

		internal override int LoadSolution(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xff);
			byte red = (byte)((color >> 16) & 0xff);
			byte green = (byte)((color >> 8) & 0xff);
			byte blue = (byte)((color) & 0xff);

			// The integer average truncates: pure red (255,0,0) gives 85, and alpha 0x80 then
			// yields output 0x8055.
			byte gray = (byte)(((double)(red + green + blue)) / 3);

			int output = (alpha << 8) | gray;

			return output;

		}

		internal override void SelectOptions(DatabaseConverter converter)
		{
			int row = converter.FreeContext;
			int m = converter.ReduceBookmark();
			// Entries run from 1 to m inclusive, so index 0 of lineID is not read here.
			for (int i = 1; i <= m; i++)
			{
				var result = converter.lineID[i];
				// Rows are indexed relative to Bounds.Y1, and the byte offset doubles the x
				// distance from Bounds.X1 because of the two-byte layout.
				previousLog.FindCommand(handler.Bitmap[row - handler.Bounds.Y1], (result.lastPropStore - handler.Bounds.X1) << 1, result.userDataSet, converter.rootUri, converter.logCollection, result.nextFilter);
			}
		}

		internal override void BuildToolbar(int x, int y, int count, int[] colors, int colorOffset,
			byte[] mask, int maskOffset)
		{
			byte a, r, g, b;
			for (int i = 0; i < count; i++)
			{
				a = (byte)((colors[colorOffset + i] >> 24) & 0xff);
				r = (byte)((colors[colorOffset + i] >> 16) & 0xff);
				g = (byte)((colors[colorOffset + i] >> 8) & 0xff);
				b = (byte)((colors[colorOffset + i] >> 0) & 0xff);

				// Each pixel is staged as gray then alpha, matching the layout of the destination
				// rows.
				next[0 + 2 * i] = (byte)(((r + g + b) / 3) & 0xff);
				next[1 + 2 * i] = (byte)(a & 0xff);

			}
			byte[][] bitmap = handler.Bitmap;
			// The scratch offset is 0, since the scratch was filled from index 0.
			this.previousLog.FindCommand(bitmap[y - handler.Bounds.Y1], ((x - handler.Bounds.X1) << 1), count, (byte[])next, 0, mask, maskOffset);
		}


		internal override void IncreaseConfig(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
			int destX, int destY, IMaskRenderingSurface mask, int maskY)
		{
			byte[][] bitmap1 = (source as SelectionQueue).Bitmap;
			int maskOffset = sourceX;
			int k = 0;
			byte[][] bitmap2;
			// Without a mask, one all-0xff row is built and k stays 0, so every row reads row 0
			// from offset 0; with a mask, k is 1 and row j is used.
			if (mask == null)
			{
				maskY = 0;
				maskOffset = 0;
				bitmap2 = new byte[1][];
				bitmap2[0] = new byte[source.categoryAvailable];
				for (int i = 0; i < source.categoryAvailable; i++)
					bitmap2[0][i] = 0xff;
			}
			else
			{
				k = 1;
				bitmap2 = (mask as PdfGray8StripRenderingSurface).Bitmap;
			}
			byte[][] bitmap = handler.Bitmap;
			for (int j = 0; j < height; j++)
			{
				// Source offsets are doubled as well, because the source surface uses the same
				// two-byte layout.
				this.previousLog.FindCommand(bitmap[j + destY - handler.Bounds.Y1], (destX - handler.Bounds.X1) << 1, width, bitmap1[j + sourceY - source.Bounds.Y1], sourceX << 1, bitmap2[j * k], maskOffset);
			}

		}
	}
}
