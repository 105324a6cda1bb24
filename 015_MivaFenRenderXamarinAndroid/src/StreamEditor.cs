/*
 * Declares a void delegate taking a pattern dictionary, the graphics state, a stroke flag and a
 * set of ancestor dictionaries.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Core.Cos;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Fonts;
    using MivaFen.Rendering.Notation;
    using System.Collections.Generic;

    internal delegate void StreamEditor(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
