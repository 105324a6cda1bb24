/*
 * Callback signature that receives only the current rendering graphics state.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
	internal delegate void FormHelper(PdfRenderingGraphicsState gs);
}
