/*
 * Declares ActionSettings, a void callback type taking a path, a rendering graphics state and a
 * text-path flag.
 */
using MivaFen.Rendering;
using Path = MivaFen.Rendering.Core.ExtensibleGraphicPath;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void ActionSettings(Path path, PdfRenderingGraphicsState gs, bool isTextPath);
}
