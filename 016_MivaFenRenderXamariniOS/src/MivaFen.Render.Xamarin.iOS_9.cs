/*
 * Declares another void delegate taking only a rendering graphics state, with the same signature
 * as ConditionManager.
 */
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
  delegate void MemorySerializer(PdfRenderingGraphicsState gs);
}
