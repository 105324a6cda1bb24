/*
 * Translates each drawing, clipping, masking, pattern and group operation into one reusable
 * PdfRenderNode and passes it, with the settings, to the PdfTileRenderer through DisableMethod.
 * PdfRenderCommandBase creates that node with a new matrix, keeps it in m_PixRender and supplies
 * no-op virtual hooks. PdfRenderingCommand overrides those hooks. Each override calls PixRender to
 * stamp the command kind onto the same node, resets Flags, copies the parts of the graphics state
 * it needs, and then dispatches. Because the node is shared, any field an override does not set
 * keeps the value left by the previous operation. Close swaps in a fresh ParseComplete node for
 * the final dispatch.
 */
namespace MivaFen.Render.Xamarin.Mac {

	using System;
	using System.ComponentModel;



	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using MivaFen.Render.Xamarin;

	class PdfRenderingCommand : PdfRenderCommandBase {

		private PdfRendererSettings m_Settings;
		private PdfTileRenderer m_Renderer;

		/// <summary>
		/// The base constructor runs first and has already created m_PixRender, so a StrokeContext
		/// can be attached here. Every stroke and clip-stroke command then reuses this one context
		/// object.
		/// </summary>
		internal PdfRenderingCommand(PdfTileRenderer renderer, PdfRendererSettings settings) {
			m_Renderer = renderer;
			m_Settings = settings;
			m_PixRender.StrokeCtx = new StrokeContext();
		}

		internal PdfTileRenderer Renderer { get { return m_Renderer; } }

		/// <summary>
		/// Returns the shared node rather than a new one and changes only its Command. Callers
		/// assign the result back to m_PixRender, which leaves it the same object. An override that
		/// returned a different node would change which object later field writes go to.
		/// </summary>
		internal virtual PdfRenderNode PixRender(PdfRenderCommand command) {
			m_PixRender.Command = command;
			return m_PixRender;
		}

		/// <summary>
		/// Emits SaveGraphicsState with the stroke colour space, colour, alpha and pattern, plus
		/// the blend mode and state.ClosePlugin as soft mask; no fill values are copied.
		/// state.GenerateToolbar becomes the display item.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BeginPage(PdfRenderingGraphicsState state) {
			m_PixRender = PixRender(PdfRenderCommand.SaveGraphicsState);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = state.GenerateToolbar;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.ColorSpace = state.StrokeColorSpace;
			m_PixRender.Color = state.StrokeColor;
			m_PixRender.Alpha = state.StrokeAlpha;
			m_PixRender.Pattern = state.StrokePattern;
			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// Mirrors BeginPage field for field, but emits RestoreGraphicsState instead.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FinishPage(PdfRenderingGraphicsState state) {
			m_PixRender = PixRender(PdfRenderCommand.RestoreGraphicsState);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = state.GenerateToolbar;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.ColorSpace = state.StrokeColorSpace;
			m_PixRender.Color = state.StrokeColor;
			m_PixRender.Alpha = state.StrokeAlpha;
			m_PixRender.Pattern = state.StrokePattern;
			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// Writes only the CTM and blend mode. Colour, alpha, pattern and soft mask on the node
		/// still hold whatever the previous command set.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OpenPage(PdfRenderingGraphicsState state) {
			m_PixRender = PixRender(PdfRenderCommand.SetBlendMode);
			m_PixRender.Flags = 0;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.BlendMode = state.BlendMode;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}//OpenPage

		/// <summary>
		/// Computes a device-space box for the stroke. BuildPlugin writes four extents into the
		/// node by ref, the box is widened by half the line width to include the stroke's outer
		/// edge, and all four corners then pass through the CTM.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool overPrint) {
			m_PixRender = PixRender(PdfRenderCommand.StrokePath);
			m_PixRender.Flags = 0;

			path.BuildPlugin(ref m_PixRender.LLX, ref m_PixRender.LLY, ref m_PixRender.URX, ref m_PixRender.URY);

