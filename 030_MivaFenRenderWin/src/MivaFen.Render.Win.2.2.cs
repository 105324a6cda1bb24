/*
 * Declares the callback signatures and enums for rendering PDF content. Every callback receives a
 * PdfRenderingGraphicsState, path callbacks also take an ExtensibleGraphicPath and an isTextPath
 * flag, and the form and pattern callbacks carry a HashSet of dictionaries named ancestors.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// FillPathCallback, ClipPathCallback and FillStrokePathCallback have identical parameter
    /// lists, so one method group can be converted to any of the three delegate types.
    /// </summary>
    internal delegate void FillPathCallback(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
    /// <summary>
    /// isType3Glyph marks form content drawn as a Type 3 glyph rather than as a page form.
    /// </summary>
    internal delegate void DrawFormXObjectCallback(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);
    internal delegate void DrawImageCallback(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
    internal delegate void ClipPathCallback(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
    /// <summary>
    /// Takes no PdfFillMode, unlike the fill and clip callbacks, because stroking uses no winding
    /// rule.
    /// </summary>
    internal delegate void StrokePathCallback(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);
    internal delegate void FillStrokePathCallback(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
    internal delegate void SaveGraphicsStateCallback(MivaFen.Rendering.PdfRenderingGraphicsState gs);
    internal enum PaintOperation
    {
        Fill = 0,
        Stroke = 1,
        FillAndStroke = 2,
    }
    internal delegate void RestoreGraphicsStateCallback(MivaFen.Rendering.PdfRenderingGraphicsState gs);
    /// <summary>
    /// Values are explicit, so None stays 0 and is what an unassigned field of this type holds.
    /// </summary>
    internal enum RenderCommandType
    {
        None = 0,
        SaveState = 1,
        RestoreState = 2,
        FillPath = 3,
        StrokePath = 4,
        FillStrokePath = 5,
        ClipPath = 6,
        DrawImage = 7,
        DrawInlineImage = 8,
        DrawForm = 9,
        DrawShading = 10,
        SetFillPattern = 11,
        SetStrokePattern = 12,
        BeginText = 13,
        EndText = 14,
        ShowText = 15,
        BeginMarkedContent = 16,
        EndMarkedContent = 17,
        BeginGroup = 18,
        EndGroup = 19,
        SetSoftMask = 20,
        ClearSoftMask = 21,
        SetBlendMode = 22,
        SetTransform = 23,
    }
    /// <summary>
    /// None = 0 is the default value of an unassigned ClipState field.
    /// </summary>
    internal enum ClipState
    {
        None = 0,
        Pending = 1,
        Active = 2,
        Applied = 3,
    }
    internal delegate void ApplyGraphicsStateCallback(MivaFen.Rendering.PdfRenderingGraphicsState gs);
    /// <summary>
    /// isStroke selects whether the pattern applies to the stroke or the fill.
    /// </summary>
    internal delegate void SetPatternCallback(MivaFen.Core.Cos.PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);
}
