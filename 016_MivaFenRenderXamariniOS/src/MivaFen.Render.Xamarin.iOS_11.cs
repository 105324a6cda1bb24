/*
 * Declares a void delegate type over a graphic path, a rendering graphics state, a PDF fill mode
 * and a text-path flag.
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
  delegate void ResourceDictionary(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
