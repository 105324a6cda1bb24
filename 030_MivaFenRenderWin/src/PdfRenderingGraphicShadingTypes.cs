/*
 * Declares callback delegate types that take a graphics state, with or without a shading.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
  internal delegate void ShadingHandler(GraphicShading sh, PdfRenderingGraphicsState gs);
  internal delegate void GraphicsStateHandler(PdfRenderingGraphicsState gs);
  internal delegate void GraphicsStateCallback(PdfRenderingGraphicsState gs);
}
