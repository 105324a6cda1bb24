/*
 * Same signature as MenuAttribute and MemoryProvider, but declared as its own delegate type.
 */
using MivaFen.Rendering;


namespace MivaFen.Render.Win
{
    internal delegate void SolutionEditor(PdfRenderingGraphicsState gs);
}
