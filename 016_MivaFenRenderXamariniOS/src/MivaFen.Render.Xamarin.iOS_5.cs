/*
 * Declares a void delegate with the same path, graphics state, fill mode and text-path flag
 * parameters as ResourceDictionary.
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
  delegate void ActivatorFactory(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
