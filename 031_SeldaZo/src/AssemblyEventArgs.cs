/*
 * Records rendering callbacks as a singly linked list of PdfRenderNode commands instead of drawing
 * anything. The constructor points the head and tail fields at the same node. Every override then
 * builds one node, fills it from the graphics state passed in, links it after the current tail and
 * makes it the new tail, so nodes appear in the order the callbacks arrive. Each node gets a new
 * PdfMatrix built from state.CTM rather than the state's matrix object itself. UpdateReference
 * appends a ParseComplete node to mark where parsing ended.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace SeldaZo
{
	internal class AssemblyEventArgs : BuilderResolver
	{
		/// <summary>
		/// A null first node is replaced by a None command node, so the list always has a head and
		/// appending never has to test the tail for null.
		/// </summary>
		internal AssemblyEventArgs(PdfRenderNode firstNode)
		{
			optionsLength = firstNode != null ? firstNode : new PdfRenderNode(PdfRenderCommand.None);
			// Head and tail start on the same node; each later append moves only the tail.
			logSet = optionsLength;
		}

		// save device state for group rendering
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void SortBuilder(PdfRenderingGraphicsState state)
		{
			// The save node carries the stroke colour settings, blend mode and soft mask, with
			// state.ChangeResource as its display item; fill colour is not recorded.
			var copyNodeState = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

			copyNodeState.DisplayItem = state.ChangeResource;
			copyNodeState.CTM = new Graphics.PdfMatrix(state.CTM);
			copyNodeState.ColorSpace = state.StrokeColorSpace;
			copyNodeState.Color = state.StrokeColor;
			copyNodeState.Alpha = state.StrokeAlpha;
			copyNodeState.Pattern = state.StrokePattern;
			copyNodeState.BlendMode = state.BlendMode;
			copyNodeState.SoftMask = state.SelectStub;
			// Link after the current tail, then advance the tail. Every method below ends with
			// this pair, and swapping the two lines would link the node to itself.
			logSet.Next = copyNodeState;
			logSet = copyNodeState;
		}

		// restore device state
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void ShowLine(PdfRenderingGraphicsState state)
		{
			// Built from the same state fields as the save node in SortBuilder, differing only in
			// its command.
			var restoreNodeState = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

			restoreNodeState.DisplayItem = state.ChangeResource;
			restoreNodeState.CTM = new Graphics.PdfMatrix(state.CTM);
			restoreNodeState.ColorSpace = state.StrokeColorSpace;
			restoreNodeState.Color = state.StrokeColor;
			restoreNodeState.Alpha = state.StrokeAlpha;
			restoreNodeState.Pattern = state.StrokePattern;
			restoreNodeState.BlendMode = state.BlendMode;
			restoreNodeState.SoftMask = state.SelectStub;
			logSet.Next = restoreNodeState;
			logSet = restoreNodeState;
		}

		// update blend mode
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void ReplaceProcess(PdfRenderingGraphicsState state)
		{
			var nodeSetBlendMode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
		
			// Only the matrix and the new blend mode are recorded; colour, alpha and soft mask are
			// left unset on this node.
			nodeSetBlendMode.CTM = new Graphics.PdfMatrix(state.CTM);
			nodeSetBlendMode.BlendMode = state.BlendMode;
			logSet.Next = nodeSetBlendMode;
			logSet = nodeSetBlendMode;
		}

		// stroke path
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void TestCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
		{
			// add stroke path rendering operation to node list
			var node = new PdfRenderNode(PdfRenderCommand.StrokePath);

			// get path bounds in user space and incrase the bounds to account for path rendering errors and line witdh
			path.HideActivity(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			// Half the line width is added on each side in user space, since a stroke reaches that
			// far from the path. Example: bounds (0,0)-(10,10) with LineWidth 4 become
			// (-2,-2)-(12,12).
			double dilate = state.LineWidth / 2.0;
			node.LLX -= dilate;
			node.LLY -= dilate;
			node.URX += dilate;
			node.URY += dilate;

			// transform bounds into device space
			state.CTM.TransformPoint(node.LLX, node.LLY, out var x1, out var y1);

			state.CTM.TransformPoint(node.URX, node.URY, out var x2, out var y2);

			// Only two corners are transformed, so min and max reorder them when the matrix flips
			// an axis. Example: a y-flip maps y -2 to 2 and y 12 to -12, giving LLY -12 and URY 2.
			double xmin = Math.Min(x1, x2);
			double ymin = Math.Min(y1, y2);
			double xmax = Math.Max(x1, x2);
			double ymax = Math.Max(y1, y2);

			node.LLX = xmin;
			node.LLY = ymin;
			node.URX = xmax;
			node.URY = ymax;

			node.DisplayItem = path.JoinToolbox();
			node.CTM = new Graphics.PdfMatrix(state.CTM);

			// Bit 0 marks a flagged stroke; otherwise Flags keeps the value the constructor gave
			// it.
			if (flagged) node.Flags = 1;

			node.ColorSpace = state.StrokeColorSpace;
			node.Color = state.StrokeColor;
			node.Alpha = state.StrokeAlpha;
			node.Pattern = state.StrokePattern;
			// The stroke context copies join, cap, width, miter limit and dash settings from the
			// state; every other field is set to zero or false.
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
			node.SoftMask = state.SelectStub;
			logSet.Next = node;
			logSet = node;
		}

		// fill path
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void FreeMemory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool flagged)
		{
			// add fill path rendering operation to node list
			var node = new PdfRenderNode(PdfRenderCommand.FillPath);

			// get path bounds in user space
			path.HideActivity(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

			// transform bounds into device space
			state.CTM.TransformPoint(node.LLX, node.LLY, out var x1, out var y1);

			state.CTM.TransformPoint(node.URX, node.URY, out var x2, out var y2);

			// Fill bounds are not widened by the line width, only reordered after the transform as
			// in the stroke case.
			double xmin = Math.Min(x1, x2);
			double ymin = Math.Min(y1, y2);
			double xmax = Math.Max(x1, x2);
			double ymax = Math.Max(y1, y2);


			node.LLX = xmin;
			node.LLY = ymin;
			node.URX = xmax;
			node.URY = ymax;

			node.DisplayItem = path.JoinToolbox();
			node.CTM = new Graphics.PdfMatrix(state.CTM);
			node.ColorSpace = state.FillColorSpace;
			node.Color = state.FillColor;
			node.Alpha = state.FillAlpha;
			node.Pattern = state.FillPattern;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SelectStub;
			// Flags start at 0, so the increment below just sets bit 0, and bit 1 (value 2) marks
			// even-odd filling. Example: a flagged even-odd fill gives 3; an unflagged nonzero
			// fill gives 0.
			node.Flags = 0;

			if (flagged) node.Flags++;

			if (fillMode == Graphics.PdfFillMode.EvenOdd) node.Flags |= 2;

			logSet.Next = node;
			logSet = node;
		}

		// clip path

		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void ShowComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool flagged)
		{
			// The clip nesting count lives on the state object, so the caller sees it rise by one
			// per clip. No bounds are computed for clip nodes.
			state.ClipDepth += 1;

			var nodeClip = new PdfRenderNode(PdfRenderCommand.ClipPath);
			nodeClip.DisplayItem = path.JoinToolbox();
			nodeClip.CTM = new Graphics.PdfMatrix(state.CTM);
			nodeClip.ColorSpace = state.FillColorSpace;
			nodeClip.Color = state.FillColor;
			nodeClip.Alpha = state.FillAlpha;
			nodeClip.BlendMode = state.BlendMode;
			nodeClip.SoftMask = state.SelectStub;
			nodeClip.Flags = 0;

			// Bit 1 is set first, so the increment below lands on the still-clear bit 0.
			if (fillMode == Graphics.PdfFillMode.EvenOdd) nodeClip.Flags |= 2;

			if (flagged)
			{
				nodeClip.Flags++;

				// The low byte of state.SaveLine goes into bits 24-31. The lower bits hold at most
				// 3, so adding is the same as OR. Example: SaveLine 0x1234 with even-odd filling
				// gives 0x34000003.
				uint clipMode = (uint)(state.SaveLine & 0xff);
				nodeClip.Flags += clipMode << 24;
			}

			logSet.Next = nodeClip;
			logSet = nodeClip;
		}

		// clip stroke
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void ListDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Stroke clips raise the same depth counter as path clips and record the stroke
			// settings, but no fill mode, flags or bounds.
			state.ClipDepth += 1;

			var nodeStrokeClip = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			nodeStrokeClip.DisplayItem = path.JoinToolbox();
			nodeStrokeClip.CTM = new Graphics.PdfMatrix(state.CTM);
			nodeStrokeClip.ColorSpace = state.StrokeColorSpace;
			nodeStrokeClip.Color = state.StrokeColor;
			nodeStrokeClip.Alpha = state.StrokeAlpha;
			nodeStrokeClip.StrokeCtx = new StrokeContext();
			nodeStrokeClip.StrokeCtx.LineJoin = state.LineJoin;
			nodeStrokeClip.StrokeCtx.LineCap = state.LineCap;
			nodeStrokeClip.StrokeCtx.LineWidth = state.LineWidth;
			nodeStrokeClip.StrokeCtx.MiterLimit = state.MiterLimit;
			nodeStrokeClip.StrokeCtx.Sn = 0;
			nodeStrokeClip.StrokeCtx.Bn = 0;
			nodeStrokeClip.StrokeCtx.IsDot = false;
			nodeStrokeClip.StrokeCtx.DashPattern = state.DashPattern;
			nodeStrokeClip.StrokeCtx.DashPhase = state.DashPhase;
			nodeStrokeClip.StrokeCtx.Toggle = false;
			nodeStrokeClip.StrokeCtx.Offset = 0;
			nodeStrokeClip.StrokeCtx.Phase = 0;
			nodeStrokeClip.BlendMode = state.BlendMode;
			nodeStrokeClip.SoftMask = state.SelectStub;

			logSet.Next = nodeStrokeClip;
			logSet = nodeStrokeClip;
		}

		// sh operattor, just fill current clip or in user space path with shading pattern
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void ShowDomain(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStrokeAlpha)
		{
			// add fill path rendering operation to node list
			var node = new PdfRenderNode(PdfRenderCommand.FillShading);
		
			node.DisplayItem = shading;
			node.CTM = new Graphics.PdfMatrix(state.CTM);
			// Alpha comes from the stroke side only when useStrokeAlpha is true; no colour or
			// pattern is recorded for shadings.
			node.Alpha = useStrokeAlpha == false ? state.FillAlpha : state.StrokeAlpha;
			node.BlendMode = state.BlendMode;
			node.SoftMask = state.SelectStub;

			// Flagged shadings use bit 2 (value 4), which none of the path nodes set.
			if (flagged) node.Flags += 4;

			logSet.Next = node;
			logSet = node;
		}

		// fill image
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void JoinToolbox(GraphicImage image, PdfRenderingGraphicsState state)
		{
			var nodeFillImage = new PdfRenderNode(PdfRenderCommand.FillImage);

			nodeFillImage.DisplayItem = image;
			nodeFillImage.CTM = new Graphics.PdfMatrix(state.CTM);
			nodeFillImage.Alpha = state.FillAlpha;
			nodeFillImage.BlendMode = state.BlendMode;
			nodeFillImage.SoftMask = state.SelectStub;
			// Image fills always carry bit 4 (value 16). The mask node in ExitProject does not set
			// it and records fill colour and pattern instead.
			nodeFillImage.Flags |= 16;

			logSet.Next = nodeFillImage;
			logSet = nodeFillImage;
		}

		// fill image mask
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void ExitProject(GraphicImage image, PdfRenderingGraphicsState state)
		{
			var nodeFillImageMask = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			nodeFillImageMask.DisplayItem = image;
			nodeFillImageMask.CTM = new Graphics.PdfMatrix(state.CTM);
			nodeFillImageMask.ColorSpace = state.FillColorSpace;
			nodeFillImageMask.Color = state.FillColor;
			nodeFillImageMask.Alpha = state.FillAlpha;
			nodeFillImageMask.Pattern = state.FillPattern;
			nodeFillImageMask.BlendMode = state.BlendMode;
			nodeFillImageMask.SoftMask = state.SelectStub;

			logSet.Next = nodeFillImageMask;
			logSet = nodeFillImageMask;
		}

		// paint tiling pattern begin tile, state is in device space
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void PrintNode(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// The tile begin node records only the pattern, the matrix and the soft mask.
			var nodeBeginPatternTile = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

			nodeBeginPatternTile.DisplayItem = pattern;
			nodeBeginPatternTile.CTM = new Graphics.PdfMatrix(state.CTM);
			nodeBeginPatternTile.SoftMask = state.SelectStub;

			logSet.Next = nodeBeginPatternTile;
			logSet = nodeBeginPatternTile;
		}

		// paint tiling pattern end tile
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void TestProcess(GraphicPattern pattern)
		{
			var nodeEndPatternTile = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			nodeEndPatternTile.DisplayItem = pattern;
			// The end node gets a default-constructed matrix rather than one built from a state.
			nodeEndPatternTile.CTM = new Graphics.PdfMatrix();

			logSet.Next = nodeEndPatternTile;
			logSet = nodeEndPatternTile;
		}

		// paint pattern
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void ClearConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfMatrix matrix, bool isStroke)
		{
			var nodeRenderPattern = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: index 0 holds the path item and index 1 holds
			// the fill or stroke pattern, chosen by isStroke.
			nodeRenderPattern.DisplayItem = new object[] { path.JoinToolbox(), isStroke == false ? state.FillPattern : state.StrokePattern };
			nodeRenderPattern.CTM = new Graphics.PdfMatrix(state.CTM);
			// Bit 3 (value 8) marks a stroked pattern; the stroke context here holds only width
			// and miter limit.
			nodeRenderPattern.Flags = isStroke == false ? (uint)0 : (uint)8;
			nodeRenderPattern.StrokeCtx = new StrokeContext();
			nodeRenderPattern.StrokeCtx.LineWidth = state.LineWidth;
			nodeRenderPattern.StrokeCtx.MiterLimit = state.MiterLimit;
			nodeRenderPattern.Alpha = isStroke == false ? state.FillAlpha : state.StrokeAlpha;
			nodeRenderPattern.SoftMask = state.SelectStub;
			logSet.Next = nodeRenderPattern;
			logSet = nodeRenderPattern;
		}

		// begin soft mask
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void AddToolbar(double[] bounds, PdfRenderingGraphicsState state)
		{
			// Nothing is appended without a soft mask in the state, so a begin node appears only
			// when a mask is set at the time of this call.
			if (state.SelectStub != null)
			{
				var nodeBeginGroup = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

				// Index 0 holds the mask and index 1 holds the bounds array passed in.
				nodeBeginGroup.DisplayItem = new object[] { state.SelectStub, bounds };
				nodeBeginGroup.SoftMask = state.SelectStub;
				nodeBeginGroup.CTM = new Graphics.PdfMatrix(state.CTM);

				logSet.Next = nodeBeginGroup;
				logSet = nodeBeginGroup;
			}
		}

		// unmask content
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void EditRegistry(PdfRenderingGraphicsState state)
		{
			// Appends only while state.SelectStub is set, checked independently of the test in
			// AddToolbar.
			if (state.SelectStub != null)
			{
				var nodeEndGroup = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

				nodeEndGroup.DisplayItem = state.SelectStub;
				nodeEndGroup.SoftMask = state.SelectStub;
				nodeEndGroup.CTM = new Graphics.PdfMatrix(state.CTM);

				logSet.Next = nodeEndGroup;
				logSet = nodeEndGroup;
			}
		}

		// mask content
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void SearchTemplate(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end soft-mask methods, this one appends even when
			// state.SelectStub is null.
			var nodeSetMask = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

			nodeSetMask.DisplayItem = state.SelectStub;
			nodeSetMask.SoftMask = state.SelectStub;
			nodeSetMask.CTM = new Graphics.PdfMatrix(state.CTM);

			logSet.Next = nodeSetMask;
			logSet = nodeSetMask;
		}

		// source isolation begin
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void DisposeSelection(double[] bounds, double[] boundingBox, PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
		{
			var nodeBeginGroup = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

			// DisplayItem order is group, then boundingBox, then bounds.
			nodeBeginGroup.DisplayItem = new object[] { group, boundingBox, bounds };
			nodeBeginGroup.CTM = new Graphics.PdfMatrix(state.CTM);
			// The node keeps the outer alpha, blend mode and soft mask before the state is reset
			// below.
			nodeBeginGroup.Alpha = state.FillAlpha;
			nodeBeginGroup.BlendMode = state.BlendMode;
			nodeBeginGroup.SoftMask = state.SelectStub;

			logSet.Next = nodeBeginGroup;
			logSet = nodeBeginGroup;

			// render group source isolated
			state.FillAlpha = 1;
			// Because the reset comes after the append, calls recorded inside the group see alpha
			// 1, Normal blending and no soft mask. The state object is changed for the caller as
			// well.
			state.StrokeAlpha = 1;
			state.BlendMode = Graphics.PdfBlendMode.Normal;
			state.SelectStub = null;
		}

		// source isolation end
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void EnableClient(PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
		{
			var nodeEndGroup = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

			nodeEndGroup.DisplayItem = group;
			// As with the tile end, the group end node has a default matrix. Alpha, blend mode and
			// mask are read from whatever the state holds at this call.
			nodeEndGroup.CTM = new Graphics.PdfMatrix();
			nodeEndGroup.Alpha = state.FillAlpha;
			nodeEndGroup.BlendMode = state.BlendMode;
			nodeEndGroup.SoftMask = state.SelectStub;

			logSet.Next = nodeEndGroup;
			logSet = nodeEndGroup;
		}

		// handle parse end
		[EditorBrowsable(EditorBrowsableState.Never)]
		override internal void UpdateReference()
		{
			// Marks where parsing ended; any call made after this still appends after it.
			var nodeParseComplete = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			logSet.Next = nodeParseComplete;
			logSet = nodeParseComplete;
		}
	}
}
