/*
 * Records each rendering call as a new PdfRenderNode linked after currentNode, building a singly
 * linked chain from the root in call order. Each node captures the state fields its command needs,
 * including a fresh PdfMatrix built from the CTM. Stroke and fill nodes also get a device-space
 * bounding box. Flags gathers several markers: 1 from the flag argument, 2 for Alternate fill
 * mode, 4 for flagged shadings, 8 for stroked patterns, 16 for images, and a clip level in the top
 * byte. Some calls also change the caller's state: clip calls raise ClipDepth, and
 * BeginTransparencyGroup resets alpha, blend mode and soft mask.
 */
using System;
using System.ComponentModel;
using System.Linq;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class RenderNodeListBuilder : RenderNodeBuilder
	{
		/// <summary>
		/// The base constructor has already built a root with a CTM; that root is replaced here,
		/// and a fresh root made for a null argument gets no CTM assigned.
		/// </summary>
		internal RenderNodeListBuilder(PdfRenderNode root)
		{
			rootNode = root != null ? root : new PdfRenderNode(PdfRenderCommand.None);
			currentNode = rootNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SaveGraphicsState(PdfRenderingGraphicsState state)
		{
			// Only the stroke color space, color, alpha and pattern are captured; the fill-side
			// values are not stored on this node.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

			node.DisplayItem = state.CheckDevice;
			// A new PdfMatrix is built from state.CTM, so the node does not hold the state's own
			// matrix instance.
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			// Linking then advancing keeps the chain in call order; skipping the second step would
			// make the next node overwrite this link.
			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RestoreGraphicsState(PdfRenderingGraphicsState state)
		{
			// Captures exactly the same fields as SaveGraphicsState, so a save node and a restore
			// node can be compared field for field.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

			node.DisplayItem = state.CheckDevice;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SetBlendMode(PdfRenderingGraphicsState state)
		{
			// Only the CTM and blend mode are recorded; colors, alpha and soft mask stay at the
			// node's defaults.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			node.CTM = new PdfMatrix(state.CTM);
			node.BlendMode = state.BlendMode;
			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// CloneCondition fills the node's four coordinates through ref; they are then treated
			// as the path's box in user space.
			path.CloneCondition(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
			// A stroke reaches half the line width past the path on each side; for example, a box
			// from 10 to 20 with width 4 grows to 8 to 22.
			double halfWidth = state.LineWidth / 2;
			node.LLX -= halfWidth;
			node.LLY -= halfWidth;
			node.URX += halfWidth;
			node.URY += halfWidth;

			double x1, y1, x2, y2, x3, y3, x4, y4;
			// All four corners are transformed. Min and max then reorder them, because a
			// flip, negative scale or rotation can move any corner to any side.
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
			state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
			state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);
			// For example, if the CTM maps x to -x, LLX 8 becomes -8 and URX 22 becomes -22, so
			// the minimum gives -22 and the maximum gives -8.
			node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

			node.DisplayItem = path.QuoteVector();
			node.CTM = new PdfMatrix(state.CTM);
			// Flags is set only when flag is true; otherwise it keeps the value the node
			// constructor gave it.
			if (flag)
			{
				node.Flags = 1;
			}
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			// A new StrokeContext takes join, cap, width, miter limit and dash settings from the
			// state, while Sn, Bn, Offset and Phase start at 0 and IsDot and Toggle start false.
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = state.LineJoin;
			node.StrokeCtx.LineCap = state.LineCap;
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = state.DashPattern;
			node.StrokeCtx.DashPhase = state.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			// Fill nodes get the same transformed box as strokes but without the half-width
			// margin.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
			path.CloneCondition(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			double x1, y1, x2, y2, x3, y3, x4, y4;
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
			state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
			state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);
			node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
			node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
			node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
			node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

			node.DisplayItem = path.QuoteVector();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			// Flags is reset first, so the sum below is exact: flag true with Alternate gives 3,
			// and flag false with any other mode gives 0.
			node.Flags = 0;
			if (flag)
			{
				node.Flags++;
			}
			if (fillMode == PdfFillMode.Alternate)
			{
				node.Flags += 2;
			}

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			// The caller's state is changed here, before the node is built; no bounding box is
			// computed for clip nodes.
			state.ClipDepth = state.ClipDepth + 1;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);

			node.DisplayItem = path.QuoteVector();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			// Bit 2 marks Alternate fill mode, as in FillPath.
			node.Flags = 0;
			if (fillMode == PdfFillMode.Alternate)
			{
				node.Flags += 2;
			}

			if (flag)
			{
				node.Flags++;
				// The low byte of DetachTreeNode goes into the top byte of Flags; for example, 3
				// with flag and Alternate gives 2 + 1 + (3 << 24) = 0x03000003, and 511 is masked
				// to 255.
				uint clipLevel = (uint)state.DetachTreeNode & 0xFF;
				node.Flags += (clipLevel << 24);
			}

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Raises ClipDepth like ClipPath but sets no flags, so the fill mode and clip level
			// are not recorded.
			state.ClipDepth = state.ClipDepth + 1;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

			node.DisplayItem = path.QuoteVector();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			// Stroke settings are copied as in StrokePath, but no pattern is stored and no
			// bounding box is computed.
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = state.LineJoin;
			node.StrokeCtx.LineCap = state.LineCap;
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = state.DashPattern;
			node.StrokeCtx.DashPhase = state.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool useStroke)
		{
			// The shading object itself becomes the display item; no color or color space is
			// recorded.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);

			node.DisplayItem = shading;
			node.CTM = new PdfMatrix(state.CTM);
			// useStroke picks which alpha applies; every other value recorded here is the same
			// either way.
			node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			if (flag)
			{
				// Added to the constructor's value rather than assigned, unlike FillPath.
				node.Flags += 4;
			}

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);

			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			// Bit 16 marks image nodes; only fill alpha is recorded, with no color.
			node.Flags |= 16;

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Unlike FillImage, this node carries the fill color space, color and pattern, and it
			// sets no flag.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);

			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Only the pattern, CTM and soft mask are recorded.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix(state.CTM);
			node.SoftMask = state.DetachProcess;

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EndPatternTile(GraphicPattern pattern)
		{
			// This call gets no state, so the node gets a default-constructed matrix instead of a
			// CTM.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix();

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);

			// Element 0 is the path's vector form and element 1 is the stroke or fill pattern,
			// chosen by stroke.
			node.DisplayItem = new object[2] { path.QuoteVector(), stroke ? state.StrokePattern : state.FillPattern };
			node.CTM = new PdfMatrix(state.CTM);
			// Bit 8 marks a stroked pattern; a filled pattern leaves Flags at 0.
			node.Flags = (uint)(stroke ? 8 : 0);
			// Only width and miter limit are set; the other StrokeContext fields keep their
			// constructor defaults, and no blend mode is recorded.
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
			node.SoftMask = state.DetachProcess;

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BeginSoftMask(double[] bounds, PdfRenderingGraphicsState state)
		{
			// With no soft mask in the state, nothing is appended; Begin and End are checked
			// separately, so the chain holds a matching pair only if DetachProcess is non-null at
			// both calls.
			if (state.DetachProcess != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				// Element 0 is the soft mask and element 1 is the bounds array as passed in.
				node.DisplayItem = new object[2] { state.DetachProcess, bounds };
				node.SoftMask = state.DetachProcess;
				node.CTM = new PdfMatrix(state.CTM);

				currentNode.Next = node;
				currentNode = node;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EndSoftMask(PdfRenderingGraphicsState state)
		{
			if (state.DetachProcess != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				node.DisplayItem = state.DetachProcess;
				node.SoftMask = state.DetachProcess;
				node.CTM = new PdfMatrix(state.CTM);

				currentNode.Next = node;
				currentNode = node;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SetSoftMask(PdfRenderingGraphicsState state)
		{
			// Unlike Begin and End, this node is always appended, even when DetachProcess is null.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			node.DisplayItem = state.DetachProcess;
			node.SoftMask = state.DetachProcess;
			node.CTM = new PdfMatrix(state.CTM);

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BeginTransparencyGroup(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

			// The arrays are stored in reverse parameter order: index 1 holds secondValues and
			// index 2 holds firstValues.
			node.DisplayItem = new object[3] { group, secondValues, firstValues };
			node.CTM = new PdfMatrix(state.CTM);
			// The outer alpha, blend mode and soft mask are read before the reset below, so they
			// survive only on this node.
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			currentNode.Next = node;
			currentNode = node;

			// Resetting the state means nodes recorded inside the group see alpha 1, Normal blend
			// and no soft mask; these values are not put back anywhere in this class.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.DetachProcess = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

			node.DisplayItem = group;
			// The matrix is default-constructed, not taken from the state as in
			// BeginTransparencyGroup.
			node.CTM = new PdfMatrix();
			// These values come from the state as it is now, after the reset done at the start of
			// the group.
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DetachProcess;

			currentNode.Next = node;
			currentNode = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ParseComplete()
		{
			// Carries only its command; a call after this one would still be appended after it.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			currentNode.Next = node;
			currentNode = node;
		}
	}
}
