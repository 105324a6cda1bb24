/*
 * Declares a callback type that takes only a rendering graphics state.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Rendering;

    internal delegate void WindowDictionary(PdfRenderingGraphicsState gs);
}
