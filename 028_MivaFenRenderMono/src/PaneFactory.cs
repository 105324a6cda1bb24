/*
 * Hands out render nodes for commands from a single WindowSet, sized by
 * settings.RenderThreadCount, which the constructor creates and every AllocateContext call shares.
 */
namespace MivaFen.Render.Mono {
  using MivaFen.Rendering;
  using MivaFen.Rendering.Core;
  using MivaFen.Rendering.RenderingSurfaces;

internal class PaneFactory : ClientResolver {
  private WindowSet nodePool;

  internal PaneFactory(PdfTileRenderer renderer, PdfRendererSettings settings)
    : base(renderer, settings) {
      this.nodePool = new WindowSet(settings.RenderThreadCount);
}

    internal override PdfRenderNode AllocateContext(PdfRenderCommand command) {
      return this.nodePool.ListLine(command);
}
}
}
