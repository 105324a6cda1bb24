/*
 * Callback signature with the same single graphics-state parameter as the save handler.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
    internal delegate void RestoreGraphicsStateHandler(PdfRenderingGraphicsState gs);
}
