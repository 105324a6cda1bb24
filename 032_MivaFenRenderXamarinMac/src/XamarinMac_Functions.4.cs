/*
 * Declares a callback taking a path, graphics state, fill mode and text-path flag.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void MethodInfo(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, Graphics.PdfFillMode fillMode, bool isTextPath);
}
