/*
 * Declares a callback signature receiving a pattern's COS dictionary, the graphics state and a
 * flag telling whether it applies to stroking.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
namespace SeldaZo
{
	internal delegate void PatternCallback(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
}
