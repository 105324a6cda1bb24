/*
 * Void callback signature taking only a rendering graphics state.
 */
using rendering = MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void MethodEditor(rendering.PdfRenderingGraphicsState gs);
}
