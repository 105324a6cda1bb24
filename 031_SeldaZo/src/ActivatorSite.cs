/*
 * Callback type that takes a form XObject stream, the graphics state and a flag marking Type 3
 * glyphs.
 */
using System.Windows;
using MivaFen.Core.Cos;
using MivaFen.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal delegate void ActivatorSite(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
