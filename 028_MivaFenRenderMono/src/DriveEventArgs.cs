/*
 * Callback signature taking a path, graphics state, fill mode and text-path flag.
 */
using MivaFen.Graphics;
using Rendering = MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal delegate void DriveEventArgs(Rendering.Core.ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
