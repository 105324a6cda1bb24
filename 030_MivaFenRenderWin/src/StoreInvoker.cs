/*
 * Creates render nodes from a StreamTable pool sized by RenderThreadCount, so each node expects
 * one release per rendering thread.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class StoreInvoker : VectorCollection
	{
		private StreamTable nodePool;
		internal StoreInvoker(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
		{
			nodePool = new StreamTable(settings.RenderThreadCount);
		}

		internal override PdfRenderNode ChangePlugin(PdfRenderCommand command)
		{
			return nodePool.DisposePackage(command);
		}
	}
}
