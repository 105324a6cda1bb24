/*
 * Turns PDF drawing callbacks into a stream of render commands for a tile renderer, and adds two
 * small helpers: a closed rectangle path built from four bounds, and a settable point pair.
 * IconSet overrides each callback of its base class. Each one picks a PdfRenderCommand through
 * OpenStream, copies the part of the current graphics state it needs (CTM, colour, alpha, pattern,
 * blend mode, soft mask, stroke settings) onto one node, and passes that node with the stored
 * settings to the tile renderer's RemovePlugin. Flags packs per-command bits such as bbox-only,
 * even-odd fill and a clip identifier.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Every handler except the end-of-page one writes into the node held in nextVersion, which
	/// OpenStream hands back unchanged. A field that a handler does not assign still holds the
	/// value left by the previous command.
	/// </summary>
	class IconSet : SymbolToken
	{
		/// <summary>
		/// The renderer and settings are kept for the object's lifetime and passed on by every
		/// handler. The node gets a fresh StrokeContext here, which the stroke handlers later clear
		/// and refill instead of replacing.
		/// </summary>
		internal IconSet (PdfTileRenderer tileRenderer, PdfRendererSettings settings)
		{
			_tileRenderer = tileRenderer;
			this._settings = settings;
			nextVersion.StrokeCtx = new StrokeContext ();
		}

		/// <summary>
		/// Returns the tile renderer given to the constructor.
		/// </summary>
		internal PdfTileRenderer ExitNetwork {
			get { return _tileRenderer; }
		}

		/// <summary>
		/// Only sets the command on the shared node and returns that same node, so callers keep
		/// assigning into one object rather than a new one per command.
		/// </summary>
		internal virtual PdfRenderNode OpenStream (PdfRenderCommand saveGraphicsState)
		{
			nextVersion.Command = saveGraphicsState;

			return nextVersion;
		}

		/// <summary>
		/// Emits a save-state node with the full stroke-side paint state: colour space, colour,
		/// alpha and pattern, plus blend mode and soft mask. The stroke values are used here, not
		/// the fill values.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void CloneActivator (PdfRenderingGraphicsState renderingGraphicsState)
		{
			nextVersion = OpenStream (PdfRenderCommand.SaveGraphicsState);
			nextVersion.Flags = 0;
			nextVersion.DisplayItem = renderingGraphicsState.DisconnectAssistant;
			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);
			nextVersion.ColorSpace = renderingGraphicsState.StrokeColorSpace;
			nextVersion.Color = renderingGraphicsState.StrokeColor;
			nextVersion.Alpha = renderingGraphicsState.StrokeAlpha;
			nextVersion.Pattern = renderingGraphicsState.StrokePattern;
			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		/// <summary>
		/// Mirrors the save handler field for field but tags the node as a restore. The node
		/// therefore carries the state as it stands when this callback runs.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void NavigateAssembly (PdfRenderingGraphicsState renderingGraphicsState)
		{
			nextVersion = OpenStream (PdfRenderCommand.RestoreGraphicsState);
			nextVersion.Flags = 0;
			nextVersion.DisplayItem = renderingGraphicsState.DisconnectAssistant;
			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);
			nextVersion.ColorSpace = renderingGraphicsState.StrokeColorSpace;
			nextVersion.Color = renderingGraphicsState.StrokeColor;
			nextVersion.Alpha = renderingGraphicsState.StrokeAlpha;
			nextVersion.Pattern = renderingGraphicsState.StrokePattern;
			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		/// <summary>
		/// Emits a blend-mode change. Only Flags, CTM and BlendMode are written, so colour, display
		/// item and other fields keep whatever the previous command set.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void SearchTreeNode (PdfRenderingGraphicsState renderingGraphicsState)
		{
			nextVersion = OpenStream (PdfRenderCommand.SetBlendMode);
			nextVersion.Flags = 0;
			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);
			nextVersion.BlendMode = renderingGraphicsState.BlendMode;

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void FreePane (ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState renderingGraphicsState, bool updatingBboxOnly)
		{
			nextVersion = OpenStream (PdfRenderCommand.StrokePath);
			nextVersion.Flags = 0;

			// The four ref arguments receive the path's bounds, which the following steps treat as
			// a box in user space before any transform.
			graphicPath.NavigateAssembly (ref nextVersion.LLX, ref nextVersion.LLY, ref nextVersion.URX, ref nextVersion.URY);

			// expand by half the line width
			double lw2 = renderingGraphicsState.LineWidth / 2;
			// The widening happens before the transform, so it is in user units. A 4-unit line on
			// a box from (10,10) to (20,20) gives (8,8) to (22,22).
			nextVersion.LLX -= lw2;
			nextVersion.LLY -= lw2;
			nextVersion.URX += lw2;
			nextVersion.URY += lw2;

			// transform bbox
			double x1, y1, x2, y2, x3, y3, x4, y4;
			// All four corners are mapped because a rotating or skewing CTM can push any corner to
			// the extreme. If the CTM maps (x,y) to (x−y, x+y), the unit box's corners land at
			// (0,0), (0,2), (−1,1) and (1,1). The min/max then gives x from −1 to 1, where LL and
			// UR alone would give 0 to 0.
			renderingGraphicsState.CTM.TransformPoint (nextVersion.LLX, nextVersion.LLY, out x1, out y1);
			renderingGraphicsState.CTM.TransformPoint (nextVersion.URX, nextVersion.URY, out x2, out y2);
			renderingGraphicsState.CTM.TransformPoint (nextVersion.LLX, nextVersion.URY, out x3, out y3);
			renderingGraphicsState.CTM.TransformPoint (nextVersion.URX, nextVersion.LLY, out x4, out y4);
			nextVersion.LLX = Math.Min (Math.Min (x1, x2), Math.Min (x3, x4));
			nextVersion.LLY = Math.Min (Math.Min (y1, y2), Math.Min (y3, y4));
			nextVersion.URX = Math.Max (Math.Max (x1, x2), Math.Max (x3, x4));
			nextVersion.URY = Math.Max (Math.Max (y1, y2), Math.Max (y3, y4));

			nextVersion.DisplayItem = graphicPath;

			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

			// Bbox-only stroking sets Flags to exactly 1, overwriting the 0 written above.
			if (updatingBboxOnly) {
				nextVersion.Flags = 1;
			}

			nextVersion.ColorSpace = renderingGraphicsState.StrokeColorSpace;
			nextVersion.Color = renderingGraphicsState.StrokeColor;
			nextVersion.Alpha = renderingGraphicsState.StrokeAlpha;
			nextVersion.Pattern = renderingGraphicsState.StrokePattern;

			// The stroke context is shared across stroke nodes, so its segment buffers, counters
			// and dash state are reset here. Without this, a stroke would start from the previous
			// stroke's leftovers. Only the join, cap, width, miter and dash values come from the
			// graphics state.
			Array.Clear (nextVersion.StrokeCtx.Beg, 0, nextVersion.StrokeCtx.Beg.Length);
			Array.Clear (nextVersion.StrokeCtx.Seg, 0, nextVersion.StrokeCtx.Seg.Length);
			nextVersion.StrokeCtx.LineJoin = renderingGraphicsState.LineJoin;
			nextVersion.StrokeCtx.LineCap = renderingGraphicsState.LineCap;
			nextVersion.StrokeCtx.LineWidth = renderingGraphicsState.LineWidth;
			nextVersion.StrokeCtx.MiterLimit = renderingGraphicsState.MiterLimit;
			nextVersion.StrokeCtx.Sn = 0;
			nextVersion.StrokeCtx.Bn = 0;
			nextVersion.StrokeCtx.IsDot = false;
			nextVersion.StrokeCtx.DashPattern = renderingGraphicsState.DashPattern;
			nextVersion.StrokeCtx.DashPhase = renderingGraphicsState.DashPhase;
			nextVersion.StrokeCtx.Toggle = false;
			nextVersion.StrokeCtx.Offset = 0;
			nextVersion.StrokeCtx.Phase = 0;

			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ConnectPage (ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState renderingGraphicsState, PdfFillMode fillMode, bool updatingBboxOnly)
		{
			// Builds a fill node with the same transformed bounding box as stroking, but without
			// the half-line-width widening, and with the fill-side colour, alpha and pattern.
			nextVersion = OpenStream (PdfRenderCommand.FillPath);
			nextVersion.Flags = 0;

			graphicPath.NavigateAssembly (ref nextVersion.LLX, ref nextVersion.LLY, ref nextVersion.URX, ref nextVersion.URY);

			// transform bbox
			double x1, y1, x2, y2, x3, y3, x4, y4;
			renderingGraphicsState.CTM.TransformPoint (nextVersion.LLX, nextVersion.LLY, out x1, out y1);
			renderingGraphicsState.CTM.TransformPoint (nextVersion.URX, nextVersion.URY, out x2, out y2);
			renderingGraphicsState.CTM.TransformPoint (nextVersion.LLX, nextVersion.URY, out x3, out y3);
			renderingGraphicsState.CTM.TransformPoint (nextVersion.URX, nextVersion.LLY, out x4, out y4);
			nextVersion.LLX = Math.Min (Math.Min (x1, x2), Math.Min (x3, x4));
			nextVersion.LLY = Math.Min (Math.Min (y1, y2), Math.Min (y3, y4));
			nextVersion.URX = Math.Max (Math.Max (x1, x2), Math.Max (x3, x4));
			nextVersion.URY = Math.Max (Math.Max (y1, y2), Math.Max (y3, y4));

			nextVersion.DisplayItem = graphicPath;

			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

			nextVersion.ColorSpace = renderingGraphicsState.FillColorSpace;
			nextVersion.Color = renderingGraphicsState.FillColor;
			nextVersion.Alpha = renderingGraphicsState.FillAlpha;
			nextVersion.Pattern = renderingGraphicsState.FillPattern;

			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			// Flags is rebuilt from zero as a sum of bits: 1 for bbox-only and 2 for even-odd. An
			// even-odd bbox-only fill therefore carries 3.
			nextVersion.Flags = 0;
			if (updatingBboxOnly) {
				nextVersion.Flags++;
			}

			if (fillMode == PdfFillMode.EvenOdd) {
				nextVersion.Flags += 2;
			}

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemovePlugin (ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState renderingGraphicsState, PdfFillMode fillMode, bool updatingBboxOnly)
		{
			// One more clip is recorded on the graphics state before the clip node is sent, so the
			// count rises even when the node is bbox-only.
			renderingGraphicsState.ClipDepth++;

			// A clip node has no bounding box computed and takes the fill colour, colour space and
			// alpha, but not the pattern.
			nextVersion = OpenStream (PdfRenderCommand.ClipPath);
			nextVersion.Flags = 0;
			nextVersion.DisplayItem = graphicPath;

			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

			nextVersion.ColorSpace = renderingGraphicsState.FillColorSpace;
			nextVersion.Color = renderingGraphicsState.FillColor;
			nextVersion.Alpha = renderingGraphicsState.FillAlpha;

			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			nextVersion.Flags = 0;
			// Even-odd adds 2. Bbox-only adds 1 and puts the low byte of CloneQueue in the top 8
			// bits. With even-odd, bbox-only and CloneQueue 0x1234, Flags becomes 2 + 1 + (0x34 <<
			// 24) = 0x34000003. Only 256 distinct identifiers fit, so higher bits of CloneQueue
			// are dropped.
			if (fillMode == PdfFillMode.EvenOdd) {
				nextVersion.Flags += 2;
			}

			if (updatingBboxOnly) {
				nextVersion.Flags++;

				uint id = (uint)(renderingGraphicsState.CloneQueue & 0xFF);
				nextVersion.Flags = nextVersion.Flags + (id << 24);
			}

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void NavigateCommand (ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState renderingGraphicsState)
		{
			// Stroke clipping also raises the clip count first. It then fills the stroke-side
			// paint values and resets the shared stroke context the same way as stroking, so the
			// clip outline follows the current line settings.
			renderingGraphicsState.ClipDepth++;

			nextVersion = OpenStream (PdfRenderCommand.ClipStrokePath);
			nextVersion.Flags = 0;

			nextVersion.DisplayItem = graphicPath;

			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

			nextVersion.ColorSpace = renderingGraphicsState.StrokeColorSpace;
			nextVersion.Color = renderingGraphicsState.StrokeColor;
			nextVersion.Alpha = renderingGraphicsState.StrokeAlpha;

			Array.Clear (nextVersion.StrokeCtx.Beg, 0, nextVersion.StrokeCtx.Beg.Length);
			Array.Clear (nextVersion.StrokeCtx.Seg, 0, nextVersion.StrokeCtx.Seg.Length);
			nextVersion.StrokeCtx.LineJoin = renderingGraphicsState.LineJoin;
			nextVersion.StrokeCtx.LineCap = renderingGraphicsState.LineCap;
			nextVersion.StrokeCtx.LineWidth = renderingGraphicsState.LineWidth;
			nextVersion.StrokeCtx.MiterLimit = renderingGraphicsState.MiterLimit;
			nextVersion.StrokeCtx.Sn = 0;
			nextVersion.StrokeCtx.Bn = 0;
			nextVersion.StrokeCtx.IsDot = false;
			nextVersion.StrokeCtx.DashPattern = renderingGraphicsState.DashPattern;
			nextVersion.StrokeCtx.DashPhase = renderingGraphicsState.DashPhase;
			nextVersion.StrokeCtx.Toggle = false;
			nextVersion.StrokeCtx.Offset = 0;
			nextVersion.StrokeCtx.Phase = 0;

			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RemoveReference (GraphicShading shading, PdfRenderingGraphicsState renderingGraphicsState,
			bool updatingBboxOnly, bool isStroke)
		{
			// The shading node takes its alpha from the stroke or the fill side, depending on
			// isStroke. Bbox-only is marked with 4 here rather than 1 as in the path handlers.
			nextVersion = OpenStream (PdfRenderCommand.FillShading);
			nextVersion.Flags = 0;
			nextVersion.DisplayItem = shading;

			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

			nextVersion.Alpha = isStroke ? renderingGraphicsState.StrokeAlpha : renderingGraphicsState.FillAlpha;

			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			if (updatingBboxOnly) {
				nextVersion.Flags += 4;
			}

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisconnectFunction (GraphicImage image, PdfRenderingGraphicsState renderingGraphicsState)
		{
			// Flags is zeroed and then ORed with 0x10, so an image node always carries exactly
			// 0x10. Only alpha, blend mode and soft mask are copied; colour and pattern are not.
			nextVersion = OpenStream (PdfRenderCommand.FillImage);
			nextVersion.Flags = 0;
			nextVersion.DisplayItem = image;

			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

			nextVersion.Alpha = renderingGraphicsState.FillAlpha;

			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			nextVersion.Flags = nextVersion.Flags | 0x10;
			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdatePartition (GraphicImage image, PdfRenderingGraphicsState renderingGraphicsState)
		{
			// An image mask paints with the current fill colour, colour space, alpha and pattern,
			// so those are copied, unlike the plain image handler above.
			nextVersion = OpenStream (PdfRenderCommand.FillImageMask);
			nextVersion.Flags = 0;
			nextVersion.DisplayItem = image;

			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

			nextVersion.ColorSpace = renderingGraphicsState.FillColorSpace;
			nextVersion.Color = renderingGraphicsState.FillColor;
			nextVersion.Alpha = renderingGraphicsState.FillAlpha;
			nextVersion.Pattern = renderingGraphicsState.FillPattern;

			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void InsertToolbox (GraphicPattern pattern, PdfRenderingGraphicsState renderingGraphicsState)
		{
			// Starting a pattern tile records the pattern, the current CTM and the soft mask only,
			// with no colour or alpha.
			nextVersion = OpenStream (PdfRenderCommand.BeginPatternTile);
			nextVersion.Flags = 0;
			nextVersion.DisplayItem = pattern;
			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AttachMenu (GraphicPattern pattern)
		{
			// Replacing CTM with a new matrix makes this node carry identity. Later UpdateFrom
			// calls then write into this new matrix object instead of the earlier one.
			nextVersion = OpenStream (PdfRenderCommand.EndPatternTile);
			nextVersion.Flags = 0;
			nextVersion.DisplayItem = pattern;

			// identity
			nextVersion.CTM = new PdfMatrix ();

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisposeStub (ExtensibleGraphicPath graphicPath, PdfRenderingGraphicsState renderingGraphicsState,
			PdfMatrix patternCTM, bool isStroke)
		{
			// DisplayItem pairs the path with the pattern from the stroke or the fill side. Flags
			// is set outright to 8 for stroke or 0 for fill, without a prior reset.
			nextVersion = OpenStream (PdfRenderCommand.RenderPattern);
			nextVersion.DisplayItem = new object[] {
				graphicPath,
				isStroke ? renderingGraphicsState.StrokePattern : renderingGraphicsState.FillPattern
			};

			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

			nextVersion.Flags = (uint)(isStroke ? 8 : 0);
			nextVersion.Alpha = isStroke ? renderingGraphicsState.StrokeAlpha : renderingGraphicsState.FillAlpha;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void ListAssistant (double [] matte, PdfRenderingGraphicsState renderingGraphicsState)
		{
			// Nothing is emitted when there is no soft-mask group. When one exists, the node
			// carries that group together with the matte values.
			if (renderingGraphicsState.GenerateGroup != null) {
				nextVersion = OpenStream (PdfRenderCommand.BeginSoftMask);
				nextVersion.Flags = 0;
				nextVersion.DisplayItem = new object[] { renderingGraphicsState.GenerateGroup, matte };
				nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

				nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

				_tileRenderer.RemovePlugin (nextVersion, _settings);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void JoinCommand (PdfRenderingGraphicsState renderingGraphicsState)
		{
			// Like the begin handler, nothing is emitted when no soft-mask group is set, so begin
			// and end nodes only appear as a pair if the group stays set between the calls.
			if (renderingGraphicsState.GenerateGroup != null) {
				nextVersion = OpenStream (PdfRenderCommand.EndSoftMask);
				nextVersion.Flags = 0;
				nextVersion.DisplayItem = renderingGraphicsState.GenerateGroup;
				nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

				nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

				_tileRenderer.RemovePlugin (nextVersion, _settings);
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void OpenContext (PdfRenderingGraphicsState renderingGraphicsState)
		{
			// Unlike the begin and end handlers, this one always emits a node, even when the
			// soft-mask group is null.
			nextVersion = OpenStream (PdfRenderCommand.SetSoftMask);
			nextVersion.Flags = 0;
			nextVersion.DisplayItem = renderingGraphicsState.GenerateGroup;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void IncreaseDockingPane (double [] transparencyGroupBBox, double [] controlHandlerBBox,
			PdfRenderingGraphicsState renderingGraphicsState, PdfTransparencyGroup transparencyGroup)
		{
			nextVersion = OpenStream (PdfRenderCommand.BeginTransparencyGroup);
			nextVersion.Flags = 0;
			// DisplayItem holds the group and both boxes in the order group, controlHandlerBBox,
			// transparencyGroupBBox.
			nextVersion.DisplayItem = new object[] { transparencyGroup, controlHandlerBBox, transparencyGroupBBox };

			nextVersion.CTM.UpdateFrom (renderingGraphicsState.CTM);

			// The outer alpha, blend mode and soft mask are captured on the node before the state
			// is reset below. Reversing the order would send the reset values instead.
			nextVersion.Alpha = renderingGraphicsState.FillAlpha;
			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			// Content inside the group then starts from alpha 1, Normal blend and no soft mask,
			// and the outer values travel only on the group node. The changes are made directly on
			// the caller's graphics state object.
			renderingGraphicsState.FillAlpha = 1;
			renderingGraphicsState.StrokeAlpha = 1;

			renderingGraphicsState.BlendMode = PdfBlendMode.Normal;

			renderingGraphicsState.GenerateGroup = null;

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void RebuildMemory (PdfRenderingGraphicsState renderingGraphicsState, PdfTransparencyGroup transparencyGroup)
		{
			// The end node uses an identity CTM and reads alpha, blend mode and soft mask from the
			// state as it stands at this call.
			nextVersion = OpenStream (PdfRenderCommand.EndTransparencyGroup);
			nextVersion.Flags = 0;
			nextVersion.DisplayItem = transparencyGroup;

			// identity
			nextVersion.CTM = new PdfMatrix ();

			nextVersion.Alpha = renderingGraphicsState.FillAlpha;
			nextVersion.BlendMode = renderingGraphicsState.BlendMode;
			nextVersion.SoftMask = renderingGraphicsState.GenerateGroup;

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		[System.ComponentModel.EditorBrowsableAttribute (System.ComponentModel.EditorBrowsableState.Never)]
		internal override void DisconnectMenuItem ()
		{
			// end of page

			nextVersion = new PdfRenderNode (PdfRenderCommand.ParseComplete);

			_tileRenderer.RemovePlugin (nextVersion, _settings);
		}

		/// <summary>
		/// Both are assigned once in the constructor and read by every handler when forwarding a
		/// node.
		/// </summary>
		private PdfTileRenderer _tileRenderer;
		private PdfRendererSettings _settings;
	}

	class EditorHelper : ExtensibleGraphicPath
	{
		/// <summary>
		/// Expects at least four values, read as two x bounds (indexes 0 and 2) and two y bounds
		/// (indexes 1 and 3). Fewer values throw IndexOutOfRangeException.
		/// </summary>
		internal EditorHelper (double [] points)
			: base (8)
		{
			// The corners are written in order (x0,y0), (x1,y0), (x1,y1), (x0,y1). For input
			// {1,2,5,7} that gives (1,2), (5,2), (5,7), (1,7).
			this.points [0] = points [0];
			this.points [1] = points [1];
			this.points [2] = points [2];
			this.points [3] = points [1];
			this.points [4] = points [2];
			this.points [5] = points [3];
			this.points [6] = points [0];
			this.points [7] = points [3];
			// Both counts start at index 0 and cover the whole points array plus the five
			// operators written below.
			this.pointsCount = this.points.Length;
			this.pointsStart = 0;

			// The first point starts a subpath and three lines follow. The last operator closes it
			// and takes no point, so the outline is a closed rectangle.
			this.operators [0] = (int)PathPointType.Move;
			this.operators [1] = (int)PathPointType.Line;
			this.operators [2] = (int)PathPointType.Line;
			this.operators [3] = (int)PathPointType.Line;
			this.operators [4] = CLOSE_PATH;
			this.operatorsCount = 5;
			this.operatorsStart = 0;
		}

		/// <summary>
		/// Overrides the base hook with no action, so calling it leaves this rectangle's points and
		/// operators as built.
		/// </summary>
		internal override void CloneActivator ()
		{
		}
	}

	/// <summary>
	/// A settable pair of doubles. SavePartition reads and writes the first value and
	/// DeployResource the second.
	/// </summary>
	class FileSite
	{
		/// <summary>
		/// The parameterless constructor leaves both values at 0.
		/// </summary>
		internal FileSite ()
		{ }

		internal FileSite (double x, double y)
		{
			this._x = x;
			this._y = y;
		}

		internal double SavePartition {
			get { return _x; }
			set { _x = value; }
		}

		internal double DeployResource {
			get { return _y; }
			set { _y = value; }
		}

		private double _x;
		private double _y;
	}
}
