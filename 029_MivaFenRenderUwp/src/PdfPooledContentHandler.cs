/*
 * Makes the content handler take render nodes from a pool sized by the render thread count instead
 * of creating a new node for each command.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class PdfPooledContentHandler : PdfRenderingSurfaceContentHandler
	{
		private RenderNodePool nodePool;

		internal PdfPooledContentHandler(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
		{
			this.nodePool = new RenderNodePool(settings.RenderThreadCount);
		}

		internal override PdfRenderNode CreateNode(PdfRenderCommand command)
		{
			return this.nodePool.Acquire(command);
		}
	}
}
