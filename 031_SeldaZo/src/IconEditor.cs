/*
 * Callback type taking a shading and a rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void IconEditor(GraphicShading sh, PdfRenderingGraphicsState gs);
}
