/*
 * Declares a void callback type that receives a PdfRenderingGraphicsState.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen;
    using MivaFen.Rendering;

    internal delegate void SelectionLoader(PdfRenderingGraphicsState gs);
}
