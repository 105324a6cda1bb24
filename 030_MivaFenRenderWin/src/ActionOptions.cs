/*
 * Callback signature taking a PDF form XObject stream, rendering graphics state and a Type 3 glyph
 * flag.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
	internal delegate void ActionOptions(PdfCosStream formXObject, Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);
}
