/*
 * Declares callback signatures for rendering steps, each receiving the item being drawn along with
 * the current PdfRenderingGraphicsState, plus two enums that name kinds of paint operation. The
 * fill, fill-stroke and clip handlers also take a PdfFillMode, and the path handlers take a flag
 * that marks text paths.
 */
#region using

using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;

#endregion

namespace SeldaZo
{
    #region Delegates

    internal delegate void FillPathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void FormXObjectHandler(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
    internal delegate void PatternHandler(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
    internal delegate void StrokePathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
    internal delegate void FillStrokePathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void GraphicsStateHandler(PdfRenderingGraphicsState gs);
    internal delegate void ImageHandler(GraphicImage img, PdfRenderingGraphicsState gs);
    internal delegate void ClipPathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
    internal delegate void GraphicsStateUpdateHandler(PdfRenderingGraphicsState gs);
    internal delegate void ShadingHandler(GraphicShading sh, PdfRenderingGraphicsState gs);
    #endregion

    #region Enums

    /// <summary>
    /// Undefined is 0, which is the default value of an unassigned field. FillStroke's value of 3
    /// equals Fill (1) plus Stroke (2), and Clip takes 4.
    /// </summary>
    internal enum OperationKind : int
    {
        Undefined = 0,
        Fill = 1,
        Stroke = 2,
        FillStroke = 3,
        Clip = 4,
    }

    /// <summary>
    /// PaintKind uses the same Fill and Stroke values as OperationKind, but it has no combined
    /// member and no clip member.
    /// </summary>
    internal enum PaintKind : int
    {
        Undefined = 0,
        Fill = 1,
        Stroke = 2,
    }

    #endregion
}
