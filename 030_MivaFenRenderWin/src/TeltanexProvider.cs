/*
 * Void delegate taking a path, graphics state, fill mode, and a flag marking text paths.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;


namespace MivaFen.Render.Win
{
    internal delegate void TeltanexProvider(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
