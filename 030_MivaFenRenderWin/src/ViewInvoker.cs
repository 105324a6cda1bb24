/*
 * Writes gray and alpha pairs into a DockingPaneSite surface, one byte array per row at two bytes
 * per pixel. Colors are averaged to gray, one value at a time in QuoteRegistry or a whole row into
 * scratch. Span runs, single rows and masked copies from another DockingPaneSite all go row by row
 * to uriLength.ReplaceReference.
 */
namespace MivaFen.Render.Win
{
	using MivaFen.Core;
	using MivaFen.Content;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Patterns;
	using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Rendering;
	using System.Drawing;

	class ViewInvoker : ServerLayout
	{
		private DockingPaneSite m_renderingSurface;
		private byte[] m_convertedSource;

		private const int m_arrayLength = ushort.MaxValue + 1;

		internal ViewInvoker(DockingPaneSite renderingSurface)
		{
			m_renderingSurface = renderingSurface;

			// Scratch for 65536 pixels as gray and alpha pairs, so wider rows do not fit.
			m_convertedSource = new byte[m_arrayLength * 2];
		}

		internal override int QuoteRegistry(int srcARGB)
		{
			var a = (byte)(srcARGB >> 24 & 0xFF);
			var r = (byte)(srcARGB >> 16 & 0xFF);
			var g = (byte)(srcARGB >> 8 & 0xFF);
			var b = (byte)(srcARGB & 0xFF);
			var v = (byte)((r + g + b) / 3);

			// Alpha sits in bits 8 to 15 and gray below, so 0xFF000000 gives gray 0 and returns
			// 0xFF00.
			var BGRA = a << 8 | v;

			return BGRA;
		}

		internal override void RebuildXmlFile(TreeNode segment)
		{
			var yi = segment.GenerateDeployment;
			var count = segment.IncreaseSymbol();
			var xi = 1;			
			byte[][] strips = m_renderingSurface.Bitmap;
			for (; xi <= count; xi++)
			{
				var node = segment.activeSession[xi];
				// The column relative to Bounds is doubled, so X1 0 and x 7 give byte 14.
				uriLength.ReplaceReference(strips[yi - m_renderingSurface.Bounds.Y1], (node.previousMessage - m_renderingSurface.Bounds.X1) * 2, node.wrapperInitialized, segment.activeName, segment.uriInstance, node.fontCollection);
			}
		}

		internal override void RemoveContext(int srcX, int srcY, int width, int[] srcARGB, int srcOffset, byte[] dstPalette, int dstBitsPerComponent)
		{
			byte a, r, g, b;

			for (int cx = 0; cx < width; cx++)
			{
				a = (byte)(srcARGB[srcOffset + cx] >> 24 & 0xFF);
				r = (byte)(srcARGB[srcOffset + cx] >> 16 & 0xFF);
				g = (byte)(srcARGB[srcOffset + cx] >> 8 & 0xFF);
				b = (byte)(srcARGB[srcOffset + cx] & 0xFF);
				// The integer mean truncates, so r 1, g 1 and b 0 give 0.
				m_convertedSource[2 * cx] = (byte)((r + g + b) / 3);
				m_convertedSource[2 * cx + 1] = a;
			}

			byte[][] strips = m_renderingSurface.Bitmap;
			// The scratch row is filled from index 0 and is read from index 0.
			uriLength.ReplaceReference(strips[srcY - m_renderingSurface.Bounds.Y1], (srcX - m_renderingSurface.Bounds.X1) * 2, width, m_convertedSource, 0, dstPalette, dstBitsPerComponent);
		}

		internal override void BuildSelection(PdfRenderingSurface renderingSurface, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface maskSurface, int maskOffset)
		{
			byte[][] strips = (renderingSurface as DockingPaneSite).Bitmap;
			var stride = srcX;
			int maskIndex = 0;

			byte[][] maskStrips;

			// With no mask, maskIndex 0 and stride 0 make every row read the same 255-filled row
			// from index 0.
			if (maskSurface == null)
			{
				maskOffset = 0;
				stride = 0;
				maskStrips = new byte[1][];
				maskStrips[0] = new byte[renderingSurface.Width];
				for (int i = 0; i < maskStrips[0].Length; i++)
				{
					maskStrips[0][i] = 255;
				}
			}
			else
			{
				maskIndex = 1;
				maskStrips = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			byte[][] targetStrips = m_renderingSurface.Bitmap;
			for (int yy = 0; yy < height; yy++)
			{
				// Both surfaces use two bytes per pixel, so both columns are doubled. Mask rows
				// follow yy and start at srcX.
				uriLength.ReplaceReference(targetStrips[yy + dstY - m_renderingSurface.Bounds.Y1], (dstX - m_renderingSurface.Bounds.X1) * 2, width, strips[yy + srcY - renderingSurface.Bounds.Y1], srcX * 2, maskStrips[yy * maskIndex], stride);
			}
		}
	}
}
