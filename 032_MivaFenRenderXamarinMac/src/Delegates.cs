/*
 * Declares two internal void delegate types, each taking a PdfRenderingGraphicsState; QueueScope
 * also takes a PdfCosStream and a bool.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void QueueScope(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
    internal delegate void StreamConverter(PdfRenderingGraphicsState gs);
}
