/*
 * Declares a callback that takes a rendering graphics state and returns nothing.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void DiskOptions(PdfRenderingGraphicsState gs);
}
