/*
 * Declares a void delegate type that receives one rendering graphics state.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal delegate void RegistryEditor(PdfRenderingGraphicsState gs);
}
