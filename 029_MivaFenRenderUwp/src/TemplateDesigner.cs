/*
 * Turns each graphics operation reported through the AssistantSettings overrides into a
 * PdfRenderNode and passes it to the PdfTileRenderer's ExitOutline, together with the stored
 * PdfRendererSettings. Each override first calls CheckAspect, which here stamps the command onto
 * the inherited windowEnabled node and returns that same object, so one node is refilled and
 * resent for every operation. Fields that a method does not assign keep whatever the previous
 * command left in them, and every command sets Flags afresh. Clip operations also raise the
 * caller's ClipDepth, and beginning a transparency group resets alpha, blend mode and soft mask on
 * the caller's state.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    internal class TemplateDesigner : AssistantSettings
    {
        /// <summary>
        /// Settings object passed unchanged to the renderer with every node.
        /// </summary>
        private PdfRendererSettings firstId;
        /// <summary>
        /// Renderer that receives every node, exposed read-only through CloneControl.
        /// </summary>
        private PdfTileRenderer query;
        internal TemplateDesigner(PdfTileRenderer childSession, PdfRendererSettings firstId)
        {
            query = childSession;
            this.firstId = firstId;
            // The stroke context is created once for the shared node; the stroke commands reset
            // its arrays and counters in place rather than allocating a new one for each path.
            windowEnabled.StrokeCtx = new StrokeContext();
        }
        internal PdfTileRenderer CloneControl
        {
            get { return query; }
        }
        /// <summary>
        /// Virtual, so a subclass can return another node. This version changes and returns the
        /// shared node instead of creating one, so a node returned earlier changes with every later
        /// call.
        /// </summary>
        internal virtual PdfRenderNode CheckAspect(PdfRenderCommand childSession)
        {
            windowEnabled.Command = childSession;
            return windowEnabled;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteBitmap(PdfRenderingGraphicsState childSession)
        {
            // The save snapshot takes the stroke-side colour space, colour, alpha and pattern,
            // plus blend mode, soft mask and matrix; no fill-side values are put on the node.
            windowEnabled = CheckAspect(PdfRenderCommand.SaveGraphicsState);
            windowEnabled.Flags = 0;
            windowEnabled.DisplayItem = childSession.ReduceConfig;
            windowEnabled.CTM.UpdateFrom(childSession.CTM);
            windowEnabled.ColorSpace = childSession.StrokeColorSpace;
            windowEnabled.Color = childSession.StrokeColor;
            windowEnabled.Alpha = childSession.StrokeAlpha;
            windowEnabled.Pattern = childSession.StrokePattern;
            windowEnabled.BlendMode = childSession.BlendMode;
            windowEnabled.SoftMask = childSession.TestBitmap;
            query.ExitOutline(windowEnabled, firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildReference(PdfRenderingGraphicsState childSession)
        {
            // Restore carries the same fields as the save command, read from the state passed in.
            windowEnabled = CheckAspect(PdfRenderCommand.RestoreGraphicsState);
            windowEnabled.Flags = 0;
            windowEnabled.DisplayItem = childSession.ReduceConfig;
            windowEnabled.CTM.UpdateFrom(childSession.CTM);
            windowEnabled.ColorSpace = childSession.StrokeColorSpace;
            windowEnabled.Color = childSession.StrokeColor;
            windowEnabled.Alpha = childSession.StrokeAlpha;
            windowEnabled.Pattern = childSession.StrokePattern;
            windowEnabled.BlendMode = childSession.BlendMode;
            windowEnabled.SoftMask = childSession.TestBitmap;
            query.ExitOutline(windowEnabled, firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildStream(PdfRenderingGraphicsState childSession)
        {
            // Only the matrix and blend mode are set, so the colour, alpha, pattern and soft mask
            // on the node still hold the previous command's values.
            windowEnabled = CheckAspect(PdfRenderCommand.SetBlendMode);
            windowEnabled.Flags = 0;
            windowEnabled.CTM.UpdateFrom(childSession.CTM);
            windowEnabled.BlendMode = childSession.BlendMode;
            query.ExitOutline(windowEnabled, firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleToolbar(ExtensibleGraphicPath childSession, PdfRenderingGraphicsState firstId, bool query)
        {
            // Builds a device-space box for the stroke: the path bounds from BuildReference, grown
            // by half the line width on every side because a stroke reaches that far on either
            // side of the outline, then mapped through the CTM.
            windowEnabled = CheckAspect(PdfRenderCommand.StrokePath);
            windowEnabled.Flags = 0;
            childSession.BuildReference(ref windowEnabled.LLX, ref windowEnabled.LLY, ref windowEnabled.URX, ref windowEnabled.URY);
            // Example: bounds (0,0)-(10,4) with LineWidth 2 give val 1 and the box (-1,-1)-(11,5);
            // under a CTM that scales by 2, the box becomes (-2,-2)-(22,10).
            double val = firstId.LineWidth / 2.0;
            windowEnabled.LLX -= val;
            windowEnabled.LLY -= val;
            windowEnabled.URX += val;
            windowEnabled.URY += val;
            double childSession1;
            double firstId1;
            // All four corners are transformed, so under rotation or skew the box is
            // the true bounds of the rotated rectangle.
            firstId.CTM.TransformPoint(windowEnabled.LLX, windowEnabled.LLY, out childSession1, out firstId1);
            double query1;
            double windowEnabled1;
            firstId.CTM.TransformPoint(windowEnabled.URX, windowEnabled.URY, out query1, out windowEnabled1);
            double x3;
            double y3;
            firstId.CTM.TransformPoint(windowEnabled.LLX, windowEnabled.URY, out x3, out y3);
            double x4;
            double y4;
            firstId.CTM.TransformPoint(windowEnabled.URX, windowEnabled.LLY, out x4, out y4);
            windowEnabled.LLX = Math.Min(Math.Min(childSession1, query1), Math.Min(x3, x4));
            windowEnabled.LLY = Math.Min(Math.Min(firstId1, windowEnabled1), Math.Min(y3, y4));
            windowEnabled.URX = Math.Max(Math.Max(childSession1, query1), Math.Max(x3, x4));
            windowEnabled.URY = Math.Max(Math.Max(firstId1, windowEnabled1), Math.Max(y3, y4));
            windowEnabled.DisplayItem = childSession;
            windowEnabled.CTM.UpdateFrom(firstId.CTM);
            // Flags ends up 1 when the boolean argument is set and 0 otherwise.
            if (query)
                windowEnabled.Flags = 1;
            windowEnabled.ColorSpace = firstId.StrokeColorSpace;
            windowEnabled.Color = firstId.StrokeColor;
            windowEnabled.Alpha = firstId.StrokeAlpha;
            windowEnabled.Pattern = firstId.StrokePattern;
            // The stroke context is shared across strokes, so its Beg and Seg arrays and its Sn,
            // Bn, IsDot, Toggle, Offset and Phase values are reset before the new line settings
            // are copied in.
            Array.Clear(windowEnabled.StrokeCtx.Beg, 0, windowEnabled.StrokeCtx.Beg.Length);
            Array.Clear(windowEnabled.StrokeCtx.Seg, 0, windowEnabled.StrokeCtx.Seg.Length);
            windowEnabled.StrokeCtx.LineJoin = firstId.LineJoin;
            windowEnabled.StrokeCtx.LineCap = firstId.LineCap;
            windowEnabled.StrokeCtx.LineWidth = firstId.LineWidth;
            windowEnabled.StrokeCtx.MiterLimit = firstId.MiterLimit;
            windowEnabled.StrokeCtx.Sn = 0;
            windowEnabled.StrokeCtx.Bn = 0;
            windowEnabled.StrokeCtx.IsDot = false;
            windowEnabled.StrokeCtx.DashPattern = firstId.DashPattern;
            windowEnabled.StrokeCtx.DashPhase = firstId.DashPhase;
            windowEnabled.StrokeCtx.Toggle = false;
            windowEnabled.StrokeCtx.Offset = 0;
            windowEnabled.StrokeCtx.Phase = 0;
            windowEnabled.BlendMode = firstId.BlendMode;
            windowEnabled.SoftMask = firstId.TestBitmap;
            // The this. prefix reaches the renderer and settings fields, because the parameters
            // named query and firstId hide them in this method.
            this.query.ExitOutline(windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintPackage(ExtensibleGraphicPath childSession, PdfRenderingGraphicsState firstId, PdfFillMode query, bool windowEnabled)
        {
            // Same bounds steps as the stroke command but without the half-width growth. The bool
            // parameter hides the node field here, which is why the node is reached as
            // this.windowEnabled.
            this.windowEnabled = CheckAspect(PdfRenderCommand.FillPath);
            this.windowEnabled.Flags = 0;
            childSession.BuildReference(ref this.windowEnabled.LLX, ref this.windowEnabled.LLY, ref this.windowEnabled.URX, ref this.windowEnabled.URY);
            double childSession1;
            double firstId1;
            firstId.CTM.TransformPoint(this.windowEnabled.LLX, this.windowEnabled.LLY, out childSession1, out firstId1);
            double query1;
            double windowEnabled1;
            firstId.CTM.TransformPoint(this.windowEnabled.URX, this.windowEnabled.URY, out query1, out windowEnabled1);
            double x3;
            double y3;
            firstId.CTM.TransformPoint(this.windowEnabled.LLX, this.windowEnabled.URY, out x3, out y3);
            double x4;
            double y4;
            firstId.CTM.TransformPoint(this.windowEnabled.URX, this.windowEnabled.LLY, out x4, out y4);
            this.windowEnabled.LLX = Math.Min(Math.Min(childSession1, query1), Math.Min(x3, x4));
            this.windowEnabled.LLY = Math.Min(Math.Min(firstId1, windowEnabled1), Math.Min(y3, y4));
            this.windowEnabled.URX = Math.Max(Math.Max(childSession1, query1), Math.Max(x3, x4));
            this.windowEnabled.URY = Math.Max(Math.Max(firstId1, windowEnabled1), Math.Max(y3, y4));
            this.windowEnabled.DisplayItem = childSession;
            this.windowEnabled.CTM.UpdateFrom(firstId.CTM);
            this.windowEnabled.ColorSpace = firstId.FillColorSpace;
            this.windowEnabled.Color = firstId.FillColor;
            this.windowEnabled.Alpha = firstId.FillAlpha;
            this.windowEnabled.Pattern = firstId.FillPattern;
            this.windowEnabled.BlendMode = firstId.BlendMode;
            this.windowEnabled.SoftMask = firstId.TestBitmap;
            // Flags is rebuilt from 0: add 1 when the boolean argument is set and 2 for EvenOdd.
            // Both together give 3, and any other fill mode without the boolean gives 0.
            this.windowEnabled.Flags = 0;
            if (windowEnabled)
                this.windowEnabled.Flags++;
            if (query == PdfFillMode.EvenOdd)
                this.windowEnabled.Flags += 2;
            this.query.ExitOutline(this.windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitOutline(ExtensibleGraphicPath childSession, PdfRenderingGraphicsState firstId, PdfFillMode query, bool windowEnabled)
        {
            // ClipDepth on the caller's state goes up by one for each clip call, before the node
            // is built; nothing in this class lowers it.
            firstId.ClipDepth++;
            this.windowEnabled = CheckAspect(PdfRenderCommand.ClipPath);
            this.windowEnabled.Flags = 0;
            this.windowEnabled.DisplayItem = childSession;
            this.windowEnabled.CTM.UpdateFrom(firstId.CTM);
            this.windowEnabled.ColorSpace = firstId.FillColorSpace;
            this.windowEnabled.Color = firstId.FillColor;
            this.windowEnabled.Alpha = firstId.FillAlpha;
            this.windowEnabled.BlendMode = firstId.BlendMode;
            this.windowEnabled.SoftMask = firstId.TestBitmap;
            this.windowEnabled.Flags = 0;
            // Bit layout: 2 for EvenOdd, 1 when the boolean argument is set, and only in that case
            // the low byte of FreeDisk in bits 24 to 31. Example: FreeDisk 0x1234 with EvenOdd and
            // true gives 2 + 1 + (0x34 << 24) = 0x34000003.
            if (query == PdfFillMode.EvenOdd)
                this.windowEnabled.Flags += 2;
            if (windowEnabled)
            {
                this.windowEnabled.Flags++;
                uint fillRule = (uint)(firstId.FreeDisk & 255);
                this.windowEnabled.Flags += (fillRule << 24);
            }
            this.query.ExitOutline(this.windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterActivity(ExtensibleGraphicPath childSession, PdfRenderingGraphicsState firstId)
        {
            // Stroke-based clip: it raises ClipDepth like the fill clip and carries the stroke
            // colour and full line settings, with the stroke context reset as in the stroke
            // command. No bounding box is computed, so LLX to URY keep earlier values.
            firstId.ClipDepth++;
            windowEnabled = CheckAspect(PdfRenderCommand.ClipStrokePath);
            windowEnabled.Flags = 0;
            windowEnabled.DisplayItem = childSession;
            windowEnabled.CTM.UpdateFrom(firstId.CTM);
            windowEnabled.ColorSpace = firstId.StrokeColorSpace;
            windowEnabled.Color = firstId.StrokeColor;
            windowEnabled.Alpha = firstId.StrokeAlpha;
            Array.Clear(windowEnabled.StrokeCtx.Beg, 0, windowEnabled.StrokeCtx.Beg.Length);
            Array.Clear(windowEnabled.StrokeCtx.Seg, 0, windowEnabled.StrokeCtx.Seg.Length);
            windowEnabled.StrokeCtx.LineJoin = firstId.LineJoin;
            windowEnabled.StrokeCtx.LineCap = firstId.LineCap;
            windowEnabled.StrokeCtx.LineWidth = firstId.LineWidth;
            windowEnabled.StrokeCtx.MiterLimit = firstId.MiterLimit;
            windowEnabled.StrokeCtx.Sn = 0;
            windowEnabled.StrokeCtx.Bn = 0;
            windowEnabled.StrokeCtx.IsDot = false;
            windowEnabled.StrokeCtx.DashPattern = firstId.DashPattern;
            windowEnabled.StrokeCtx.DashPhase = firstId.DashPhase;
            windowEnabled.StrokeCtx.Toggle = false;
            windowEnabled.StrokeCtx.Offset = 0;
            windowEnabled.StrokeCtx.Phase = 0;
            windowEnabled.BlendMode = firstId.BlendMode;
            windowEnabled.SoftMask = firstId.TestBitmap;
            query.ExitOutline(windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceDockingPane(GraphicShading childSession, PdfRenderingGraphicsState firstId, bool query, bool windowEnabled)
        {
            // Shading fill: the second boolean picks stroke alpha when set and fill alpha
            // otherwise, and the first adds 4 to Flags. Colour, colour space and pattern are not
            // set on the node.
            this.windowEnabled = CheckAspect(PdfRenderCommand.FillShading);
            this.windowEnabled.Flags = 0;
            this.windowEnabled.DisplayItem = childSession;
            this.windowEnabled.CTM.UpdateFrom(firstId.CTM);
            this.windowEnabled.Alpha = (windowEnabled ? firstId.StrokeAlpha : firstId.FillAlpha);
            this.windowEnabled.BlendMode = firstId.BlendMode;
            this.windowEnabled.SoftMask = firstId.TestBitmap;
            if (query)
                this.windowEnabled.Flags += 4;
            this.query.ExitOutline(this.windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectAddin(GraphicImage childSession, PdfRenderingGraphicsState firstId)
        {
            // A plain image takes only the matrix, fill alpha, blend mode and soft mask from the
            // state.
            windowEnabled = CheckAspect(PdfRenderCommand.FillImage);
            windowEnabled.Flags = 0;
            windowEnabled.DisplayItem = childSession;
            windowEnabled.CTM.UpdateFrom(firstId.CTM);
            windowEnabled.Alpha = firstId.FillAlpha;
            windowEnabled.BlendMode = firstId.BlendMode;
            windowEnabled.SoftMask = firstId.TestBitmap;
            // Flags is 0 before the OR, so image nodes always carry exactly 16.
            windowEnabled.Flags |= 16u;
            query.ExitOutline(windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleCondition(GraphicImage childSession, PdfRenderingGraphicsState firstId)
        {
            // An image mask is painted with the current fill colour space, colour and pattern, so
            // these are copied here, unlike in the plain image command.
            windowEnabled = CheckAspect(PdfRenderCommand.FillImageMask);
            windowEnabled.Flags = 0;
            windowEnabled.DisplayItem = childSession;
            windowEnabled.CTM.UpdateFrom(firstId.CTM);
            windowEnabled.ColorSpace = firstId.FillColorSpace;
            windowEnabled.Color = firstId.FillColor;
            windowEnabled.Alpha = firstId.FillAlpha;
            windowEnabled.Pattern = firstId.FillPattern;
            windowEnabled.BlendMode = firstId.BlendMode;
            windowEnabled.SoftMask = firstId.TestBitmap;
            query.ExitOutline(windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearOutline(GraphicPattern childSession, PdfRenderingGraphicsState firstId)
        {
            // Begin and end pattern-tile commands bracket the tile's content; the begin node takes
            // only the matrix and soft mask from the state.
            windowEnabled = CheckAspect(PdfRenderCommand.BeginPatternTile);
            windowEnabled.Flags = 0;
            windowEnabled.DisplayItem = childSession;
            windowEnabled.CTM.UpdateFrom(firstId.CTM);
            windowEnabled.SoftMask = firstId.TestBitmap;
            query.ExitOutline(windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearDatabase(GraphicPattern childSession)
        {
            windowEnabled = CheckAspect(PdfRenderCommand.EndPatternTile);
            windowEnabled.Flags = 0;
            windowEnabled.DisplayItem = childSession;
            // The end command gets no state, so a new PdfMatrix replaces the node's matrix object,
            // and later UpdateFrom calls write into this new one.
            windowEnabled.CTM = new PdfMatrix();
            query.ExitOutline(windowEnabled, firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewComponent(ExtensibleGraphicPath childSession, PdfRenderingGraphicsState firstId, PdfMatrix query, bool windowEnabled)
        {
            // DisplayItem pairs the path with the stroke pattern when the boolean is set and with
            // the fill pattern otherwise; the same boolean sets Flags to 8 or 0 and picks stroke
            // or fill alpha.
            this.windowEnabled = CheckAspect(PdfRenderCommand.RenderPattern);
            this.windowEnabled.DisplayItem = new object[] { childSession, (windowEnabled ? firstId.StrokePattern : firstId.FillPattern) };
            this.windowEnabled.CTM.UpdateFrom(firstId.CTM);
            this.windowEnabled.Flags = (uint)(windowEnabled ? 8 : 0);
            this.windowEnabled.Alpha = (windowEnabled ? firstId.StrokeAlpha : firstId.FillAlpha);
            this.windowEnabled.SoftMask = firstId.TestBitmap;
            this.query.ExitOutline(this.windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterView(double[] childSession, PdfRenderingGraphicsState firstId)
        {
            // Nothing is sent when this state has no soft mask; the matching end command checks
            // its own state in the same way.
            if (firstId.TestBitmap != null)
            {
                windowEnabled = CheckAspect(PdfRenderCommand.BeginSoftMask);
                windowEnabled.Flags = 0;
                // The node carries the mask and the double array together as a two-element object
                // array.
                windowEnabled.DisplayItem = new object[] { firstId.TestBitmap, childSession };
                windowEnabled.SoftMask = firstId.TestBitmap;
                windowEnabled.CTM.UpdateFrom(firstId.CTM);
                query.ExitOutline(windowEnabled, this.firstId);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GeneratePackage(PdfRenderingGraphicsState childSession)
        {
            if (childSession.TestBitmap != null)
            {
                windowEnabled = CheckAspect(PdfRenderCommand.EndSoftMask);
                windowEnabled.Flags = 0;
                windowEnabled.DisplayItem = childSession.TestBitmap;
                windowEnabled.SoftMask = childSession.TestBitmap;
                windowEnabled.CTM.UpdateFrom(childSession.CTM);
                query.ExitOutline(windowEnabled, firstId);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinReference(PdfRenderingGraphicsState childSession)
        {
            // Unlike the begin and end soft-mask commands, this one is sent even when TestBitmap
            // is null, and then DisplayItem and SoftMask are null.
            windowEnabled = CheckAspect(PdfRenderCommand.SetSoftMask);
            windowEnabled.Flags = 0;
            windowEnabled.DisplayItem = childSession.TestBitmap;
            windowEnabled.SoftMask = childSession.TestBitmap;
            windowEnabled.CTM.UpdateFrom(childSession.CTM);
            query.ExitOutline(windowEnabled, firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildProject(double[] childSession, double[] firstId, PdfRenderingGraphicsState query, PdfTransparencyGroup windowEnabled)
        {
            // The group's alpha, blend mode and soft mask are copied onto the node before the
            // state is reset. Resetting first would record 1, Compatible and null instead.
            this.windowEnabled = CheckAspect(PdfRenderCommand.BeginTransparencyGroup);
            this.windowEnabled.Flags = 0;
            // The order is the group, then the second array, then the first.
            this.windowEnabled.DisplayItem = new object[] { windowEnabled, firstId, childSession };
            this.windowEnabled.CTM.UpdateFrom(query.CTM);
            this.windowEnabled.Alpha = query.FillAlpha;
            this.windowEnabled.BlendMode = query.BlendMode;
            this.windowEnabled.SoftMask = query.TestBitmap;
            // Resetting the caller's state keeps content drawn inside the group from getting these
            // effects again; they stay on the group's begin node.
            query.FillAlpha = 1;
            query.StrokeAlpha = 1;
            query.BlendMode = PdfBlendMode.Compatible;
            query.TestBitmap = null;
            this.query.ExitOutline(this.windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveDockingPane(PdfRenderingGraphicsState childSession, PdfTransparencyGroup firstId)
        {
            // The end of a group reads alpha, blend mode and soft mask from the state passed in,
            // and gives the node a new PdfMatrix rather than copying a CTM.
            windowEnabled = CheckAspect(PdfRenderCommand.EndTransparencyGroup);
            windowEnabled.Flags = 0;
            windowEnabled.DisplayItem = firstId;
            windowEnabled.CTM = new PdfMatrix();
            windowEnabled.Alpha = childSession.FillAlpha;
            windowEnabled.BlendMode = childSession.BlendMode;
            windowEnabled.SoftMask = childSession.TestBitmap;
            query.ExitOutline(windowEnabled, this.firstId);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitTextFile()
        {
            // A new node replaces the shared one instead of going through CheckAspect, so no
            // fields from earlier commands travel with ParseComplete; later CheckAspect calls
            // would refill this new node.
            windowEnabled = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            query.ExitOutline(windowEnabled, firstId);
        }
    }
}
