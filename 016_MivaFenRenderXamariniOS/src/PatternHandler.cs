/*
 * Delegate type for a pattern callback that takes the pattern dictionary, graphics state, a stroke
 * flag and a set of ancestor dictionaries.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void PatternHandler(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
