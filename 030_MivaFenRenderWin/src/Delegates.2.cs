/*
 * Declares internal callback signatures that receive the current PdfRenderingGraphicsState, either
 * alone or with what to draw: a shading, an image, a form XObject stream with a Type 3 glyph flag,
 * or a path with a text-path flag and optionally a fill mode.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal delegate void ConfigContext(PdfRenderingGraphicsState gs);

    internal delegate void GroupCollection(GraphicShading sh, PdfRenderingGraphicsState gs);

    internal delegate void PageToken(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);

    internal delegate void PluginLoader(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

    internal delegate void Server(GraphicImage img, PdfRenderingGraphicsState gs);

    internal delegate void ToolboxLoader(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
