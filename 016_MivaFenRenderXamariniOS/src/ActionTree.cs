/*
 * Records drawing operations as a singly linked chain of PdfRenderNode entries, one node per
 * override call, so the chain can be walked later in drawing order. Each override builds a node
 * for one PdfRenderCommand and fills in the parts of the graphics state that command needs, such
 * as matrix, colour, alpha, pattern, blend mode or soft mask. It then links the node after the
 * current tail and makes it the new tail. Node order is exactly call order, so paired calls (save
 * and restore, begin and end) must be made in drawing order, and ViewDrive appends the closing
 * ParseComplete node.
 */
using System;
using System.ComponentModel;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds the chain behind the NetworkAttribute overrides: parentQuery keeps the first node and
	/// optionsCollection the last, and in this class only optionsCollection moves as nodes are
	/// added.
	/// </summary>
	internal class ActionTree : NetworkAttribute
	{
		/// <summary>
		/// A null root is replaced by a None-command node, so the chain always has a head and the
		/// tail is never null when the first real node is appended; head and tail start as the same
		/// node.
		/// </summary>
		internal ActionTree(PdfRenderNode rootNode)
		{
			parentQuery = rootNode ?? new PdfRenderNode(PdfRenderCommand.None);
			optionsCollection = parentQuery;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildAction(PdfRenderingGraphicsState state)
		{
			// Save marker: carries the stroke-side colour space, colour, alpha and pattern plus
			// the blend mode and soft mask current at this call, with state.RemoveNetwork as its
			// display item.
			var nextNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			nextNode.DisplayItem = state.RemoveNetwork;
			nextNode.CTM = new PdfMatrix(state.CTM);
			nextNode.ColorSpace = state.StrokeColorSpace;
			nextNode.Color = state.StrokeColor;
			nextNode.Alpha = state.StrokeAlpha;
			nextNode.Pattern = state.StrokePattern;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;

			// Linking and then moving the tail is the step every method repeats; without the
			// second assignment the next node would overwrite this node's Next link and drop it
			// from the chain.
			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void LoadDialog(PdfRenderingGraphicsState state)
		{
			// Filled with the same fields as the save marker, but read from the state as it stands
			// when the restore is recorded.
			var nextNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			nextNode.DisplayItem = state.RemoveNetwork;
			nextNode.CTM = new PdfMatrix(state.CTM);
			nextNode.ColorSpace = state.StrokeColorSpace;
			nextNode.Color = state.StrokeColor;
			nextNode.Alpha = state.StrokeAlpha;
			nextNode.Pattern = state.StrokePattern;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindClient(PdfRenderingGraphicsState state)
		{
			// Only the matrix and blend mode are recorded; colour, alpha and soft mask keep
			// whatever a new node starts with.
			var nextNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			nextNode.CTM = new PdfMatrix(state.CTM);
			nextNode.BlendMode = state.BlendMode;

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OpenAddin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
		{
			// Stroke node: bounds come from the path, are widened for the pen, mapped to device
			// space, and then the stroke style is stored.
			var nextNode = new PdfRenderNode(PdfRenderCommand.StrokePath);

			// LoadDialog writes the path's box straight into the node's four bound fields through
			// ref, and the steps below refine those fields in place.
			path.LoadDialog(ref nextNode.LLX, ref nextNode.LLY, ref nextNode.URX, ref nextNode.URY);

			// Stroked path may have lines that go outside the path bounds
			// depending on line width, line caps and line join modes.
			// The most conservative estimate for all combinations is to
			// expand by line width / 2.
			var expandBy = state.LineWidth / 2;

			nextNode.LLX -= expandBy;
			nextNode.LLY -= expandBy;
			nextNode.URX += expandBy;
			nextNode.URY += expandBy;

			// Example: a box 0,0,10,10 with line width 2 widens to -1,-1,11,11; under a matrix
			// that scales by 2 and flips y the corners land at (-2,2), (22,-22), (-2,-22) and
			// (22,2), so the device box becomes LLX -2, LLY -22, URX 22, URY 2.
			double deviceM2MLLX;
			double deviceM2MLLY;
			state.CTM.TransformPoint(nextNode.LLX, nextNode.LLY, out deviceM2MLLX, out deviceM2MLLY);

			double deviceM2MURX;
			double deviceM2MURY;
			state.CTM.TransformPoint(nextNode.URX, nextNode.URY, out deviceM2MURX, out deviceM2MURY);
			double deviceM2MULX;
			double deviceM2MULY;
			state.CTM.TransformPoint(nextNode.LLX, nextNode.URY, out deviceM2MULX, out deviceM2MULY);
			double deviceM2MLRX;
			double deviceM2MLRY;
			state.CTM.TransformPoint(nextNode.URX, nextNode.LLY, out deviceM2MLRX, out deviceM2MLRY);

			// All four corners are transformed, then sorted with min and max, because a flip or a
			// rotation can put a mapped corner above or right of another one.
			nextNode.LLX = Math.Min(Math.Min(deviceM2MLLX, deviceM2MURX), Math.Min(deviceM2MULX, deviceM2MLRX));
			nextNode.LLY = Math.Min(Math.Min(deviceM2MLLY, deviceM2MURY), Math.Min(deviceM2MULY, deviceM2MLRY));
			nextNode.URX = Math.Max(Math.Max(deviceM2MLLX, deviceM2MURX), Math.Max(deviceM2MULX, deviceM2MLRX));
			nextNode.URY = Math.Max(Math.Max(deviceM2MLLY, deviceM2MURY), Math.Max(deviceM2MULY, deviceM2MLRY));

			nextNode.DisplayItem = path.DisableTreeNode();
			nextNode.CTM = new PdfMatrix(state.CTM);

			// Flags is set to 1 only when flagged is true; otherwise it keeps the value the new
			// node starts with.
			if (flagged)
				nextNode.Flags = 1;

			nextNode.ColorSpace = state.StrokeColorSpace;
			nextNode.Color = state.StrokeColor;
			nextNode.Alpha = state.StrokeAlpha;
			nextNode.Pattern = state.StrokePattern;
			// Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false for each new stroke;
			// only join, cap, width, miter limit, dash pattern and dash phase come from the state.
			nextNode.StrokeCtx = new StrokeContext();
			nextNode.StrokeCtx.LineJoin = state.LineJoin;
			nextNode.StrokeCtx.LineCap = state.LineCap;
			nextNode.StrokeCtx.LineWidth = state.LineWidth;
			nextNode.StrokeCtx.MiterLimit = state.MiterLimit;
			nextNode.StrokeCtx.Sn = 0.0;
			nextNode.StrokeCtx.Bn = 0.0;
			nextNode.StrokeCtx.IsDot = false;
			nextNode.StrokeCtx.DashPattern = state.DashPattern;
			nextNode.StrokeCtx.DashPhase = state.DashPhase;
			nextNode.StrokeCtx.Toggle = false;
			nextNode.StrokeCtx.Offset = 0;
			nextNode.StrokeCtx.Phase = 0.0;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;
			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EnableForm(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
		{
			// Fill node: the same bounds handling as the stroke node but without widening, since a
			// fill does not reach past the path outline.
			var nextNode = new PdfRenderNode(PdfRenderCommand.FillPath);

			path.LoadDialog(ref nextNode.LLX, ref nextNode.LLY, ref nextNode.URX, ref nextNode.URY);

			double deviceM2MLLX;
			double deviceM2MLLY;
			state.CTM.TransformPoint(nextNode.LLX, nextNode.LLY, out deviceM2MLLX, out deviceM2MLLY);

			double deviceM2MURX;
			double deviceM2MURY;
			state.CTM.TransformPoint(nextNode.URX, nextNode.URY, out deviceM2MURX, out deviceM2MURY);
			double deviceM2MULX;
			double deviceM2MULY;
			state.CTM.TransformPoint(nextNode.LLX, nextNode.URY, out deviceM2MULX, out deviceM2MULY);
			double deviceM2MLRX;
			double deviceM2MLRY;
			state.CTM.TransformPoint(nextNode.URX, nextNode.LLY, out deviceM2MLRX, out deviceM2MLRY);

			nextNode.LLX = Math.Min(Math.Min(deviceM2MLLX, deviceM2MURX), Math.Min(deviceM2MULX, deviceM2MLRX));
			nextNode.LLY = Math.Min(Math.Min(deviceM2MLLY, deviceM2MURY), Math.Min(deviceM2MULY, deviceM2MLRY));
			nextNode.URX = Math.Max(Math.Max(deviceM2MLLX, deviceM2MURX), Math.Max(deviceM2MULX, deviceM2MLRX));
			nextNode.URY = Math.Max(Math.Max(deviceM2MLLY, deviceM2MURY), Math.Max(deviceM2MULY, deviceM2MLRY));

			nextNode.DisplayItem = path.DisableTreeNode();
			nextNode.CTM = new PdfMatrix(state.CTM);
			nextNode.ColorSpace = state.FillColorSpace;
			nextNode.Color = state.FillColor;
			nextNode.Alpha = state.FillAlpha;
			nextNode.Pattern = state.FillPattern;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;
			// Flags is rebuilt from zero and used as a bit set, adding 1 when stroke is true and 2
			// for even-odd filling; a stroked even-odd fill gives 3.
			nextNode.Flags = 0;

			if (stroke)
				nextNode.Flags += 1; // Stroke

			if (fillMode == PdfFillMode.EvenOdd)
				nextNode.Flags += 2; // EvenOdd

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void NavigateNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
		{
			// Every clip raises state.ClipDepth before its node is built; nothing in this class
			// lowers it.
			++state.ClipDepth;

			var nextNode = new PdfRenderNode(PdfRenderCommand.ClipPath);

			// Unlike fill and stroke nodes, a clip node gets no device bounds, so its four bound
			// fields keep their starting values.
			nextNode.DisplayItem = path.DisableTreeNode();
			nextNode.CTM = new PdfMatrix(state.CTM);
			nextNode.ColorSpace = state.FillColorSpace;
			nextNode.Color = state.FillColor;
			nextNode.Alpha = state.FillAlpha;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;
			nextNode.Flags = 0;

			if (fillMode == PdfFillMode.EvenOdd)
				nextNode.Flags += 2; // EvenOdd

			if (stroke)
			{
				nextNode.Flags += 1; // stroke path as a clip

				// For a stroked clip, the low byte of state.ConnectAssistant is packed into bits
				// 24 to 31 above the 1 and 2 flags; for example 0x1A5 keeps 0xA5, and with
				// even-odd also set Flags ends as 0xA5000003.
				uint encodedStrokeType = (uint)(state.ConnectAssistant & 0xFF);
				nextNode.Flags += (encodedStrokeType << 24);
			}

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CheckActivator(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			++state.ClipDepth;

			// Stroke-clip node: takes the stroke colour and the full stroke style like a stroke
			// node, but no pattern and no bounds.
			var nextNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

			nextNode.DisplayItem = path.DisableTreeNode();
			nextNode.CTM = new PdfMatrix(state.CTM);
			nextNode.ColorSpace = state.StrokeColorSpace;
			nextNode.Color = state.StrokeColor;
			nextNode.Alpha = state.StrokeAlpha;
			nextNode.StrokeCtx = new StrokeContext();
			nextNode.StrokeCtx.LineJoin = state.LineJoin;
			nextNode.StrokeCtx.LineCap = state.LineCap;
			nextNode.StrokeCtx.LineWidth = state.LineWidth;
			nextNode.StrokeCtx.MiterLimit = state.MiterLimit;
			nextNode.StrokeCtx.Sn = 0.0;
			nextNode.StrokeCtx.Bn = 0.0;
			nextNode.StrokeCtx.IsDot = false;
			nextNode.StrokeCtx.DashPattern = state.DashPattern;
			nextNode.StrokeCtx.DashPhase = state.DashPhase;
			nextNode.StrokeCtx.Toggle = false;
			nextNode.StrokeCtx.Offset = 0;
			nextNode.StrokeCtx.Phase = 0.0;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;
			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ReduceMenu(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool stroke)
		{
			var nextNode = new PdfRenderNode(PdfRenderCommand.FillShading);
			nextNode.DisplayItem = shading;
			nextNode.CTM = new PdfMatrix(state.CTM);
			// Alpha follows the stroke argument: stroke alpha for a stroked shading, fill alpha
			// otherwise.
			nextNode.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;

			// Adds 4 to whatever Flags the new node starts with.
			if (flagged)
				nextNode.Flags += 0x00000004;

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void NavigateEditor(GraphicImage image, PdfRenderingGraphicsState state)
		{
			var nextNode = new PdfRenderNode(PdfRenderCommand.FillImage);
			nextNode.DisplayItem = image;
			nextNode.CTM = new PdfMatrix(state.CTM);
			nextNode.Alpha = state.FillAlpha;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;

			// ORs in 0x10, so any bits the node starts with are kept.
			nextNode.Flags = nextNode.Flags | 0x00000010;

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void NavigateAction(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Unlike the plain image node, an image-mask node also takes the fill colour space,
			// colour and pattern, and it gets no 0x10 flag.
			var nextNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			nextNode.DisplayItem = image;
			nextNode.CTM = new PdfMatrix(state.CTM);
			nextNode.ColorSpace = state.FillColorSpace;
			nextNode.Color = state.FillColor;
			nextNode.Alpha = state.FillAlpha;
			nextNode.Pattern = state.FillPattern;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ResolveReference(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Opens a pattern tile; the matching EndPatternTile node comes from DetachQueue with
			// the same pattern, and both calls must come in that order for the chain to nest.
			var nextNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			nextNode.DisplayItem = pattern;
			nextNode.CTM = new PdfMatrix(state.CTM);
			nextNode.SoftMask = state.ReplaceClient;

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DetachQueue(GraphicPattern pattern)
		{
			var nextNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			nextNode.DisplayItem = pattern;
			// The end node gets a default-constructed matrix instead of the state's CTM, because
			// DetachQueue receives no state.
			nextNode.CTM = new PdfMatrix();

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SplitLine(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
			var nextNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: the path's item first, then the stroke or fill
			// pattern chosen by the stroke argument.
			nextNode.DisplayItem = new object[] { path.DisableTreeNode(), (stroke) ? state.StrokePattern : state.FillPattern };
			nextNode.CTM = new PdfMatrix(state.CTM);
			// Flags is 8 for a stroked pattern paint and 0 for a fill.
			nextNode.Flags = (stroke) ? (uint)8 : 0; // stroke

			// Only line width and miter limit are set on the stroke context; join, cap and dash
			// stay as a new StrokeContext has them.
			nextNode.StrokeCtx = new StrokeContext();
			nextNode.StrokeCtx.LineWidth = state.LineWidth;
			nextNode.StrokeCtx.MiterLimit = state.MiterLimit;
			nextNode.Alpha = (stroke) ? state.StrokeAlpha : state.FillAlpha;
			nextNode.SoftMask = state.ReplaceClient;

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BatchBuildReference(double[] values, PdfRenderingGraphicsState state)
		{
			// Nothing is appended when no soft mask is set. EnableAction uses the same test, so
			// begin and end nodes stay paired as long as ReplaceClient does not change between the
			// two calls.
			if (state.ReplaceClient != null)
			{
				var nextNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				nextNode.DisplayItem = new object[] { state.ReplaceClient, values };
				nextNode.SoftMask = state.ReplaceClient;
				nextNode.CTM = new PdfMatrix(state.CTM);

				optionsCollection.Next = nextNode;
				optionsCollection = nextNode;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EnableAction(PdfRenderingGraphicsState state)
		{
			if (state.ReplaceClient != null)
			{
				var nextNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				nextNode.DisplayItem = state.ReplaceClient;
				nextNode.SoftMask = state.ReplaceClient;
				nextNode.CTM = new PdfMatrix(state.CTM);

				optionsCollection.Next = nextNode;
				optionsCollection = nextNode;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EditVector(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end soft-mask calls, this one appends a node even when
			// ReplaceClient is null.
			var nextNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			nextNode.DisplayItem = state.ReplaceClient;
			nextNode.SoftMask = state.ReplaceClient;
			nextNode.CTM = new PdfMatrix(state.CTM);

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ShowBitmap(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			var nextNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// The array holds the group first, then secondValues, then firstValues, which is the
			// reverse of the parameter order.
			nextNode.DisplayItem = new object[] { group, secondValues, firstValues };
			nextNode.CTM = new PdfMatrix(state.CTM);
			nextNode.Alpha = state.FillAlpha;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;

			// The begin node has already taken the group's alpha, blend mode and soft mask, so the
			// state is reset to opaque, Normal and no soft mask; nodes recorded inside the group
			// therefore do not apply those values a second time.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.ReplaceClient = null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OpenView(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			var nextNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			nextNode.DisplayItem = group;
			// Like the pattern end, the group end uses a default matrix, while its alpha, blend
			// mode and soft mask come from the state at the time of this call.
			nextNode.CTM = new PdfMatrix();
			nextNode.Alpha = state.FillAlpha;
			nextNode.BlendMode = state.BlendMode;
			nextNode.SoftMask = state.ReplaceClient;

			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ViewDrive()
		{
			// Appends the ParseComplete marker; any later call would still link new nodes after
			// it.
			PdfRenderNode nextNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			optionsCollection.Next = nextNode;
			optionsCollection = nextNode;
		}
	}
}
