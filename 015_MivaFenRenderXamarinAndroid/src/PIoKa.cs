/*
 * Declares a void callback taking a GraphicPath, the graphics state and a flag for text paths.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void ImageSet(GraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
