/*
 * Delegate type for a callback that receives a graphic shading and the rendering graphics state it
 * is painted under.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal delegate void Menu(GraphicShading sh, PdfRenderingGraphicsState gs);
}
