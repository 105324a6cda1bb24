/*
 * Void callback signature: pattern dictionary, graphics state, stroke flag and a set of ancestor
 * dictionaries.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void ReferenceEventArgs(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
