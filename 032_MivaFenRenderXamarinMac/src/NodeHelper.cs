/*
 * Turns the drawing callbacks inherited from PathContext into PdfRenderNode records and hands each
 * one, with the settings, to a PdfTileRenderer. Each override tags the node with a
 * PdfRenderCommand through UpdateOptions. It then copies the parts of the graphics state it needs
 * (CTM, colour, alpha, pattern, blend mode, soft mask) and packs options into Flags bits. Finally
 * it passes the node to renderer.DetachContext. Every method except CopyMenu refills the single
 * inherited sessionCollection node, so any field a method does not assign still holds the previous
 * command's value. Paired commands (save/restore, begin/end pattern tile, soft mask and
 * transparency group) are each emitted by a separate call writing one node.
 */
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Both fields are assigned only in the constructor and are passed along with every node sent
	/// to the renderer.
	/// </summary>
	internal class NodeHelper : PathContext
	{
		PdfRendererSettings settings;
		readonly PdfTileRenderer renderer;

		/// <summary>
		/// Creates the one StrokeContext that the stroke and stroke-clip commands reset and refill,
		/// rather than allocating one per stroke.
		/// </summary>
		internal NodeHelper(PdfTileRenderer renderer, PdfRendererSettings settings)
		{
			this.renderer = renderer;
			this.settings = settings;
			sessionCollection.StrokeCtx = new StrokeContext();
		}

		/// <summary>
		/// Exposes the renderer that receives every node.
		/// </summary>
		internal PdfTileRenderer ExtractRegistry => renderer;

		/// <summary>
		/// Stamps the command on the shared node and returns that same node, which callers assign
		/// back to sessionCollection; because the method is virtual, a subclass could return a
		/// different node instead.
		/// </summary>
		internal virtual PdfRenderNode UpdateOptions(PdfRenderCommand command)
		{
			sessionCollection.Command = command;

			return sessionCollection;
		}

		/// <summary>
		/// The EditorBrowsable Never attribute here and on the other overrides only hides them from
		/// IntelliSense. The save record carries the stroke-side colour fields, CTM, blend mode and
		/// soft mask, with Flags cleared.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SelectProcess(PdfRenderingGraphicsState state)
		{
			sessionCollection = UpdateOptions(PdfRenderCommand.SaveGraphicsState);

			sessionCollection.Flags = 0;
			sessionCollection.DisplayItem = state.ExitRegistry;
			sessionCollection.CTM.UpdateFrom(state.CTM);
			sessionCollection.ColorSpace = state.StrokeColorSpace;
			sessionCollection.Color = state.StrokeColor;
			sessionCollection.Alpha = state.StrokeAlpha;
			sessionCollection.Pattern = state.StrokePattern;
			sessionCollection.BlendMode = state.BlendMode;
			sessionCollection.SoftMask = state.UpdateTeltanex;
			renderer.DetachContext(sessionCollection, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SplitAspect(PdfRenderingGraphicsState state)
		{
			// Restore carries the same fields as save, taken from the state passed in at restore
			// time.
			sessionCollection = UpdateOptions(PdfRenderCommand.RestoreGraphicsState);
			sessionCollection.Flags = 0;
			sessionCollection.DisplayItem = state.ExitRegistry;
			sessionCollection.CTM.UpdateFrom(state.CTM);
			sessionCollection.ColorSpace = state.StrokeColorSpace;
			sessionCollection.Color = state.StrokeColor;
			sessionCollection.Alpha = state.StrokeAlpha;
			sessionCollection.Pattern = state.StrokePattern;
			sessionCollection.BlendMode = state.BlendMode;
			sessionCollection.SoftMask = state.UpdateTeltanex;
			renderer.DetachContext(sessionCollection, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExtractStore(PdfRenderingGraphicsState state)
		{
			// A blend-mode change sets only Flags, CTM and blend mode; colour, alpha, pattern and
			// mask keep whatever the previous node held.
			sessionCollection = UpdateOptions(PdfRenderCommand.SetBlendMode);
			sessionCollection.Flags = 0;
			sessionCollection.CTM.UpdateFrom(state.CTM);
			sessionCollection.BlendMode = state.BlendMode;
			renderer.DetachContext(sessionCollection, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void InsertPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool primaryFlag)
		{
			sessionCollection = UpdateOptions(PdfRenderCommand.StrokePath);

			sessionCollection.Flags = 0;

			// SplitAspect fills the four box fields in the path's own coordinates, before the CTM
			// is applied.
			path.SplitAspect(ref sessionCollection.LLX, ref sessionCollection.LLY, ref sessionCollection.URX, ref sessionCollection.URY);

			// The stroke reaches half the line width beyond the path on each side. For example,
			// box (0,0)-(10,4) with width 2 grows to (-1,-1)-(11,5).
			double halfLineWidth = state.LineWidth / 2;

			sessionCollection.LLX -= halfLineWidth;
			sessionCollection.LLY -= halfLineWidth;
			sessionCollection.URX += halfLineWidth;
			sessionCollection.URY += halfLineWidth;

			double llx;
			double lly;
			// All four corners are transformed, so under a rotation or skew the box still
			// encloses the whole transformed path.
			state.CTM.TransformPoint(sessionCollection.LLX, sessionCollection.LLY, out llx, out lly);

			double urx;
			double ury;
			state.CTM.TransformPoint(sessionCollection.URX, sessionCollection.URY, out urx, out ury);

			double ulx, uly, lrx, lry;
			state.CTM.TransformPoint(sessionCollection.LLX, sessionCollection.URY, out ulx, out uly);
			state.CTM.TransformPoint(sessionCollection.URX, sessionCollection.LLY, out lrx, out lry);

			// The min and max over the four transformed corners give the device-space box. Under a
			// 90° rotation (x,y)->(-y,x), box (-1,-1)-(11,5) has corners (1,-1), (-5,11), (-5,-1)
			// and (1,11), so it becomes (-5,-1)-(1,11).
			sessionCollection.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
			sessionCollection.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
			sessionCollection.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
			sessionCollection.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

			sessionCollection.DisplayItem = path;
			sessionCollection.CTM.UpdateFrom(state.CTM);

			// Bit 0x01 records primaryFlag; Flags was zeroed above, so assigning it loses nothing.
			if (primaryFlag)
				sessionCollection.Flags = 0x01;

			sessionCollection.ColorSpace = state.StrokeColorSpace;
			sessionCollection.Color = state.StrokeColor;
			sessionCollection.Alpha = state.StrokeAlpha;
			sessionCollection.Pattern = state.StrokePattern;

			// The shared StrokeContext still holds the previous stroke's arrays and counters. They
			// are cleared here, and Sn, Bn, Toggle, Offset and Phase are zeroed, before this
			// stroke's join, cap, width, miter and dash settings are copied in.
			Array.Clear(sessionCollection.StrokeCtx.Beg, 0, sessionCollection.StrokeCtx.Beg.Length);
			Array.Clear(sessionCollection.StrokeCtx.Seg, 0, sessionCollection.StrokeCtx.Seg.Length);

			sessionCollection.StrokeCtx.LineJoin = state.LineJoin;
			sessionCollection.StrokeCtx.LineCap = state.LineCap;
			sessionCollection.StrokeCtx.LineWidth = state.LineWidth;
			sessionCollection.StrokeCtx.MiterLimit = state.MiterLimit;
			sessionCollection.StrokeCtx.Sn = 0;
			sessionCollection.StrokeCtx.Bn = 0;
			sessionCollection.StrokeCtx.IsDot = false;
			sessionCollection.StrokeCtx.DashPattern = state.DashPattern;
			sessionCollection.StrokeCtx.DashPhase = state.DashPhase;
			sessionCollection.StrokeCtx.Toggle = false;
			sessionCollection.StrokeCtx.Offset = 0;
			sessionCollection.StrokeCtx.Phase = 0;

			sessionCollection.BlendMode = state.BlendMode;
			sessionCollection.SoftMask = state.UpdateTeltanex;

			this.renderer.DetachContext(sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ProcessPackage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool primaryFlag)
		{
			this.sessionCollection = UpdateOptions(PdfRenderCommand.FillPath);

			this.sessionCollection.Flags = 0;

			// The bounds are computed as for the stroke path but without widening by the line
			// width, since a fill has no stroke extent.
			path.SplitAspect(ref this.sessionCollection.LLX, ref this.sessionCollection.LLY, ref this.sessionCollection.URX, ref this.sessionCollection.URY);

			double llx;
			double lly;
			state.CTM.TransformPoint(this.sessionCollection.LLX, this.sessionCollection.LLY, out llx, out lly);

			double urx;
			double ury;
			state.CTM.TransformPoint(this.sessionCollection.URX, this.sessionCollection.URY, out urx, out ury);

			double ulx, uly, lrx, lry;
			state.CTM.TransformPoint(this.sessionCollection.LLX, this.sessionCollection.URY, out ulx, out uly);
			state.CTM.TransformPoint(this.sessionCollection.URX, this.sessionCollection.LLY, out lrx, out lry);

			this.sessionCollection.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
			this.sessionCollection.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
			this.sessionCollection.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
			this.sessionCollection.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

			this.sessionCollection.DisplayItem = path;
			this.sessionCollection.CTM.UpdateFrom(state.CTM);

			this.sessionCollection.ColorSpace = state.FillColorSpace;
			this.sessionCollection.Color = state.FillColor;
			this.sessionCollection.Alpha = state.FillAlpha;
			this.sessionCollection.Pattern = state.FillPattern;

			this.sessionCollection.BlendMode = state.BlendMode;
			this.sessionCollection.SoftMask = state.UpdateTeltanex;

			// Flags is rebuilt from zero here: 0x01 for primaryFlag plus 0x02 for even-odd. A
			// primary even-odd fill yields 3; a non-primary nonzero-winding fill yields 0.
			this.sessionCollection.Flags = 0;

			if (primaryFlag)
				this.sessionCollection.Flags += 1;

			if (fillMode == PdfFillMode.EvenOdd)
				this.sessionCollection.Flags += 2;

			this.renderer.DetachContext(this.sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void DetachContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool recordDepth)
		{
			// The state's clip depth is raised before the node is built, so each clip call adds
			// one level whatever the flags.
			state.ClipDepth += 1;

			this.sessionCollection = UpdateOptions(PdfRenderCommand.ClipPath);

			this.sessionCollection.Flags = 0;

			// No bounding box is computed for a clip, so the box fields are not assigned by this
			// command.
			this.sessionCollection.DisplayItem = path;
			this.sessionCollection.CTM.UpdateFrom(state.CTM);

			this.sessionCollection.ColorSpace = state.FillColorSpace;
			this.sessionCollection.Color = state.FillColor;
			this.sessionCollection.Alpha = state.FillAlpha;

			this.sessionCollection.BlendMode = state.BlendMode;
			this.sessionCollection.SoftMask = state.UpdateTeltanex;

			this.sessionCollection.Flags = 0;

			if (fillMode == PdfFillMode.EvenOdd)
				this.sessionCollection.Flags += 0x02;

			if (recordDepth)
			{
				this.sessionCollection.Flags += 1;

				// Only the low 8 bits of SortDeployment are kept and moved into the top byte. For
				// example, 0x1234 gives depth 0x34; with even-odd this makes Flags 0x02 + 1 +
				// 0x34000000 = 0x34000003.
				uint depth = (uint)(state.SortDeployment & 0xff);
				this.sessionCollection.Flags += (depth << 24);
			}

			this.renderer.DetachContext(this.sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RebuildDirectory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
		{
			// Like the path clip, this raises the clip depth first. The node then carries stroke
			// colour and a freshly reset StrokeContext, as in the stroke path command, but no
			// bounding box.
			state.ClipDepth += 1;

			sessionCollection = UpdateOptions(PdfRenderCommand.ClipStrokePath);

			sessionCollection.Flags = 0;

			sessionCollection.DisplayItem = path;
			sessionCollection.CTM.UpdateFrom(state.CTM);
			sessionCollection.ColorSpace = state.StrokeColorSpace;
			sessionCollection.Color = state.StrokeColor;
			sessionCollection.Alpha = state.StrokeAlpha;

			Array.Clear(sessionCollection.StrokeCtx.Beg, 0, sessionCollection.StrokeCtx.Beg.Length);
			Array.Clear(sessionCollection.StrokeCtx.Seg, 0, sessionCollection.StrokeCtx.Seg.Length);

			sessionCollection.StrokeCtx.LineJoin = state.LineJoin;
			sessionCollection.StrokeCtx.LineCap = state.LineCap;
			sessionCollection.StrokeCtx.LineWidth = state.LineWidth;
			sessionCollection.StrokeCtx.MiterLimit = state.MiterLimit;
			sessionCollection.StrokeCtx.Sn = 0;
			sessionCollection.StrokeCtx.Bn = 0;
			sessionCollection.StrokeCtx.IsDot = false;
			sessionCollection.StrokeCtx.DashPattern = state.DashPattern;
			sessionCollection.StrokeCtx.DashPhase = state.DashPhase;
			sessionCollection.StrokeCtx.Toggle = false;
			sessionCollection.StrokeCtx.Offset = 0;
			sessionCollection.StrokeCtx.Phase = 0;

			sessionCollection.BlendMode = state.BlendMode;
			sessionCollection.SoftMask = state.UpdateTeltanex;

			renderer.DetachContext(sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CheckServer(GraphicShading shading, PdfRenderingGraphicsState state, bool shadingFlag, bool isStroke)
		{
			// Alpha follows isStroke while bit 0x04 follows shadingFlag. No colour, colour space
			// or pattern is set, so those fields keep their previous values.
			this.sessionCollection = UpdateOptions(PdfRenderCommand.FillShading);

			this.sessionCollection.Flags = 0;

			this.sessionCollection.DisplayItem = shading;
			this.sessionCollection.CTM.UpdateFrom(state.CTM);

			this.sessionCollection.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;

			this.sessionCollection.BlendMode = state.BlendMode;
			this.sessionCollection.SoftMask = state.UpdateTeltanex;

			if (shadingFlag)
				this.sessionCollection.Flags += 0x04;

			this.renderer.DetachContext(this.sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UpdateEditor(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// Every image node carries bit 0x10 and the fill alpha; unlike the image mask below,
			// it sets no colour.
			sessionCollection = UpdateOptions(PdfRenderCommand.FillImage);
			sessionCollection.Flags = 0;
			sessionCollection.DisplayItem = image;
			sessionCollection.CTM.UpdateFrom(state.CTM);
			sessionCollection.Alpha = state.FillAlpha;
			sessionCollection.BlendMode = state.BlendMode;
			sessionCollection.SoftMask = state.UpdateTeltanex;
			sessionCollection.Flags |= 0x10;
			renderer.DetachContext(sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UncheckAddin(GraphicImage image, PdfRenderingGraphicsState state)
		{
			// An image mask is painted in the fill colour, so the fill colour space, colour and
			// pattern are copied along with the fill alpha.
			sessionCollection = UpdateOptions(PdfRenderCommand.FillImageMask);

			sessionCollection.Flags = 0;

			sessionCollection.DisplayItem = image;
			sessionCollection.CTM.UpdateFrom(state.CTM);

			sessionCollection.ColorSpace = state.FillColorSpace;
			sessionCollection.Color = state.FillColor;
			sessionCollection.Alpha = state.FillAlpha;
			sessionCollection.Pattern = state.FillPattern;

			sessionCollection.BlendMode = state.BlendMode;
			sessionCollection.SoftMask = state.UpdateTeltanex;

			renderer.DetachContext(sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExitTeltanex(GraphicPattern pattern, PdfRenderingGraphicsState state)
		{
			// Opens a pattern tile with the current CTM and soft mask; AddSelection emits the
			// matching end record.
			sessionCollection = UpdateOptions(PdfRenderCommand.BeginPatternTile);
			sessionCollection.Flags = 0;
			sessionCollection.DisplayItem = pattern;
			sessionCollection.CTM.UpdateFrom(state.CTM);
			sessionCollection.SoftMask = state.UpdateTeltanex;
			renderer.DetachContext(sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AddSelection(GraphicPattern pattern)
		{
			sessionCollection = UpdateOptions(PdfRenderCommand.EndPatternTile);

			sessionCollection.Flags = 0;

			sessionCollection.DisplayItem = pattern;
			// The end record gets a new PdfMatrix object instead of the state's CTM; later
			// UpdateFrom calls then write into this new matrix.
			sessionCollection.CTM = new PdfMatrix();

			renderer.DetachContext(sessionCollection, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void QuoteFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
		{
			this.sessionCollection = UpdateOptions(PdfRenderCommand.RenderPattern);
			// DisplayItem is a two-element array: the path, then the fill pattern, or the stroke
			// pattern when isStroke is set.
			this.sessionCollection.DisplayItem = new object[] { path, !isStroke ? state.FillPattern : state.StrokePattern };
			this.sessionCollection.CTM.UpdateFrom(state.CTM);
			// Flags is set outright: 0x08 for strokes, 0 for fills.
			this.sessionCollection.Flags = (uint)(isStroke ? 0x08 : 0);
			this.sessionCollection.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
			this.sessionCollection.SoftMask = state.UpdateTeltanex;
			this.renderer.DetachContext(this.sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void PublishDomain(double[] values, PdfRenderingGraphicsState state)
		{
			// With no soft mask in the state nothing is emitted, so begin-soft-mask nodes appear
			// only when a mask exists.
			if (state.UpdateTeltanex != null)
			{
				sessionCollection = UpdateOptions(PdfRenderCommand.BeginSoftMask);
				sessionCollection.Flags = 0;
				sessionCollection.DisplayItem = new object[] { state.UpdateTeltanex, values };
				sessionCollection.SoftMask = state.UpdateTeltanex;
				sessionCollection.CTM.UpdateFrom(state.CTM);
				renderer.DetachContext(sessionCollection, this.settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UnregisterAction(PdfRenderingGraphicsState state)
		{
			// Mirrors PublishDomain: the end node is sent only when the state holds a soft mask.
			if (state.UpdateTeltanex != null)
			{
				sessionCollection = UpdateOptions(PdfRenderCommand.EndSoftMask);
				sessionCollection.Flags = 0;
				sessionCollection.DisplayItem = state.UpdateTeltanex;
				sessionCollection.SoftMask = state.UpdateTeltanex;
				sessionCollection.CTM.UpdateFrom(state.CTM);
				renderer.DetachContext(sessionCollection, settings);
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void HideServer(PdfRenderingGraphicsState state)
		{
			// Unlike the begin and end calls, this emits even when the soft mask is null, passing
			// null as both the display item and the mask.
			sessionCollection = UpdateOptions(PdfRenderCommand.SetSoftMask);
			sessionCollection.Flags = 0;
			sessionCollection.DisplayItem = state.UpdateTeltanex;
			sessionCollection.SoftMask = state.UpdateTeltanex;
			sessionCollection.CTM.UpdateFrom(state.CTM);
			renderer.DetachContext(sessionCollection, settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FormatImage(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			this.sessionCollection = UpdateOptions(PdfRenderCommand.BeginTransparencyGroup);
			this.sessionCollection.Flags = 0;
			// The array order is group, secondValues, firstValues, which is the reverse of the
			// parameter order for the two arrays.
			this.sessionCollection.DisplayItem = new object[] { group, secondValues, firstValues };

			this.sessionCollection.CTM.UpdateFrom(state.CTM);
			this.sessionCollection.Alpha = state.FillAlpha;
			this.sessionCollection.BlendMode = state.BlendMode;
			this.sessionCollection.SoftMask = state.UpdateTeltanex;

			// The group's alpha, blend mode and soft mask were copied into the node above.
			// Resetting them on the state afterwards means content drawn inside the group starts
			// opaque, with Normal blending and no mask. Doing the reset first would record the
			// neutral values in the node instead.
			state.FillAlpha = 1.0;
			state.StrokeAlpha = 1.0;
			state.BlendMode = PdfBlendMode.Normal;
			state.UpdateTeltanex = null;
			this.renderer.DetachContext(this.sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UpdatePane(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
		{
			// Records the state's alpha, blend mode and soft mask as they stand at the end call,
			// and uses a new PdfMatrix as the pattern tile end does.
			sessionCollection = UpdateOptions(PdfRenderCommand.EndTransparencyGroup);
			sessionCollection.Flags = 0;
			sessionCollection.DisplayItem = group;
			sessionCollection.CTM = new PdfMatrix();
			sessionCollection.Alpha = state.FillAlpha;
			sessionCollection.BlendMode = state.BlendMode;
			sessionCollection.SoftMask = state.UpdateTeltanex;
			renderer.DetachContext(sessionCollection, this.settings);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CopyMenu()
		{
			// Unlike every other command, completion builds a new node rather than refilling the
			// shared one, and sets no further fields before sending it.
			sessionCollection = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			renderer.DetachContext(sessionCollection, settings);
		}
	}
}
