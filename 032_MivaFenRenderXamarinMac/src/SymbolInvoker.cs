/*
 * Resource scope that serves render nodes from a FileToken pool sized by RenderThreadCount, so
 * each node expects that many threads to join it before it is reused.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac {

    internal class SymbolInvoker : ResourceScope {

        private FileToken fileToken;

        internal SymbolInvoker(PdfTileRenderer tileRenderer, PdfRendererSettings renderingSettings) : base(tileRenderer, renderingSettings) {
            this.fileToken = new FileToken(renderingSettings.RenderThreadCount);
        }
        
        internal override PdfRenderNode ChangeNode(PdfRenderCommand command) {
			return this.fileToken.ExtractWindow(command);
        }
	}
}
