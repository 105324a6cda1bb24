/*
 * Declares a callback that receives a PDF rendering graphics state and returns nothing.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
internal
delegate
void ContextEditor( PdfRenderingGraphicsState gs );
}
