using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class PdfPooledContentHandler : PdfRenderingSurfaceContentHandler
	{
		private StubLayout nodePool;

		/// <summary>
		/// Nodes are pooled per renderer, each shared by all render threads.
		/// </summary>
		internal PdfPooledContentHandler(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
		{
			this.nodePool = new StubLayout(settings.RenderThreadCount);
		}

		internal override PdfRenderNode CreateNode(PdfRenderCommand command)
		{
			return this.nodePool.EnableClient(command);
		}
	}
}
