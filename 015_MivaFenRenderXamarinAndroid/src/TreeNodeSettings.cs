/*
 * Declares a callback taking a path, graphics state and text-path flag.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void TreeNodeSettings(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
