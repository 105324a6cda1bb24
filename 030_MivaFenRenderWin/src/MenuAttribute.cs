/*
 * Another graphics-state-only void delegate; its instances do not convert to the others.
 */
using MivaFen.Rendering;


namespace MivaFen.Render.Win
{
    internal delegate void MenuAttribute(PdfRenderingGraphicsState gs);
}
