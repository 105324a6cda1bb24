/*
 * Declares a void delegate taking a path, graphics state, fill mode and text-path flag.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal delegate void StubList(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
