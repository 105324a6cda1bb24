/*
 * Declares a callback type whose only input is a rendering graphics state.
 */
namespace MivaFen.Render.Uwp
{
    internal delegate void NodeOptions(MivaFen.Rendering.PdfRenderingGraphicsState gs);

}
