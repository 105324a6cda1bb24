/*
 * Writes into a flat byte surface at 3 bytes per pixel. Span runs, single rows of packed 32-bit
 * pixels and masked copies from a byte surface with 4 bytes per pixel all end in
 * uriLength.CopyEmulator. Each uses a byte offset computed from Bounds.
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

	class Node : ServerLayout
	{
		private PdfByteRenderingSurface m_renderingSurface;
		private byte[] m_buffer;

		private const int m_arrayLength = 16384;

		internal Node(PdfByteRenderingSurface renderingSurface)
		{
			m_renderingSurface = renderingSurface;

			// Scratch for one row of unpacked pixels at 4 bytes each, so RemoveContext needs width
			// of at most 16384.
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
				uriLength.CopyEmulator(m_renderingSurface.Bitmap, ((yi - m_renderingSurface.Bounds.Y1) * m_renderingSurface.Width + (node.previousMessage - m_renderingSurface.Bounds.X1)) * 3, node.wrapperInitialized, segment.activeName, segment.uriInstance, node.fontCollection);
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

			uriLength.CopyEmulator(m_renderingSurface.Bitmap, ((srcY - m_renderingSurface.Bounds.Y1) * m_renderingSurface.Width + (srcX - m_renderingSurface.Bounds.X1)) * 3, width, m_buffer, 0, dstPalette, dstBitsPerComponent);
		}

		internal override void BuildSelection(PdfRenderingSurface renderingSurface, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface maskSurface, int maskOffset)
		{
			byte[] strip = (renderingSurface as PdfByteRenderingSurface).Bitmap;
			var stride = srcX;
			var stripWidth = renderingSurface.Width;
			byte[] maskStrip;

			// Without a mask, stripWidth and stride are 0, so every row reads the same 255-filled
			// row from index 0.
			if (maskSurface == null)
			{
				maskOffset = 0;
				stride = 0;
				stripWidth = 0;
				maskStrip = new byte[renderingSurface.Width];
				for (int i = 0; i < renderingSurface.Width; i++)
				{
					maskStrip[i] = 255;
				}
			}
			else
			{
				maskStrip = (maskSurface as PdfGray8RenderingSurface).Bitmap;
			}

			for (int yy = 0; yy < height; yy++)
			{
				// With Bounds at the origin and Width 100, dstY 2, dstX 5 and yy 0 give a
				// destination byte offset of (2*100+5)*3 = 615. The source uses 4 bytes per pixel,
				// and the mask index is yy*Width+srcX.
				uriLength.CopyEmulator(m_renderingSurface.Bitmap, ((yy + dstY - m_renderingSurface.Bounds.Y1) * m_renderingSurface.Width + (dstX - m_renderingSurface.Bounds.X1)) * 3, width, strip, ((yy + srcY - renderingSurface.Bounds.Y1) * renderingSurface.Width + srcX) * 4, maskStrip, yy * stripWidth + stride);
			}
		}
	}
}
