/*
 * Fills an 8-bit gray surface stored as one flat array by copying span bytes straight from a
 * segment's buffer, and also hands that surface out as a mask.
 */
namespace MivaFen.Render.Win
{
	using System;
	using MivaFen.Core;
	using MivaFen.Content;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Patterns;
	using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Rendering;
	using System.Drawing;

	class NetworkTree : ServerLayout
	{
		private PdfGray8RenderingSurface m_renderingSurface;

		internal NetworkTree(PdfGray8RenderingSurface renderingSurface)
		{
			m_renderingSurface = renderingSurface;
		}

		internal override IMaskRenderingSurface UncheckConfig()
		{
			return m_renderingSurface;
		}

		internal override void RebuildXmlFile(TreeNode segment)
		{
			var yi = segment.GenerateDeployment;
			var count = segment.IncreaseSymbol();
			var xi = 1;
			
			for (; xi <= count; xi++)
			{
				var node = segment.activeSession[xi];
				// The destination index is row times Width plus column, both relative to Bounds.
				// With Width 200 and Bounds at (10, 20), yi 25 and x 15 give 5*200+5 = 1005.
				Buffer.BlockCopy(segment.uriInstance, node.fontCollection, m_renderingSurface.Bitmap, (yi - m_renderingSurface.Bounds.Y1) * m_renderingSurface.Width + (node.previousMessage - m_renderingSurface.Bounds.X1), node.wrapperInitialized);
			}
		}
	}
}
