/*
 * Callback type taking only a rendering graphics state.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
    internal delegate void SymbolSerializer(PdfRenderingGraphicsState gs);
}
