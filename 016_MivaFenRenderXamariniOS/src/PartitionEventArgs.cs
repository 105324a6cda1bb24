/*
 * Declares a callback that takes a form XObject stream, a graphics state, a Type 3 glyph flag and
 * a set of ancestor dictionaries.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System.Collections.Generic;
	using MivaFen.Core.Cos;
	using MivaFen.Rendering;

	internal delegate void PartitionEventArgs(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
}
