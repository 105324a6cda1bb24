/*
 * Declares a callback taking a path, graphics state, fill mode, and a text-path flag.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
internal
delegate
void MemoryConverter( ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath );
}
