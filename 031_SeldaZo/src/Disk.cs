/*
 * Callback signature whose parameters match the fill handler: path, graphics state, fill mode and
 * text-path flag.
 */
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void ClipPathHandler(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs,
                                                          MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
