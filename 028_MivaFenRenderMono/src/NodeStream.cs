/*
 * Writes into a strip surface in which every row is a separate byte array, at three bytes per
 * destination pixel, through pathCache.ViewPath. Because rows are separate arrays, y only picks
 * the row, and the offset within it is the x distance from Bounds.X1 times three. Source strips
 * are read at four bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class NodeStream : DockingPaneInvoker
	{
		private PdfStripRenderingSurface<byte> surface;

		/// <summary>
		/// 262144 bytes hold 65536 four-byte colour entries, matching MaxPixels.
		/// </summary>
		private byte[] colorBuffer;

		private const int MaxPixels = 65536;

		internal NodeStream(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			colorBuffer = new byte[262144];
		}

		internal override void EnableXmlFile(AspectResolver scanline)
		{
			int y = scanline.QuoteMethod;
			for (int spanCount = scanline.SearchView(), i = 1; i <= spanCount; i++)
			{
				StubSerializer span = scanline.addressInstance[i];
				pathCache.ViewPath(surface.Bitmap[y - surface.Bounds.Y1], (span.categoryList - surface.Bounds.X1) * 3, span.parentValues, scanline.propStore, scanline.syncObjectToken, span.nodeCache);
			}
		}

		internal override void IncreaseLine(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
		{
			for (int a = 0; a < count; a++)
			{
				// Bytes are written as red, green, blue, alpha from each packed ARGB int.
				colorBuffer[4 * a + 3] = (byte)(colors[colorOffset + a] >> 24 & 255);
				colorBuffer[4 * a] = (byte)(colors[colorOffset + a] >> 16 & 255);
				colorBuffer[4 * a + 1] = (byte)(colors[colorOffset + a] >> 8 & 255);
				colorBuffer[4 * a + 2] = (byte)(colors[colorOffset + a] & 255);
			}
			// Colours were unpacked from index zero, so the buffer is read from its start.
			pathCache.ViewPath(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, count, colorBuffer, 0, coverage, coverageOffset);
		}

		internal override void UncheckQueue(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
		{
			byte[][] sourceRows = ((PdfStripRenderingSurface<byte>)source).Bitmap;
			int maskOffset = sourceX;
			// A row step of 0 pins every row to the single opaque row built below. A real mask
			// sets it to 1, so row r reads mask row r starting at sourceX.
			int maskRowStep = 0;
			byte[][] maskRows;
			if (mask == null)
			{
				maskOffset = 0;
				maskRows = new byte[1][];
				maskRows[0] = new byte[source.Width];
				for (int i = 0; i < maskRows[0].Length; i++)
				{
					maskRows[0][i] = 255;
				}
			}
			else
			{
				maskRowStep = 1;
				maskRows = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}
			for (int row = 0; row < height; row++)
			{
				pathCache.ViewPath(surface.Bitmap[row + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 3, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskOffset);
			}
		}
	}
}
