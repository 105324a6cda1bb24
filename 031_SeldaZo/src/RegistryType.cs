/*
 * A renderer that takes its render nodes from a pool sized by the render thread count.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
  internal class RegistryType : PaneInvoker
  {
    private SymbolSet nodePool;

    internal RegistryType(PdfTileRenderer renderer, PdfRendererSettings settings)
      : base(renderer, settings)
    {
      nodePool = new SymbolSet(settings.RenderThreadCount);
    }

    internal override PdfRenderNode DeployCondition(PdfRenderCommand command)
    {
      // Each command is served from the pool rather than by a new node.
      return nodePool.HideAddin(command);
    }
  }
}
