/*
 * Void callback taking a rendering graphics state, the same shape as MethodEditor.
 */
using model = MivaFen.Rendering.Core;
using rendering = MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void StreamSite(rendering.PdfRenderingGraphicsState gs);
}
