/*
 * Turns each drawing command from the base producer into a PdfRenderNode and passes it, with the
 * stored settings, to the tile renderer's FindDisk. Every override except ParseComplete goes
 * through PrepareNode. By default PrepareNode stamps the command on the one existing node and
 * returns it, so a single node object is rewritten in place on each call. Each override copies the
 * parts of the graphics state its command needs and packs command options into Flags before the
 * hand-off. Fields an override does not set keep whatever the previous command left in them.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Android 
{
	internal class TileRenderNodeProducer : RenderNodeProducer {
		/// <summary>
		/// These settings are passed unchanged to every FindDisk call; this class never reads them.
		/// </summary>
		private PdfRendererSettings settings;
		/// <summary>
		/// Every prepared node is handed to this renderer.
		/// </summary>
		private PdfTileRenderer tileRenderer;
		internal TileRenderNodeProducer (PdfTileRenderer tileRenderer, PdfRendererSettings settings) : base()
		{
			this.tileRenderer = tileRenderer;
			this.settings = settings;
			// The base constructor has already created currentNode, so this gives that starting
			// node the StrokeContext that stroke commands later reset and fill.
			this.currentNode.StrokeCtx = new StrokeContext ();
		}
		internal PdfTileRenderer TileRenderer {
			get {
				return this.tileRenderer;
			}
		}
		/// <summary>
		/// Sets the command on the current node and returns that same node, so callers that assign
		/// the result back to currentNode leave the reference unchanged. An override could hand out
		/// a different node instead.
		/// </summary>
		internal virtual PdfRenderNode PrepareNode (PdfRenderCommand command)
		{
			this.currentNode.Command = command;
			return this.currentNode;
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SaveGraphicsState (PdfRenderingGraphicsState state)
		{
			// Save and restore record the same snapshot: stroke colour space, colour, alpha and
			// pattern, plus blend mode, soft mask, matrix, and ReplaceAddin as the display item.
			// Only the command differs.
			this.currentNode = this.PrepareNode (PdfRenderCommand.SaveGraphicsState);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = state.ReplaceAddin;
			// UpdateFrom writes into the node's existing matrix, so one matrix object is reused
			// from call to call.
			this.currentNode.CTM.UpdateFrom (state.CTM);
			this.currentNode.ColorSpace = state.StrokeColorSpace;
			this.currentNode.Color = state.StrokeColor;
			this.currentNode.Alpha = state.StrokeAlpha;
			this.currentNode.Pattern = state.StrokePattern;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RestoreGraphicsState (PdfRenderingGraphicsState state)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.RestoreGraphicsState);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = state.ReplaceAddin;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			this.currentNode.ColorSpace = state.StrokeColorSpace;
			this.currentNode.Color = state.StrokeColor;
			this.currentNode.Alpha = state.StrokeAlpha;
			this.currentNode.Pattern = state.StrokePattern;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SetBlendMode (PdfRenderingGraphicsState state)
		{
			// Only the matrix and blend mode are refreshed here; colour, alpha and soft mask still
			// hold values from the previous command.
			this.currentNode = this.PrepareNode (PdfRenderCommand.SetBlendMode);
			this.currentNode.Flags = 0;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			this.currentNode.BlendMode = state.BlendMode;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void StrokePath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.StrokePath);
			this.currentNode.Flags = 0;
			// UpdateQueue writes four untransformed bounds straight into the node's LLX, LLY, URX
			// and URY through ref.
			path.UpdateQueue (ref this.currentNode.LLX, ref this.currentNode.LLY, ref this.currentNode.URX, ref this.currentNode.URY);
			// The box is widened by half the line width on every side to cover the stroke's reach
			// past the path. With a width of 4, bounds (10,20)-(30,40) become (8,18)-(32,42).
			double halfWidth = state.LineWidth / 2;
			this.currentNode.LLX -= halfWidth;
			this.currentNode.LLY -= halfWidth;
			this.currentNode.URX += halfWidth;
			this.currentNode.URY += halfWidth;
			double x1;
			double y1;
			// Only these two opposite corners are mapped through the current matrix.
			state.CTM.TransformPoint (this.currentNode.LLX, this.currentNode.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint (this.currentNode.URX, this.currentNode.URY, out x2, out y2);
			// Min and max reorder the mapped corners. A matrix that flips y maps (8,18)-(32,42) to
			// y values -18 and -42, which still yields LLY -42 and URY -18.
			this.currentNode.LLX = Math.Min (x1, x2);
			this.currentNode.LLY = Math.Min (y1, y2);
			this.currentNode.URX = Math.Max (x1, x2);
			this.currentNode.URY = Math.Max (y1, y2);
			this.currentNode.DisplayItem = path;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			// The flag argument sets value 1 in Flags; stroke nodes set no other bit.
			if (flag)
				this.currentNode.Flags = 1;
			this.currentNode.ColorSpace = state.StrokeColorSpace;
			this.currentNode.Color = state.StrokeColor;
			this.currentNode.Alpha = state.StrokeAlpha;
			this.currentNode.Pattern = state.StrokePattern;
			// The StrokeContext belongs to the reused node, so each stroke clears its Beg and Seg
			// buffers and resets the counters, dot marker, toggle, offset and phase left by the
			// previous stroke.
			Array.Clear (this.currentNode.StrokeCtx.Beg, 0, this.currentNode.StrokeCtx.Beg.Length);
			Array.Clear (this.currentNode.StrokeCtx.Seg, 0, this.currentNode.StrokeCtx.Seg.Length);
			this.currentNode.StrokeCtx.LineJoin = state.LineJoin;
			this.currentNode.StrokeCtx.LineCap = state.LineCap;
			this.currentNode.StrokeCtx.LineWidth = state.LineWidth;
			this.currentNode.StrokeCtx.MiterLimit = state.MiterLimit;
			this.currentNode.StrokeCtx.Sn = 0;
			this.currentNode.StrokeCtx.Bn = 0;
			this.currentNode.StrokeCtx.IsDot = false;
			this.currentNode.StrokeCtx.DashPattern = state.DashPattern;
			this.currentNode.StrokeCtx.DashPhase = state.DashPhase;
			this.currentNode.StrokeCtx.Toggle = false;
			this.currentNode.StrokeCtx.Offset = 0;
			this.currentNode.StrokeCtx.Phase = 0;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillPath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.FillPath);
			this.currentNode.Flags = 0;
			// This is the same bounds step as StrokePath, without widening for line width.
			path.UpdateQueue (ref this.currentNode.LLX, ref this.currentNode.LLY, ref this.currentNode.URX, ref this.currentNode.URY);
			double x1;
			double y1;
			state.CTM.TransformPoint (this.currentNode.LLX, this.currentNode.LLY, out x1, out y1);
			double x2;
			double y2;
			state.CTM.TransformPoint (this.currentNode.URX, this.currentNode.URY, out x2, out y2);
			this.currentNode.LLX = Math.Min (x1, x2);
			this.currentNode.LLY = Math.Min (y1, y2);
			this.currentNode.URX = Math.Max (x1, x2);
			this.currentNode.URY = Math.Max (y1, y2);
			this.currentNode.DisplayItem = path;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			this.currentNode.ColorSpace = state.FillColorSpace;
			this.currentNode.Color = state.FillColor;
			this.currentNode.Alpha = state.FillAlpha;
			this.currentNode.Pattern = state.FillPattern;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			// Flags is rebuilt from zero: flag adds 1 and winding fill adds 2, giving 0 to 3. For
			// example, a non-winding flagged fill gives 1, and a winding flagged fill gives 3.
			this.currentNode.Flags = 0;
			if (flag) {
				this.currentNode.Flags++;
			}
			if (fillMode == PdfFillMode.Winding) {
				this.currentNode.Flags += 2;
			}
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ClipPath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
		{
			// The caller's ClipDepth rises by one on every clip command, and that change stays on
			// state after the call.
			state.ClipDepth++;
			this.currentNode = this.PrepareNode (PdfRenderCommand.ClipPath);
			this.currentNode.Flags = 0;
			// Clip nodes compute no bounds, so LLX to URY keep the values from the last stroke or
			// fill.
			this.currentNode.DisplayItem = path;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			this.currentNode.ColorSpace = state.FillColorSpace;
			this.currentNode.Color = state.FillColor;
			this.currentNode.Alpha = state.FillAlpha;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			this.currentNode.Flags = 0;
			// Winding adds 2 and flag adds 1, as for fills. With flag set, the low byte of
			// PublishFunction also goes into bits 24 to 31. For example, PublishFunction 0x1234
			// with winding and flag gives Flags 0x34000003.
			if (fillMode == PdfFillMode.Winding) {
				this.currentNode.Flags += 2;
			}
			if (flag) {
				this.currentNode.Flags++;
				uint lowByte = (uint)(state.PublishFunction & 255);
				this.currentNode.Flags = this.currentNode.Flags + (lowByte << 24);
			}
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ClipStrokePath (ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			state.ClipDepth++;
			this.currentNode = this.PrepareNode (PdfRenderCommand.ClipStrokePath);
			this.currentNode.Flags = 0;
			// A stroke clip takes the stroke colour and resets the StrokeContext as StrokePath
			// does, but it computes no bounds and sets no Flags bits.
			this.currentNode.DisplayItem = path;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			this.currentNode.ColorSpace = state.StrokeColorSpace;
			this.currentNode.Color = state.StrokeColor;
			this.currentNode.Alpha = state.StrokeAlpha;
			Array.Clear (this.currentNode.StrokeCtx.Beg, 0, this.currentNode.StrokeCtx.Beg.Length);
			Array.Clear (this.currentNode.StrokeCtx.Seg, 0, this.currentNode.StrokeCtx.Seg.Length);
			this.currentNode.StrokeCtx.LineJoin = state.LineJoin;
			this.currentNode.StrokeCtx.LineCap = state.LineCap;
			this.currentNode.StrokeCtx.LineWidth = state.LineWidth;
			this.currentNode.StrokeCtx.MiterLimit = state.MiterLimit;
			this.currentNode.StrokeCtx.Sn = 0;
			this.currentNode.StrokeCtx.Bn = 0;
			this.currentNode.StrokeCtx.IsDot = false;
			this.currentNode.StrokeCtx.DashPattern = state.DashPattern;
			this.currentNode.StrokeCtx.DashPhase = state.DashPhase;
			this.currentNode.StrokeCtx.Toggle = false;
			this.currentNode.StrokeCtx.Offset = 0;
			this.currentNode.StrokeCtx.Phase = 0;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillShading (GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool stroking)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.FillShading);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = shading;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			// The stroking argument picks which alpha applies, and flag adds 4 to Flags.
			this.currentNode.Alpha = stroking ? state.StrokeAlpha : state.FillAlpha;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			if (flag) {
				this.currentNode.Flags += 4;
			}
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillImage (GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.FillImage);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = image;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			this.currentNode.Alpha = state.FillAlpha;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			// Image nodes always carry value 16 in Flags. FillImage copies alpha but not colour or
			// pattern.
			this.currentNode.Flags = this.currentNode.Flags | 16;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FillImageMask (GraphicImage image, PdfRenderingGraphicsState state)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.FillImageMask);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = image;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			// Unlike FillImage, an image mask takes the fill colour space, colour and pattern, and
			// sets no Flags bits.
			this.currentNode.ColorSpace = state.FillColorSpace;
			this.currentNode.Color = state.FillColor;
			this.currentNode.Alpha = state.FillAlpha;
			this.currentNode.Pattern = state.FillPattern;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BeginPatternTile (GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.BeginPatternTile);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = pattern;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			// Only the pattern, matrix and soft mask are recorded when a tile begins.
			this.currentNode.SoftMask = state.SplitTreeNode;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EndPatternTile (GraphicPattern pattern)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.EndPatternTile);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = pattern;
			// A new PdfMatrix replaces the one UpdateFrom wrote into, so later calls update the
			// new object and leave the earlier matrix object as it was.
			this.currentNode.CTM = new PdfMatrix ();
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RenderPattern (ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroking)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.RenderPattern);
			// The display item pairs the path with either the stroke or the fill pattern, chosen
			// by stroking. Flags is then set outright to 8 for stroking or 0 otherwise.
			this.currentNode.DisplayItem = new object[] {
				path,
				stroking ? state.StrokePattern : state.FillPattern
			};
			this.currentNode.CTM.UpdateFrom (state.CTM);
			this.currentNode.Flags = stroking ? 8u : 0u;
			this.currentNode.Alpha = stroking ? state.StrokeAlpha : state.FillAlpha;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BeginSoftMask (double[] bounds, PdfRenderingGraphicsState state)
		{
			// Begin and end soft mask emit nothing when SplitTreeNode is null. SetSoftMask below
			// emits its node even then.
			if (state.SplitTreeNode != null) {
				this.currentNode = this.PrepareNode (PdfRenderCommand.BeginSoftMask);
				this.currentNode.Flags = 0;
				// The display item holds the mask node and its bounds array, in that order.
				this.currentNode.DisplayItem = new object[] {
					state.SplitTreeNode,
					bounds
				};
				this.currentNode.SoftMask = state.SplitTreeNode;
				this.currentNode.CTM.UpdateFrom (state.CTM);
				this.tileRenderer.FindDisk (this.currentNode, this.settings);
			}
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EndSoftMask (PdfRenderingGraphicsState state)
		{
			if (state.SplitTreeNode != null) {
				this.currentNode = this.PrepareNode (PdfRenderCommand.EndSoftMask);
				this.currentNode.Flags = 0;
				this.currentNode.DisplayItem = state.SplitTreeNode;
				this.currentNode.SoftMask = state.SplitTreeNode;
				this.currentNode.CTM.UpdateFrom (state.CTM);
				this.tileRenderer.FindDisk (this.currentNode, this.settings);
			}
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SetSoftMask (PdfRenderingGraphicsState state)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.SetSoftMask);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = state.SplitTreeNode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			this.currentNode.CTM.UpdateFrom (state.CTM);
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void BeginTransparencyGroup (double[] bounds, double[] transform, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.BeginTransparencyGroup);
			this.currentNode.Flags = 0;
			// The display item holds the group, its transform and its bounds, in that order.
			this.currentNode.DisplayItem = new object[] {
				group,
				transform,
				bounds
			};
			this.currentNode.CTM.UpdateFrom (state.CTM);
			// The group node keeps the fill alpha, blend mode and soft mask that were in force
			// before the group.
			this.currentNode.Alpha = state.FillAlpha;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			// The caller's state is then reset to alpha 1, Normal blending and no SplitTreeNode.
			// Commands issued inside the group start from these values, while the earlier ones
			// travel only on the group node.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.SplitTreeNode = null;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void EndTransparencyGroup (PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.currentNode = this.PrepareNode (PdfRenderCommand.EndTransparencyGroup);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = group;
			// As in EndPatternTile, a new matrix replaces the node's own. Alpha, blend mode and
			// soft mask are read from state as it stands at this point.
			this.currentNode.CTM = new PdfMatrix ();
			this.currentNode.Alpha = state.FillAlpha;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.SplitTreeNode;
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ParseComplete ()
		{
			// A fresh node is built here instead of going through PrepareNode, so currentNode
			// afterwards points to it. This code gives the new node no StrokeContext or matrix,
			// and firstNode still points at the constructor's node.
			this.currentNode = new PdfRenderNode (PdfRenderCommand.ParseComplete);
			this.tileRenderer.FindDisk (this.currentNode, this.settings);
		}
	}
}
