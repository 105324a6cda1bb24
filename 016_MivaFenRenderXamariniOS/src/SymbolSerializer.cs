/*
 * Declares a callback that takes a pattern dictionary, a graphics state, a stroke flag and a set
 * of ancestor dictionaries.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System.Collections.Generic;
	using MivaFen.Core.Cos;
	using MivaFen.Rendering;

	internal delegate void SymbolSerializer(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
