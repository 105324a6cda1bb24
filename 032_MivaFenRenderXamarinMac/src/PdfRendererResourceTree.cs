using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Represents <see cref="PdfTileRenderer"/> command tree.
    /// </summary>
    class PdfRendererCommandTree : PdfRendererResourceTree
    {
        /// <summary>
        /// Creates new instance of the <see cref="PdfRendererCommandTree"/> object.
        /// </summary>
        /// <param name="command">The <see cref="PdfTileRenderer"/> object.</param>
        /// <param name="settings">The <see cref="PdfRendererSettings"/> object.</param>
        internal PdfRendererCommandTree(PdfTileRenderer command, PdfRendererSettings settings)
        {
            // The tile renderer and the settings are fixed for this tree's lifetime. Every queued
            // command goes to this one renderer with these same settings.
            m_command = command;
            m_settings = settings;
            // A single stroke context is created once and shared by every stroke command.
            // StrokePath and ClipStrokePath reset its per-path fields each time, so no dash or
            // segment state carries over from the previous path.
            m_command_node.StrokeCtx = new Rendering.Core.StrokeContext();
        }

        /// <summary>
        /// Command.
        /// </summary>
        internal PdfTileRenderer Command
        {
            get { return m_command; }
        }

        /// <summary>
        /// Updates current command node.
        /// </summary>
        /// <param name="command">The <see cref="Rendering.Core.PdfRenderCommand"/> object.</param>
        internal virtual MivaFen.Rendering.Core.PdfRenderNode CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand command)
        {
            // The same node object is returned on every call, with only its command kind changed.
            // Any field a caller does not set keeps the value left by the previous command, so
            // each caller must assign every field its command relies on.
            m_command_node.Command = command;
            return m_command_node;
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.SaveGraphicsState"/> graphics state operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveGraphicsState(PdfRenderingGraphicsState grstate)
        {
            // Saving the state records the current clip, matrix, stroke colour, blend mode and
            // soft mask on the node. Only the stroke side of the colour state is carried; the fill
            // colour is not part of this command.
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);

            // Flags is reset because the reused node may still hold bits from the previous
            // command.
            m_command_node.Flags = 0;
            m_command_node.DisplayItem = grstate.ClipPath;
            m_command_node.CTM.UpdateFrom(grstate.CTM);
            m_command_node.ColorSpace = grstate.StrokeColorSpace;
            m_command_node.Color = grstate.StrokeColor;
            m_command_node.Alpha = grstate.StrokeAlpha;
            m_command_node.Pattern = grstate.StrokePattern;
            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            m_command.QueueCommand(m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.RestoreGraphicsState"/> graphics state operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RestoreGraphicsState(PdfRenderingGraphicsState grstate)
        {
            // Restoring sends the state as it is after the restore, with the same field set as
            // SaveGraphicsState so both commands are read the same way.
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);

            m_command_node.Flags = 0;
            m_command_node.DisplayItem = grstate.ClipPath;
            m_command_node.CTM.UpdateFrom(grstate.CTM);
            m_command_node.ColorSpace = grstate.StrokeColorSpace;
            m_command_node.Color = grstate.StrokeColor;
            m_command_node.Alpha = grstate.StrokeAlpha;
            m_command_node.Pattern = grstate.StrokePattern;
            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            m_command.QueueCommand(m_command_node, m_settings);
        }
         
        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.SetBlendMode"/> graphics state operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SetBlendMode(PdfRenderingGraphicsState grstate)
        {
            // Only Flags, the matrix and the blend mode are assigned here. Colour, alpha, pattern
            // and soft mask still hold whatever the previous command left on the shared node.
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);

            m_command_node.Flags = 0;
            m_command_node.CTM.UpdateFrom(grstate.CTM);
            m_command_node.BlendMode = grstate.BlendMode;

            m_command.QueueCommand(m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.StrokePath"/> path painting operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="update_clip">Indicates whether the clip is updated.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void StrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate, bool update_clip)
        {
            // Stroke bounds are computed in user space, widened by half the line width, and then
            // mapped to device space.
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);

            m_command_node.Flags = 0;

            // Bounds writes the path's box straight into the node's bound fields, which are then
            // adjusted in place.
            path.Bounds(ref m_command_node.LLX, ref m_command_node.LLY, ref m_command_node.URX, ref m_command_node.URY);
            // The stroke extends half the line width on each side of the path. For example, bounds
            // (10,10)-(20,20) with line width 2 become (9,9)-(21,21).
            double lw_2 = grstate.LineWidth / 2.0;
            m_command_node.LLX -= lw_2;
            m_command_node.LLY -= lw_2;
            m_command_node.URX += lw_2;
            m_command_node.URY += lw_2;

            double x = 0, y = 0;

            // Only the lower-left and upper-right corners are transformed. Each is mapped with the
            // same CTM that the node carries.
            grstate.CTM.TransformPoint(m_command_node.LLX, m_command_node.LLY, out x, out y);

            double x2 = 0, y2 = 0;

            grstate.CTM.TransformPoint(m_command_node.URX, m_command_node.URY, out x2, out y2);

            // Min and Max are taken because the CTM can flip an axis. For example, with a y scale
            // of -1, transformed y values 9 and 21 become -9 and -21, so the lower edge comes from
            // the upper corner. Without this the box would be inverted.
            m_command_node.LLX = Math.Min(x, x2);
            m_command_node.LLY = Math.Min(y, y2);
            m_command_node.URX = Math.Max(x, x2);
            m_command_node.URY = Math.Max(y, y2);

            m_command_node.DisplayItem = path;

            m_command_node.CTM.UpdateFrom(grstate.CTM);

            // Bit 1 asks the renderer to update the clip from this path as well as stroke it.
            if (update_clip)
                m_command_node.Flags = 1;

            m_command_node.ColorSpace = grstate.StrokeColorSpace;
            m_command_node.Color = grstate.StrokeColor;
            m_command_node.Alpha = grstate.StrokeAlpha;
            m_command_node.Pattern = grstate.StrokePattern;
            // Beg and Seg are cleared in place because the stroke context is shared. Leftover
            // entries from the previous stroked path would otherwise be read again.
            Array.Clear(m_command_node.StrokeCtx.Beg, 0, m_command_node.StrokeCtx.Beg.Length);
            Array.Clear(m_command_node.StrokeCtx.Seg, 0, m_command_node.StrokeCtx.Seg.Length);
            m_command_node.StrokeCtx.LineJoin = grstate.LineJoin;
            m_command_node.StrokeCtx.LineCap = grstate.LineCap;
            m_command_node.StrokeCtx.LineWidth = grstate.LineWidth;
            m_command_node.StrokeCtx.MiterLimit = grstate.MiterLimit;
            // The segment and begin counters, the dot flag, the dash toggle, the offset and the
            // phase all restart at zero. Dashing therefore begins fresh from DashPhase for every
            // path.
            m_command_node.StrokeCtx.Sn = 0;
            m_command_node.StrokeCtx.Bn = 0;
            m_command_node.StrokeCtx.IsDot = false;
            m_command_node.StrokeCtx.DashPattern = grstate.DashPattern;
            m_command_node.StrokeCtx.DashPhase = grstate.DashPhase;
            m_command_node.StrokeCtx.Toggle = false;
            m_command_node.StrokeCtx.Offset = 0;
            m_command_node.StrokeCtx.Phase = 0;

            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            m_command.QueueCommand(this.m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.FillPath"/> path painting operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="fillMode">The <see cref="PdfFillMode"/> value.</param>
        /// <param name="update_clip">Indicates whether the clip is updated.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FillPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate, PdfFillMode fillMode, bool update_clip)
        {
            // Fill bounds are the path box mapped through the CTM, with no widening because a fill
            // has no line width.
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);

            m_command_node.Flags = 0;

            path.Bounds(ref m_command_node.LLX, ref m_command_node.LLY, ref m_command_node.URX, ref m_command_node.URY);

            double x = 0, y = 0;

            grstate.CTM.TransformPoint(m_command_node.LLX, m_command_node.LLY, out x, out y);

            double x2 = 0, y2 = 0;

            grstate.CTM.TransformPoint(m_command_node.URX, m_command_node.URY, out x2, out y2);

            // Min and Max keep the lower-left corner below and to the left even when the CTM flips
            // or mirrors an axis.
            m_command_node.LLX = Math.Min(x, x2);
            m_command_node.LLY = Math.Min(y, y2);
            m_command_node.URX = Math.Max(x, x2);
            m_command_node.URY = Math.Max(y, y2);

            m_command_node.DisplayItem = path;

            m_command_node.CTM.UpdateFrom(grstate.CTM);

            // A fill uses the fill colour space, colour, alpha and pattern, not the stroke ones
            // carried by stroke commands.
            m_command_node.ColorSpace = grstate.FillColorSpace;
            m_command_node.Color = grstate.FillColor;
            m_command_node.Alpha = grstate.FillAlpha;
            m_command_node.Pattern = grstate.FillPattern;

            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            // Flags is zeroed again right before the bits are added. The bits are combined with
            // +=, so any earlier value would corrupt them.
            m_command_node.Flags = 0;

            // Bit 1 means the fill also updates the clip.
            if (update_clip)
                m_command_node.Flags += 1;

            // Bit 2 marks the alternate (even-odd) fill rule. Its absence means the other rule.
            if (fillMode == PdfFillMode.Alternate)
                m_command_node.Flags += 2;

            m_command.QueueCommand(this.m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.ClipPath"/> clipping operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="fillMode">The <see cref="PdfFillMode"/> value.</param>
        /// <param name="resume_path">Indicates whether path parsing will proceed</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ClipPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate, PdfFillMode fillMode, bool resume_path)
        {
            // The clip depth is raised before the command is queued, so every clip command counts
            // once, whether or not path parsing resumes.
            grstate.ClipDepth++;

            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);

            m_command_node.Flags = 0;

            m_command_node.DisplayItem = path;

            m_command_node.CTM.UpdateFrom(grstate.CTM);
            m_command_node.ColorSpace = grstate.FillColorSpace;
            m_command_node.Color = grstate.FillColor;
            m_command_node.Alpha = grstate.FillAlpha;
            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            // Flags must be zero here because the later bits are added rather than or-ed.
            m_command_node.Flags = 0;

            // Bit 2 selects the alternate fill rule for the clip region, the same meaning it has
            // in FillPath.
            if (fillMode == PdfFillMode.Alternate)
                m_command_node.Flags += 2;

            if (resume_path)
            {
                // Bit 1 marks that path parsing resumes after this clip.
                m_command_node.Flags += 1;

                // Only the low 8 bits of the clip path index are kept, so indices wrap modulo 256.
                // For example, index 300 is stored as 44.
                uint i = (uint)(grstate.ClipPathIndex & 0xff);

                // The index goes in the top byte of Flags, bits 24 to 31, clear of the low flag
                // bits. For example, index 44 adds 0x2C000000.
                m_command_node.Flags += (i << 24);
            }

            m_command.QueueCommand(this.m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.ClipStrokePath"/> clipping operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ClipStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate)
        {
            // A stroke-based clip raises the clip depth exactly as ClipPath does.
            grstate.ClipDepth++;

            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);

            m_command_node.Flags = 0;

            m_command_node.DisplayItem = path;

            m_command_node.CTM.UpdateFrom(grstate.CTM);
            // The stroke colour state goes with the clip even though it is not painted. This keeps
            // the shared node's colour fields current for this command.
            m_command_node.ColorSpace = grstate.StrokeColorSpace;
            m_command_node.Color = grstate.StrokeColor;
            m_command_node.Alpha = grstate.StrokeAlpha;
            // As in StrokePath, the shared stroke context is cleared and refilled, so the clip
            // outline is built from this path's stroke settings alone.
            Array.Clear(m_command_node.StrokeCtx.Beg, 0, m_command_node.StrokeCtx.Beg.Length);
            Array.Clear(m_command_node.StrokeCtx.Seg, 0, m_command_node.StrokeCtx.Seg.Length);
            m_command_node.StrokeCtx.LineJoin = grstate.LineJoin;
            m_command_node.StrokeCtx.LineCap = grstate.LineCap;
            m_command_node.StrokeCtx.LineWidth = grstate.LineWidth;
            m_command_node.StrokeCtx.MiterLimit = grstate.MiterLimit;
            m_command_node.StrokeCtx.Sn = 0;
            m_command_node.StrokeCtx.Bn = 0;
            m_command_node.StrokeCtx.IsDot = false;
            m_command_node.StrokeCtx.DashPattern = grstate.DashPattern;
            m_command_node.StrokeCtx.DashPhase = grstate.DashPhase;
            m_command_node.StrokeCtx.Toggle = false;
            m_command_node.StrokeCtx.Offset = 0;
            m_command_node.StrokeCtx.Phase = 0;

            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            m_command.QueueCommand(this.m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.FillShading"/> shading pattern operator.
        /// </summary>
        /// <param name="shading">The <see cref="Rendering.Core.GraphicShading"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="bounded">Indicates that shading should be clipped.</param>
        /// <param name="stroking">Indicates whether shading was used for stroking or filling.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FillShading(MivaFen.Rendering.Core.GraphicShading shading, PdfRenderingGraphicsState grstate, bool bounded, bool stroking)
        {
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);

            m_command_node.Flags = 0;

            m_command_node.DisplayItem = shading;

            m_command_node.CTM.UpdateFrom(grstate.CTM);

            // The alpha follows whichever side the shading paints. Stroking uses the stroke alpha
            // and filling uses the fill alpha.
            m_command_node.Alpha = stroking ? grstate.StrokeAlpha : grstate.FillAlpha;
            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            // Bit 4 asks the renderer to clip the shading to its bounds.
            if (bounded)
                m_command_node.Flags += 4;

            m_command.QueueCommand(this.m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.FillImage"/> image painting operator.
        /// </summary>
        /// <param name="image">The <see cref="Rendering.Core.GraphicImage"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FillImage(MivaFen.Rendering.Core.GraphicImage image, PdfRenderingGraphicsState grstate)
        {
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);

            m_command_node.Flags = 0;

            m_command_node.DisplayItem = image;

            m_command_node.CTM.UpdateFrom(grstate.CTM);

            m_command_node.Alpha = grstate.FillAlpha;
            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            // Bit 16 marks an image command. It is or-ed onto the Flags value just cleared.
            m_command_node.Flags |= 16;

            m_command.QueueCommand(this.m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.FillImageMask"/> image painting operator.
        /// </summary>
        /// <param name="image">The <see cref="Rendering.Core.GraphicImage"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FillImageMask(MivaFen.Rendering.Core.GraphicImage image, PdfRenderingGraphicsState grstate)
        {
            // An image mask paints in the current fill colour, so the fill colour space, colour,
            // alpha and pattern go with it. A plain image carries only alpha.
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);

            m_command_node.Flags = 0;

            m_command_node.DisplayItem = image;

            m_command_node.CTM.UpdateFrom(grstate.CTM);
            m_command_node.ColorSpace = grstate.FillColorSpace;
            m_command_node.Color = grstate.FillColor;
            m_command_node.Alpha = grstate.FillAlpha;
            m_command_node.Pattern = grstate.FillPattern;

            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            m_command.QueueCommand(this.m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.BeginPatternTile"/> operator.
        /// </summary>
        /// <param name="pattern">The <see cref="Rendering.Core.GraphicPattern"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BeginPatternTile(MivaFen.Rendering.Core.GraphicPattern pattern, PdfRenderingGraphicsState grstate)
        {
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);

            m_command_node.Flags = 0;

            // The pattern is both the display item of the begin command and of the matching
            // EndPatternTile, which lets the renderer pair them.
            m_command_node.DisplayItem = pattern;

            m_command_node.CTM.UpdateFrom(grstate.CTM);
            m_command_node.SoftMask = grstate.SoftMask;

            m_command.QueueCommand(this.m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.EndPatternTile"/> operator.
        /// </summary>
        /// <param name="pattern">The <see cref="Rendering.Core.GraphicPattern"/> object.</param>           
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EndPatternTile(MivaFen.Rendering.Core.GraphicPattern pattern)
        {
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);

            m_command_node.Flags = 0;

            m_command_node.DisplayItem = pattern;

            // A new matrix object replaces the node's matrix instead of being updated in place.
            // Later commands' UpdateFrom calls then write into this new object.
            m_command_node.CTM = new PdfMatrix();

            m_command.QueueCommand(m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.RenderPattern"/> operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="opCTM">The pattern matrix.</param>
        /// <param name="fill">Indicates whether the stroking pattern is rendered.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RenderPattern(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate, PdfMatrix opCTM, bool fill)
        {
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);

            // The display item is a two-element array: the path first, then the pattern. When fill
            // is true, the stroke pattern is used, and its stroke alpha is taken below, as the
            // parameter documents.
            m_command_node.DisplayItem = new object[] { path, fill ? grstate.StrokePattern : grstate.FillPattern };

            m_command_node.CTM.UpdateFrom(grstate.CTM);
            // Bit 8 is set exactly when fill is true, so the renderer can tell which pattern and
            // alpha were chosen.
            m_command_node.Flags = (uint)(fill ? 0x8 : 0x0);
            m_command_node.Alpha = fill ? grstate.StrokeAlpha : grstate.FillAlpha;
            m_command_node.SoftMask = grstate.SoftMask;

            m_command.QueueCommand(this.m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.BeginSoftMask"/> transparency operator.
        /// </summary>
        /// <param name="color">Backdrop color.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BeginSoftMask(double[] color, PdfRenderingGraphicsState grstate)
        {
            // No command is queued when no soft mask is set. Begin and end therefore both queue a
            // command only if the soft mask is non-null at each call.
            if (grstate.SoftMask != null)
            {
                m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);

                m_command_node.Flags = 0;

                // The display item pairs the soft mask with the backdrop colour, in that order.
                m_command_node.DisplayItem = new object[] { grstate.SoftMask, color };

                m_command_node.SoftMask = grstate.SoftMask;

                m_command_node.CTM.UpdateFrom(grstate.CTM);

                m_command.QueueCommand(this.m_command_node, m_settings);
            }
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.EndSoftMask"/> operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EndSoftMask(PdfRenderingGraphicsState grstate)
        {
            // This mirrors BeginSoftMask. Without a soft mask, nothing is queued.
            if (grstate.SoftMask != null)
            {
                m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);

                m_command_node.Flags = 0;

                m_command_node.DisplayItem = grstate.SoftMask;

                m_command_node.SoftMask = grstate.SoftMask;

                m_command_node.CTM.UpdateFrom(grstate.CTM);

                m_command.QueueCommand(this.m_command_node, m_settings);
            }
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.SetSoftMask"/> transparency operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SetSoftMask(PdfRenderingGraphicsState grstate)
        {
            // Unlike begin and end, this command is queued even when the soft mask is null.
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);

            m_command_node.Flags = 0;

            m_command_node.DisplayItem = grstate.SoftMask;

            m_command_node.SoftMask = grstate.SoftMask;

            m_command_node.CTM.UpdateFrom(grstate.CTM);

            m_command.QueueCommand(m_command_node, this.m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.BeginTransparencyGroup"/> transparency operator.
        /// </summary>
        /// <param name="page_bbox">The bounding box.</param>
        /// <param name="ctm">The group CTM.</param>
        /// <param name="tgroup">The <see cref="PdfTransparencyGroup"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BeginTransparencyGroup(double[] page_bbox, double[] ctm, PdfRenderingGraphicsState grstate, PdfTransparencyGroup tgroup)
        {
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);

            m_command_node.Flags = 0;

            // The display item holds the group, its CTM and the page bounding box, in that order.
            m_command_node.DisplayItem = new object[] { tgroup, ctm, page_bbox };

            m_command_node.CTM.UpdateFrom(grstate.CTM);
            // The node keeps the group's outer alpha, blend mode and soft mask, captured before
            // the state is reset below.
            m_command_node.Alpha = grstate.FillAlpha;
            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            // The state is reset after the capture. Operations inside the group then start at
            // alpha 1, Normal blending and no soft mask. Moving this reset before the assignments
            // above would lose the outer values.
            grstate.FillAlpha = 1.0;
            grstate.StrokeAlpha = 1.0;
            grstate.BlendMode = PdfBlendMode.Normal;
            grstate.SoftMask = null;

            m_command.QueueCommand(this.m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.EndTransparencyGroup"/> transparency operator.
        /// </summary>
        /// <param name="tgroup">The <see cref="PdfTransparencyGroup"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EndTransparencyGroup(PdfRenderingGraphicsState grstate, PdfTransparencyGroup tgroup)
        {
            m_command_node = this.CreateCommand(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);

            m_command_node.Flags = 0;

            m_command_node.DisplayItem = tgroup;

            // As in EndPatternTile, the node receives a new matrix object instead of a copy of the
            // CTM.
            m_command_node.CTM = new PdfMatrix();
            // Alpha, blend mode and soft mask are read from the state as it is at the end of the
            // group.
            m_command_node.Alpha = grstate.FillAlpha;
            m_command_node.BlendMode = grstate.BlendMode;
            m_command_node.SoftMask = grstate.SoftMask;

            m_command.QueueCommand(m_command_node, m_settings);
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.ParseComplete"/> path painting operator.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ParseComplete()
        {
            // A new node is created instead of reusing the shared one. It becomes the current
            // node, so later CreateCommand calls update this new node.
            m_command_node = new Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);

            m_command.QueueCommand(m_command_node, m_settings);
        }

        // PdfTileRenderer object.
        PdfTileRenderer m_command;

        // Renderer settings.
        PdfRendererSettings m_settings;
    }

    /// <summary>
    /// Represents an abstract command tree.
    /// </summary>
    class PdfRendererResourceTree
    {
        /// <summary>
        /// Creates new instance of the <see cref="PdfRendererResourceTree"/> object.
        /// </summary>
        internal PdfRendererResourceTree()
        {
            // The initial node has no command and its own matrix. Every CreateCommand call in a
            // derived tree reuses it until ParseComplete or the Subtree setter replaces it.
            m_command_node = new Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.None);
            m_command_node.CTM = new PdfMatrix();
            // Root is fixed to this first node. It stays the same even after Subtree replaces the
            // current node.
            m_sibling_node = m_command_node;
        }

        /// <summary>
        /// Subtree.
        /// </summary>
        internal Rendering.Core.PdfRenderNode Subtree
        {
            get { return m_command_node; }
            // Setting Subtree changes which node later commands fill in. Root is left unchanged.
            set { m_command_node = value; }
        }

        /// <summary>
        /// Root.
        /// </summary>
        internal Rendering.Core.PdfRenderNode Root
        {
            get { return m_sibling_node; }
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.SaveGraphicsState"/> graphics state operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SaveGraphicsState(PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.RestoreGraphicsState"/> graphics state operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void RestoreGraphicsState(PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.SetBlendMode"/> graphics state operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SetBlendMode(PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.StrokePath"/> path painting operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="update_clip">Indicates whether the clip is updated.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void StrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate, bool update_clip)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.FillPath"/> path painting operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="fillMode">The <see cref="PdfFillMode"/> value.</param>
        /// <param name="update_clip">Indicates whether the clip is updated.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FillPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate, PdfFillMode fillMode, bool update_clip)
        {
        }

        /// <summary>
        /// Fill and stroke path painting operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="fillMode">The <see cref="PdfFillMode"/> value.</param>
        /// <param name="update_clip">Indicates whether the clip is updated.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FillStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate, PdfFillMode fillMode, bool update_clip)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.ClipPath"/> clipping operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="fillMode">The <see cref="PdfFillMode"/> value.</param>
        /// <param name="resume_path">Indicates whether path parsing will proceed.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ClipPath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate, PdfFillMode fillMode, bool resume_path)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.ClipStrokePath"/> clipping operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ClipStrokePath(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.FillShading"/> shading pattern operator.
        /// </summary>
        /// <param name="clip">Shading mesh clip.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="bounded">Indicates that shading should be clipped.</param>
        /// <param name="stroking">Indicates whether shading was used for stroking or filling.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FillShading(MivaFen.Rendering.Core.GraphicShading clip, PdfRenderingGraphicsState grstate, bool bounded, bool stroking)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.ParseComplete"/> path painting operator.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void ParseComplete()
        {
        }

        /// <summary>
        /// Path operator.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void EndPath()
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.FillImage"/> image painting operator.
        /// </summary>
        /// <param name="image">The <see cref="Rendering.Core.GraphicImage"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FillImage(MivaFen.Rendering.Core.GraphicImage image, PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.FillImageMask"/> image painting operator.
        /// </summary>
        /// <param name="image">The <see cref="Rendering.Core.GraphicImage"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void FillImageMask(MivaFen.Rendering.Core.GraphicImage image, PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.BeginPatternTile"/> operator.
        /// </summary>
        /// <param name="pattern">The <see cref="Rendering.Core.GraphicPattern"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BeginPatternTile(MivaFen.Rendering.Core.GraphicPattern pattern, PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.EndPatternTile"/> operator.
        /// </summary>
        /// <param name="pattern">The <see cref="Rendering.Core.GraphicPattern"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void EndPatternTile(MivaFen.Rendering.Core.GraphicPattern pattern)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.RenderPattern"/> operator.
        /// </summary>
        /// <param name="path">The <see cref="Rendering.Core.ExtensibleGraphicPath"/> object.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="opCTM">The pattern matrix.</param>
        /// <param name="fill">Indicates whether the stroking pattern is rendered.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void RenderPattern(MivaFen.Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState grstate, PdfMatrix opCTM, bool fill)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.BeginSoftMask"/> transparency operator.
        /// </summary>
        /// <param name="color">Backdrop color.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BeginSoftMask(double[] color, PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.EndSoftMask"/> operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void EndSoftMask(PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.SetSoftMask"/> transparency operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void SetSoftMask(PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// Begin backdrop transparency operator.
        /// </summary>
        /// <param name="color">Backdrop color.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BeginBackdrop(double[] color, PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// End backdrop transparency operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void EndBackdrop(PdfRenderingGraphicsState grstate)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.BeginTransparencyGroup"/> transparency operator.
        /// </summary>
        /// <param name="pageBbox">The bounding box.</param>
        /// <param name="ctm">The group CTM.</param>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="tgroup">The <see cref="PdfTransparencyGroup"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void BeginTransparencyGroup(double[] pageBbox, double[] ctm, PdfRenderingGraphicsState grstate, PdfTransparencyGroup tgroup)
        {
        }

        /// <summary>
        /// <see cref="PdfRenderingGraphicsState.EndTransparencyGroup"/> transparency operator.
        /// </summary>
        /// <param name="grstate">The <see cref="PdfRenderingGraphicsState"/> object.</param>
        /// <param name="tgroup">The <see cref="PdfTransparencyGroup"/> object.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState grstate, PdfTransparencyGroup tgroup)
        {
        }

        /// <summary>
        /// Represents command tree.
        /// </summary>
        protected MivaFen.Rendering.Core.PdfRenderNode m_command_node;
        /// <summary>
        /// Represents command tree root.
        /// </summary>
        protected MivaFen.Rendering.Core.PdfRenderNode m_sibling_node;
    }
}
