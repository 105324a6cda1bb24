/*
 * A FormLayout whose render nodes come from an AspectEventArgs pool sized to the render thread
 * count.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ControlLoader : FormLayout
	{
		private AspectEventArgs tpool;

		internal ControlLoader (PdfTileRenderer renderer, PdfRendererSettings settings)
			: base(renderer, settings)
		{
			tpool = new AspectEventArgs (settings.RenderThreadCount);
		}

		internal override PdfRenderNode SelectDevice (PdfRenderCommand command)
		{
			return (tpool.ReduceTeltanex (command));
		}
	}
}
