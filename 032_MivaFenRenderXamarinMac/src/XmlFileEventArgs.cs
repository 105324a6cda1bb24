/*
 * Records each drawing operation reported to it as a PdfRenderNode added to a singly linked list,
 * instead of drawing anything. sessionCollection holds the head and captionList holds the tail.
 * Every override builds one node, copies the parts of the graphics state it needs (including a
 * fresh PdfMatrix copy of the CTM), and links the node after the tail. Nodes therefore stay in
 * call order, and CopyMenu closes the list with a ParseComplete node. Flags values set here are 1
 * for the path and clip flag argument, 2 for even-odd filling, 4 for a flagged shading, 8 for a
 * stroked pattern and 0x10 for an image.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Records rendering operations as a linked list of render nodes.
	/// </summary>
	class XmlFileEventArgs : PathContext
    {
		/// <summary>
		/// Creates new render node recorder.
		/// </summary>
		internal XmlFileEventArgs(PdfRenderNode rootNode)
			: base()
        {
			// A null root is replaced by an empty None node, so the list always has a head.
			// Because the tail starts at the root, the first node added replaces whatever
			// rootNode.Next held.
			sessionCollection = rootNode ?? new PdfRenderNode(PdfRenderCommand.None);
			captionList = sessionCollection;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectProcess(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Save and restore nodes copy the stroke side of the state (colour space, colour,
			// alpha, pattern), plus blend mode and soft mask; they copy none of the fill values.
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
			newNode.DisplayItem = state.ExitRegistry;
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.ColorSpace = state.StrokeColorSpace;
			newNode.Color = state.StrokeColor;
			newNode.Alpha = state.StrokeAlpha;
			newNode.Pattern = state.StrokePattern;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SplitAspect(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Built exactly like the save node apart from the command, with values taken from the
			// state passed in.
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
			newNode.DisplayItem = state.ExitRegistry;
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.ColorSpace = state.StrokeColorSpace;
			newNode.Color = state.StrokeColor;
			newNode.Alpha = state.StrokeAlpha;
			newNode.Pattern = state.StrokePattern;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExtractStore(MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Only the CTM and blend mode are recorded; colour, alpha and soft mask keep whatever
			// the node constructor gives them.
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.BlendMode = state.BlendMode;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InsertPlugin(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool flag)
		{
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.StrokePath);
			path.SplitAspect(ref newNode.LLX, ref newNode.LLY, ref newNode.URX, ref newNode.URY);
			// The path's bounds are widened by half the line width on every side so the box covers
			// the stroke outline. Example: bounds 0..10 with LineWidth 2 become -1..11.
			double lineWidth = state.LineWidth / 2d;
			newNode.LLX -= lineWidth; newNode.LLY -= lineWidth; newNode.URX += lineWidth; newNode.URY += lineWidth;
			double x1, y1, x2, y2;
			// Only the two corners are transformed, then re-sorted with Min and Max so LLX/LLY
			// stay below URX/URY even when the CTM mirrors an axis. Example: a CTM that negates y
			// maps -1 and 11 to 1 and -11, giving LLY -11 and URY 1.
			state.CTM.TransformPoint(newNode.LLX, newNode.LLY, out x1, out y1);
			state.CTM.TransformPoint(newNode.URX, newNode.URY, out x2, out y2);
			newNode.LLX = Math.Min(x1, x2); newNode.LLY = Math.Min(y1, y2);
			newNode.URX = Math.Max(x1, x2); newNode.URY = Math.Max(y1, y2);
			newNode.DisplayItem = path.EnablePath();
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			if (flag) newNode.Flags = 1;
			newNode.ColorSpace = state.StrokeColorSpace;
			newNode.Color = state.StrokeColor;
			newNode.Alpha = state.StrokeAlpha;
			newNode.Pattern = state.StrokePattern;
			newNode.StrokeCtx = new StrokeContext();
			newNode.StrokeCtx.LineJoin = state.LineJoin;
			newNode.StrokeCtx.LineCap = state.LineCap;
			newNode.StrokeCtx.LineWidth = state.LineWidth;
			newNode.StrokeCtx.MiterLimit = state.MiterLimit;
			// The remaining stroke context counters start at zero or false for every node, rather
			// than being copied from the state.
			newNode.StrokeCtx.Sn = 0;
			newNode.StrokeCtx.Bn = 0;
			newNode.StrokeCtx.IsDot = false;
			newNode.StrokeCtx.DashPattern = state.DashPattern;
			newNode.StrokeCtx.DashPhase = state.DashPhase;
			newNode.StrokeCtx.Toggle = false;
			newNode.StrokeCtx.Offset = 0;
			newNode.StrokeCtx.Phase = 0;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ProcessPackage(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool flag)
		{
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.FillPath);
			// Fill bounds are transformed and re-sorted the same way as stroke bounds, but without
			// widening for line width.
			path.SplitAspect(ref newNode.LLX, ref newNode.LLY, ref newNode.URX, ref newNode.URY);
			double x1, y1, x2, y2;
			state.CTM.TransformPoint(newNode.LLX, newNode.LLY, out x1, out y1);
			state.CTM.TransformPoint(newNode.URX, newNode.URY, out x2, out y2);
			newNode.LLX = Math.Min(x1, x2); newNode.LLY = Math.Min(y1, y2);
			newNode.URX = Math.Max(x1, x2); newNode.URY = Math.Max(y1, y2);
			newNode.DisplayItem = path.EnablePath();
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.ColorSpace = state.FillColorSpace;
			newNode.Color = state.FillColor;
			newNode.Alpha = state.FillAlpha;
			newNode.Pattern = state.FillPattern;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;
			// Flags is cleared first; then value 1 marks the flag argument and value 2 marks
			// even-odd filling. Example: flag true with EvenOdd gives 3.
			newNode.Flags = 0;
			if (flag) newNode.Flags |= 1;
			if (fillMode == Graphics.PdfFillMode.EvenOdd) newNode.Flags |= 2;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DetachContext(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool flag)
		{
			// Each clip raises state.ClipDepth before its node is recorded, and the clip node
			// keeps no bounding box.
			state.ClipDepth++;
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.ClipPath);
			newNode.DisplayItem = path.EnablePath();
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.ColorSpace = state.FillColorSpace;
			newNode.Color = state.FillColor;
			newNode.Alpha = state.FillAlpha;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;
			newNode.Flags = 0;
			if (fillMode == Graphics.PdfFillMode.EvenOdd) newNode.Flags |= 0x02;
			if (flag)
			{
				newNode.Flags |= 0x01;
				// With flag set, the low byte of SortDeployment goes into bits 24 to 31. Example:
				// SortDeployment 0x103 with a non-even-odd fill gives Flags 0x03000001.
				UInt32 sortMode = (UInt32)(state.SortDeployment & 0xff);
				newNode.Flags |= sortMode << 24;
			}

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RebuildDirectory(ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state)
		{
			// Stroke clips also raise ClipDepth and carry a full stroke context, but no bounds and
			// no pattern.
			state.ClipDepth++;
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
			newNode.DisplayItem = path.EnablePath();
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.ColorSpace = state.StrokeColorSpace;
			newNode.Color = state.StrokeColor;
			newNode.Alpha = state.StrokeAlpha;
			newNode.StrokeCtx = new StrokeContext();
			newNode.StrokeCtx.LineJoin = state.LineJoin;
			newNode.StrokeCtx.LineCap = state.LineCap;
			newNode.StrokeCtx.LineWidth = state.LineWidth;
			newNode.StrokeCtx.MiterLimit = state.MiterLimit;
			newNode.StrokeCtx.Sn = 0;
			newNode.StrokeCtx.Bn = 0;
			newNode.StrokeCtx.IsDot = false;
			newNode.StrokeCtx.DashPattern = state.DashPattern;
			newNode.StrokeCtx.DashPhase = state.DashPhase;
			newNode.StrokeCtx.Toggle = false;
			newNode.StrokeCtx.Offset = 0;
			newNode.StrokeCtx.Phase = 0;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CheckServer(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool isStroke)
		{
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.FillShading);
			newNode.DisplayItem = shading;
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			// Alpha follows isStroke, and a set flag ORs 0x04 into the Flags the new node starts
			// with.
			newNode.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;
			if (flag) newNode.Flags |= 0x04;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateEditor(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.FillImage);
			// Plain images take no colour, colour space or pattern from the state, unlike the
			// image-mask node below, which records the fill colour, space and pattern.
			newNode.DisplayItem = image;
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.Alpha = state.FillAlpha;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;
			newNode.Flags |= 0x10;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UncheckAddin(GraphicImage image, PdfRenderingGraphicsState state)
		{
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);
			newNode.DisplayItem = image;
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.ColorSpace = state.FillColorSpace;
			newNode.Color = state.FillColor;
			newNode.Alpha = state.FillAlpha;
			newNode.Pattern = state.FillPattern;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ExitTeltanex(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
			// A pattern tile start records only the pattern, the CTM and the soft mask.
			newNode.DisplayItem = pattern;
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.SoftMask = state.UpdateTeltanex;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddSelection(GraphicPattern pattern)
		{
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
			newNode.DisplayItem = pattern;
			// No state is passed in, so the end node gets a default-constructed PdfMatrix instead
			// of a CTM copy.
			newNode.CTM = new Graphics.PdfMatrix();

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void QuoteFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfMatrix matrix, bool isStroke)
		{
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);
			// DisplayItem pairs the path result with the stroke or fill pattern that isStroke
			// selects. Flags is 8 for a stroke and 0 for a fill, and the stroke context carries
			// only line width and miter limit.
			newNode.DisplayItem = new object[] { path.EnablePath(), isStroke ? state.StrokePattern : state.FillPattern };
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.Flags = isStroke ? 8 : 0u;
			newNode.StrokeCtx = new StrokeContext();
			newNode.StrokeCtx.LineWidth = state.LineWidth;
			newNode.StrokeCtx.MiterLimit = state.MiterLimit;
			newNode.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
			newNode.SoftMask = state.UpdateTeltanex;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void PublishDomain(double[] values, PdfRenderingGraphicsState state)
		{
			// Soft-mask begin and end nodes are recorded only when the state has a soft mask;
			// otherwise the call adds nothing.
			if (state.UpdateTeltanex != null)
			{
				PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
				newNode.DisplayItem = new object[] { state.UpdateTeltanex, values };
				newNode.SoftMask = state.UpdateTeltanex;
				newNode.CTM = new Graphics.PdfMatrix(state.CTM);

				captionList.Next = newNode;
				captionList = newNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UnregisterAction(PdfRenderingGraphicsState state)
		{
			if (state.UpdateTeltanex != null)
			{
				PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
				newNode.DisplayItem = state.UpdateTeltanex;
				newNode.SoftMask = state.UpdateTeltanex;
				newNode.CTM = new Graphics.PdfMatrix(state.CTM);

				captionList.Next = newNode;
				captionList = newNode;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void HideServer(PdfRenderingGraphicsState state)
		{
			// Unlike begin and end, SetSoftMask is recorded even when the soft mask is null.
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
			newNode.DisplayItem = state.UpdateTeltanex;
			newNode.SoftMask = state.UpdateTeltanex;
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void FormatImage(Double[] firstValues, Double[] secondValues, PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
		{
			// begin transparency group
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
			// DisplayItem lists group, then secondValues, then firstValues, which is the reverse
			// of the parameter order for the two arrays.
			newNode.DisplayItem = new object[] { group, secondValues, firstValues };
			newNode.CTM = new Graphics.PdfMatrix(state.CTM);
			newNode.Alpha = state.FillAlpha;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;

			captionList.Next = newNode;
			captionList = newNode;

			// The reset must come after the node is added: the node keeps the outer alpha, blend
			// mode and soft mask, while nodes recorded inside the group see full alpha, Normal
			// blending and no soft mask.
			state.FillAlpha = 1.0; state.StrokeAlpha = 1.0;
			state.BlendMode = Graphics.PdfBlendMode.Normal;
			state.UpdateTeltanex = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdatePane(PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
		{
			// end transparency group
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
			newNode.DisplayItem = group;
			// The end node takes alpha, blend mode and soft mask as the state holds them at this
			// call, together with a default-constructed matrix; nothing here restores the values
			// cleared when the group began.
			newNode.CTM = new Graphics.PdfMatrix();
			newNode.Alpha = state.FillAlpha;
			newNode.BlendMode = state.BlendMode;
			newNode.SoftMask = state.UpdateTeltanex;

			captionList.Next = newNode;
			captionList = newNode;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void CopyMenu()
		{
			// ParseComplete copies no state and becomes the new tail.
			PdfRenderNode newNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			captionList.Next = newNode;
			captionList = newNode;
		}
	}
}
