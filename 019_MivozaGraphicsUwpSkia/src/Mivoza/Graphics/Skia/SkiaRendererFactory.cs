/*
 * Supplies the rendering core with a fresh SkiaRenderer on every CreateRenderer call.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Skia
{
  public class SkiaRendererFactory : IGraphicRendererFactory
  {
    public IGraphicRenderer CreateRenderer()
    {
      return new SkiaRenderer();
    }
  }
}
