/*
 * Replaces node creation with a pool sized by the settings' render thread count, so render command
 * nodes are reused from ControlTree instead of newly allocated.
 */
namespace MivaFen.Render.Uwp
{
	class ServerStream : PackageAttribute
	{
		private ControlTree nodePool;

		#region Public methods / variables

		internal ServerStream(MivaFen.Rendering.PdfTileRenderer tileRenderer, MivaFen.Rendering.PdfRendererSettings settings) : base(tileRenderer, settings)
		{
			this.nodePool = new ControlTree(settings.RenderThreadCount);

		}
		internal override MivaFen.Rendering.Core.PdfRenderNode JoinComponent(MivaFen.Rendering.Core.PdfRenderCommand command)
		{
			return this.nodePool.ShowDirectory(command);
		}

		#endregion
	}
}
