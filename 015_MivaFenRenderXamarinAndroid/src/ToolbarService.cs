/*
 * Defines an internal callback type that receives only a rendering graphics state.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void ToolbarService(PdfRenderingGraphicsState gs);
}
