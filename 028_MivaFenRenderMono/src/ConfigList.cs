/*
 * Condition resolver whose ShowActivator gets each render node from a ComponentEditor created with
 * the settings' render thread count.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class ConfigList : ConditionResolver
	{
		private ComponentEditor parentOptions;

		internal ConfigList(PdfTileRenderer parentOptions, PdfRendererSettings valuesPosition) : base(parentOptions, valuesPosition)
		{
			this.parentOptions = new ComponentEditor(valuesPosition.RenderThreadCount);
		}

		internal override PdfRenderNode ShowActivator(PdfRenderCommand parentOptions)
		{
			return this.parentOptions.ExitAssembly(parentOptions);
		}
	}
}
