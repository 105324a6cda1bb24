/*
 * A TemplateDesigner that builds render nodes through a PartitionInvoker sized by
 * settings.RenderThreadCount; CheckAspect returns whatever node that invoker makes for the
 * command.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class AssistantScope : TemplateDesigner
	{
		private PartitionInvoker threadManager;

		internal AssistantScope(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
		{
			threadManager = new PartitionInvoker(settings.RenderThreadCount);
		}

		internal override PdfRenderNode CheckAspect(PdfRenderCommand command)
		{
			return threadManager.CleanOptions(command);
		}
	}
}
