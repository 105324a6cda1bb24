/*
 * Writes into a strip surface of int pixels, one array per row, with positions taken relative to
 * the surface Bounds. Three kinds of input go row by row to uriLength.AllocateTextFile: span runs
 * of a TreeNode segment, single rows of packed pixels, and masked copies from another strip
 * surface.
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

	class MenuItemInfo : ServerLayout
	{
		private PdfStripRenderingSurface<int> m_renderingSurface;

		internal MenuItemInfo(PdfStripRenderingSurface<int> renderingSurface)
		{
			m_renderingSurface = renderingSurface;
		}

		internal override void RebuildXmlFile(TreeNode segment)
		{
			var yi = segment.GenerateDeployment;
			var count = segment.IncreaseSymbol();
			var xi = 1;
			
			// activeSession is read from index 1 through count inclusive.
			for (; xi <= count; xi++)
			{
				var node = segment.activeSession[xi];
				uriLength.AllocateTextFile(m_renderingSurface.Bitmap[yi - m_renderingSurface.Bounds.Y1], node.previousMessage - m_renderingSurface.Bounds.X1, node.wrapperInitialized, segment.activeName, segment.uriInstance, node.fontCollection);
			}
		}

		internal override void RemoveContext(int srcX, int srcY, int width, int[] srcARGB, int srcOffset, byte[] dstPalette, int dstBitsPerComponent)
		{
			uriLength.AllocateTextFile(m_renderingSurface.Bitmap[srcY - m_renderingSurface.Bounds.Y1], srcX - m_renderingSurface.Bounds.X1, width, srcARGB, srcOffset, dstPalette, dstBitsPerComponent);
		}

		internal override void BuildSelection(PdfRenderingSurface renderingSurface, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface maskSurface, int maskOffset)
		{
			var strips = (renderingSurface as PdfStripRenderingSurface<int>).Bitmap;
			var stride = srcX;
			int maskIndex = 0;

			byte[][] maskStrips;

			// Without a mask, one row filled with 255 is built and reused for every row, because
			// maskIndex stays 0 and the mask offset is 0.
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
				// With a mask, each copied row uses mask row yy, read from column srcX.
				maskIndex = 1;
				maskStrips = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int yy = 0; yy < height; yy++)
			{
				// Destination row and column are relative to this surface's Bounds and the source
				// row to the source surface's Bounds, while the source column srcX is passed
				// unchanged.
				uriLength.AllocateTextFile(m_renderingSurface.Bitmap[yy + dstY - m_renderingSurface.Bounds.Y1], dstX - m_renderingSurface.Bounds.X1, width, strips[yy + srcY - renderingSurface.Bounds.Y1], srcX, maskStrips[yy * maskIndex], stride);
			}
		}
	}
}
