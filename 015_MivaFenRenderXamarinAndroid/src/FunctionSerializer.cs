using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Private tile renderer with addin.
	/// </summary>
    internal class FunctionSerializer : RegistryManager
    {
        private TreeNodeStream traceLog;

        internal FunctionSerializer(PdfTileRenderer ReplaceContext, PdfRendererSettings Font) : base(ReplaceContext, Font)
        {
            // One pipe is sized by the render thread count from the settings.
            traceLog = new TreeNodeStream(Font.RenderThreadCount);
        }

		/// <summary>
		/// Sends the command.
		/// </summary>
		/// <returns>The command.</returns>
		/// <param name="Arguments">Command arguments.</param>
        internal override PdfRenderNode TogglePath(PdfRenderCommand Arguments)
        {
			//send to custom command pipe.
            return traceLog.UpdateForm(Arguments);
        }
    }
}
