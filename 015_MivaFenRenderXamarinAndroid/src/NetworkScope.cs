/*
 * Declares NetworkScope, a void callback type taking only a rendering graphics state, as
 * QueueOptions does.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void NetworkScope(PdfRenderingGraphicsState gs);
}
