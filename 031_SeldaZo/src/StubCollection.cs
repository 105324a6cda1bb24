/*
 * Declares a callback signature for a form XObject stream, the graphics state and whether it
 * serves as a Type 3 glyph.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
namespace SeldaZo
{
	internal delegate void FormXObjectCallback(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
