/*
 * Declares a callback type that takes a PDF rendering graphics state and returns nothing.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
  internal delegate void ViewFactory(PdfRenderingGraphicsState gs);
}