			// Example: LineWidth 2 with extents (0,0)-(10,5) gives adj 1 and a box of
			// (-1,-1)-(11,6). The widening happens in user space, before the CTM is applied.
			var adj = (state.LineWidth / 2);
			m_PixRender.LLX -= adj;
			m_PixRender.LLY -= adj;
			m_PixRender.URX += adj;
			m_PixRender.URY += adj;

			double llx, lly;
			state.CTM.TransformPoint(m_PixRender.LLX, m_PixRender.LLY, out llx, out lly);

			double urx, ury;
			state.CTM.TransformPoint(m_PixRender.URX, m_PixRender.URY, out urx, out ury);

			double lrx, lry;
			state.CTM.TransformPoint(m_PixRender.URX, m_PixRender.LLY, out lrx, out lry);

			double ulx, uly;
			state.CTM.TransformPoint(m_PixRender.LLX, m_PixRender.URY, out ulx, out uly);

			// All four corners are transformed, so Min/Max covers flipped, rotated or skewed
			// boxes.
			m_PixRender.LLX = Math.Min(Math.Min(llx, urx), Math.Min(lrx, ulx));
			m_PixRender.LLY = Math.Min(Math.Min(lly, ury), Math.Min(lry, uly));
			m_PixRender.URX = Math.Max(Math.Max(llx, urx), Math.Max(lrx, ulx));
			m_PixRender.URY = Math.Max(Math.Max(lly, ury), Math.Max(lry, uly));

			m_PixRender.DisplayItem = path;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			// Flags was zeroed above, so overprint leaves 0x1 as the only bit set for a stroke.
			if (overPrint) { m_PixRender.Flags = 0x1; }
			m_PixRender.ColorSpace = state.StrokeColorSpace;
			m_PixRender.Color = state.StrokeColor;
			m_PixRender.Alpha = state.StrokeAlpha;
			m_PixRender.Pattern = state.StrokePattern;

			// Clearing Beg and Seg and zeroing the counters, toggle, offset and phase gives each
			// stroke fresh dash and segment state. Without this, values from earlier strokes would
			// remain in the shared context.
			Array.Clear(m_PixRender.StrokeCtx.Beg, 0, m_PixRender.StrokeCtx.Beg.Length);
			Array.Clear(m_PixRender.StrokeCtx.Seg, 0, m_PixRender.StrokeCtx.Seg.Length);
			m_PixRender.StrokeCtx.LineJoin = state.LineJoin;
			m_PixRender.StrokeCtx.LineCap = state.LineCap;
			m_PixRender.StrokeCtx.LineWidth = state.LineWidth;
			m_PixRender.StrokeCtx.MiterLimit = state.MiterLimit;
			m_PixRender.StrokeCtx.Sn = 0;
			m_PixRender.StrokeCtx.Bn = 0;
			m_PixRender.StrokeCtx.IsDot = false;
			m_PixRender.StrokeCtx.DashPattern = state.DashPattern;
			m_PixRender.StrokeCtx.DashPhase = state.DashPhase;
			m_PixRender.StrokeCtx.Toggle = false;
			m_PixRender.StrokeCtx.Offset = 0;
			m_PixRender.StrokeCtx.Phase = 0;

			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// Uses the same corner transform and min/max box as StrokePath, but without the half-width
		/// widening. Fill colour space, colour, alpha and pattern are copied in place of the stroke
		/// values.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool overPrint) {
			m_PixRender = PixRender(PdfRenderCommand.FillPath);
			m_PixRender.Flags = 0;

			path.BuildPlugin(ref m_PixRender.LLX, ref m_PixRender.LLY, ref m_PixRender.URX, ref m_PixRender.URY);

			double llx, lly;
			state.CTM.TransformPoint(m_PixRender.LLX, m_PixRender.LLY, out llx, out lly);

			double urx, ury;
			state.CTM.TransformPoint(m_PixRender.URX, m_PixRender.URY, out urx, out ury);

			double lrx, lry;
			state.CTM.TransformPoint(m_PixRender.URX, m_PixRender.LLY, out lrx, out lry);

			double ulx, uly;
			state.CTM.TransformPoint(m_PixRender.LLX, m_PixRender.URY, out ulx, out uly);

