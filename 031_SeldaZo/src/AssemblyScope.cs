/*
 * Callback type taking a form XObject stream, graphics state, Type 3 glyph flag and ancestor
 * dictionary set.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace SeldaZo
{
	internal delegate void AssemblyScope(PdfCosStream formXObject, PdfRenderingGraphicsState gs, 
		bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
}
