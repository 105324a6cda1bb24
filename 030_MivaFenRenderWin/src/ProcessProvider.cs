/*
 * Builds a render queue backed by a PartitionList sized by the configured render thread count, and
 * passes each render command to that list to obtain its render node.
 */
namespace MivaFen.Render.Win
{
  using System.Collections.Concurrent;
  using MivaFen.Rendering;
  using MivaFen.Rendering.Core;

  internal class ProcessProvider : FormQueue
  {
    private PartitionList processValue;

    internal ProcessProvider(PdfTileRenderer renderer, PdfRendererSettings settings)
      : base(renderer, settings)
    {
      this.processValue = new PartitionList(settings.RenderThreadCount);
    }

    internal override PdfRenderNode RemoveSymbol(PdfRenderCommand command)
    {
      return this.processValue.JoinToolbox(command);
    }
  }
}
