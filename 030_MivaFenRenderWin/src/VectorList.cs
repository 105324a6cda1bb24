/*
 * Writes into a strip surface of byte rows, one array per row, at 3 bytes per pixel. Packed 32-bit
 * pixels are first unpacked into a 4-byte scratch row. Span runs, single rows and masked copies
 * from another byte strip surface go row by row to uriLength.CopyEmulator.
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

	class VectorList : ServerLayout
	{
		private PdfStripRenderingSurface<byte> m_renderingSurface;
		private byte[] m_buffer;

		private const int m_arrayLength = ushort.MaxValue + 1;

		internal VectorList(PdfStripRenderingSurface<byte> renderingSurface)
		{
			m_renderingSurface = renderingSurface;

			// Room for 65536 pixels at 4 bytes each, so RemoveContext needs width of at most
			// 65536.
			m_buffer = new byte[m_arrayLength * 4];
		}

		internal override void RebuildXmlFile(TreeNode segment)
		{
			var yi = segment.GenerateDeployment;
			var count = segment.IncreaseSymbol();
			var xi = 1;
			
			for (; xi <= count; xi++)
			{
				var node = segment.activeSession[xi];
				// The destination byte offset is the column relative to Bounds times 3, so X1 4
				// and x 10 give 18.
				uriLength.CopyEmulator(m_renderingSurface.Bitmap[yi - m_renderingSurface.Bounds.Y1], (node.previousMessage - m_renderingSurface.Bounds.X1) * 3, node.wrapperInitialized, segment.activeName, segment.uriInstance, node.fontCollection);
			}
		}

		internal override void RemoveContext(int srcX, int srcY, int width, int[] srcARGB, int srcOffset, byte[] dstPalette, int dstBitsPerComponent)
		{
			for (int i = 0; i < width; i++)
			{
				// Alpha goes to byte 3, and bits 16, 8 and 0 go to bytes 0, 1 and 2.
				m_buffer[4 * i + 3] = (byte)(srcARGB[srcOffset + i] >> 24 & 0xff);
				m_buffer[4 * i + 0] = (byte)(srcARGB[srcOffset + i] >> 16 & 0xff);
				m_buffer[4 * i + 1] = (byte)(srcARGB[srcOffset + i] >> 8 & 0xff);
				m_buffer[4 * i + 2] = (byte)(srcARGB[srcOffset + i] >> 0 & 0xff);
			}

			uriLength.CopyEmulator(m_renderingSurface.Bitmap[srcY - m_renderingSurface.Bounds.Y1], (srcX - m_renderingSurface.Bounds.X1) * 3, width, m_buffer, 0, dstPalette, dstBitsPerComponent);
		}

		internal override void BuildSelection(PdfRenderingSurface renderingSurface, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface maskSurface, int maskOffset)
		{
			byte[][] strips = (renderingSurface as PdfStripRenderingSurface<byte>).Bitmap;
			var stride = srcX;
			int maskIndex = 0;

			byte[][] maskStrips;

			// With no mask, a single 255 row is reused for every row from column 0.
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

			for (int yy = 0; yy < height; yy++)
			{
				// Source columns are 4 bytes each, hence srcX*4, while the destination keeps 3
				// bytes per pixel.
				uriLength.CopyEmulator(m_renderingSurface.Bitmap[yy + dstY - m_renderingSurface.Bounds.Y1], (dstX - m_renderingSurface.Bounds.X1) * 3, width, strips[yy + srcY - renderingSurface.Bounds.Y1], srcX * 4, maskStrips[yy * maskIndex], stride);
			}
		}
	}
}
