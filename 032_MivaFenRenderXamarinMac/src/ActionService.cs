/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. sessionList is the head and nextOptions the tail, and each method builds one node from the
 * current PdfRenderingGraphicsState and appends it at the tail. A node carries its command, the
 * thing to draw in DisplayItem, a new PdfMatrix built from the CTM, colors, alpha, blend mode,
 * soft mask, Flags bits and, for strokes, a StrokeContext. Calls must come in drawing order
 * because list order is the recorded order, and ReduceMemory appends ParseComplete at the end. The
 * clip methods and TestCondition also change the state they are given.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActionService : ControlEditor
	{
		/// <summary>
		/// With a given first node, recording starts directly after it, so the first append
		/// replaces whatever firstNode.Next held. With null, a None node becomes the head, so the
		/// tail is never null when a method appends.
		/// </summary>
		internal ActionService(PdfRenderNode firstNode) {
			if (firstNode != null) {
				sessionList = firstNode;
			} else {
				sessionList = new PdfRenderNode(PdfRenderCommand.None);
			}
			nextOptions = sessionList;
		}

		/// <summary>
		/// Records SaveGraphicsState with the stroke color settings, blend mode and soft mask as
		/// they are at save time. OrderBuilder records the matching RestoreGraphicsState with the
		/// same set of fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReplaceDockingPane(PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			node.DisplayItem = state.LoadCondition;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;

			node.SoftMask = state.DeployStub;

			nextOptions.Next = node;
			nextOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OrderBuilder(PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			node.DisplayItem = state.LoadCondition;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DeployStub;

			nextOptions.Next = node;
			nextOptions = node;
		}

		/// <summary>
		/// Only the CTM and blend mode are set on this node; no colors, pattern or soft mask are
		/// recorded.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteProcess(PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			node.CTM = new PdfMatrix(state.CTM);

			node.BlendMode = state.BlendMode;

			nextOptions.Next = node;
			nextOptions = node;
		}

		/// <summary>
		/// Stroke bounds start from the path's box and are widened by half the line width on every
		/// side before the CTM is applied. Flags is set to 1 only when flagged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);

			path.OrderBuilder(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			double halfWidth = state.LineWidth / 2;
			node.LLX -= halfWidth;
			node.LLY -= halfWidth;
			node.URX += halfWidth;
			node.URY += halfWidth;

			// Both corners go through the CTM and are reordered with Min and Max, so a flipping
			// matrix still leaves LLX <= URX. Example: box (0,0)-(10,10) with LineWidth 2 widens
			// to (-1,-1)-(11,11). A matrix negating x maps those x values to 1 and -11, giving LLX
			// -11 and URX 1.
			state.CTM.TransformPoint(node.LLX, node.LLY, out var x1, out var y1);
			state.CTM.TransformPoint(node.URX, node.URY, out var x2, out var y2);

			node.LLX = Math.Min(x1, x2);
			node.LLY = Math.Min(y1, y2);
			node.URX = Math.Max(x1, x2);
			node.URY = Math.Max(y1, y2);

			node.DisplayItem = path.AddDockingPane();
			node.CTM = new PdfMatrix(state.CTM);

			if (flagged)
			{
				node.Flags = 1;
			}

			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineJoin = state.LineJoin;
			node.StrokeCtx.LineCap = state.LineCap;
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;
			// Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false for every recorded
			// stroke; only the join, cap, width, miter and dash settings come from the state.
			node.StrokeCtx.Sn = 0;
			node.StrokeCtx.Bn = 0;
			node.StrokeCtx.IsDot = false;
			node.StrokeCtx.DashPattern = state.DashPattern;
			node.StrokeCtx.DashPhase = state.DashPhase;
			node.StrokeCtx.Toggle = false;
			node.StrokeCtx.Offset = 0;
			node.StrokeCtx.Phase = 0;

			node.BlendMode = state.BlendMode;

			node.SoftMask = state.DeployStub;

			nextOptions.Next = node;
			nextOptions = node;
		}

		/// <summary>
		/// Fill bounds are the path box mapped through the CTM without widening. Flags adds 0x01
		/// when flagged and 0x02 for the nonzero winding rule, so an even-odd fill leaves 0x02
		/// clear. A flagged nonzero fill gets 3.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void QuoteBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);

			path.OrderBuilder(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			state.CTM.TransformPoint(node.LLX, node.LLY, out var x1, out var y1);
			state.CTM.TransformPoint(node.URX, node.URY, out var x2, out var y2);

			node.LLX = Math.Min(x1, x2);
			node.LLY = Math.Min(y1, y2);
			node.URX = Math.Max(x1, x2);
			node.URY = Math.Max(y1, y2);

			node.DisplayItem = path.AddDockingPane();
			node.CTM = new PdfMatrix(state.CTM);

			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;

			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DeployStub;
			node.Flags = 0;

			if (flagged)
			{
				node.Flags += 0x01;
			}

			if (fillMode == PdfFillMode.NonzeroWindingNumber)
			{
				node.Flags += 0x02;
			}

			nextOptions.Next = node;
			nextOptions = node;
		}

		/// <summary>
		/// Raises state.ClipDepth before recording, so the state counts every clip appended here
		/// and in DeleteOptions. No bounding box is set for clip nodes; LLX through URY are not
		/// touched.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EditDomain(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
		{
			state.ClipDepth += 1;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);

			node.DisplayItem = path.AddDockingPane();
			node.CTM = new PdfMatrix(state.CTM);

			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;

			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DeployStub;

			node.Flags = 0;

			if (fillMode == PdfFillMode.NonzeroWindingNumber)
			{
				node.Flags += 0x02;
			}

			if (flagged)
			{
				node.Flags += 0x01;
				// When flagged, the low byte of ProcessResource is shifted into bits 24 to 31.
				// Example: ProcessResource 0x1234 gives 0x34000000, and with a nonzero rule Flags
				// becomes 0x34000003. The bit groups don't overlap, so += acts like OR.
				uint resourceBits = (uint)((uint)(state.ProcessResource & 0xFF) << 24);
				node.Flags += resourceBits;
			}

			nextOptions.Next = node;
			nextOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			state.ClipDepth += 1;
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

			node.DisplayItem = path.AddDockingPane();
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
			node.SoftMask = state.DeployStub;

			nextOptions.Next = node;
			nextOptions = node;
		}

		/// <summary>
		/// Alpha comes from the stroke or the fill side depending on useStroke. Flags keeps the new
		/// node's starting value, and 0x04 is added only when flagged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void LoadDevice(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
			node.DisplayItem = shading;
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;

			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DeployStub;

			if (flagged)
			{
				node.Flags += 0x04;
			}

			nextOptions.Next = node;
			nextOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OrderView(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;

			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DeployStub;

			// Every FillImage node gets bit 0x10, ORed into the node's starting Flags.
			node.Flags |= 0x10;

			nextOptions.Next = node;
			nextOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeleteFile(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			node.DisplayItem = image;
			node.CTM = new PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;

			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DeployStub;

			nextOptions.Next = node;
			nextOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortToolbar(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix(state.CTM);

			node.SoftMask = state.DeployStub;

			nextOptions.Next = node;
			nextOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListTemplate(GraphicPattern pattern)
		{
			// The pattern end takes no state, so it gets a new PdfMatrix() rather than the current
			// CTM.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			node.DisplayItem = pattern;
			node.CTM = new PdfMatrix();

			nextOptions.Next = node;
			nextOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: the path data first, then the stroke or fill
			// pattern chosen by useStroke. Flags is 8 for the stroke case and 0 for the fill case.
			node.DisplayItem = new object[] { path.AddDockingPane(), useStroke ? state.StrokePattern : state.FillPattern };
			node.CTM = new PdfMatrix(state.CTM);
			node.Flags = useStroke ? 8u : 0u;

			// Only line width and miter limit are copied into this StrokeContext.
			node.StrokeCtx = new StrokeContext();
			node.StrokeCtx.LineWidth = state.LineWidth;
			node.StrokeCtx.MiterLimit = state.MiterLimit;

			node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
			node.SoftMask = state.DeployStub;

			nextOptions.Next = node;
			nextOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListTeltanex(double[] values, PdfRenderingGraphicsState state)
		{
			// Begin and end soft-mask nodes are recorded only when the state has a soft mask, so
			// with none the pair is skipped. BatchBuildDatabase records SetSoftMask even when
			// DeployStub is null.
			if (state.DeployStub != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				node.DisplayItem = new object[] { state.DeployStub, values };
				node.SoftMask = state.DeployStub;

				node.CTM = new PdfMatrix(state.CTM);

				nextOptions.Next = node;
				nextOptions = node;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DisableMethod(PdfRenderingGraphicsState state)
		{
			if (state.DeployStub != null)
			{
				PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				node.DisplayItem = state.DeployStub;
				node.SoftMask = state.DeployStub;

				node.CTM = new PdfMatrix(state.CTM);

				nextOptions.Next = node;
				nextOptions = node;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildDatabase(PdfRenderingGraphicsState state)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			node.DisplayItem = state.DeployStub;
			node.SoftMask = state.DeployStub;

			node.CTM = new PdfMatrix(state.CTM);

			nextOptions.Next = node;
			nextOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void TestCondition(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// The array order is group, secondValues, firstValues, which is the reverse of the two
			// value parameters.
			node.DisplayItem = new object[] { group, secondValues, firstValues };
			node.CTM = new PdfMatrix(state.CTM);
			node.Alpha = state.FillAlpha;

			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DeployStub;

			nextOptions.Next = node;
			nextOptions = node;

			// After the group node has captured alpha, blend mode and soft mask, the state is
			// reset to alpha 1, Normal and no soft mask. Nodes recorded inside the group therefore
			// do not carry those settings a second time.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.DeployStub = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PrintMemory(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			// Nothing here undoes the reset made by TestCondition. The end node records whatever
			// alpha, blend mode and soft mask the state holds when the group ends, with a new
			// PdfMatrix() instead of the CTM.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			node.DisplayItem = group;
			node.CTM = new PdfMatrix();
			node.Alpha = state.FillAlpha;

			node.BlendMode = state.BlendMode;
			node.SoftMask = state.DeployStub;

			nextOptions.Next = node;
			nextOptions = node;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ReduceMemory()
		{
			// ParseComplete marks the end of the recording. Nothing in this class blocks appends
			// made after it.
			PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			nextOptions.Next = node;
			nextOptions = node;
		}
	}
}
