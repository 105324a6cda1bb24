/*
 * Declares a callback that receives a PDF rendering graphics state and returns nothing.
 */
using MivaFen.Rendering;

namespace SeldaZo
{
/// <summary>
/// Same signature as ContextEditor, but a distinct delegate type, so the two cannot be assigned to
/// each other directly.
/// </summary>
internal
delegate
void CommandInvoker( PdfRenderingGraphicsState gs );
}
