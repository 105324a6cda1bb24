/*
 * Turns each drawing call into a render node and hands it, together with the stored settings, to a
 * PdfTileRenderer. Every override except UnregisterPath goes through ChangePlugin, which only
 * changes the command on the one shared currentNode. The same node object is therefore refilled
 * and handed over call after call, and any field a method does not assign keeps whatever the
 * previous call left in it. Each method copies what its command needs from the graphics state,
 * packs options into Flags, and ends by calling renderer.SplitConnection. UnregisterPath instead
 * allocates a fresh node with command ParseComplete.
 */
using System;
using System.Linq;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.ComponentModel;
using MivaFen.Errors;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// The Flags bits used below are: 1 for buffered, 2 for Alternate fill mode, 4 for the shading
	/// clip argument, 8 for a stroke pattern and 16 for an image. For buffered clips, the top byte
	/// carries a value taken from the state.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	class NetworkHelper : GroupService
	{
		/// <summary>
		/// Every node is sent to this renderer, which is fixed at construction.
		/// </summary>
		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;

		internal NetworkHelper(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			// The base constructor has already created currentNode, so the stroke context can be
			// attached to it here. BatchBuildActivity and ListView clear and refill this one
			// context on every call rather than creating a new one.
			currentNode.StrokeCtx = new Core.StrokeContext();
		}

		internal PdfTileRenderer DisconnectDockingPane
		{
			get
			{
				return renderer;
			}
		}

		/// <summary>
		/// Changes only Command on the existing node and returns that same object. Assigning the
		/// result back to currentNode therefore keeps the node's identity unless a subclass
		/// override returns a different node.
		/// </summary>
		internal virtual PdfRenderNode ChangePlugin(PdfRenderCommand command)
		{
			currentNode.Command = command;
			return currentNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RegisterMethod(PdfRenderingGraphicsState state)
		{
			// Save and restore nodes both carry the stroke-side colour space, colour, alpha and
			// pattern (not the fill side), plus the blend mode and soft mask in effect at the time
			// of the call.
			currentNode = ChangePlugin(PdfRenderCommand.SaveGraphicsState);
			currentNode.Flags = 0;
			currentNode.DisplayItem = state.IncreaseToolbox;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.ColorSpace = state.StrokeColorSpace;
			currentNode.Color = state.StrokeColor;
			currentNode.Alpha = state.StrokeAlpha;
			currentNode.Pattern = state.StrokePattern;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.IncreaseComponent;
			renderer.SplitConnection(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void Delete(PdfRenderingGraphicsState state)
		{
			// Mirrors RegisterMethod field for field; only the command differs.
			currentNode = ChangePlugin(PdfRenderCommand.RestoreGraphicsState);
			currentNode.Flags = 0;
			currentNode.DisplayItem = state.IncreaseToolbox;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.ColorSpace = state.StrokeColorSpace;
			currentNode.Color = state.StrokeColor;
			currentNode.Alpha = state.StrokeAlpha;
			currentNode.Pattern = state.StrokePattern;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.IncreaseComponent;
			renderer.SplitConnection(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildTextFile(PdfRenderingGraphicsState state)
		{
			// Updates only Flags, CTM and BlendMode. Colour, alpha and soft mask keep the values
			// from the previous node.
			currentNode = ChangePlugin(PdfRenderCommand.SetBlendMode);
			currentNode.Flags = 0;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.BlendMode = state.BlendMode;
			renderer.SplitConnection(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BatchBuildActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool buffered)
		{
			currentNode = ChangePlugin(PdfRenderCommand.StrokePath);
			currentNode.Flags = 0;
			// path.Delete writes the path's bounds into the four corner fields by reference, and
			// the following steps overwrite them in place.
			path.Delete(ref currentNode.LLX, ref currentNode.LLY, ref currentNode.URX, ref currentNode.URY);
			// Widening by half the line width on each side covers the stroke. For example, a box
			// from 0,0 to 10,10 with LineWidth 2 becomes -1,-1 to 11,11 before transformation.
			double delta = state.LineWidth / 2;
			currentNode.LLX -= delta;
			currentNode.LLY -= delta;
			currentNode.URX += delta;
			currentNode.URY += delta;
			double llx, lly;
			// All four corners are transformed, so under rotation or skew the resulting box
			// still covers the stroke's true device extent.
			state.CTM.TransformPoint(currentNode.LLX, currentNode.LLY, out llx, out lly);
			double urx, ury;
			state.CTM.TransformPoint(currentNode.URX, currentNode.URY, out urx, out ury);
			double ulx, uly, lrx, lry;
			state.CTM.TransformPoint(currentNode.LLX, currentNode.URY, out ulx, out uly);
			state.CTM.TransformPoint(currentNode.URX, currentNode.LLY, out lrx, out lry);
			// The device box is the minimum and maximum over the four transformed corners. With a
			// pure scale by 2, the box above becomes -2,-2 to 22,22.
			currentNode.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
			currentNode.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
			currentNode.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
			currentNode.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));
			currentNode.DisplayItem = path;
			currentNode.CTM.UpdateFrom(state.CTM);
			// A buffered stroke sets bit 1 only; stroke nodes get no fill-mode bit.
			if (buffered)
			{
				currentNode.Flags = 1;
			}
			currentNode.ColorSpace = state.StrokeColorSpace;
			currentNode.Color = state.StrokeColor;
			currentNode.Alpha = state.StrokeAlpha;
			currentNode.Pattern = state.StrokePattern;
			// The shared stroke context still holds the previous stroke's segments and counters.
			// So its arrays are zeroed and Sn, Bn, IsDot, Toggle, Offset and Phase are reset
			// before the new line style is copied in.
			Array.Clear(currentNode.StrokeCtx.Beg, 0, currentNode.StrokeCtx.Beg.Length);
			Array.Clear(currentNode.StrokeCtx.Seg, 0, currentNode.StrokeCtx.Seg.Length);
			currentNode.StrokeCtx.LineJoin = state.LineJoin;
			currentNode.StrokeCtx.LineCap = state.LineCap;
			currentNode.StrokeCtx.LineWidth = state.LineWidth;
			currentNode.StrokeCtx.MiterLimit = state.MiterLimit;
			currentNode.StrokeCtx.Sn = currentNode.StrokeCtx.Bn = 0;
			currentNode.StrokeCtx.IsDot = false;
			currentNode.StrokeCtx.DashPattern = state.DashPattern;
			currentNode.StrokeCtx.DashPhase = state.DashPhase;
			currentNode.StrokeCtx.Toggle = false;
			currentNode.StrokeCtx.Offset = 0;
			currentNode.StrokeCtx.Phase = 0;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.IncreaseComponent;
			this.renderer.SplitConnection(currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void GenerateComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool buffered)
		{
			// Computes a device-space box the same way as BatchBuildActivity, but without the
			// half-line-width margin, and takes the fill colour, alpha and pattern instead of the
			// stroke ones.
			this.currentNode = ChangePlugin(PdfRenderCommand.FillPath);
			this.currentNode.Flags = 0;
			path.Delete(ref this.currentNode.LLX, ref this.currentNode.LLY, ref this.currentNode.URX, ref this.currentNode.URY);
			double llx, lly;
			state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.LLY, out llx, out lly);
			double urx, ury;
			state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.URY, out urx, out ury);
			double ulx, uly, lrx, lry;
			state.CTM.TransformPoint(this.currentNode.LLX, this.currentNode.URY, out ulx, out uly);
			state.CTM.TransformPoint(this.currentNode.URX, this.currentNode.LLY, out lrx, out lry);
			this.currentNode.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
			this.currentNode.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
			this.currentNode.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
			this.currentNode.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));
			this.currentNode.DisplayItem = path;
			this.currentNode.CTM.UpdateFrom(state.CTM);
			this.currentNode.ColorSpace = state.FillColorSpace;
			this.currentNode.Color = state.FillColor;
			this.currentNode.Alpha = state.FillAlpha;
			this.currentNode.Pattern = state.FillPattern;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.IncreaseComponent;
			// Flags is rebuilt from zero as a sum of bits: buffered adds 1 and Alternate fill mode
			// adds 2, so a buffered Alternate fill ends with 3.
			this.currentNode.Flags = 0;
			if (buffered)
			{
				this.currentNode.Flags += 1;
			}
			if (fillMode == PdfFillMode.Alternate)
			{
				this.currentNode.Flags += 2;
			}
			this.renderer.SplitConnection(this.currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SplitConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool buffered)
		{
			// ClipDepth is raised on the caller's state before the node is built, and nothing in
			// this class lowers it.
			state.ClipDepth++;
			this.currentNode = ChangePlugin(PdfRenderCommand.ClipPath);
			this.currentNode.Flags = 0;
			// No bounds are computed for clip nodes and Pattern is not assigned, so those fields
			// keep their previous values.
			this.currentNode.DisplayItem = path;
			this.currentNode.CTM.UpdateFrom(state.CTM);
			this.currentNode.ColorSpace = state.FillColorSpace;
			this.currentNode.Color = state.FillColor;
			this.currentNode.Alpha = state.FillAlpha;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.IncreaseComponent;
			this.currentNode.Flags = 0;
			if (fillMode == PdfFillMode.Alternate)
			{
				this.currentNode.Flags += 2;
			}
			if (buffered)
			{
				this.currentNode.Flags += 1;
				// For buffered clips, the low byte of ReduceClient goes into bits 24 to 31. For
				// example, with ReduceClient 0x1234 and Alternate mode, Flags becomes 2 + 1 +
				// (0x34 << 24) = 0x34000003.
				uint temp = (uint)(state.ReduceClient & 0xFF);
				this.currentNode.Flags += temp << 24;
			}
			this.renderer.SplitConnection(this.currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ListView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Clips by stroke. It raises ClipDepth like SplitConnection and resets the shared
			// stroke context the same way BatchBuildActivity does, but computes no bounds and sets
			// no flags.
			state.ClipDepth++;
			currentNode = ChangePlugin(PdfRenderCommand.ClipStrokePath);
			currentNode.Flags = 0;
			currentNode.DisplayItem = path;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.ColorSpace = state.StrokeColorSpace;
			currentNode.Color = state.StrokeColor;
			currentNode.Alpha = state.StrokeAlpha;
			Array.Clear(currentNode.StrokeCtx.Beg, 0, currentNode.StrokeCtx.Beg.Length);
			Array.Clear(currentNode.StrokeCtx.Seg, 0, currentNode.StrokeCtx.Seg.Length);
			currentNode.StrokeCtx.LineJoin = state.LineJoin;
			currentNode.StrokeCtx.LineCap = state.LineCap;
			currentNode.StrokeCtx.LineWidth = state.LineWidth;
			currentNode.StrokeCtx.MiterLimit = state.MiterLimit;
			currentNode.StrokeCtx.Sn = currentNode.StrokeCtx.Bn = 0;
			currentNode.StrokeCtx.IsDot = false;
			currentNode.StrokeCtx.DashPattern = state.DashPattern;
			currentNode.StrokeCtx.DashPhase = state.DashPhase;
			currentNode.StrokeCtx.Toggle = false;
			currentNode.StrokeCtx.Offset = 0;
			currentNode.StrokeCtx.Phase = 0;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.IncreaseComponent;
			renderer.SplitConnection(currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishFunction(GraphicShading shading, PdfRenderingGraphicsState state, bool clip, bool stroke)
		{
			this.currentNode = ChangePlugin(PdfRenderCommand.FillShading);
			this.currentNode.Flags = 0;
			this.currentNode.DisplayItem = shading;
			this.currentNode.CTM.UpdateFrom(state.CTM);
			// Shadings carry no colour; only the alpha is chosen, according to the stroke
			// argument.
			this.currentNode.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.IncreaseComponent;
			if (clip)
			{
				this.currentNode.Flags += 4;
			}
			this.renderer.SplitConnection(this.currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FindStub(GraphicImage image, PdfRenderingGraphicsState state)
		{
			currentNode = ChangePlugin(PdfRenderCommand.FillImage);
			currentNode.Flags = 0;
			currentNode.DisplayItem = image;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.Alpha = state.FillAlpha;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.IncreaseComponent;
			// Flags was just zeroed, so this leaves it at exactly 16.
			currentNode.Flags |= 16;
			renderer.SplitConnection(currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SortServer(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Unlike FindStub, a mask carries the fill colour space, colour and pattern, and sets
			// no flag.
			currentNode = ChangePlugin(PdfRenderCommand.FillImageMask);
			currentNode.Flags = 0;
			currentNode.DisplayItem = image;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.ColorSpace = state.FillColorSpace;
			currentNode.Color = state.FillColor;
			currentNode.Alpha = state.FillAlpha;
			currentNode.Pattern = state.FillPattern;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.IncreaseComponent;
			renderer.SplitConnection(currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResolveStore(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Opens a pattern tile. Only CTM and the soft mask are refreshed, so alpha, colour and
			// blend mode carry over from the previous node.
			currentNode = ChangePlugin(PdfRenderCommand.BeginPatternTile);
			currentNode.Flags = 0;
			currentNode.DisplayItem = pattern;
			currentNode.CTM.UpdateFrom(state.CTM);
			currentNode.SoftMask = state.IncreaseComponent;
			renderer.SplitConnection(currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ToggleReference(GraphicPattern pattern)
		{
			currentNode = ChangePlugin(PdfRenderCommand.EndPatternTile);
			currentNode.Flags = 0;
			currentNode.DisplayItem = pattern;
			// Replaces the node's matrix object with a new PdfMatrix instead of copying from a
			// state. Later UpdateFrom calls then write into this new object.
			currentNode.CTM = new PdfMatrix();
			renderer.SplitConnection(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeployNetwork(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
		{
			this.currentNode = ChangePlugin(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-item array holding the path and whichever pattern the stroke
			// argument selects. Flags is set to 8 in the stroke case.
			this.currentNode.DisplayItem = new object[] { path, stroke ? state.StrokePattern : state.FillPattern };
			this.currentNode.CTM.UpdateFrom(state.CTM);
			this.currentNode.Flags = stroke ? 8u : 0u;
			this.currentNode.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
			this.currentNode.SoftMask = state.IncreaseComponent;
			this.renderer.SplitConnection(this.currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void JoinFile(double[] backdrop, PdfRenderingGraphicsState state)
		{
			// With no soft mask in the state, nothing is emitted and currentNode is left
			// untouched. A begin node is matched by an end node only if the state still has a mask
			// when AttachDevice runs.
			if (state.IncreaseComponent != null)
			{
				currentNode = ChangePlugin(PdfRenderCommand.BeginSoftMask);
				currentNode.Flags = 0;
				// The node carries the mask and the backdrop array together, with backdrop stored
				// exactly as passed in.
				currentNode.DisplayItem = new object[] { state.IncreaseComponent, backdrop };
				currentNode.SoftMask = state.IncreaseComponent;
				currentNode.CTM.UpdateFrom(state.CTM);
				renderer.SplitConnection(currentNode, this.settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AttachDevice(PdfRenderingGraphicsState state)
		{
			if (state.IncreaseComponent != null)
			{
				currentNode = ChangePlugin(PdfRenderCommand.EndSoftMask);
				currentNode.Flags = 0;
				currentNode.DisplayItem = state.IncreaseComponent;
				currentNode.SoftMask = state.IncreaseComponent;
				currentNode.CTM.UpdateFrom(state.CTM);
				renderer.SplitConnection(currentNode, settings);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExitSolution(PdfRenderingGraphicsState state)
		{
			// Unlike JoinFile and AttachDevice, there is no null check here: a state without a
			// soft mask still emits a SetSoftMask node whose mask is null.
			currentNode = ChangePlugin(PdfRenderCommand.SetSoftMask);
			currentNode.Flags = 0;
			currentNode.DisplayItem = state.IncreaseComponent;
			currentNode.SoftMask = state.IncreaseComponent;
			currentNode.CTM.UpdateFrom(state.CTM);
			renderer.SplitConnection(currentNode, settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CleanStore(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.currentNode = ChangePlugin(PdfRenderCommand.BeginTransparencyGroup);
			this.currentNode.Flags = 0;
			// DisplayItem holds group, matrix and bounds in that order, which reverses the
			// parameter order of bounds and matrix.
			this.currentNode.DisplayItem = new object[] { group, matrix, bounds };
			this.currentNode.CTM.UpdateFrom(state.CTM);
			this.currentNode.Alpha = state.FillAlpha;
			this.currentNode.BlendMode = state.BlendMode;
			this.currentNode.SoftMask = state.IncreaseComponent;
			// The outer alpha, blend mode and soft mask are copied to the node first, and only
			// then reset on the caller's state to 1, Normal and null. Swapping these steps would
			// send the neutral values instead, and nothing here restores the old ones.
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.IncreaseComponent = null;
			this.renderer.SplitConnection(this.currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void EnablePackage(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			currentNode = ChangePlugin(PdfRenderCommand.EndTransparencyGroup);
			currentNode.Flags = 0;
			currentNode.DisplayItem = group;
			// Alpha, blend mode and soft mask are read from the state as it is at this call, not
			// from the node that CleanStore sent. As in ToggleReference, the matrix is a fresh
			// PdfMatrix.
			currentNode.CTM = new PdfMatrix();
			currentNode.Alpha = state.FillAlpha;
			currentNode.BlendMode = state.BlendMode;
			currentNode.SoftMask = state.IncreaseComponent;
			renderer.SplitConnection(currentNode, this.settings);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UnregisterPath()
		{
			// Allocates a new node rather than reusing the shared one. Later calls fill this new
			// node, and ConnectStore no longer returns the same object as NavigateServer. Its CTM
			// and stroke context are not set here.
			currentNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			renderer.SplitConnection(currentNode, settings);
		}

	}
}
