/*
 * Declares a callback taking a form XObject stream, graphics state and Type 3 flag.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void ProjectList(PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);
}
