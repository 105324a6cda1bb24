using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents a renderer that renders on Android platforms.
	/// </summary>
    internal class ToolboxFactory
		: AssistantOptions
	{
        private IconOptions nodePool;
		/// <summary>
		/// Creates a new instance of the renderer.
		/// </summary>
		/// <param name="pdfTileRenderer">PdfTileRenderer object.</param>
		/// <param name="rendererSettings">PdfRendererSettings object in which renderer properties are stored.</param>
        internal ToolboxFactory(PdfTileRenderer pdfTileRenderer, PdfRendererSettings rendererSettings)
			: base(pdfTileRenderer, rendererSettings)
		{
			// The pool is sized to the render thread count from the settings.
			this.nodePool = new IconOptions(rendererSettings.RenderThreadCount);
		}

        internal override PdfRenderNode OpenPath(PdfRenderCommand command)
		{
			return this.nodePool.SplitDirectory(command);
		}
	}
}
