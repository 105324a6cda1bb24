/*
 * Delegate type for a form XObject callback that takes the stream, graphics state, a Type 3 glyph
 * flag and a set of ancestor dictionaries.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void FormXObjectHandler(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
}
