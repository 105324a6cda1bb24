/*
 * Declares a void callback whose single argument is the graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void DatabaseOptions(PdfRenderingGraphicsState gs);
}
