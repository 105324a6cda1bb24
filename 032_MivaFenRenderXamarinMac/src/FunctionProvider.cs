using MivaFen.Rendering;
using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Xamarin.Mac device representing delegate.
    /// </summary>
    /// <param name="gs">Graphics state.</param>
    internal delegate void FunctionProvider(PdfRenderingGraphicsState gs);

}
