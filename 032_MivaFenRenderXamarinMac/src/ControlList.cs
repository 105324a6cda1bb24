/*
 * Void callback taking a path, graphics state and text-path flag.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void ControlList(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
