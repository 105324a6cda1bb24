/*
 * Supplies render nodes from a CommandEditor pool instead of building new ones. The pool is sized
 * by the configured render thread count, which becomes each node's release count.
 */
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class BuilderSettings : PartitionStack
	{
		#region Private fields

		private CommandEditor ctxQueue;

		#endregion

		#region Constructor

		internal BuilderSettings(PdfTileRenderer renderer, PdfRendererSettings settings)
			: base(renderer, settings)
		{
			ctxQueue = new CommandEditor(settings.RenderThreadCount);
		}

		#endregion

		#region Internal methods

		internal override PdfRenderNode ProcessAction(PdfRenderCommand command)
		{
			return ctxQueue.ShowVector(command);
		}

		#endregion
	}
}
