/*
 * Defines a callback type that receives a PDF rendering graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Returns nothing, so any outcome comes only through side effects.
    /// </summary>
    delegate void VectorTable(PdfRenderingGraphicsState gs);
}
