/*
 * Commands for the renderer. Many of them match IGraphicRenderer members by name, such as
 * StrokePath, FillPath, BeginSoftMask and EndTransparencyGroup. Others have no same-named member,
 * such as FillAndStrokePath, EndClip and the Type 3 glyph commands. Values run from 0 upward in
 * declaration order.
 */
using System.ComponentModel;
namespace MivaFen.Rendering.Core
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum PdfRenderCommand
	{
		/// <summary>
		/// None has value 0, so it is the default of an unset field.
		/// </summary>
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
}
