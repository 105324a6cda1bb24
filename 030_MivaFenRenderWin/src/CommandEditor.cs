/*
 * Callback that receives only the current rendering graphics state and returns nothing.
 */
using MivaFen;
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
    internal delegate void CommandEditor(PdfRenderingGraphicsState gs);
}
