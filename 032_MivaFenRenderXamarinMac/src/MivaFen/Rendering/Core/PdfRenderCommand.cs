/*
 * Enumerates render commands, numbered without gaps from 0 to 28. None sits at zero, which is the
 * default value of an unset field of this type.
 */
using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
    /// <summary>
    /// Specifies render commands.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PdfRenderCommand
    {
        None = 0,
        ParseComplete = 1,
        SaveGraphicsState = 2,
        RestoreGraphicsState = 3,
        SetBlendMode = 4,
        StrokePath = 5,
        FillPath = 6,
        /// <summary>
        /// FillAndStrokePath has no single counterpart in IGraphicRenderer, which offers FillPath
        /// and StrokePath as separate methods.
        /// </summary>
        FillAndStrokePath = 7,
        ClipPath = 8,
        ClipStrokePath = 9,
        EndClip = 10,
        FillShading = 11,
        FillImage = 12,
        FillImageMask = 13,
        FillImageWithMask = 14,
        ClipImageMask = 15,
        BeginPatternTile = 16,
        EndPatternTile = 17,
        RenderPattern = 18,
        BeginSoftMask = 19,
        EndSoftMask = 20,
        SetSoftMask = 21,
        BeginTransparencyGroup = 22,
        EndTransparencyGroup = 23,
        BeginType3Glyph = 24,
        EndType3Glyph = 25,
        RenderType3Text = 26,
        BeginGroup = 27,
        EndGroup = 28,
    }
}
