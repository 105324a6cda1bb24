/*
 * Turns page-content drawing events into render nodes and hands each one to a tile renderer as
 * soon as it is built. Each override picks a command through QuoteForm, copies the parts of the
 * graphics state that command needs (CTM, colour space, colour, alpha, pattern, blend mode, soft
 * mask) onto the node, packs options into Flags bits, and then calls the renderer's CloseTextFile
 * with the node and the settings. QuoteForm as written here returns the single inherited activeId
 * node every time. Fields a command does not set therefore keep whatever the previous command left
 * in them. The next event overwrites the node, so anything the renderer keeps from it has to be
 * read during CloseTextFile. Parsing ends with a separately built ParseComplete node.
 */
using System;
using System.Linq;
using System.ComponentModel;

using MivaFen.Graphics;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Use this class to simplify adding render
    /// nodes while the page content is parsed
    /// </summary>
    internal class ProjectHelper : SymbolSite
    {
        /// <summary>
        /// Passed unchanged to the renderer alongside every node.
        /// </summary>
        private PdfRendererSettings settings;
        /// <summary>
        /// Receives every node built by this helper; OpenBookmark exposes it.
        /// </summary>
        private PdfTileRenderer renderer;

        /// <summary>
        /// Create helper for the target renderer
        /// </summary>
        /// <param name="renderer">target renderer</param>
        /// <param name="settings">renderer settings</param>
        internal ProjectHelper(PdfTileRenderer renderer, PdfRendererSettings settings)
        {
            this.renderer = renderer;
            this.settings = settings;            
            
            // The stroke context is created once and shared by every stroke and clip-stroke node.
            // EnableDevice and LoadPath clear its Beg and Seg arrays and zero its counters on each
            // call instead of allocating a new one.
            this.activeId.StrokeCtx = new StrokeContext();            
        }

        /// <summary>
        /// Target renderer object
        /// </summary>
        internal PdfTileRenderer OpenBookmark
        {
            get { return this.renderer; }
        }


        /// <summary>
        /// Fill the render node with the
        /// command.
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>render node</returns>
        internal virtual PdfRenderNode QuoteForm(PdfRenderCommand command)
        {
            // Sets the command on the shared node and returns that same object, so callers
            // overwrite fields rather than allocate. Callers then call CTM.UpdateFrom and, for
            // strokes, clear StrokeCtx arrays, so any override must return a node with both
            // already set.
            this.activeId.Command = command;
            return this.activeId;
        }
       
        /// <summary>
        /// Save node: only the stroke-side colour settings are copied, plus blend mode, soft mask
        /// and the value from DisableFile. Fill colour and fill alpha are not recorded here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddDomain(PdfRenderingGraphicsState state)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.SaveGraphicsState);

            this.activeId.Flags = 0;
            this.activeId.DisplayItem = state.DisableFile;

            this.activeId.CTM.UpdateFrom(state.CTM);

            this.activeId.ColorSpace = state.StrokeColorSpace;
            this.activeId.Color = state.StrokeColor;
            this.activeId.Alpha = state.StrokeAlpha;

            this.activeId.Pattern = state.StrokePattern;
            this.activeId.BlendMode = state.BlendMode;

            this.activeId.SoftMask = state.ExtractDialog;

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateTreeNode(PdfRenderingGraphicsState state)
        {
            // Carries the same fields as the save node, under the RestoreGraphicsState command and
            // taken from the state passed in.
            this.activeId = this.QuoteForm(PdfRenderCommand.RestoreGraphicsState);

            this.activeId.Flags = 0;
            this.activeId.DisplayItem = state.DisableFile;

            this.activeId.CTM.UpdateFrom(state.CTM);

            this.activeId.ColorSpace = state.StrokeColorSpace;
            this.activeId.Color = state.StrokeColor;
            this.activeId.Alpha = state.StrokeAlpha;

            this.activeId.Pattern = state.StrokePattern;
            this.activeId.BlendMode = state.BlendMode;

            this.activeId.SoftMask = state.ExtractDialog;

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceCondition(PdfRenderingGraphicsState state)
        {
            // Only the CTM and blend mode are refreshed. Colour, alpha, soft mask and bounds still
            // hold the previous command's values.
            this.activeId = this.QuoteForm(PdfRenderCommand.SetBlendMode);

            this.activeId.Flags = 0;

            this.activeId.CTM.UpdateFrom(state.CTM);
            this.activeId.BlendMode = state.BlendMode;       

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableDevice(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.StrokePath);

            this.activeId.Flags = 0;

            // Writes the path's untransformed bounds into LLX, LLY, URX and URY by reference.
            path.Allocate(ref this.activeId.LLX, ref this.activeId.LLY, ref this.activeId.URX, ref this.activeId.URY);
            // Widening by half the line width keeps the painted stroke edge inside the box.
            // Example: width 4 and path box (10,10)-(50,30) become (8,8)-(52,32) before the CTM is
            // applied.
            double halfWidth = state.LineWidth / 2;

            this.activeId.LLX -= halfWidth;
            this.activeId.LLY -= halfWidth;
            this.activeId.URX += halfWidth;
            this.activeId.URY += halfWidth;

            // All four corners are transformed, and Min/Max reorder them. A flipping or rotating
            // CTM can move any corner to any side of the box.
            double x1, y1;
            state.CTM.TransformPoint(this.activeId.LLX, this.activeId.LLY, out x1, out y1);

            double x2, y2;
            state.CTM.TransformPoint(this.activeId.URX, this.activeId.URY, out x2, out y2);

            double x3, y3, x4, y4;
            state.CTM.TransformPoint(this.activeId.URX, this.activeId.LLY, out x3, out y3);
            state.CTM.TransformPoint(this.activeId.LLX, this.activeId.URY, out x4, out y4);

            this.activeId.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.activeId.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.activeId.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.activeId.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            this.activeId.DisplayItem = path;
            this.activeId.CTM.UpdateFrom(state.CTM);

            if (flagged)
            {
                // Value 1 is the only flag bit a stroke node can carry.
                this.activeId.Flags = 1;
            }

            this.activeId.ColorSpace = state.StrokeColorSpace;
            this.activeId.Color = state.StrokeColor;
            this.activeId.Alpha = state.StrokeAlpha;

            this.activeId.Pattern = state.StrokePattern;

            // The shared stroke context starts clean for each path. Clearing Beg and Seg and
            // zeroing Sn, Bn, IsDot, Toggle, Offset and Phase keeps leftover segments or dash
            // position from the previous stroke out of this one.
            Array.Clear(this.activeId.StrokeCtx.Beg, 0, this.activeId.StrokeCtx.Beg.Length);
            Array.Clear(this.activeId.StrokeCtx.Seg, 0, this.activeId.StrokeCtx.Seg.Length);

            this.activeId.StrokeCtx.LineJoin = state.LineJoin;
            this.activeId.StrokeCtx.LineCap = state.LineCap;
            this.activeId.StrokeCtx.LineWidth = state.LineWidth;
            this.activeId.StrokeCtx.MiterLimit = state.MiterLimit;

            this.activeId.StrokeCtx.Sn = 0;
            this.activeId.StrokeCtx.Bn = 0;
            this.activeId.StrokeCtx.IsDot = false;

            this.activeId.StrokeCtx.DashPattern = state.DashPattern;
            this.activeId.StrokeCtx.DashPhase = state.DashPhase;
            this.activeId.StrokeCtx.Toggle = false;
            this.activeId.StrokeCtx.Offset = 0;
            this.activeId.StrokeCtx.Phase = 0;

            this.activeId.BlendMode = state.BlendMode;

            this.activeId.SoftMask = state.ExtractDialog;

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachResource(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.FillPath);

            this.activeId.Flags = 0;

            // Fill bounds use the path box without widening, since a fill stays within its
            // outline. The four corners then go through the CTM as for strokes.
            path.Allocate(ref this.activeId.LLX, ref this.activeId.LLY, ref this.activeId.URX, ref this.activeId.URY);

            double x1, y1;
            state.CTM.TransformPoint(this.activeId.LLX, this.activeId.LLY, out x1, out y1);
            double x2, y2;
            state.CTM.TransformPoint(this.activeId.URX, this.activeId.URY, out x2, out y2);
            double x3, y3, x4, y4;
            state.CTM.TransformPoint(this.activeId.URX, this.activeId.LLY, out x3, out y3);
            state.CTM.TransformPoint(this.activeId.LLX, this.activeId.URY, out x4, out y4);
            this.activeId.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.activeId.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.activeId.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.activeId.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            this.activeId.DisplayItem = path;
            this.activeId.CTM.UpdateFrom(state.CTM);

            this.activeId.ColorSpace = state.FillColorSpace;
            this.activeId.Color = state.FillColor;
            this.activeId.Alpha = state.FillAlpha;
            this.activeId.Pattern = state.FillPattern;

            this.activeId.BlendMode = state.BlendMode;

            this.activeId.SoftMask = state.ExtractDialog;

            // Flags adds 1 when flagged and 2 for the even-odd rule. Example: a flagged even-odd
            // fill gives 3, and an unflagged nonzero-winding fill gives 0.
            this.activeId.Flags = 0;

            if (flagged)
            {
                this.activeId.Flags += 1;
            }
            if (fillMode == PdfFillMode.EvenOddRule)
            {
                this.activeId.Flags += 2;
            }

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            // The clip depth on the state rises before the node is built, so it already counts
            // this clip. No bounds are computed for clips, so LLX..URY keep the previous node's
            // values.
            state.ClipDepth += 1;

            this.activeId = this.QuoteForm(PdfRenderCommand.ClipPath);

            this.activeId.Flags = 0;

            this.activeId.DisplayItem = path;
            this.activeId.CTM.UpdateFrom(state.CTM);

            this.activeId.ColorSpace = state.FillColorSpace;
            this.activeId.Color = state.FillColor;
            this.activeId.Alpha = state.FillAlpha;
            this.activeId.BlendMode = state.BlendMode;

            this.activeId.SoftMask = state.ExtractDialog;

            this.activeId.Flags = 0;

            // Same 1 and 2 bits as fills, and the top byte carries the low 8 bits of
            // InsertDeployment only when flagged. Example: flagged, even-odd, InsertDeployment 3
            // gives 2 + 1 + (3 << 24) = 0x03000003.
            if (fillMode == PdfFillMode.EvenOddRule)
            {
                this.activeId.Flags += 2;
            }
            if (flagged)
            {
                this.activeId.Flags += 1;
                this.activeId.Flags += (uint)(((int)state.InsertDeployment & 0xff) << 24);
            }

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }

        

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void LoadPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Clip-stroke works like a stroke but uses no bounds and no flagged bit. Like a fill
            // clip, it raises ClipDepth first.
            state.ClipDepth += 1;

            this.activeId = this.QuoteForm(PdfRenderCommand.ClipStrokePath);

            this.activeId.Flags = 0;

            this.activeId.DisplayItem = path;
            this.activeId.CTM.UpdateFrom(state.CTM);

            this.activeId.ColorSpace = state.StrokeColorSpace;
            this.activeId.Color = state.StrokeColor;
            this.activeId.Alpha = state.StrokeAlpha;

            // The same per-path reset of the shared stroke context as in EnableDevice.
            Array.Clear(this.activeId.StrokeCtx.Beg, 0, this.activeId.StrokeCtx.Beg.Length);
            Array.Clear(this.activeId.StrokeCtx.Seg, 0, this.activeId.StrokeCtx.Seg.Length);

            this.activeId.StrokeCtx.LineJoin = state.LineJoin;
            this.activeId.StrokeCtx.LineCap = state.LineCap;
            this.activeId.StrokeCtx.LineWidth = state.LineWidth;
            this.activeId.StrokeCtx.MiterLimit = state.MiterLimit;

            this.activeId.StrokeCtx.Sn = 0;
            this.activeId.StrokeCtx.Bn = 0;
            this.activeId.StrokeCtx.IsDot = false;

            this.activeId.StrokeCtx.DashPattern = state.DashPattern;
            this.activeId.StrokeCtx.DashPhase = state.DashPhase;
            this.activeId.StrokeCtx.Toggle = false;
            this.activeId.StrokeCtx.Offset = 0;
            this.activeId.StrokeCtx.Phase = 0;

            this.activeId.BlendMode = state.BlendMode;

            this.activeId.SoftMask = state.ExtractDialog;

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterDisk(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStroke)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.FillShading);

            this.activeId.Flags = 0;

            this.activeId.DisplayItem = shading;
            this.activeId.CTM.UpdateFrom(state.CTM);
            
            // Alpha comes from the stroke or fill side as useStroke chooses. Colour, colour space
            // and pattern are not touched.
            this.activeId.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;

            this.activeId.BlendMode = state.BlendMode;

            this.activeId.SoftMask = state.ExtractDialog;

            if (flagged)
            {
                // Shadings mark the flagged case with 4, not the 1 used by paths.
                this.activeId.Flags += 4;
            }

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachEditor(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.FillImage);

            this.activeId.Flags = 0;

            this.activeId.DisplayItem = image;
            this.activeId.CTM.UpdateFrom(state.CTM);

            this.activeId.Alpha = state.FillAlpha;
            this.activeId.BlendMode = state.BlendMode;

            this.activeId.SoftMask = state.ExtractDialog;

            // Value 16 is set on every plain image node. The image-mask command leaves Flags at 0.
            this.activeId.Flags |= 16;
            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinForm(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.FillImageMask);

            this.activeId.Flags = 0;

            this.activeId.DisplayItem = image;
            this.activeId.CTM.UpdateFrom(state.CTM);

            // An image mask paints with fill colour space, colour and pattern, while a plain image
            // carries only alpha, blend mode and soft mask.
            this.activeId.ColorSpace = state.FillColorSpace;
            this.activeId.Color = state.FillColor;
            this.activeId.Alpha = state.FillAlpha;
            this.activeId.Pattern = state.FillPattern;

            this.activeId.BlendMode = state.BlendMode;

            this.activeId.SoftMask = state.ExtractDialog;

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckResource(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.BeginPatternTile);

            this.activeId.Flags = 0;

            this.activeId.DisplayItem = pattern;
            this.activeId.CTM.UpdateFrom(state.CTM);

            // A pattern tile start carries no colour, alpha or blend settings, only the pattern,
            // CTM and soft mask.
            this.activeId.SoftMask = state.ExtractDialog;

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindProcess(GraphicPattern pattern)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.EndPatternTile);

            this.activeId.Flags = 0;

            this.activeId.DisplayItem = pattern;
            // A new PdfMatrix replaces the state CTM here. That object stays on the shared node,
            // so later UpdateFrom calls write into it.
            this.activeId.CTM = new PdfMatrix();

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishVector(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.RenderPattern);

            // DisplayItem is a two-element array: the path first, then the stroke or fill pattern
            // chosen by useStroke.
            this.activeId.DisplayItem = new object[] { path, useStroke ? state.StrokePattern : state.FillPattern };
            this.activeId.CTM.UpdateFrom(state.CTM);

            // Flags is assigned outright, 8 for stroke and 0 for fill, so no bits from an earlier
            // node survive.
            this.activeId.Flags = (uint)(useStroke ? 8 : 0);
            this.activeId.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;

            this.activeId.SoftMask = state.ExtractDialog;

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewMemory(double[] values, PdfRenderingGraphicsState state)
        {
            // Emits only when a soft mask is set; otherwise nothing is sent and activeId is left
            // as it was. DisplayItem holds the mask first, then the values.
            if (state.ExtractDialog != null)
            {
                this.activeId = this.QuoteForm(PdfRenderCommand.BeginSoftMask);

                this.activeId.Flags = 0;

                this.activeId.DisplayItem = new object[] { state.ExtractDialog, values };
                this.activeId.SoftMask = state.ExtractDialog;
                this.activeId.CTM.UpdateFrom(state.CTM);
                this.renderer.CloseTextFile(this.activeId, this.settings);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreePartition(PdfRenderingGraphicsState state)
        {
            // Same guard as the begin call, so an end node is sent only if the soft mask is
            // non-null at this call.
            if (state.ExtractDialog != null)
            {
                this.activeId = this.QuoteForm(PdfRenderCommand.EndSoftMask);

                this.activeId.Flags = 0;

                this.activeId.DisplayItem = state.ExtractDialog;
                this.activeId.SoftMask = state.ExtractDialog;
                this.activeId.CTM.UpdateFrom(state.CTM);
                this.renderer.CloseTextFile(this.activeId, this.settings);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveEmulator(PdfRenderingGraphicsState state)
        {
            // Unlike begin and end, this node is sent even when ExtractDialog is null, so a null
            // soft mask is passed on as well.
            this.activeId = this.QuoteForm(PdfRenderCommand.SetSoftMask);

            this.activeId.Flags = 0;

            this.activeId.DisplayItem = state.ExtractDialog;
            this.activeId.SoftMask = state.ExtractDialog;
            this.activeId.CTM.UpdateFrom(state.CTM);
            this.renderer.CloseTextFile(this.activeId, this.settings);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateBuilder(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.BeginTransparencyGroup);

            this.activeId.Flags = 0;

            // The array order is group, then secondValues, then firstValues, the reverse of the
            // parameter order. Code that reads DisplayItem must index it accordingly.
            this.activeId.DisplayItem = new object[] { group, secondValues, firstValues };

            this.activeId.CTM.UpdateFrom(state.CTM);
            this.activeId.Alpha = state.FillAlpha;

            this.activeId.BlendMode = state.BlendMode;
            this.activeId.SoftMask = state.ExtractDialog;

            // These resets come after the node has captured the group's alpha, blend mode and soft
            // mask. Nodes built for the group's content then read alpha 1.0, Normal blending and
            // no mask. Moving these lines above the node setup would record the reset values
            // instead.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.ExtractDialog = null;
            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveAssistant(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.activeId = this.QuoteForm(PdfRenderCommand.EndTransparencyGroup);

            this.activeId.Flags = 0;

            this.activeId.DisplayItem = group;
            // Gets a new matrix like the pattern tile end. Alpha, blend mode and soft mask are
            // read from the state as it is at this call.
            this.activeId.CTM = new PdfMatrix();
            this.activeId.Alpha = state.FillAlpha;

            this.activeId.BlendMode = state.BlendMode;
            this.activeId.SoftMask = state.ExtractDialog;

            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeContext()
        {
            // Builds a new node directly instead of going through QuoteForm, and that node
            // replaces activeId.
            this.activeId = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.renderer.CloseTextFile(this.activeId, this.settings);
        }
    }
}
