/*
 * Callback type taking a pattern dictionary, graphics state, stroke flag and ancestor dictionary
 * set.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace SeldaZo
{
	internal delegate void ProcessCollection(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
