/*
 * Writes gray and alpha data into a strip surface with one byte array per row. Colors become gray
 * as the integer mean of red, green and blue. Span runs, single rows and masked copies from a
 * DockingPaneSite source each go row by row to uriLength.RebuildEmulator, with the column relative
 * to Bounds.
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

	class ProjectSet : ServerLayout
	{
		private PdfGray8StripRenderingSurface m_renderingSurface;
		private byte[] m_convertedSource;

		private const int m_arrayLength = ushort.MaxValue + 1;

		internal ProjectSet(PdfGray8StripRenderingSurface renderingSurface)
		{
			m_renderingSurface = renderingSurface;

			// Scratch of 65536 gray and alpha pairs, so RemoveContext needs width of at most
			// 65536.
			m_convertedSource = new byte[m_arrayLength * 2];
		}

		internal override int QuoteRegistry(int srcARGB)
		{
			var a = (byte)(srcARGB >> 24 & 0xFF);
			var r = (byte)(srcARGB >> 16 & 0xFF);
			var g = (byte)(srcARGB >> 8 & 0xFF);
			var b = (byte)(srcARGB & 0xFF);
			var v = (byte)((r + g + b) / 3);

			// Packs alpha above gray. 0x40102030 averages to (16+32+48)/3 = 32 and returns 0x4020.
			var BGRA = a << 8 | v;

			return BGRA;
		}

		internal override void RebuildXmlFile(TreeNode segment)
		{
			var yi = segment.GenerateDeployment;
			var count = segment.IncreaseSymbol();
			var xi = 1;			
			byte[][] strips = m_renderingSurface.Bitmap;
			// Span nodes are read from index 1 through count, and each goes into the row at yi
			// relative to Bounds.
			for (; xi <= count; xi++)
			{
				var node = segment.activeSession[xi];
				uriLength.RebuildEmulator(strips[yi - m_renderingSurface.Bounds.Y1], node.previousMessage - m_renderingSurface.Bounds.X1, node.wrapperInitialized, segment.activeName, segment.uriInstance, node.fontCollection);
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
				// Gray lands at even indices and alpha at odd ones.
				m_convertedSource[2 * cx] = (byte)((r + g + b) / 3);
				m_convertedSource[2 * cx + 1] = a;
			}

			byte[][] strips = m_renderingSurface.Bitmap;
			uriLength.RebuildEmulator(strips[srcY - m_renderingSurface.Bounds.Y1], srcX - m_renderingSurface.Bounds.X1, width, m_convertedSource, 0, dstPalette, dstBitsPerComponent);
		}

		internal override void BuildSelection(PdfRenderingSurface renderingSurface, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface maskSurface, int maskOffset)
		{
			byte[][] strips = (renderingSurface as DockingPaneSite).Bitmap;
			var stride = srcX;
			int maskIndex = 0;

			byte[][] maskStrips;

			// With no mask, maskIndex 0 and stride 0 make every row read one 255-filled row from
			// its start.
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
				// Source rows are DockingPaneSite arrays with two bytes per pixel, so the column
				// becomes srcX*2. The mask row is yy, starting at column srcX.
				uriLength.RebuildEmulator(targetStrips[yy + dstY - m_renderingSurface.Bounds.Y1], dstX - m_renderingSurface.Bounds.X1, width, strips[yy + srcY - renderingSurface.Bounds.Y1], srcX * 2, maskStrips[yy * maskIndex], stride);
			}
		}
	}
}
