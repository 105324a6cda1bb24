/*
 * Void callback signature whose only parameter is the rendering graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void ProcessEventArgs(PdfRenderingGraphicsState gs);
}