			m_PixRender.LLX = Math.Min(Math.Min(llx, urx), Math.Min(lrx, ulx));
			m_PixRender.LLY = Math.Min(Math.Min(lly, ury), Math.Min(lry, uly));
			m_PixRender.URX = Math.Max(Math.Max(llx, urx), Math.Max(lrx, ulx));
			m_PixRender.URY = Math.Max(Math.Max(lly, ury), Math.Max(lry, uly));

			m_PixRender.DisplayItem = path;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.ColorSpace = state.FillColorSpace;
			m_PixRender.Color = state.FillColor;
			m_PixRender.Alpha = state.FillAlpha;
			m_PixRender.Pattern = state.FillPattern;
			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;

			// Flags is 1 for overprint plus 2 for even-odd fill. An overprinted even-odd fill
			// gives 3, and a plain nonzero fill without overprint gives 0.
			m_PixRender.Flags = 0;
			if (overPrint) { m_PixRender.Flags += 1; }
			if (fillMode == PdfFillMode.EvenOdd) { m_PixRender.Flags += 2; }

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// Increments ClipDepth on the caller's state before anything is emitted, so every call
		/// raises it. No box is computed, and Pattern stays as the previous command left it.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool overPrint) {
			state.ClipDepth++;

			m_PixRender = PixRender(PdfRenderCommand.ClipPath);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = path;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.ColorSpace = state.FillColorSpace;
			m_PixRender.Color = state.FillColor;
			m_PixRender.Alpha = state.FillAlpha;
			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;

			m_PixRender.Flags = 0;
			if (fillMode == PdfFillMode.EvenOdd) { m_PixRender.Flags += 2; }
			// With overprint, the low byte of state.CloneNode is placed in bits 24 to 31 alongside
			// bit 0. For example, CloneNode 0x1234 with even-odd fill gives 2 + 1 + 0x34000000 =
			// 0x34000003. Without overprint, that byte is not stored.
			if (overPrint) {
				m_PixRender.Flags += 1;
				uint i = (uint)(state.CloneNode & 0xFF);
				m_PixRender.Flags += (i << 24);
			}

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// Like ClipPath, this raises ClipDepth first. It copies stroke colour values and
		/// reinitialises the shared StrokeContext exactly as StrokePath does, so the current width,
		/// joins, caps, miter limit and dash settings travel with the clip.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) {
			state.ClipDepth++;

			m_PixRender = PixRender(PdfRenderCommand.ClipStrokePath);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = path;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.ColorSpace = state.StrokeColorSpace;
			m_PixRender.Color = state.StrokeColor;
			m_PixRender.Alpha = state.StrokeAlpha;

