/*
 * Turns graphics-state and drawing callbacks into render-command nodes and hands each one to a
 * tile renderer. Every override follows one pattern. SearchReference stamps a command onto the
 * single shared node in currentWrapper. The method then copies the parts of the graphics state
 * that command needs (transform, color, alpha, blend mode, soft mask, stroke settings) onto that
 * node. Finally it passes the node to IncreaseDockingPane on the tile renderer, together with the
 * renderer settings given at construction. Because the node is reused, any field a command does
 * not assign keeps the previous command's value; RemoveCondition ends the sequence with a new node
 * carrying ParseComplete.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Render.Mono
{
	class DatabaseStream : TemplateSet
	{
		#region private fields
		/// <summary>
		/// Renderer settings passed unchanged with every emitted node. Several overrides name their
		/// graphics-state parameter sessionEnabled, so inside them this field is reached only
		/// through this.
		/// </summary>
		private PdfRendererSettings sessionEnabled;
		/// <summary>
		/// Tile renderer that receives every node. Some overrides have a parameter of another type
		/// with this same name, so there the field must be written as this.syncObjectID.
		/// </summary>
		private PdfTileRenderer syncObjectID;
        #endregion

		#region constructors
        internal DatabaseStream(PdfTileRenderer activeNode, PdfRendererSettings sessionEnabled)
		{
			syncObjectID = activeNode;
			this.sessionEnabled = sessionEnabled;
			// One StrokeContext hangs on the shared node and is reused by every stroke and
			// stroke-clip command, which is why those commands clear its arrays and counters
			// before filling it.
			currentWrapper.StrokeCtx = new StrokeContext();
		}
		#endregion

		#region internal properties
        internal PdfTileRenderer LoadDeployment { get { return syncObjectID; } }
		#endregion

        #region internal methods
        /// <summary>
        /// Allocates nothing: it overwrites Command on the node already held in currentWrapper and
        /// returns that same object. Anything the tile renderer keeps a reference to is therefore
        /// changed by the next command. Being virtual, a subclass may return a different node.
        /// </summary>
        internal virtual PdfRenderNode SearchReference(PdfRenderCommand activeNode)
		{
			currentWrapper.Command = activeNode;
			return currentWrapper;
		}
        #endregion

        #region overridden methods
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteAspect(PdfRenderingGraphicsState activeNode)
		{
			// Save carries only the stroke-side color state; fill color space, fill color, fill
			// alpha and fill pattern are not copied and keep earlier values.
			currentWrapper = this.SearchReference(PdfRenderCommand.SaveGraphicsState);
			currentWrapper.Flags = 0;
			currentWrapper.DisplayItem = activeNode.EnableDialog;
			currentWrapper.CTM.UpdateFrom(activeNode.CTM);
			currentWrapper.ColorSpace = activeNode.StrokeColorSpace;
			currentWrapper.Color = activeNode.StrokeColor;
			currentWrapper.Alpha = activeNode.StrokeAlpha;
			currentWrapper.Pattern = activeNode.StrokePattern;
			currentWrapper.BlendMode = activeNode.BlendMode;
			currentWrapper.SoftMask = activeNode.ReplaceAssistant;
			this.syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitBookmark(PdfRenderingGraphicsState activeNode)
		{
			// Field for field the same as QuoteAspect; only the command differs.
			currentWrapper = this.SearchReference(PdfRenderCommand.RestoreGraphicsState);
			currentWrapper.Flags = 0;
			currentWrapper.DisplayItem = activeNode.EnableDialog;
			currentWrapper.CTM.UpdateFrom(activeNode.CTM);
			currentWrapper.ColorSpace = activeNode.StrokeColorSpace;
			currentWrapper.Color = activeNode.StrokeColor;
			currentWrapper.Alpha = activeNode.StrokeAlpha;
			currentWrapper.Pattern = activeNode.StrokePattern;
			currentWrapper.BlendMode = activeNode.BlendMode;
			currentWrapper.SoftMask = activeNode.ReplaceAssistant;
			this.syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ProcessGroup(PdfRenderingGraphicsState activeNode)
		{
			// Only the transform and blend mode are refreshed; color, alpha, pattern, soft mask
			// and DisplayItem still hold whatever the previous command left.
			currentWrapper = this.SearchReference(PdfRenderCommand.SetBlendMode);
			currentWrapper.Flags = 0;
			currentWrapper.CTM.UpdateFrom(activeNode.CTM);
			currentWrapper.BlendMode = activeNode.BlendMode;
			this.syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitWindow(ExtensibleGraphicPath activeNode, PdfRenderingGraphicsState sessionEnabled, bool syncObjectID)
		{
			currentWrapper = this.SearchReference(PdfRenderCommand.StrokePath);
			currentWrapper.Flags = 0;

			// get bounding rectangle of path in device space
			activeNode.ExitBookmark(ref currentWrapper.LLX, ref currentWrapper.LLY, ref currentWrapper.URX, ref currentWrapper.URY);
			// Half the line width pads the path box in user space so the stroke's outer edge is
			// included. Example: box (0,0)-(10,10) with LineWidth 2 becomes (-1,-1)-(11,11).
			double lineWidth = sessionEnabled.LineWidth / 2;
			currentWrapper.LLX -= lineWidth;
			currentWrapper.LLY -= lineWidth;
			currentWrapper.URX += lineWidth;
			currentWrapper.URY += lineWidth;
			double x, y;
            // Only two opposite corners are transformed. With a CTM mapping (x,y) to (2x, 100-2y),
            // the padded corners give (-2,102) and (22,78). The min/max below reorders them to LLX
            // -2, LLY 78, URX 22, URY 102.
            sessionEnabled.CTM.TransformPoint(currentWrapper.LLX, currentWrapper.LLY, out x, out y);
			double x2, y2;
            sessionEnabled.CTM.TransformPoint(currentWrapper.URX, currentWrapper.URY, out x2, out y2);
			currentWrapper.LLX = Math.Min(x, x2);
			currentWrapper.LLY = Math.Min(y, y2);
			currentWrapper.URX = Math.Max(x, x2);
			currentWrapper.URY = Math.Max(y, y2);

			currentWrapper.DisplayItem = activeNode;
			currentWrapper.CTM.UpdateFrom(sessionEnabled.CTM);
			// Flag value 1 is set only when the boolean argument is true; otherwise Flags stays 0.
			if (syncObjectID)
				currentWrapper.Flags = 1;
			currentWrapper.ColorSpace = sessionEnabled.StrokeColorSpace;
			currentWrapper.Color = sessionEnabled.StrokeColor;
			currentWrapper.Alpha = sessionEnabled.StrokeAlpha;
			currentWrapper.Pattern = sessionEnabled.StrokePattern;
			// Clears the segment and start arrays and zeroes the counters, dash position and
			// toggle, so nothing from an earlier stroke on the reused context carries into this
			// one.
			Array.Clear(currentWrapper.StrokeCtx.Beg, 0, currentWrapper.StrokeCtx.Beg.Length);
			Array.Clear(currentWrapper.StrokeCtx.Seg, 0, currentWrapper.StrokeCtx.Seg.Length);
			currentWrapper.StrokeCtx.LineJoin = sessionEnabled.LineJoin;
			currentWrapper.StrokeCtx.LineCap = sessionEnabled.LineCap;
			currentWrapper.StrokeCtx.LineWidth = sessionEnabled.LineWidth;
			currentWrapper.StrokeCtx.MiterLimit = sessionEnabled.MiterLimit;
			currentWrapper.StrokeCtx.Sn = 0;
			currentWrapper.StrokeCtx.Bn = 0;
			currentWrapper.StrokeCtx.IsDot = false;
			currentWrapper.StrokeCtx.DashPattern = sessionEnabled.DashPattern;
			currentWrapper.StrokeCtx.DashPhase = sessionEnabled.DashPhase;
			currentWrapper.StrokeCtx.Toggle = false;
			currentWrapper.StrokeCtx.Offset = 0;
			currentWrapper.StrokeCtx.Phase = 0.0;
			currentWrapper.BlendMode = sessionEnabled.BlendMode;
			currentWrapper.SoftMask = sessionEnabled.ReplaceAssistant;
			this.syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectControl(ExtensibleGraphicPath activeNode, PdfRenderingGraphicsState sessionEnabled, MivaFen.Graphics.PdfFillMode syncObjectID, bool currentWrapper)
		{
			this.currentWrapper = this.SearchReference(PdfRenderCommand.FillPath);
			this.currentWrapper.Flags = 0;

			// get bounding rectangle of path in device space
			activeNode.ExitBookmark(ref this.currentWrapper.LLX, ref this.currentWrapper.LLY, ref this.currentWrapper.URX, ref this.currentWrapper.URY);
			double x, y;
            sessionEnabled.CTM.TransformPoint(this.currentWrapper.LLX, this.currentWrapper.LLY, out x, out y);
			double x2, y2;
            sessionEnabled.CTM.TransformPoint(this.currentWrapper.URX, this.currentWrapper.URY, out x2, out y2);
			this.currentWrapper.LLX = Math.Min(x, x2);
			this.currentWrapper.LLY = Math.Min(y, y2);
			this.currentWrapper.URX = Math.Max(x, x2);
			this.currentWrapper.URY = Math.Max(y, y2);

			this.currentWrapper.DisplayItem = activeNode;
			this.currentWrapper.CTM.UpdateFrom(sessionEnabled.CTM);
			this.currentWrapper.ColorSpace = sessionEnabled.FillColorSpace;
			this.currentWrapper.Color = sessionEnabled.FillColor;
			this.currentWrapper.Alpha = sessionEnabled.FillAlpha;
			this.currentWrapper.Pattern = sessionEnabled.FillPattern;
			this.currentWrapper.BlendMode = sessionEnabled.BlendMode;
			this.currentWrapper.SoftMask = sessionEnabled.ReplaceAssistant;

			// Flags is rebuilt from zero: +1 for the boolean argument, +2 for even-odd fill.
			// Example: true with EvenOdd gives 3, false with any other mode gives 0.
			this.currentWrapper.Flags = 0;
			if (currentWrapper)
				this.currentWrapper.Flags += 1;
			if (syncObjectID == MivaFen.Graphics.PdfFillMode.EvenOdd)
				this.currentWrapper.Flags += 2;

			this.syncObjectID.IncreaseDockingPane(this.currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseDockingPane(ExtensibleGraphicPath activeNode, PdfRenderingGraphicsState sessionEnabled, MivaFen.Graphics.PdfFillMode syncObjectID, bool currentWrapper)
		{
			// Each clip call raises ClipDepth on the caller's graphics state by one, before the
			// node is built; nothing in this class lowers it.
			sessionEnabled.ClipDepth += 1;

			this.currentWrapper = this.SearchReference(PdfRenderCommand.ClipPath);
			this.currentWrapper.Flags = 0;
			this.currentWrapper.DisplayItem = activeNode;
			this.currentWrapper.CTM.UpdateFrom(sessionEnabled.CTM);
			this.currentWrapper.ColorSpace = sessionEnabled.FillColorSpace;
			this.currentWrapper.Color = sessionEnabled.FillColor;
			this.currentWrapper.Alpha = sessionEnabled.FillAlpha;
			this.currentWrapper.BlendMode = sessionEnabled.BlendMode;
			this.currentWrapper.SoftMask = sessionEnabled.ReplaceAssistant;

			this.currentWrapper.Flags = 0;
			if (syncObjectID == MivaFen.Graphics.PdfFillMode.EvenOdd)
				this.currentWrapper.Flags += 2;

			if (currentWrapper)
			{
				this.currentWrapper.Flags += 1;
				// The low byte of TestSelection goes into the top eight bits. Example:
				// TestSelection 0x1234 with even-odd and the flag true gives 0x34000000 + 2 + 1 =
				// 0x34000003. Without the flag the top byte stays zero.
				uint testValue = (uint)(sessionEnabled.TestSelection & 0xFF);
				this.currentWrapper.Flags += testValue << 24;
			}
			this.syncObjectID.IncreaseDockingPane(this.currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderClient(ExtensibleGraphicPath activeNode, PdfRenderingGraphicsState sessionEnabled)
		{
			// Stroke clips also raise ClipDepth. Unlike StrokePath, no bounding box or flags are
			// computed, so LLX..URY keep the previous command's values.
			sessionEnabled.ClipDepth += 1;

			currentWrapper = this.SearchReference(PdfRenderCommand.ClipStrokePath);
			currentWrapper.Flags = 0;
			currentWrapper.DisplayItem = activeNode;
			currentWrapper.CTM.UpdateFrom(sessionEnabled.CTM);
			currentWrapper.ColorSpace = sessionEnabled.StrokeColorSpace;
			currentWrapper.Color = sessionEnabled.StrokeColor;
			currentWrapper.Alpha = sessionEnabled.StrokeAlpha;
			Array.Clear(currentWrapper.StrokeCtx.Beg, 0, currentWrapper.StrokeCtx.Beg.Length);
			Array.Clear(currentWrapper.StrokeCtx.Seg, 0, currentWrapper.StrokeCtx.Seg.Length);
			currentWrapper.StrokeCtx.LineJoin = sessionEnabled.LineJoin;
			currentWrapper.StrokeCtx.LineCap = sessionEnabled.LineCap;
			currentWrapper.StrokeCtx.LineWidth = sessionEnabled.LineWidth;
			currentWrapper.StrokeCtx.MiterLimit = sessionEnabled.MiterLimit;
			currentWrapper.StrokeCtx.Sn = 0;
			currentWrapper.StrokeCtx.Bn = 0;
			currentWrapper.StrokeCtx.IsDot = false;
			currentWrapper.StrokeCtx.DashPattern = sessionEnabled.DashPattern;
			currentWrapper.StrokeCtx.DashPhase = sessionEnabled.DashPhase;
			currentWrapper.StrokeCtx.Toggle = false;
			currentWrapper.StrokeCtx.Offset = 0;
			currentWrapper.StrokeCtx.Phase = 0.0;
			currentWrapper.BlendMode = sessionEnabled.BlendMode;
			currentWrapper.SoftMask = sessionEnabled.ReplaceAssistant;
			syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterAddin(GraphicShading activeNode, PdfRenderingGraphicsState sessionEnabled, bool syncObjectID, bool currentWrapper)
		{
			this.currentWrapper = this.SearchReference(PdfRenderCommand.FillShading);
			this.currentWrapper.Flags = 0;
			this.currentWrapper.DisplayItem = activeNode;
			this.currentWrapper.CTM.UpdateFrom(sessionEnabled.CTM);
			// The boolean chooses stroke alpha over fill alpha; color, color space and pattern are
			// not set for shadings.
			this.currentWrapper.Alpha = currentWrapper ? sessionEnabled.StrokeAlpha : sessionEnabled.FillAlpha;
			this.currentWrapper.BlendMode = sessionEnabled.BlendMode;
			this.currentWrapper.SoftMask = sessionEnabled.ReplaceAssistant;

			if (syncObjectID)
			{
				// Value 4 marks the first boolean argument; it is the only bit this method can
				// set.
				this.currentWrapper.Flags += 4;
			}
			this.syncObjectID.IncreaseDockingPane(this.currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckDatabase(GraphicImage activeNode, PdfRenderingGraphicsState sessionEnabled)
		{
			currentWrapper = this.SearchReference(PdfRenderCommand.FillImage);
			currentWrapper.Flags = 0;
			currentWrapper.DisplayItem = activeNode;
			currentWrapper.CTM.UpdateFrom(sessionEnabled.CTM);
			currentWrapper.Alpha = sessionEnabled.FillAlpha;
			currentWrapper.BlendMode = sessionEnabled.BlendMode;
			currentWrapper.SoftMask = sessionEnabled.ReplaceAssistant;

			// 0x10 is the only flag an image node carries. Color, color space and pattern are left
			// from earlier commands.
			currentWrapper.Flags |= (byte)0x10;
			syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertTemplate(GraphicImage activeNode, PdfRenderingGraphicsState sessionEnabled)
		{
			// An image mask is painted with the current fill, so the full fill-side color state is
			// copied, unlike FillImage.
			currentWrapper = this.SearchReference(PdfRenderCommand.FillImageMask);
			currentWrapper.Flags = 0;
			currentWrapper.DisplayItem = activeNode;
			currentWrapper.CTM.UpdateFrom(sessionEnabled.CTM);
			currentWrapper.ColorSpace = sessionEnabled.FillColorSpace;
			currentWrapper.Color = sessionEnabled.FillColor;
			currentWrapper.Alpha = sessionEnabled.FillAlpha;
			currentWrapper.Pattern = sessionEnabled.FillPattern;
			currentWrapper.BlendMode = sessionEnabled.BlendMode;
			currentWrapper.SoftMask = sessionEnabled.ReplaceAssistant;
			syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreasePartition(GraphicPattern activeNode, PdfRenderingGraphicsState sessionEnabled)
		{
			// Only transform and soft mask are set for a tile start; alpha, blend mode and colors
			// keep earlier values.
			currentWrapper = this.SearchReference(PdfRenderCommand.BeginPatternTile);
			currentWrapper.Flags = 0;
			currentWrapper.DisplayItem = activeNode;
			currentWrapper.CTM.UpdateFrom(sessionEnabled.CTM);
			currentWrapper.SoftMask = sessionEnabled.ReplaceAssistant;
			syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SavePartition(GraphicPattern activeNode)
		{
			currentWrapper = this.SearchReference(PdfRenderCommand.EndPatternTile);
			currentWrapper.Flags = 0;
			currentWrapper.DisplayItem = activeNode;
			// Replaces the node's matrix object instead of copying into it, so later UpdateFrom
			// calls on the shared node write into this new matrix.
			currentWrapper.CTM = new MivaFen.Graphics.PdfMatrix();
			syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachActivator(ExtensibleGraphicPath activeNode, PdfRenderingGraphicsState sessionEnabled, MivaFen.Graphics.PdfMatrix syncObjectID, bool currentWrapper)
		{
			this.currentWrapper = this.SearchReference(PdfRenderCommand.RenderPattern);
			// Two-element payload in the order path, pattern; the pattern is the stroke pattern
			// when the boolean is true, else the fill pattern.
			this.currentWrapper.DisplayItem = new object[] { activeNode, (currentWrapper) ? sessionEnabled.StrokePattern : sessionEnabled.FillPattern };
			this.currentWrapper.CTM.UpdateFrom(sessionEnabled.CTM);
			// Flags is assigned outright: 8 for a stroked pattern, 0 for a filled one. BlendMode
			// is not set and keeps the previous value.
			this.currentWrapper.Flags = (uint)((currentWrapper) ? 8 : 0);
			this.currentWrapper.Alpha = (currentWrapper) ? sessionEnabled.StrokeAlpha : sessionEnabled.FillAlpha;
			this.currentWrapper.SoftMask = sessionEnabled.ReplaceAssistant;
			this.syncObjectID.IncreaseDockingPane(this.currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployPage(double[] activeNode, PdfRenderingGraphicsState sessionEnabled)
		{
			// With no soft mask in the state, no node is emitted at all.
			if (sessionEnabled.ReplaceAssistant != null)
			{
				currentWrapper = this.SearchReference(PdfRenderCommand.BeginSoftMask);
				currentWrapper.Flags = 0;
				currentWrapper.DisplayItem = new object[] { sessionEnabled.ReplaceAssistant, activeNode };
				currentWrapper.SoftMask = sessionEnabled.ReplaceAssistant;
				currentWrapper.CTM.UpdateFrom(sessionEnabled.CTM);
				syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachToolbox(PdfRenderingGraphicsState activeNode)
		{
			// Same null test as DeployPage, so begin and end nodes are produced only while a soft
			// mask is set on the state passed in.
			if (activeNode.ReplaceAssistant != null)
			{
				currentWrapper = this.SearchReference(PdfRenderCommand.EndSoftMask);
				currentWrapper.Flags = 0;
				currentWrapper.DisplayItem = activeNode.ReplaceAssistant;
				currentWrapper.SoftMask = activeNode.ReplaceAssistant;
				currentWrapper.CTM.UpdateFrom(activeNode.CTM);
				syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractDeployment(PdfRenderingGraphicsState activeNode)
		{
			// Unlike begin/end, this emits a node even when ReplaceAssistant is null, in which
			// case DisplayItem and SoftMask are null.
			currentWrapper = this.SearchReference(PdfRenderCommand.SetSoftMask);
			currentWrapper.Flags = 0;
			currentWrapper.DisplayItem = activeNode.ReplaceAssistant;
			currentWrapper.SoftMask = activeNode.ReplaceAssistant;
			currentWrapper.CTM.UpdateFrom(activeNode.CTM);
			syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckPath(double[] activeNode, double[] sessionEnabled, PdfRenderingGraphicsState syncObjectID, MivaFen.Graphics.PdfTransparencyGroup currentWrapper)
		{
			this.currentWrapper = this.SearchReference(PdfRenderCommand.BeginTransparencyGroup);
			this.currentWrapper.Flags = 0;
			// Payload order is group, second array, first array, the reverse of the parameter
			// order; a consumer must read it in this order.
			this.currentWrapper.DisplayItem = new object[] { currentWrapper, sessionEnabled, activeNode };
			this.currentWrapper.CTM.UpdateFrom(syncObjectID.CTM);
			this.currentWrapper.Alpha = syncObjectID.FillAlpha;
			this.currentWrapper.BlendMode = syncObjectID.BlendMode;
			this.currentWrapper.SoftMask = syncObjectID.ReplaceAssistant;
			// After the group's own alpha, blend and soft mask are stored on the node, the
			// caller's state is reset to alpha 1, Normal blend and no soft mask. Content drawn
			// inside the group then gets these neutral values.
			syncObjectID.FillAlpha = 1;
			syncObjectID.StrokeAlpha = 1;
			syncObjectID.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
			syncObjectID.ReplaceAssistant = null;
			this.syncObjectID.IncreaseDockingPane(this.currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinForm(PdfRenderingGraphicsState activeNode, MivaFen.Graphics.PdfTransparencyGroup sessionEnabled)
		{
			// The end node takes alpha, blend mode and soft mask from the state passed in, and a
			// new matrix rather than a copy of any CTM.
			currentWrapper = this.SearchReference(PdfRenderCommand.EndTransparencyGroup);
			currentWrapper.Flags = 0;
			currentWrapper.DisplayItem = sessionEnabled;
			currentWrapper.CTM = new MivaFen.Graphics.PdfMatrix();
			currentWrapper.Alpha = activeNode.FillAlpha;
			currentWrapper.BlendMode = activeNode.BlendMode;
			currentWrapper.SoftMask = activeNode.ReplaceAssistant;
			syncObjectID.IncreaseDockingPane(currentWrapper, this.sessionEnabled);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveCondition()
		{
			// A new node replaces the shared one, so any later command reuses this object via
			// SearchReference rather than the node built in the constructor.
			currentWrapper = new PdfRenderNode(PdfRenderCommand.ParseComplete);
			syncObjectID.IncreaseDockingPane(currentWrapper, sessionEnabled);
		}
		#endregion
	}
}
