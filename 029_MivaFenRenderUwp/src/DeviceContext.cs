/*
 * Draw context that hands out render nodes from a DatabaseTree pool; the pool's capacity, taken
 * from RenderThreadCount, is given to every node it returns.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
	class DeviceContext : ClientEditor
	{
		private DatabaseTree tree;

		internal DeviceContext(PdfTileRenderer renderer, PdfRendererSettings config) : base(renderer, config)
		{
			this.tree = new DatabaseTree(config.RenderThreadCount);
		}

		internal override PdfRenderNode EditClient(PdfRenderCommand command)
		{
			return this.tree.ViewResource(command);
		}
	}
}
