/*
 * Supplies render nodes from a pool sized by settings.RenderThreadCount, so each node starts with
 * one reference per render thread.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MenuCollection: ClientAttribute
	{
		private TreeNodeOptions nodePool;
		
		internal MenuCollection(PdfTileRenderer renderer, PdfRendererSettings settings): base(renderer, settings)
		{
			this.nodePool = new TreeNodeOptions(settings.RenderThreadCount);
		}

		internal override PdfRenderNode DeleteNetwork(PdfRenderCommand command)
		{
			return this.nodePool.GetNode(command);
		}
	}
}
