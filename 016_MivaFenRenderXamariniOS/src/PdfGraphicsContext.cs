/*
 * Declares a four-member enum and callback delegate types taking a rendering graphics state, one
 * also taking a path, fill mode and text flag.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Members take the default values 0 to 3.
    /// </summary>
    internal enum SolutionInvoker
    {
        nameInstance,
        queryInstance,
        childFont,
        colorEnabled
    }

    internal delegate void BitmapContext(MivaFen.Rendering.Core.GraphicPath path,
                                         MivaFen.Rendering.PdfRenderingGraphicsState gs,
                                         MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

    internal delegate void BitmapSite(MivaFen.Rendering.PdfRenderingGraphicsState gs);

    internal delegate void StubStream(MivaFen.Rendering.PdfRenderingGraphicsState gs);

    internal delegate void ViewLoader(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
