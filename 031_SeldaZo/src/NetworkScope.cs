/*
 * Node factory that draws render nodes from a pool sized to the render thread count, so each node
 * counts down once per render thread.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class NetworkScope : ConfigAttribute
	{
		private ToolboxQueue nodePool;

		internal NetworkScope(PdfTileRenderer renderer, PdfRendererSettings settings)
			: base(renderer, settings)
		{
			this.nodePool = new ToolboxQueue(settings.RenderThreadCount);
		}

		internal override PdfRenderNode DeleteBookmark(PdfRenderCommand command)
		{
			return this.nodePool.BatchBuild(command);
		}
	}
}
