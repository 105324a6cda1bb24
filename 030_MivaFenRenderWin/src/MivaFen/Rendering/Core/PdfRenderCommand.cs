using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// Represents rendering command.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum PdfRenderCommand
	{
		/// <summary>
		/// No command.
		/// </summary>
		None,
		/// <summary>
		/// Page content parse completed.
		/// </summary>
		ParseComplete,
		/// <summary>
		/// Save graphics state.
		/// </summary>
		SaveGraphicsState,
		/// <summary>
		/// Restore graphics state.
		/// </summary>
		RestoreGraphicsState,
		/// <summary>
		/// Set blend mode.
		/// </summary>
		SetBlendMode,
		/// <summary>
		/// Stroke path.
		/// </summary>
		StrokePath,
		/// <summary>
		/// Fill path.
		/// </summary>
		FillPath,
		/// <summary>
		/// Fill and stroke path.
		/// </summary>
		FillAndStrokePath,
		/// <summary>
		/// Clip path.
		/// </summary>
		ClipPath,
		/// <summary>
		/// Clip stroke path.
		/// </summary>
		ClipStrokePath,
		/// <summary>
		/// End clip.
		/// </summary>
		EndClip,
		/// <summary>
		/// Fill shading.
		/// </summary>
		FillShading,
		/// <summary>
		/// Fill image.
		/// </summary>
		FillImage,
		/// <summary>
		/// Fill image mask.
		/// </summary>
		FillImageMask,
		/// <summary>
		/// Fill image using stencil mask.
		/// </summary>
		FillImageWithMask,
		/// <summary>
		/// Clip path using image mask.
		/// </summary>
		ClipImageMask,
		/// <summary>
		/// Begin pattern tile.
		/// </summary>
		BeginPatternTile,
		/// <summary>
		/// End pattern tile.
		/// </summary>
		EndPatternTile,
		/// <summary>
		/// Render pattern using clip.
		/// </summary>
		RenderPattern,
		/// <summary>
		/// Begin soft mask.
		/// </summary>
		BeginSoftMask,
		/// <summary>
		/// End soft mask.
		/// </summary>
		EndSoftMask,
		/// <summary>
		/// Set soft mask.
		/// </summary>
		SetSoftMask,
		/// <summary>
		/// Begin transparency group.
		/// </summary>
		BeginTransparencyGroup,
		/// <summary>
		/// End transparency group.
		/// </summary>
		EndTransparencyGroup,
		/// <summary>
		/// Begin type 3 glyph.
		/// </summary>
		BeginType3Glyph,
		/// <summary>
		/// End type 3 glyph.
		/// </summary>
		EndType3Glyph,
		/// <summary>
		/// Render type 3 text.
		/// </summary>
		RenderType3Text,
		/// <summary>
		/// Begin group.
		/// </summary>
		BeginGroup,
		/// <summary>
		/// End group.
		/// </summary>
		EndGroup
	}
}
