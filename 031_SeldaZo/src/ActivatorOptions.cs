/*
 * Callback signature taking a path, graphics state, fill mode and a flag marking text paths.
 */
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void FillPathHandler(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs,
                                            MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
