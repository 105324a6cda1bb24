/*
 * Writes pixels into a surface that stores two bytes per pixel, gray then alpha, turning 32-bit
 * ARGB input into gray by averaging red, green and blue. Spans, single rows and rectangles copied
 * from another surface with the same layout all reach the surface row by row through
 * currentNames.PrintTextFile. Positions are shifted by the surface's Bounds origin and doubled to
 * get byte offsets.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActionAttribute : VectorDesigner
	{

		LineSet surface;
		byte[] rowBuffer;
		/// <summary>
		/// rowBuffer is sized for this many pixels at two bytes each, which is the room
		/// OrderBuilder has for one call's pixels.
		/// </summary>
		const int MaxPixels = 0x10000;
		internal ActionAttribute(LineSet surface)
		{
			this.surface = surface;
			rowBuffer = new byte[MaxPixels * 2];
		}

		/// <summary>
		/// Packs alpha into the high byte and the gray average into the low byte; the &amp; 0xFF
		/// masks drop the sign extension that &gt;&gt; gives for colors with the top bit set.
		/// Example: 0x80FF0000 gives alpha 0x80 and gray (255+0+0)/3 = 85, so the result is 0x8055.
		/// </summary>
		internal override int ToggleNode(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xFF);
			byte red = (byte)((color >> 16) & 0xFF);
			byte green = (byte)((color >> 8) & 0xFF);
			byte blue = (byte)(color & 0xFF);
			byte gray = (byte)((red + green + blue) / 3);

			return (alpha << 8) | gray;
		}

		internal override void ReplaceDockingPane(SolutionDictionary span)
		{
			int y = span.PublishVector;
			int count = span.ListTeltanex();
			int i = 1;
			MenuStack segment;
			byte[][] rows = this.surface.Bitmap;
			// Segments are read from index 1 through count inclusive, so lineToken[0] is never
			// drawn here.
			for (; i <= count; i++)
			{
				segment = span.lineToken[i];
				currentNames.PrintTextFile(rows[y - this.surface.Bounds.Y1], (segment.firstGenerator - this.surface.Bounds.X1) * 2, segment.childData, span.parentOutput, span.captionID, segment.addressDisposed);
			}
		}

		internal override void OrderBuilder(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
		{
			byte red, green, blue, alpha;
			for (int i = 0; i < count; i++)
			{
				alpha = (byte)((pixels[offset + i] >> 24) & 0xFF);
				red = (byte)((pixels[offset + i] >> 16) & 0xFF);
				green = (byte)((pixels[offset + i] >> 8) & 0xFF);
				blue = (byte)(pixels[offset + i] & 0xFF);
				// Gray goes at even indexes and alpha at odd ones, which matches the surface's
				// two-byte pixel layout and the doubled offset passed below.
				this.rowBuffer[2 * i] = (byte)((red + green + blue) / 3);
				this.rowBuffer[2 * i + 1] = alpha;
			}

			byte[][] rows = this.surface.Bitmap;
			this.currentNames.PrintTextFile(rows[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.rowBuffer, 0, mask, maskOffset);
		}

		internal override void DeleteProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
		{
			byte[][] sourceRows = (source as LineSet).Bitmap;

			int maskOffset = sourceX;
			int maskRowStep = 0;
			byte[][] maskRows, destRows;

			// Without a mask, one row of 0xFF bytes is built and maskRowStep stays 0, so every
			// copied row reuses that row at offset 0. With a mask, copied row n reads mask row n
			// starting at sourceX.
			if (maskSurface == null)
			{
				maskX = 0;
				maskOffset = 0;

				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];
				for (int i = 0; i < maskRows[0].Length; i++)
				{
					maskRows[0][i] = 0xFF;
				}
			}
			else
			{
				maskRowStep = 1;
				maskRows = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			destRows = this.surface.Bitmap;
			for (int row = 0; row < height; row++)
			{
				this.currentNames.PrintTextFile(destRows[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[row * maskRowStep], maskOffset);
			}
		}
	}
}
