/*
 * Declares MenuConverter, a void callback type taking a path, a graphics state, a fill mode and a
 * text-path flag.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using Path = MivaFen.Rendering.Core.ExtensibleGraphicPath;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void MenuConverter(Path path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
