/*
 * Callback signature taking a single rendering graphics state and returning nothing.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
    internal delegate void SaveGraphicsStateHandler(PdfRenderingGraphicsState gs);
}
