/*
 * Turns each render command into a node taken from a PaneDesigner pool, which is sized by the
 * settings' render thread count.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class AssemblyType : FileOptions
	{
		private readonly PaneDesigner nodePool;

		internal AssemblyType(PdfTileRenderer renderer, PdfRendererSettings settings)
			: base(renderer, settings)
		{
			nodePool = new PaneDesigner(settings.RenderThreadCount);
		}

		internal override PdfRenderNode UncheckAssistant(PdfRenderCommand command)
		{
			return nodePool.SplitEmulator(command);
		}
	}
}
