/*
 * Records drawing callbacks as a singly linked list of PdfRenderNode records instead of drawing
 * them. The constructor sets urlID as the head and parentOptions as the tail. Each override builds
 * one node of its own command kind and copies the graphics-state fields that command needs. It
 * then appends the node at the tail, so the list order is exactly the order of the calls. Some
 * overrides also change the caller's state: the clip methods raise ClipDepth, and
 * BeginTransparencyGroup resets alpha, blend mode and soft mask after recording them. The
 * soft-mask begin and end calls add nothing when ClearQueue is null.
 */
namespace SeldaZo
{
	using System;
	using System.ComponentModel;
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	/// <summary>
	/// Each override appends exactly one node, except DeployAssistant and RebuildSymbol, which
	/// append nothing when the state has no soft mask.
	/// </summary>
	internal class ContextTree : DomainScope
	{
		/// <summary>
		/// A null root is replaced by a None node so the list always has a head; head and tail
		/// start as the same node, so the first appended node becomes the root's Next.
		/// </summary>
		internal ContextTree(PdfRenderNode root)
		{
			urlID = root ?? new PdfRenderNode(PdfRenderCommand.None);

			parentOptions = urlID;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisconnectIcon(PdfRenderingGraphicsState state)
		{
			// Only the stroke-side colour space, colour, alpha and pattern are captured here,
			// together with the blend mode and soft mask.
			var node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			node.DisplayItem = state.LoadVector;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.ClearQueue;

			// Link first, then advance the tail; swapping these two lines would point the new node
			// at itself and leave it unreachable from the previous tail.
			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ClearDirectory(PdfRenderingGraphicsState state)
		{
			// Captures the same fields as the save node in DisconnectIcon, so a restore can be
			// matched field for field against its save.
			var node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			node.DisplayItem = state.LoadVector;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.ClearQueue;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EnableComponent(PdfRenderingGraphicsState state)
		{
			// A blend-mode change records only the CTM and the new mode; colour, alpha and mask
			// fields stay at the node's defaults.
			var node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			node.CTM = new PdfMatrix(state.CTM);
			node.BlendMode = state.BlendMode;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isClippingPath)
		{
			var node = new PdfRenderNode(PdfRenderCommand.StrokePath);
			// BuildToolbar fills the four bound fields by reference with the path's box in its own
			// user space, before any transform.
			path.BuildToolbar(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			// Correct bounds with line width.
			double padding = state.LineWidth / 2;
			// Half the width pads each side, e.g. LineWidth 4 turns box (10,10)-(20,30) into
			// (8,8)-(22,32).
			node.LLX -= padding;
			node.LLY -= padding;
			node.URX += padding;
			node.URY += padding;

			// Correct bounds with CTM.
			double x1, y1;
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);

			double x2, y2;
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

			// Only two opposite corners are transformed, and Min/Max reorder them; a CTM that
			// flips y maps 8 and 32 to -8 and -32, and the box still ends up with LLY -32 and URY
			// -8.
			node.LLX = Math.Min(x1, x2);
			node.LLY = Math.Min(y1, y2);
			node.URX = Math.Max(x1, x2);
			node.URY = Math.Max(y1, y2);

			node.DisplayItem = path.UncheckDisk();
			node.CTM = new PdfMatrix(state.CTM);
			// Flags bit 1 marks the stroke as a clipping path; otherwise Flags keeps the value set
			// by the node constructor.
			if (isClippingPath) node.Flags = 1;
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;

			node.StrokeCtx = new StrokeContext();

			node.StrokeCtx.LineJoin = state.LineJoin;
			node.StrokeCtx.LineCap = state.LineCap;
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;

			// The dash-walking fields start at zero, so each stroke node begins its dash pattern
			// afresh from DashPhase.
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = state.DashPattern;
			node.StrokeCtx.DashPhase = state.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;

			node.BlendMode = state.BlendMode;
			node.SoftMask = state.ClearQueue;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CloseBitmap(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isClippingPath)
		{
			// A fill uses the path box without line-width padding, but applies the same corner
			// transform and reordering as the stroke.
			var node = new PdfRenderNode(PdfRenderCommand.FillPath);
			path.BuildToolbar(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			// Correct bounds with CTM.
			double x1, y1;
			state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);

			double x2, y2;
			state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

			node.LLX = Math.Min(x1, x2);
			node.LLY = Math.Min(y1, y2);
			node.URX = Math.Max(x1, x2);
			node.URY = Math.Max(y1, y2);

			node.DisplayItem = path.UncheckDisk();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.ClearQueue;
			node.Flags = 0;
			// Flags is rebuilt from zero: bit 1 marks a clipping path and bit 2 marks the even-odd
			// rule, so an even-odd clipping fill gets 3.
			if (isClippingPath) node.Flags += 1;
			if (fillMode == PdfFillMode.EvenOddRule) node.Flags += 2;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isClippingPath)
		{
			// ClipDepth is raised on the caller's state before the node exists, so the count rises
			// even though this method pushes no save node.
			state.ClipDepth++;

			var node = new PdfRenderNode(PdfRenderCommand.ClipPath);

			node.DisplayItem = path.UncheckDisk();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.ClearQueue;
			node.Flags = 0;
			if (fillMode == PdfFillMode.EvenOddRule) node.Flags += 2;

			if (isClippingPath)
			{
				node.Flags += 1;
				// Clipping paths also pack the low byte of IncreaseNetwork into bits 24–31; for
				// example, 0x1234 with even-odd gives 0x34000000 + 2 + 1 = 0x34000003.
				node.Flags += (uint)(state.IncreaseNetwork & 0xFF) << 24;
			}

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisposeResource(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Clipping by a stroke also raises ClipDepth, but it sets no Flags and records no
			// pattern.
			state.ClipDepth++;

			var node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

			node.DisplayItem = path.UncheckDisk();
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;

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
			node.SoftMask = state.ClearQueue;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SplitNode(GraphicShading shading, PdfRenderingGraphicsState state, bool isCircular, 
			bool forStroke)
		{
			var node = new PdfRenderNode(PdfRenderCommand.FillShading);

			node.DisplayItem = shading;
			node.CTM = new PdfMatrix(state.CTM);
			// forStroke chooses which alpha applies; a circular shading adds 4 to whatever Flags
			// the constructor left.
			node.Alpha = forStroke ? state.StrokeAlpha : state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.ClearQueue;
			if (isCircular) node.Flags = node.Flags + 4;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckDisk(GraphicImage image, PdfRenderingGraphicsState state)
		{
			var node = new PdfRenderNode(PdfRenderCommand.FillImage);

			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.ClearQueue;
			// Bit 16 is ORed in to mark a plain image, as opposed to the image mask node built by
			// PrintTemplate.
			node.Flags = node.Flags | 16;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintTemplate(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Unlike FillImage, a mask captures the fill colour space, colour and pattern, since
			// those are what the mask paints with.
			var node = new PdfRenderNode(PdfRenderCommand.FillImageMask);

			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.ClearQueue;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ViewAssistant(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			var node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix(state.CTM);
			node.SoftMask = state.ClearQueue;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AllocateLine(GraphicPattern pattern)
		{
			// The end node takes no state, so it gets a default-constructed matrix rather than the
			// current CTM.
			var node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix();

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteNetwork(ExtensibleGraphicPath path, PdfRenderingGraphicsState state,
			PdfMatrix matrix, bool forStroke)
		{
			var node = new PdfRenderNode(PdfRenderCommand.RenderPattern);

			// DisplayItem is a pair: the path first, then the stroke or fill pattern picked by
			// forStroke. Flags 8 marks the stroke case, and only line width and miter limit are
			// set in StrokeCtx.
			node.DisplayItem = new object[] { path.UncheckDisk(), forStroke ? state.StrokePattern : state.FillPattern };
			node.CTM = new PdfMatrix(state.CTM);
			node.Flags = forStroke ? 8u : 0u;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			node.Alpha = forStroke ? state.StrokeAlpha : state.FillAlpha;
			node.SoftMask = state.ClearQueue;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeployAssistant(double[] values, PdfRenderingGraphicsState state)
		{
			// The null check means no begin node is recorded when there is no active soft mask;
			// DisplayItem holds the mask followed by the values array.
			if (state.ClearQueue != null)
			{
				var node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

				node.DisplayItem = new object[] { state.ClearQueue, values };
				node.SoftMask = state.ClearQueue;
				node.CTM = new PdfMatrix(state.CTM);

				parentOptions.Next = node;
				parentOptions = node;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildSymbol(PdfRenderingGraphicsState state)
		{
			// Uses the same check as DeployAssistant, so a begin/end pair appears only if
			// ClearQueue is non-null at both calls.
			if (state.ClearQueue != null)
			{
				var node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

				node.DisplayItem = state.ClearQueue;
				node.SoftMask = state.ClearQueue;
				node.CTM = new PdfMatrix(state.CTM);

				parentOptions.Next = node;
				parentOptions = node;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildCondition(PdfRenderingGraphicsState state)
		{
			// Unlike the begin/end pair, this node is appended even when ClearQueue is null.
			var node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

			node.DisplayItem = state.ClearQueue;
			node.SoftMask = state.ClearQueue;
			node.CTM = new PdfMatrix(state.CTM);

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplaceTeltanex(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state,
			PdfTransparencyGroup group)
		{
			var node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

			// The arrays are stored in the reverse of their parameter order: index 1 holds
			// secondValues and index 2 holds firstValues.
			node.DisplayItem = new object[] { group, secondValues, firstValues };
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.ClearQueue;

			parentOptions.Next = node;
			parentOptions = node;

			// The group's own alpha, blend mode and mask are already stored in the node, so the
			// state is reset for the group's contents to start from alpha 1, Normal blending and
			// no soft mask; the node must be built before this reset.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.ClearQueue = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeDatabase(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			var node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

			node.DisplayItem = group;
			// The end node records the current alpha, blend mode and mask, but a
			// default-constructed matrix instead of the CTM.
			node.CTM = new PdfMatrix();
			node.Alpha = state.FillAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.ClearQueue;

			parentOptions.Next = node;
			parentOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeAction()
		{
			// Appended with no state, as the final marker after all recorded commands.
			var node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			parentOptions.Next = node;
			parentOptions = node;
		}
	}
}
