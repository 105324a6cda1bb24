/*
 * Declares one delegate type that takes a form stream, a graphics state and a glyph flag.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Win;

internal delegate void FormXObjectCallback(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
