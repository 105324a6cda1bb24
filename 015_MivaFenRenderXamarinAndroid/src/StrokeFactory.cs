/*
 * Void delegate type for callbacks given a form XObject stream, a graphics state, a Type 3 glyph
 * flag and a set of ancestor dictionaries.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void PathFactory(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
}
