/*
 * Declares a void delegate taking a form XObject stream, a graphics state, a Type 3 glyph flag and
 * a set of ancestor dictionaries.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Jbig2;
using MivaFen.Core.Primitives;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
  delegate void AssemblyResolver(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
}
