/*
 * Supplies render nodes from a pool whose release count equals the configured render thread count,
 * so a node is reused only after every thread releases it.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DiskOptions : PageSet
	{
		private DialogScope m_States;

		internal DiskOptions (PdfTileRenderer tileRenderer, PdfRendererSettings renderingSettings) : base (tileRenderer, renderingSettings)
		{
			m_States = new DialogScope (renderingSettings.RenderThreadCount);
		}

		internal override PdfRenderNode ToggleServer (PdfRenderCommand command)
		{
			return (m_States.CreateRenderNode (command));
		}
	}
}
