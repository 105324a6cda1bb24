/*
 * Records each drawing operation as a render command and passes it, with fixed renderer settings,
 * to a PdfTileRenderer through CloneVector. By default one node is reused. QuoteClient stamps the
 * command on rootGenerator, and each method clears Flags, copies only the parts of the graphics
 * state its command needs (matrix, color, alpha, pattern, blend mode, soft mask, stroke settings)
 * and sends the node. Fields a method leaves alone still hold whatever an earlier command put
 * there. Clip methods raise the state's ClipDepth, soft-mask begin and end are skipped when the
 * state has no soft mask, and starting a transparency group resets the state's alpha, blend mode
 * and soft mask.
 */
using System;
using System.ComponentModel;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class @SelectionOptions : TreeNodeAttribute
    {
        /// <summary>
        /// Passed unchanged with every command sent to the tile renderer.
        /// </summary>
        private MivaFen.Rendering.PdfRendererSettings @settings;

        private MivaFen.Rendering.PdfTileRenderer @tileRenderer;

        internal @SelectionOptions(MivaFen.Rendering.PdfTileRenderer @renderer, MivaFen.Rendering.PdfRendererSettings @settings)
        {
            this.@tileRenderer = @renderer;
            this.@settings = @settings;
            // The reused node gets one StrokeContext here. Stroke and stroke-clip commands clear
            // and refill it each time instead of allocating a new one.
            base.@rootGenerator.StrokeCtx = new StrokeContext();
        }

        /// <summary>
        /// Exposes the renderer that every command is sent to.
        /// </summary>
        internal MivaFen.Rendering.PdfTileRenderer @QuoteAspect
        {
            get
            {
                return @tileRenderer;
            }
        }

        /// <summary>
        /// Sets the command on the reused node and returns it; every method assigns the result back
        /// to rootGenerator before filling in the fields.
        /// </summary>
        internal virtual MivaFen.Rendering.Core.PdfRenderNode @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand @command)
        {
            base.@rootGenerator.Command = @command;
            return @rootGenerator;
        }

        /// <summary>
        /// Save graphics state carries the stroke color space, color, alpha and pattern, not the
        /// fill ones, together with the blend mode, the soft mask and the state's EditEmulator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @ConnectConnection(MivaFen.Rendering.PdfRenderingGraphicsState @state)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @state.@EditEmulator;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.ColorSpace = @state.StrokeColorSpace;
            base.@rootGenerator.Color = @state.StrokeColor;
            base.@rootGenerator.Alpha = @state.StrokeAlpha;
            base.@rootGenerator.Pattern = @state.StrokePattern;
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Restore is sent with the same fields as save, read from the state passed in at restore
        /// time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @HideStream(MivaFen.Rendering.PdfRenderingGraphicsState @state)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @state.@EditEmulator;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.ColorSpace = @state.StrokeColorSpace;
            base.@rootGenerator.Color = @state.StrokeColor;
            base.@rootGenerator.Alpha = @state.StrokeAlpha;
            base.@rootGenerator.Pattern = @state.StrokePattern;
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Only the matrix and blend mode are set; color, alpha and display item stay as the last
        /// command left them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @PublishOptions(MivaFen.Rendering.PdfRenderingGraphicsState @state)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.BlendMode = @state.BlendMode;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Sends a stroke with a device-space bounding box, the stroke paint and a freshly reset
        /// stroke context. Flags is 1 when setFlag is true and 0 otherwise.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @CopyClient(MivaFen.Rendering.Core.ExtensibleGraphicPath @path, MivaFen.Rendering.PdfRenderingGraphicsState @state, bool @setFlag)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);
            base.@rootGenerator.Flags = 0;
            // The path writes its own bounds into the node's four box fields through the ref
            // parameters.
            @path.HideStream(ref base.@rootGenerator.LLX, ref base.@rootGenerator.LLY, ref base.@rootGenerator.URX, ref base.@rootGenerator.URY);
            // The stroke reaches half the line width past the path, so the box first grows by that
            // much on each side: width 4 turns x 10..20 into 8..22.
            double @halfWidth = @state.LineWidth / 2.0;
            base.@rootGenerator.LLX -= @halfWidth;
            base.@rootGenerator.LLY -= @halfWidth;
            base.@rootGenerator.URX += @halfWidth;
            base.@rootGenerator.URY += @halfWidth;
            // All four corners are transformed, so under rotation or skew the box still covers
            // the whole stroke; Min and Max also restore the ordering when the matrix flips
            // an axis.
            @state.CTM.TransformPoint(base.@rootGenerator.LLX, base.@rootGenerator.LLY, out var @x1, out var @y1);
            @state.CTM.TransformPoint(base.@rootGenerator.URX, base.@rootGenerator.URY, out var @x2, out var @y2);
            @state.CTM.TransformPoint(base.@rootGenerator.LLX, base.@rootGenerator.URY, out var @x3, out var @y3);
            @state.CTM.TransformPoint(base.@rootGenerator.URX, base.@rootGenerator.LLY, out var @x4, out var @y4);
            base.@rootGenerator.LLX = Math.Min(Math.Min(@x1, @x2), Math.Min(@x3, @x4));
            base.@rootGenerator.LLY = Math.Min(Math.Min(@y1, @y2), Math.Min(@y3, @y4));
            base.@rootGenerator.URX = Math.Max(Math.Max(@x1, @x2), Math.Max(@x3, @x4));
            base.@rootGenerator.URY = Math.Max(Math.Max(@y1, @y2), Math.Max(@y3, @y4));
            // DisplayItem is the path itself, so the renderer gets the outline along with the box
            // and matrix.
            base.@rootGenerator.DisplayItem = @path;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            // Flags was cleared above, so setFlag is the only thing that can set it here.
            if (@setFlag)
            {
                base.@rootGenerator.Flags = 1u;
            }
            base.@rootGenerator.ColorSpace = @state.StrokeColorSpace;
            base.@rootGenerator.Color = @state.StrokeColor;
            base.@rootGenerator.Alpha = @state.StrokeAlpha;
            base.@rootGenerator.Pattern = @state.StrokePattern;
            // The shared context is wiped before each stroke. Beg and Seg are zeroed and the
            // counters, dash toggle, offset and phase restart, so nothing carries over from the
            // previous stroke. Width, join, cap, miter limit and dash come from the state.
            StrokeContext strokeCtx = base.@rootGenerator.StrokeCtx;
            Array.Clear(strokeCtx.Beg, 0, strokeCtx.Beg.Length);
            Array.Clear(strokeCtx.Seg, 0, strokeCtx.Seg.Length);
            strokeCtx.LineJoin = @state.LineJoin;
            strokeCtx.LineCap = @state.LineCap;
            strokeCtx.LineWidth = @state.LineWidth;
            strokeCtx.MiterLimit = @state.MiterLimit;
            strokeCtx.Sn = 0;
            strokeCtx.Bn = 0;
            strokeCtx.IsDot = false;
            strokeCtx.DashPattern = @state.DashPattern;
            strokeCtx.DashPhase = @state.DashPhase;
            strokeCtx.Toggle = false;
            strokeCtx.Offset = 0;
            strokeCtx.Phase = 0.0;
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Sends a fill with the fill paint and a bounding box. Unlike the stroke's box, it is not
        /// widened, since a fill stays inside the path's outline.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @ExtractAssembly(MivaFen.Rendering.Core.ExtensibleGraphicPath @path, MivaFen.Rendering.PdfRenderingGraphicsState @state, MivaFen.Graphics.PdfFillMode @fillMode, bool @setFlag)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);
            base.@rootGenerator.Flags = 0;
            @path.HideStream(ref base.@rootGenerator.LLX, ref base.@rootGenerator.LLY, ref base.@rootGenerator.URX, ref base.@rootGenerator.URY);
            @state.CTM.TransformPoint(base.@rootGenerator.LLX, base.@rootGenerator.LLY, out var @x1, out var @y1);
            @state.CTM.TransformPoint(base.@rootGenerator.URX, base.@rootGenerator.URY, out var @x2, out var @y2);
            @state.CTM.TransformPoint(base.@rootGenerator.LLX, base.@rootGenerator.URY, out var @x3, out var @y3);
            @state.CTM.TransformPoint(base.@rootGenerator.URX, base.@rootGenerator.LLY, out var @x4, out var @y4);
            base.@rootGenerator.LLX = Math.Min(Math.Min(@x1, @x2), Math.Min(@x3, @x4));
            base.@rootGenerator.LLY = Math.Min(Math.Min(@y1, @y2), Math.Min(@y3, @y4));
            base.@rootGenerator.URX = Math.Max(Math.Max(@x1, @x2), Math.Max(@x3, @x4));
            base.@rootGenerator.URY = Math.Max(Math.Max(@y1, @y2), Math.Max(@y3, @y4));
            base.@rootGenerator.DisplayItem = @path;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.ColorSpace = @state.FillColorSpace;
            base.@rootGenerator.Color = @state.FillColor;
            base.@rootGenerator.Alpha = @state.FillAlpha;
            base.@rootGenerator.Pattern = @state.FillPattern;
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            // Flags bit 0 is setFlag and bit 1 (value 2) is the Alternate fill mode, so both
            // together give 3.
            base.@rootGenerator.Flags = 0u;
            if (@setFlag)
            {
                base.@rootGenerator.Flags++;
            }
            if (@fillMode == MivaFen.Graphics.PdfFillMode.Alternate)
            {
                base.@rootGenerator.Flags += 2u;
            }
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Sends a clip path after raising the state's ClipDepth by one; the fill color, alpha,
        /// blend mode and soft mask go with it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @CloneVector(MivaFen.Rendering.Core.ExtensibleGraphicPath @path, MivaFen.Rendering.PdfRenderingGraphicsState @state, MivaFen.Graphics.PdfFillMode @fillMode, bool @setFlag)
        {
            // ClipDepth changes on the state itself, so callers see the deeper count after this
            // returns.
            @state.ClipDepth++;
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @path;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.ColorSpace = @state.FillColorSpace;
            base.@rootGenerator.Color = @state.FillColor;
            base.@rootGenerator.Alpha = @state.FillAlpha;
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            base.@rootGenerator.Flags = 0u;
            if (@fillMode == MivaFen.Graphics.PdfFillMode.Alternate)
            {
                base.@rootGenerator.Flags += 2u;
            }
            // Flags packs bit 1 for Alternate, bit 0 for setFlag and, only with setFlag, the low
            // byte of PublishTextFile in bits 24 to 31. Alternate, setFlag and PublishTextFile
            // 0x1A5 give 2 + 1 + 0xA5000000 = 0xA5000003.
            if (@setFlag)
            {
                base.@rootGenerator.Flags++;
                uint @value = (uint)(@state.@PublishTextFile & 0xFF);
                base.@rootGenerator.Flags += @value << 24;
            }
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// A stroked clip also raises ClipDepth and carries the stroke color, space and alpha. It
        /// resets the shared stroke context the same way a stroke does, and its Flags stay 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @DeployForm(MivaFen.Rendering.Core.ExtensibleGraphicPath @path, MivaFen.Rendering.PdfRenderingGraphicsState @state)
        {
            @state.ClipDepth++;
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @path;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.ColorSpace = @state.StrokeColorSpace;
            base.@rootGenerator.Color = @state.StrokeColor;
            base.@rootGenerator.Alpha = @state.StrokeAlpha;
            StrokeContext strokeCtx = base.@rootGenerator.StrokeCtx;
            Array.Clear(strokeCtx.Beg, 0, strokeCtx.Beg.Length);
            Array.Clear(strokeCtx.Seg, 0, strokeCtx.Seg.Length);
            strokeCtx.LineJoin = @state.LineJoin;
            strokeCtx.LineCap = @state.LineCap;
            strokeCtx.LineWidth = @state.LineWidth;
            strokeCtx.MiterLimit = @state.MiterLimit;
            strokeCtx.Sn = 0;
            strokeCtx.Bn = 0;
            strokeCtx.IsDot = false;
            strokeCtx.DashPattern = @state.DashPattern;
            strokeCtx.DashPhase = @state.DashPhase;
            strokeCtx.Toggle = false;
            strokeCtx.Offset = 0;
            strokeCtx.Phase = 0.0;
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Alpha comes from the stroke side when useStroke is true and from the fill side
        /// otherwise; setFlag adds 4 to Flags. No color is set, because a shading supplies its own.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @OrderActivity(MivaFen.Rendering.Core.GraphicShading @shading, MivaFen.Rendering.PdfRenderingGraphicsState @state, bool @setFlag, bool @useStroke)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @shading;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.Alpha = ((!@useStroke) ? @state.FillAlpha : @state.StrokeAlpha);
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            if (@setFlag)
            {
                base.@rootGenerator.Flags += 4u;
            }
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Image draws use the fill alpha, and Flags is always 0x10 here because it was just
        /// cleared.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @SortPath(MivaFen.Rendering.Core.GraphicImage @image, MivaFen.Rendering.PdfRenderingGraphicsState @state)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @image;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.Alpha = @state.FillAlpha;
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            base.@rootGenerator.Flags |= 0x10u;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// An image mask paints with the current fill color, so unlike a plain image it carries the
        /// fill color space, color and pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @ExtractPath(MivaFen.Rendering.Core.GraphicImage @image, MivaFen.Rendering.PdfRenderingGraphicsState @state)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @image;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.ColorSpace = @state.FillColorSpace;
            base.@rootGenerator.Color = @state.FillColor;
            base.@rootGenerator.Alpha = @state.FillAlpha;
            base.@rootGenerator.Pattern = @state.FillPattern;
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Starts a pattern tile with the state's matrix and soft mask; no color or alpha is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @IncreaseConnection(MivaFen.Rendering.Core.GraphicPattern @pattern, MivaFen.Rendering.PdfRenderingGraphicsState @state)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @pattern;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Ending a tile has no state to copy from, so the node's matrix object is replaced with a
        /// newly constructed PdfMatrix; later UpdateFrom calls fill that new object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @RebuildEmulator(MivaFen.Rendering.Core.GraphicPattern @pattern)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @pattern;
            base.@rootGenerator.CTM = new PdfMatrix();
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// DisplayItem pairs the path with the stroke or fill pattern, chosen by useStroke just as
        /// the alpha is. Flags is 8 for stroke and 0 for fill, assigned outright instead of being
        /// cleared first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @CopyPartition(MivaFen.Rendering.Core.ExtensibleGraphicPath @path, MivaFen.Rendering.PdfRenderingGraphicsState @state, MivaFen.Graphics.PdfMatrix @matrix, bool @useStroke)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);
            // A new two-element array is built on each call, so the node never holds the previous
            // call's array.
            base.@rootGenerator.DisplayItem = new object[2]
            {
                @path,
                (!@useStroke) ? @state.FillPattern : @state.StrokePattern
            };
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.Flags = @useStroke ? 8u : 0u;
            base.@rootGenerator.Alpha = (@useStroke ? @state.StrokeAlpha : @state.FillAlpha);
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Begin and end soft mask are sent only when the state has a soft mask, so a null
        /// RebuildDirectory makes both calls do nothing. The begin node carries the mask together
        /// with the values array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @DetachDirectory(double[] @values, MivaFen.Rendering.PdfRenderingGraphicsState @state)
        {
            if (@state.RebuildDirectory != null)
            {
                base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);
                base.@rootGenerator.Flags = 0;
                base.@rootGenerator.DisplayItem = new object[2] { @state.RebuildDirectory, @values };
                base.@rootGenerator.SoftMask = @state.RebuildDirectory;
                base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
                @tileRenderer.CloneVector(base.@rootGenerator, @settings);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @LoadBookmark(MivaFen.Rendering.PdfRenderingGraphicsState @state)
        {
            if (@state.RebuildDirectory != null)
            {
                base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);
                base.@rootGenerator.Flags = 0;
                // The end node carries the same soft mask as both DisplayItem and SoftMask, with
                // no values array.
                base.@rootGenerator.DisplayItem = @state.RebuildDirectory;
                base.@rootGenerator.SoftMask = @state.RebuildDirectory;
                base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
                @tileRenderer.CloneVector(base.@rootGenerator, @settings);
            }
        }

        /// <summary>
        /// Unlike begin and end, this command is sent even when RebuildDirectory is null, and it
        /// then carries null in both DisplayItem and SoftMask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @InsertContext(MivaFen.Rendering.PdfRenderingGraphicsState @state)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @state.RebuildDirectory;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// DisplayItem holds the group, then secondValues, then firstValues, which is the reverse
        /// of the parameter order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @DisableBuilder(double[] @firstValues, double[] @secondValues, MivaFen.Rendering.PdfRenderingGraphicsState @state, MivaFen.Graphics.PdfTransparencyGroup @group)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = new object[3] { @group, @secondValues, @firstValues };
            base.@rootGenerator.CTM.UpdateFrom(@state.CTM);
            base.@rootGenerator.Alpha = @state.FillAlpha;
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            // The node takes the fill alpha, blend mode and soft mask before the state is reset to
            // alpha 1, Normal and no soft mask for what is drawn inside the group. Swapping the
            // order would send the reset values instead.
            @state.FillAlpha = 1.0;
            @state.StrokeAlpha = 1.0;
            @state.BlendMode = PdfBlendMode.Normal;
            @state.RebuildDirectory = null;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Ending a group uses a new PdfMatrix, as ending a tile does, and reads alpha, blend mode
        /// and soft mask from the state passed in now.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @PublishBitmap(MivaFen.Rendering.PdfRenderingGraphicsState @state, MivaFen.Graphics.PdfTransparencyGroup @group)
        {
            base.@rootGenerator = @QuoteClient(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
            base.@rootGenerator.Flags = 0;
            base.@rootGenerator.DisplayItem = @group;
            base.@rootGenerator.CTM = new PdfMatrix();
            base.@rootGenerator.Alpha = @state.FillAlpha;
            base.@rootGenerator.BlendMode = @state.BlendMode;
            base.@rootGenerator.SoftMask = @state.RebuildDirectory;
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }

        /// <summary>
        /// Signals the end with ParseComplete on a node built directly, not through QuoteClient, so
        /// none of the reused node's fields go with it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void @ChangeQueue()
        {
            base.@rootGenerator = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);
            @tileRenderer.CloneVector(base.@rootGenerator, @settings);
        }
    }
}
