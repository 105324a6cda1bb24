/*
 * Delegate type for a callback that receives a graphic image together with the rendering graphics
 * state it is drawn under.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal delegate void ClientManager(GraphicImage img, PdfRenderingGraphicsState gs);
}
