/*
 * Hands each render command to a DialogDesigner pool, sized by the settings' render thread count,
 * which either reuses a free node or makes a new one.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class AddinScope : ContextLayout
	{
		private DialogDesigner nodePool;
		internal AddinScope(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
		{
			this.nodePool = new DialogDesigner(settings.RenderThreadCount);
		}
		internal override PdfRenderNode ShowTextFile(PdfRenderCommand command)
		{
			return this.nodePool.TestPartition(command);
		}
	}
}