			Array.Clear(m_PixRender.StrokeCtx.Beg, 0, m_PixRender.StrokeCtx.Beg.Length);
			Array.Clear(m_PixRender.StrokeCtx.Seg, 0, m_PixRender.StrokeCtx.Seg.Length);
			m_PixRender.StrokeCtx.LineJoin = state.LineJoin;
			m_PixRender.StrokeCtx.LineCap = state.LineCap;
			m_PixRender.StrokeCtx.LineWidth = state.LineWidth;
			m_PixRender.StrokeCtx.MiterLimit = state.MiterLimit;
			m_PixRender.StrokeCtx.Sn = 0;
			m_PixRender.StrokeCtx.Bn = 0;
			m_PixRender.StrokeCtx.IsDot = false;
			m_PixRender.StrokeCtx.DashPattern = state.DashPattern;
			m_PixRender.StrokeCtx.DashPhase = state.DashPhase;
			m_PixRender.StrokeCtx.Toggle = false;
			m_PixRender.StrokeCtx.Offset = 0;
			m_PixRender.StrokeCtx.Phase = 0;

			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// isStroke only selects which alpha is used. Overprint is recorded as bit 0x4 here, not
		/// 0x1 as in the path commands, and no colour or pattern is set.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool overPrint, bool isStroke) {
			m_PixRender = PixRender(PdfRenderCommand.FillShading);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = shading;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;
			if (overPrint) {
				m_PixRender.Flags += 0x4;
			}

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// Sets 0x10 on a Flags value that was just zeroed, so every image command carries exactly
		/// 0x10.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState state) {
			m_PixRender = PixRender(PdfRenderCommand.FillImage);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = image;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.Alpha = state.FillAlpha;
			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;
			m_PixRender.Flags |= 0x10;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// Unlike FillImage, this copies the fill colour space, colour and pattern, and it sets no
		/// flag bits.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FillImageMask(GraphicImage imageMask, PdfRenderingGraphicsState state) {
			m_PixRender = PixRender(PdfRenderCommand.FillImageMask);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = imageMask;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.ColorSpace = state.FillColorSpace;
			m_PixRender.Color = state.FillColor;
			m_PixRender.Alpha = state.FillAlpha;
			m_PixRender.Pattern = state.FillPattern;
			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// Only the CTM and soft mask accompany the pattern. Alpha and blend mode stay as the
		/// previous command left them.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BeginImagePattern(GraphicPattern pattern, PdfRenderingGraphicsState state) {
			m_PixRender = PixRender(PdfRenderCommand.BeginPatternTile);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = pattern;
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.SoftMask = state.ClosePlugin;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}//BeginImagePattern

		/// <summary>
		/// Replaces the node's CTM with a new matrix object instead of updating it. Later
		/// UpdateFrom calls then write into that new object rather than the matrix shared before.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EndImagePattern(GraphicPattern pattern) {
			m_PixRender = PixRender(PdfRenderCommand.EndPatternTile);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = pattern;
			m_PixRender.CTM = new PdfMatrix();//identity

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}//EndImagePattern

		/// <summary>
		/// DisplayItem is a two-element array: the path, plus the stroke or fill pattern chosen by
		/// isStroke. Flags is assigned directly as 8 for strokes and 0 for fills.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OutlinePattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix patternMatrix, bool isStroke) {
			m_PixRender = PixRender(PdfRenderCommand.RenderPattern);
			m_PixRender.DisplayItem = new object[] { path, isStroke ? state.StrokePattern : state.FillPattern };
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.Flags = isStroke ? (uint)8 : 0;
			m_PixRender.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
			m_PixRender.SoftMask = state.ClosePlugin;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}//OutlinePattern

		/// <summary>
		/// Dispatches nothing when state.ClosePlugin is null. Otherwise the node carries an array
		/// of that object and the bbox.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BeginMask(double[] bbox, PdfRenderingGraphicsState state) {
			if (state.ClosePlugin != null) {
				m_PixRender = PixRender(PdfRenderCommand.BeginSoftMask);
				m_PixRender.Flags = 0;
				m_PixRender.DisplayItem = new object[] { state.ClosePlugin, bbox };
				m_PixRender.SoftMask = state.ClosePlugin;
				m_PixRender.CTM.UpdateFrom(state.CTM);

				m_Renderer.DisableMethod(m_PixRender, m_Settings);
			}
		}//BeginMask

		/// <summary>
		/// Uses the same null test as BeginMask. The begin and end commands therefore pair up only
		/// if state.ClosePlugin is null, or non-null, at both calls.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EndMask(PdfRenderingGraphicsState state) {
			if (state.ClosePlugin != null) {
				m_PixRender = PixRender(PdfRenderCommand.EndSoftMask);
				m_PixRender.Flags = 0;
				m_PixRender.DisplayItem = state.ClosePlugin;
				m_PixRender.SoftMask = state.ClosePlugin;
				m_PixRender.CTM.UpdateFrom(state.CTM);

				m_Renderer.DisableMethod(m_PixRender, m_Settings);
			}
		}//EndMask

		/// <summary>
		/// Unlike BeginMask and EndMask, this dispatches even when state.ClosePlugin is null,
		/// passing null as both the display item and the soft mask.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SetSoftMask(PdfRenderingGraphicsState state) {
			m_PixRender = PixRender(PdfRenderCommand.SetSoftMask);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = state.ClosePlugin;
			m_PixRender.SoftMask = state.ClosePlugin;
			m_PixRender.CTM.UpdateFrom(state.CTM);

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}//SetSoftMask

		/// <summary>
		/// Copies the current fill alpha, blend mode and soft mask into the node before resetting
		/// them on the caller's state. The node keeps the outer values, while content drawn after
		/// this call sees alpha 1, Normal blending and no soft mask. Moving the reset above the
		/// copy would lose the outer values.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void BeginGroup(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup groupAttribs) {
			m_PixRender = PixRender(PdfRenderCommand.BeginTransparencyGroup);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = new object[] { groupAttribs, matrix, bbox };
			m_PixRender.CTM.UpdateFrom(state.CTM);
			m_PixRender.Alpha = state.FillAlpha;
			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;

			//reset fill and stroke alpha, blendmode and mask
			state.FillAlpha = 1;
			state.StrokeAlpha = 1;
			state.BlendMode = PdfBlendMode.Normal;
			state.ClosePlugin = null;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// Reads alpha, blend mode and mask from the state as they are now; it does not restore
		/// what BeginGroup cleared. The CTM is replaced with a new matrix, as in EndImagePattern.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void EndGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup groupAttribs) {
			m_PixRender = PixRender(PdfRenderCommand.EndTransparencyGroup);
			m_PixRender.Flags = 0;
			m_PixRender.DisplayItem = groupAttribs;
			m_PixRender.CTM = new MivaFen.Graphics.PdfMatrix();
			m_PixRender.Alpha = state.FillAlpha;
			m_PixRender.BlendMode = state.BlendMode;
			m_PixRender.SoftMask = state.ClosePlugin;

			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

		/// <summary>
		/// Builds a new ParseComplete node instead of reusing the shared one. Afterwards Command no
		/// longer equals NullCommand, and the StrokeContext attached in the constructor stays on
		/// the old node.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void Close() {
			m_PixRender = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			m_Renderer.DisableMethod(m_PixRender, m_Settings);
		}

	}

	/// <summary>
	/// Holds the shared node and no-op virtual hooks. FillClipPath, ClearPath, BeginLayer and
	/// EndLayer have no override in PdfRenderingCommand, so on that class they do nothing.
	/// </summary>
	class PdfRenderCommandBase {
		protected PdfRenderNode m_PixRender;
		/// <summary>
		/// Points at the node created in the constructor. Because PixRender returns that same node,
		/// NullCommand and Command stay the same object until Close or the Command setter replaces
		/// m_PixRender.
		/// </summary>
		protected PdfRenderNode m_EmptyPixRender;

		internal PdfRenderCommandBase() {
			m_PixRender = new PdfRenderNode(PdfRenderCommand.None);
			m_PixRender.CTM = new PdfMatrix();
			m_EmptyPixRender = m_PixRender;
		}

		internal PdfRenderNode Command { get { return m_PixRender; } set { m_PixRender = value; } }

		internal PdfRenderNode NullCommand { get { return m_EmptyPixRender; } }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void BeginPage(PdfRenderingGraphicsState state) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void FinishPage(PdfRenderingGraphicsState state) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void OpenPage(PdfRenderingGraphicsState state) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool overPrint) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool overPrint) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void FillClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool overPrint) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool overPrint) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void ClearPath() {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool overPrint, bool isStroke) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void FillImage(GraphicImage image, PdfRenderingGraphicsState state) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void FillImageMask(GraphicImage imageMask, PdfRenderingGraphicsState state) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void BeginImagePattern(GraphicPattern pattern, PdfRenderingGraphicsState state) {
		}//BeginImagePattern

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void EndImagePattern(GraphicPattern pattern) {
		}//EndImagePattern

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void OutlinePattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke) {
		}//OutlinePattern

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void BeginMask(double[] bbox, PdfRenderingGraphicsState state) {
		}//BeginMask

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void EndMask(PdfRenderingGraphicsState state) {
		}//EndMask

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void SetSoftMask(PdfRenderingGraphicsState state) {
		}//SetSoftMask

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void BeginLayer(double[] bbox, PdfRenderingGraphicsState state) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void EndLayer(PdfRenderingGraphicsState state) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void BeginGroup(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup groupAttribs) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void EndGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup groupAttribs) {
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal virtual void Close() {
		}

	}//class PdfRenderCommandBase
}//namespace MivaFen.Render.Xamarin.Mac
