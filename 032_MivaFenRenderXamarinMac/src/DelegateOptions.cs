/*
 * Declares delegate types for rendering callbacks. Every one receives the current
 * PdfRenderingGraphicsState, and the others add a form XObject stream, a pattern dictionary, a
 * shading, or a path.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal delegate void OptionsSettings(PdfRenderingGraphicsState gs);

    internal delegate void PathTable(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

    internal delegate void BuilderManager(PdfRenderingGraphicsState gs);

    internal delegate void SolutionOptions(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

    internal delegate void ServerEditor(GraphicShading sh, PdfRenderingGraphicsState gs);

    /// <summary>
    /// ControlProvider and ComponentConverter take the same path, state and isTextPath arguments,
    /// and differ only in ControlProvider's extra PdfFillMode.
    /// </summary>
    internal delegate void ControlProvider(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode,
                                           bool isTextPath);

    internal delegate void ComponentConverter(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
