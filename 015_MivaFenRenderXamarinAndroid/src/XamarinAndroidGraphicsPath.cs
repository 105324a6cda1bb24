/*
 * Declares a void delegate taking a path, graphics state and text-path flag.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void VectorSerializer(ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState gs, bool isTextPath);

}
