/*
 * Callback signature taking a path, graphics state and text-path flag.
 */
using MivaFen.Rendering;
using Rendering = MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal delegate void OptionsTable(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
