/*
 * Enumerates render command kinds, from None and ParseComplete through state, path, clip, shading,
 * image, pattern, soft-mask, transparency-group, Type 3 glyph and group steps. Values are
 * implicit, so None is 0 and ParseComplete is 1.
 */
using System.ComponentModel;

// ReSharper disable CheckNamespace
namespace MivaFen.Rendering.Core;

[EditorBrowsable(EditorBrowsableState.Never)]
public enum PdfRenderCommand
{
    None,
    ParseComplete,
    SaveGraphicsState,
    RestoreGraphicsState,
    SetBlendMode,
    StrokePath,
    FillPath,
    FillAndStrokePath,
    ClipPath,
    ClipStrokePath,
    EndClip,
    FillShading,
    FillImage,
    FillImageMask,
    FillImageWithMask,
    ClipImageMask,
    BeginPatternTile,
    EndPatternTile,
    RenderPattern,
    BeginSoftMask,
    EndSoftMask,
    SetSoftMask,
    BeginTransparencyGroup,
    EndTransparencyGroup,
    BeginType3Glyph,
    EndType3Glyph,
    RenderType3Text,
    BeginGroup,
    EndGroup
}
