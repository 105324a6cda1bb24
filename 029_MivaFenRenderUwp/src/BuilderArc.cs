
/*
 * Declares a callback type taking a path, graphics state, fill mode and text-path flag.
 */
namespace MivaFen.Render.Uwp
{
    internal delegate void BuilderToken(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

}
