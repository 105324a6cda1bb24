/*
 * Declares AddinTable, a void callback type taking a path, a graphics state, a fill mode and a
 * text-path flag; MenuConverter has the same signature.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using Path = MivaFen.Rendering.Core.ExtensibleGraphicPath;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void AddinTable(Path path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
