namespace MivaFen.Rendering.Core
{
    using System;
    using System.ComponentModel;

	/// <summary>
	/// PdfRenderCommand
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PdfRenderCommand
    {    
        /// <summary>
        /// No command.
        /// </summary>
        None,

        /// <summary>
        /// Page parsing has completed.
        /// </summary>
        ParseComplete,   

        /// <summary>
        /// Save renderer's CTM and rendering state.
        /// </summary>
        SaveGraphicsState,

        /// <summary>
        /// Restore renderer's CTM and rendering state.
        /// </summary>
        RestoreGraphicsState,

        /// <summary>
        /// Set the renderer's blend mode for subsequent render nodes.
        /// </summary>
        SetBlendMode,

        /// <summary>
        /// Stroke the current path.
        /// </summary>
        StrokePath,

        /// <summary>
        /// Fill the current path.
        /// </summary>
        FillPath,

        /// <summary>
        /// Fill and stroke the current path.
        /// </summary>
        FillAndStrokePath,

        /// <summary>
        /// Clip the current path.
        /// </summary>
        ClipPath,

        /// <summary>
        /// Clip the stroke of the current path.
        /// </summary>
        ClipStrokePath,

        /// <summary>
        /// End a clipping path.
        /// </summary>
        EndClip,

        /// <summary>
        /// Paint the current shading on the clipping path.
        /// </summary>
        FillShading,

        /// <summary>
        /// Paint an image or image mask.
        /// </summary>
        FillImage,

        /// <summary>
        /// Paint an image mask.
        /// </summary>        
        FillImageMask,

        /// <summary>
        /// Clip the the current image.
        /// </summary>
        FillImageWithMask,

        /// <summary>
        /// Clip the image mask.
        /// </summary>        
        ClipImageMask,

        /// <summary>
        /// Tell the rendere to start pattern tile rendering to the pattern tile rendering surface.
        /// </summary>
        BeginPatternTile,

        /// <summary>
        /// Tell the renderer to stop pattern tile rendering and to store the pattern tile results to the resource cache dictionary.        
        /// </summary>
        EndPatternTile,

        /// <summary>
        /// Paint fill pattern on the current rendering surface.
        /// </summary>
        RenderPattern,
        
        /// <summary>
        /// Start opacity soft mask rendering to the soft mask rendering surface.
        /// </summary>
        BeginSoftMask,

        /// <summary>
        /// Stop opacity soft mask rendering and store the rendering results to the soft mask rendering surface.
        /// </summary>
        EndSoftMask,

        /// <summary>
        /// Acquire current soft mask and use it as new soft mask for subsequent rendering            /// 
        /// Create new rendering surface to serve further rendering.
        /// </summary>
        SetSoftMask,

        /// <summary>
        /// Start rendering to new transparency group rendering surface.
        /// </summary>
        BeginTransparencyGroup,

        /// <summary>
        /// End transparency group rendering.
        /// </summary>
        EndTransparencyGroup,

        /// <summary>
        /// Start rendering the glyphs of type 3 font using glyph DA color (fill color) or glyph ColorStack (stroke color)
        /// </summary>
        BeginType3Glyph,

        /// <summary>
        /// End rendering the glyphs of type 3 font.
        /// </summary>
        EndType3Glyph,

        /// <summary>
        /// Rendering the text painting operator of a Type 3 font.
        /// </summary>        
        RenderType3Text,

        /// <summary>
        /// This operation must not be rendered.
        /// </summary>
        BeginGroup,

        /// <summary>
        /// This operation must not be rendered.
        /// </summary>
        EndGroup
    }
}
