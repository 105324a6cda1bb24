/*
 * Void callback signature that receives only the rendering graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void ConditionStream(PdfRenderingGraphicsState gs);
}
