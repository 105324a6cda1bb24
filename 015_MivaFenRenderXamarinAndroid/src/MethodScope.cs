/*
 * Declares a callback type taking a shading and a rendering graphics state.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Rendering;

    internal delegate void MethodScope(MivaFen.Rendering.Core.GraphicShading sh, PdfRenderingGraphicsState gs);
}
