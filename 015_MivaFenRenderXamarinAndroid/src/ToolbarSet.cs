/*
 * Declares a void delegate over a graphics state, a type distinct from RegistryEditor despite the
 * same signature.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core.Composition;

    internal delegate void ToolbarSet(PdfRenderingGraphicsState gs);
}
