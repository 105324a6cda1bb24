/*
 * Void callback signature taking a graphic path, graphics state, fill mode and a text-path flag.
 */
using model = MivaFen.Rendering.Core;
using rendering = MivaFen.Rendering;
using graphics = MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal delegate void FormStack(model.ExtensibleGraphicPath path, rendering.PdfRenderingGraphicsState gs, graphics.PdfFillMode fillMode, bool isTextPath);
}
