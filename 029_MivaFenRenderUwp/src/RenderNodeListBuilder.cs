/*
 * Records the drawing operations of a rendering pass as a singly linked list of PdfRenderNode
 * objects instead of painting them. Each override creates a node tagged with the matching
 * PdfRenderCommand and copies the needed values out of the graphics state: CTM, colors, alpha,
 * blend mode, soft mask and stroke settings. The path, image, pattern, shading or group goes into
 * DisplayItem, and the node is appended after lastNode, so the list keeps call order.
 * CompleteParsing appends a closing ParseComplete node. ClipPath, ClipStrokePath and
 * BeginTransparencyGroup also change the state passed in, so the caller sees those effects.
 */
using MivaFen.Graphics;
using MivaFen.Render.Uwp;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Flags bits used across node types: 1 marks close path or text clip, 2 nonzero winding, 4
	/// clip shading to bounds, 8 stroke pattern and 16 image.
	/// </summary>
	internal class RenderNodeListBuilder : RenderDevice
	{
		internal RenderNodeListBuilder(PdfRenderNode rootNode)
		{
			// With no root node, a placeholder node with command None heads the list. With a root,
			// appending starts directly after it, so the first node appended becomes
			// rootNode.Next.
			firstNode = ((rootNode != null) ? rootNode : new PdfRenderNode(PdfRenderCommand.None));
			lastNode = firstNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SaveGraphicsState(PdfRenderingGraphicsState state)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			// Save and restore nodes carry the font file path and the stroke side of the state
			// (color space, color, alpha, pattern), not the fill values.
			pdfRenderNode.DisplayItem = state.FontFilePath;
			// Each node is given a new PdfMatrix constructed from state.CTM rather than the
			// state's own matrix object.
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.Pattern = state.StrokePattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			pdfRenderNode.DisplayItem = state.FontFilePath;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.Pattern = state.StrokePattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SetBlendMode(PdfRenderingGraphicsState state)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.BlendMode = state.BlendMode;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool closePath)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
			path.GetBounds(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			// The box is widened by half the line width on every side before transforming, since
			// the stroke reaches that far past the path. A path spanning x 10 to 20 with LineWidth
			// 4 gives 8 to 22 in user space.
			double halfLineWidth = state.LineWidth / 2.0;
			pdfRenderNode.LLX -= halfLineWidth;
			pdfRenderNode.LLY -= halfLineWidth;
			pdfRenderNode.URX += halfLineWidth;
			pdfRenderNode.URY += halfLineWidth;
			// All four corners are mapped, so under rotation or skew the box still covers the
			// whole rectangle.
			double[] bounds = { pdfRenderNode.LLX, pdfRenderNode.LLY, pdfRenderNode.URX, pdfRenderNode.URY };
			MatrixHelper.TransformBounds(state.CTM, bounds);
			pdfRenderNode.LLX = bounds[0];
			pdfRenderNode.LLY = bounds[1];
			pdfRenderNode.URX = bounds[2];
			pdfRenderNode.URY = bounds[3];
			pdfRenderNode.DisplayItem = path.ToGraphicPath();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			if (closePath)
			{
				// Flags is 1 for a closed stroke; otherwise it is left as the node was
				// constructed.
				pdfRenderNode.Flags = 1u;
			}
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.Pattern = state.StrokePattern;
			// Each stroke node gets its own StrokeContext. Join, cap, width, miter limit and dash
			// come from the state, while Sn, Bn, IsDot, Toggle, Offset and Phase start from zero
			// or false on every node.
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool closePath)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Fill bounds are transformed without padding, since a fill does not extend past the
			// path outline.
			path.GetBounds(ref pdfRenderNode.LLX, ref pdfRenderNode.LLY, ref pdfRenderNode.URX, ref pdfRenderNode.URY);
			double[] bounds = { pdfRenderNode.LLX, pdfRenderNode.LLY, pdfRenderNode.URX, pdfRenderNode.URY };
			MatrixHelper.TransformBounds(state.CTM, bounds);
			pdfRenderNode.LLX = bounds[0];
			pdfRenderNode.LLY = bounds[1];
			pdfRenderNode.URX = bounds[2];
			pdfRenderNode.URY = bounds[3];
			pdfRenderNode.DisplayItem = path.ToGraphicPath();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.Pattern = state.FillPattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			// Flags is reset to 0 here, so only the two additions below set it. An open even-odd
			// fill stays 0, a closed even-odd fill gives 1, and an open nonzero fill gives 2.
			pdfRenderNode.Flags = 0u;
			if (closePath)
			{
				// With both closePath and nonzero winding set, Flags ends as 3.
				pdfRenderNode.Flags++;
			}
			if (fillMode == PdfFillMode.NonZeroWinding)
			{
				pdfRenderNode.Flags += 2u;
			}
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool textClip)
		{
			// ClipDepth is raised on the caller's state before the node is built; clip nodes carry
			// no bounds and no pattern.
			state.ClipDepth++;
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
			pdfRenderNode.DisplayItem = path.ToGraphicPath();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			pdfRenderNode.Flags = 0u;
			// Flags bits: 1 marks closePath or textClip, 2 marks the nonzero rule; the fill and
			// clip records share this layout.
			if (fillMode == PdfFillMode.NonZeroWinding)
			{
				pdfRenderNode.Flags += 2u;
			}
			if (textClip)
			{
				pdfRenderNode.Flags++;
				// Only the low 8 bits of TextObjectNumber are kept and stored in the top byte of
				// Flags, above the fill-rule bit 2 and clip-level bit 1; a value of 300 is stored
				// as 44.
				pdfRenderNode.Flags += (uint)(state.TextObjectNumber & 255) << 24;
			}
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Like ClipPath, this raises ClipDepth. It records the stroke-side color and the same
			// StrokeContext settings as StrokePath, but no bounds, and Flags is not set here.
			state.ClipDepth++;
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			pdfRenderNode.DisplayItem = path.ToGraphicPath();
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.StrokeColorSpace;
			pdfRenderNode.Color = state.StrokeColor;
			pdfRenderNode.Alpha = state.StrokeAlpha;
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineJoin = state.LineJoin;
			pdfRenderNode.StrokeCtx.LineCap = state.LineCap;
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			pdfRenderNode.StrokeCtx.Sn = 0;
			pdfRenderNode.StrokeCtx.Bn = 0;
			pdfRenderNode.StrokeCtx.IsDot = false;
			pdfRenderNode.StrokeCtx.DashPattern = state.DashPattern;
			pdfRenderNode.StrokeCtx.DashPhase = state.DashPhase;
			pdfRenderNode.StrokeCtx.Toggle = false;
			pdfRenderNode.StrokeCtx.Offset = 0;
			pdfRenderNode.StrokeCtx.Phase = 0.0;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool clipToBounds, bool useStrokeAlpha)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillShading);
			// The shading object itself is the DisplayItem and no color is recorded, since the
			// shading's functions produce the colors; useStrokeAlpha picks which state alpha
			// applies.
			pdfRenderNode.DisplayItem = shading;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.Alpha = (useStrokeAlpha ? state.StrokeAlpha : state.FillAlpha);
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			if (clipToBounds)
			{
				pdfRenderNode.Flags += 4u;
			}
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImage);
			pdfRenderNode.DisplayItem = image;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			// Bit 16 is ORed in to mark an image node, and no color is recorded. FillImageMask
			// below instead takes the fill color space, color and pattern for painting the mask.
			pdfRenderNode.Flags |= 16u;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			pdfRenderNode.DisplayItem = image;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.ColorSpace = state.FillColorSpace;
			pdfRenderNode.Color = state.FillColor;
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.Pattern = state.FillPattern;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			pdfRenderNode.DisplayItem = pattern;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.SoftMask = state.SoftMask;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EndPatternTile(GraphicPattern pattern)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			pdfRenderNode.DisplayItem = pattern;
			// No state is passed to EndPatternTile, so the node gets a default-constructed
			// PdfMatrix instead of the CTM.
			pdfRenderNode.CTM = new PdfMatrix();
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a pair: the path, then the stroke pattern when isStroke is true or
			// the fill pattern otherwise. Flags is assigned outright, 8 for stroke and 0 for fill.
			pdfRenderNode.DisplayItem = new object[2]
			{
				path.ToGraphicPath(),
				isStroke ? state.StrokePattern : state.FillPattern
			};
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			pdfRenderNode.Flags = (uint)(isStroke ? 8 : 0);
			// Only line width and miter limit are recorded for pattern painting; the other
			// StrokeContext members are not set here.
			pdfRenderNode.StrokeCtx = new StrokeContext();
			pdfRenderNode.StrokeCtx.LineWidth = state.LineWidth;
			pdfRenderNode.StrokeCtx.MiterLimit = state.MiterLimit;
			pdfRenderNode.Alpha = (isStroke ? state.StrokeAlpha : state.FillAlpha);
			pdfRenderNode.SoftMask = state.SoftMask;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BeginSoftMask(double[] bounds, PdfRenderingGraphicsState state)
		{
			// No node is added when the state has no soft mask. BeginSoftMask and EndSoftMask each
			// test state.SoftMask at call time, so a matching pair appears only if the mask is
			// non-null at both calls.
			if (state.SoftMask != null)
			{
				PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				// DisplayItem pairs the mask with the bounds array passed in.
				pdfRenderNode.DisplayItem = new object[2] { state.SoftMask, bounds };
				pdfRenderNode.SoftMask = state.SoftMask;
				pdfRenderNode.CTM = new PdfMatrix(state.CTM);
				lastNode.Next = pdfRenderNode;
				lastNode = pdfRenderNode;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EndSoftMask(PdfRenderingGraphicsState state)
		{
			if (state.SoftMask != null)
			{
				PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				pdfRenderNode.DisplayItem = state.SoftMask;
				pdfRenderNode.SoftMask = state.SoftMask;
				pdfRenderNode.CTM = new PdfMatrix(state.CTM);
				lastNode.Next = pdfRenderNode;
				lastNode = pdfRenderNode;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SetSoftMask(PdfRenderingGraphicsState state)
		{
			// Unlike BeginSoftMask and EndSoftMask, this adds a node even when state.SoftMask is
			// null.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			pdfRenderNode.DisplayItem = state.SoftMask;
			pdfRenderNode.SoftMask = state.SoftMask;
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BeginTransparencyGroup(double[] bounds, double[] deviceBounds, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// The array holds the group, then deviceBounds, then bounds, in that order.
			pdfRenderNode.DisplayItem = new object[3] { group, deviceBounds, bounds };
			pdfRenderNode.CTM = new PdfMatrix(state.CTM);
			// The node keeps the outer alpha, blend mode and soft mask.
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
			// These resets happen after the node is built and appended, so the node keeps the
			// outer values. Every node recorded until the group ends then sees alpha 1.0, Normal
			// blend and no soft mask; resetting first would lose the outer values.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.SoftMask = null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			pdfRenderNode.DisplayItem = group;
			// The end node gets a default-constructed matrix and whatever alpha, blend mode and
			// soft mask the state holds now. This method does not restore the values
			// BeginTransparencyGroup cleared.
			pdfRenderNode.CTM = new PdfMatrix();
			pdfRenderNode.Alpha = state.FillAlpha;
			pdfRenderNode.BlendMode = state.BlendMode;
			pdfRenderNode.SoftMask = state.SoftMask;
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CompleteParsing()
		{
			// A ParseComplete node marks the end of the recorded operations and becomes lastNode.
			PdfRenderNode pdfRenderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			lastNode.Next = pdfRenderNode;
			lastNode = pdfRenderNode;
		}
	}
}
