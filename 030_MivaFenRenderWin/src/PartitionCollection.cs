/*
 * Callback taking a form XObject COS stream, the graphics state and an isType3Glyph flag.
 */
using MivaFen.Rendering;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
	internal delegate void PartitionCollection(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
