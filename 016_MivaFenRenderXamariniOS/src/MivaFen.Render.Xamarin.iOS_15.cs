/*
 * Declares a void delegate taking a COS pattern dictionary, a graphics state, a stroke flag and a
 * set of ancestor dictionaries.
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
  delegate void TreeNodeTable(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
