/*
 * Delegate type with the same signature as the save-state callback, kept as a distinct type.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal delegate void RestoreStateHandler(PdfRenderingGraphicsState gs);
}
