namespace MivaFen.Render.Uwp;

using Core.Cos;
using System.Collections.Generic;
using Rendering;

/// <summary>
/// Represents the method that performs an operation or a set of operations on the form XObject.
/// </summary>
/// <param name="formXObject">The COS stream representing form XObject.</param>
/// <param name="gs">The graphic state.</param>
/// <param name="isType3Glyph">if set to <c>true</c> the form XObject is a glyph defition.</param>
/// <param name="ancestors">The collection of ancestor form XObject's.</param>
internal delegate void ContextOptions(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
