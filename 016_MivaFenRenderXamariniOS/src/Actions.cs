/*
 * Declares four internal delegate types that return nothing: three take a
 * PdfRenderingGraphicsState, and one takes a GraphicImage followed by that state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal delegate void DialogConverter(PdfRenderingGraphicsState gs);

    internal delegate void BitmapScope(PdfRenderingGraphicsState gs);

    internal delegate void FormHelper(PdfRenderingGraphicsState gs);

    internal delegate void FunctionContext(GraphicImage img, PdfRenderingGraphicsState gs);
}
