/*
 * Declares four delegate signatures for rendering callbacks: two take a path and a graphics state
 * (one adds a fill mode), one takes a form XObject stream, and one takes only the state.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
 delegate void ResourceEditor(GraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
 delegate void ComponentDictionary(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
 delegate void MenuItemToken(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
 delegate void MenuScope(PdfRenderingGraphicsState gs);
}
