/*
 * Callback type taking just the graphics state and returning nothing.
 */
using Rendering = MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal delegate void NetworkAttribute(Rendering.PdfRenderingGraphicsState gs);
}
