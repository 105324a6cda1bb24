/*
 * Turns each drawing operation reported by the interpreter into a render node and hands it, with
 * the stored settings, to PdfTileRenderer.UpdateTreeNode. Every override follows the same path.
 * RegisterConnection stamps a command onto the node held in nextCategory. The method then clears
 * and sets Flags, copies the parts of the graphics state it needs (CTM, stroke or fill color,
 * alpha, pattern, blend mode, soft mask) and submits the node. One node object is reused for every
 * call, so any field a method does not set keeps the value left by the previous call, and anything
 * the renderer keeps a reference to is overwritten by the next call. Paired operations such as
 * pattern tiles, soft masks and transparency groups arrive as separate begin and end calls.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp {
    internal class ActivityLoader : XmlFileTable {
        /// <summary>
        /// Passed unchanged to every UpdateTreeNode call.
        /// </summary>
        private MivaFen.Rendering.PdfRendererSettings settings;
        /// <summary>
        /// Receives every node built here, and is also exposed through RemoveSolution.
        /// </summary>
        private MivaFen.Rendering.PdfTileRenderer renderer;

        /// <summary>
        /// The constructor dereferences nextCategory, so a node must already be there when it runs.
        /// The StrokeContext is created once here; each stroke or stroke-clip call then clears and
        /// refills it instead of replacing it.
        /// </summary>
        internal ActivityLoader(MivaFen.Rendering.PdfTileRenderer renderer, MivaFen.Rendering.PdfRendererSettings settings) {
            this.renderer = renderer;
            this.settings = settings;
            this.nextCategory.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
        }

        /// <summary>
        /// Returns the renderer given to the constructor.
        /// </summary>
        internal MivaFen.Rendering.PdfTileRenderer RemoveSolution {
            get { return this.renderer; }
        }

        /// <summary>
        /// Allocates nothing: it writes the command into the existing nextCategory node and returns
        /// that same object, so the callers' assignments back to nextCategory leave it unchanged.
        /// Because it is virtual, a subclass can return a different node, and every method below
        /// then fills and submits that one instead.
        /// </summary>
        internal virtual MivaFen.Rendering.Core.PdfRenderNode RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand command) {
            this.nextCategory.Command = command;
            return this.nextCategory;
        }

        /// <summary>
        /// Emits a save node carrying the full stroke-side state: CTM, stroke color space, color,
        /// alpha, pattern, blend mode and soft mask as they are at the save.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildTeltanex(MivaFen.Rendering.PdfRenderingGraphicsState state) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = state.EditDomain;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.ColorSpace = state.StrokeColorSpace;
            this.nextCategory.Color = state.StrokeColor;
            this.nextCategory.Alpha = state.StrokeAlpha;
            this.nextCategory.Pattern = state.StrokePattern;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits a restore node with the same fields as the save node, read from the state as it is
        /// at restore time.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DeleteClient(MivaFen.Rendering.PdfRenderingGraphicsState state) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = state.EditDomain;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.ColorSpace = state.StrokeColorSpace;
            this.nextCategory.Color = state.StrokeColor;
            this.nextCategory.Alpha = state.StrokeAlpha;
            this.nextCategory.Pattern = state.StrokePattern;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits only the CTM and blend mode; the color, alpha, pattern and soft mask on the node
        /// keep whatever the previous call left there.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void NavigateAssembly(MivaFen.Rendering.PdfRenderingGraphicsState state) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);
            this.nextCategory.Flags = 0;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.BlendMode = state.BlendMode;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits a stroke node whose bounding box covers the stroke in device space. When flag is
        /// true, Flags becomes 1. The StrokeContext is reset from the state's line settings.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void OrderMemory(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, bool flag) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);
            this.nextCategory.Flags = 0;
            // Fills LLX, LLY, URX and URY with the path's own box, in path coordinates before the
            // CTM is applied.
            path.DeleteClient(ref this.nextCategory.LLX, ref this.nextCategory.LLY, ref this.nextCategory.URX, ref this.nextCategory.URY);
            // The box is widened by half the line width on every side before transforming, because
            // a stroke extends that far from the path. Example: box (0,0)-(10,10) with LineWidth 2
            // becomes (-1,-1)-(11,11), and under a CTM that only scales by 2 the final box is
            // (-2,-2)-(22,22).
            double halfWidth = state.LineWidth / 2;
            this.nextCategory.LLX -= halfWidth;
            this.nextCategory.LLY -= halfWidth;
            this.nextCategory.URX += halfWidth;
            this.nextCategory.URY += halfWidth;
            double x1;
            double y1;
            // All four corners are transformed, and Min/Max put them back in order. This
            // holds for scaling and translation, and under rotation or skew the result still
            // covers all four corners.
            state.CTM.TransformPoint(this.nextCategory.LLX, this.nextCategory.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(this.nextCategory.URX, this.nextCategory.URY, out x2, out y2);
            double x3;
            double y3;
            state.CTM.TransformPoint(this.nextCategory.LLX, this.nextCategory.URY, out x3, out y3);
            double x4;
            double y4;
            state.CTM.TransformPoint(this.nextCategory.URX, this.nextCategory.LLY, out x4, out y4);
            this.nextCategory.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.nextCategory.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.nextCategory.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.nextCategory.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            this.nextCategory.DisplayItem = path;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            // Value 1 marks the flag; otherwise Flags stays 0 from above.
            if (flag) {
                this.nextCategory.Flags = 1;
            }

            this.nextCategory.ColorSpace = state.StrokeColorSpace;
            this.nextCategory.Color = state.StrokeColor;
            this.nextCategory.Alpha = state.StrokeAlpha;
            this.nextCategory.Pattern = state.StrokePattern;
            // Beg and Seg are cleared, and the counters Sn, Bn, Offset and Phase are set to 0, so
            // nothing from the previous stroke on this reused context carries over.
            System.Array.Clear(this.nextCategory.StrokeCtx.Beg, 0, this.nextCategory.StrokeCtx.Beg.Length);
            System.Array.Clear(this.nextCategory.StrokeCtx.Seg, 0, this.nextCategory.StrokeCtx.Seg.Length);
            this.nextCategory.StrokeCtx.LineJoin = state.LineJoin;
            this.nextCategory.StrokeCtx.LineCap = state.LineCap;
            this.nextCategory.StrokeCtx.LineWidth = state.LineWidth;
            this.nextCategory.StrokeCtx.MiterLimit = state.MiterLimit;
            this.nextCategory.StrokeCtx.Sn = 0;
            this.nextCategory.StrokeCtx.Bn = 0;
            this.nextCategory.StrokeCtx.IsDot = false;
            this.nextCategory.StrokeCtx.DashPattern = state.DashPattern;
            this.nextCategory.StrokeCtx.DashPhase = state.DashPhase;
            this.nextCategory.StrokeCtx.Toggle = false;
            this.nextCategory.StrokeCtx.Offset = 0;
            this.nextCategory.StrokeCtx.Phase = 0;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits a fill node with the path's device-space box. Unlike the stroke case, the box is
        /// not widened by the line width. Flags adds 1 when option is true and 2 for winding fill:
        /// option true with Winding gives 3, and option false with the other mode gives 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ShowBitmap(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool option) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);
            this.nextCategory.Flags = 0;
            path.DeleteClient(ref this.nextCategory.LLX, ref this.nextCategory.LLY, ref this.nextCategory.URX, ref this.nextCategory.URY);
            double x1;
            double y1;
            state.CTM.TransformPoint(this.nextCategory.LLX, this.nextCategory.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(this.nextCategory.URX, this.nextCategory.URY, out x2, out y2);
            double x3;
            double y3;
            state.CTM.TransformPoint(this.nextCategory.LLX, this.nextCategory.URY, out x3, out y3);
            double x4;
            double y4;
            state.CTM.TransformPoint(this.nextCategory.URX, this.nextCategory.LLY, out x4, out y4);
            this.nextCategory.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.nextCategory.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.nextCategory.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.nextCategory.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            this.nextCategory.DisplayItem = path;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.ColorSpace = state.FillColorSpace;
            this.nextCategory.Color = state.FillColor;
            this.nextCategory.Alpha = state.FillAlpha;
            this.nextCategory.Pattern = state.FillPattern;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            // Flags is zeroed again here, so the bits below are added to 0 and cannot double up.
            this.nextCategory.Flags = 0;
            if (option) {
                this.nextCategory.Flags += 1;
            }

            if (fillMode == MivaFen.Graphics.PdfFillMode.Winding) {
                this.nextCategory.Flags += 2;
            }

            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits a clip node with no bounding box computed. state.ClipDepth is raised on the
        /// caller's own state object before the node is built.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ClearDisk(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool option) {
            state.ClipDepth = state.ClipDepth + 1;
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = path;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.ColorSpace = state.FillColorSpace;
            this.nextCategory.Color = state.FillColor;
            this.nextCategory.Alpha = state.FillAlpha;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.nextCategory.Flags = 0;
            if (fillMode == MivaFen.Graphics.PdfFillMode.Winding) {
                this.nextCategory.Flags += 2;
            }

            // With option set, value 1 marks it, and the low byte of state.DeleteDatabase is
            // packed into bits 24 to 31. Example: Winding, option true and DeleteDatabase 0x1A5
            // give number 0xA5, so Flags = 2 + 1 + 0xA5000000 = 0xA5000003.
            if (option) {
                this.nextCategory.Flags += 1;
                uint number = (uint)(state.DeleteDatabase & 0xFF);
                this.nextCategory.Flags += (number << 24);
            }

            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits a clip-by-stroke node. Like ClearDisk it raises ClipDepth, and it copies stroke
        /// color and alpha and resets the StrokeContext the same way a stroke does. No box is
        /// computed and Flags stays 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateTreeNode(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state) {
            state.ClipDepth = state.ClipDepth + 1;
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = path;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.ColorSpace = state.StrokeColorSpace;
            this.nextCategory.Color = state.StrokeColor;
            this.nextCategory.Alpha = state.StrokeAlpha;
            System.Array.Clear(this.nextCategory.StrokeCtx.Beg, 0, this.nextCategory.StrokeCtx.Beg.Length);
            System.Array.Clear(this.nextCategory.StrokeCtx.Seg, 0, this.nextCategory.StrokeCtx.Seg.Length);
            this.nextCategory.StrokeCtx.LineJoin = state.LineJoin;
            this.nextCategory.StrokeCtx.LineCap = state.LineCap;
            this.nextCategory.StrokeCtx.LineWidth = state.LineWidth;
            this.nextCategory.StrokeCtx.MiterLimit = state.MiterLimit;
            this.nextCategory.StrokeCtx.Sn = 0;
            this.nextCategory.StrokeCtx.Bn = 0;
            this.nextCategory.StrokeCtx.IsDot = false;
            this.nextCategory.StrokeCtx.DashPattern = state.DashPattern;
            this.nextCategory.StrokeCtx.DashPhase = state.DashPhase;
            this.nextCategory.StrokeCtx.Toggle = false;
            this.nextCategory.StrokeCtx.Offset = 0;
            this.nextCategory.StrokeCtx.Phase = 0;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits a shading node. stroke chooses between stroke and fill alpha, and option adds 4 to
        /// Flags.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RebuildDirectory(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Rendering.PdfRenderingGraphicsState state, bool option, bool stroke) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = shading;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            if (option) {
                this.nextCategory.Flags += 4;
            }

            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits an image node. Flags was just set to 0, so the OR leaves it at 0x10. No color is
        /// copied, unlike the image-mask case below.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ViewFunction(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = image;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.Alpha = state.FillAlpha;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.nextCategory.Flags |= 0x10;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits an image-mask node that takes the fill color space, color, alpha and pattern, so
        /// the mask is painted with the current fill.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void HideEditor(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Rendering.PdfRenderingGraphicsState state) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = image;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.ColorSpace = state.FillColorSpace;
            this.nextCategory.Color = state.FillColor;
            this.nextCategory.Alpha = state.FillAlpha;
            this.nextCategory.Pattern = state.FillPattern;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Opens a pattern tile; the node carries the pattern, the CTM and the soft mask.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ResolvePage(MivaFen.Rendering.Core.GraphicPattern pattern, MivaFen.Rendering.PdfRenderingGraphicsState state) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = pattern;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Closes a pattern tile. No state is passed, so the node's CTM is a newly constructed
        /// PdfMatrix rather than a copy of a state's CTM.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisposeOutline(MivaFen.Rendering.Core.GraphicPattern pattern) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = pattern;
            // This assigns a new object, so later UpdateFrom calls on the node write into this
            // matrix, not into the one used before.
            this.nextCategory.CTM = new PdfMatrix();
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits a pattern paint node whose DisplayItem is a two-item array: the path, then the
        /// stroke or fill pattern chosen by stroke. The same choice picks the alpha and sets Flags
        /// to 8 for stroke or 0 for fill.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UncheckActivator(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix matrix, bool stroke) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);
            this.nextCategory.DisplayItem = new object[] { path, stroke ? state.StrokePattern : state.FillPattern };
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.Flags = (uint)(stroke ? 8 : 0);
            this.nextCategory.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Emits a begin-soft-mask node only when the state has a soft mask; otherwise the call
        /// does nothing. DisplayItem pairs the mask with values.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CloseActivity(double[] values, MivaFen.Rendering.PdfRenderingGraphicsState state) {
            if (state.DisposeBuilder != null) {
                this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);
                this.nextCategory.Flags = 0;
                this.nextCategory.DisplayItem = new object[] { state.DisposeBuilder, values };
                this.nextCategory.SoftMask = state.DisposeBuilder;
                this.nextCategory.CTM.UpdateFrom(state.CTM);
                this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
            }
        }

        /// <summary>
        /// Mirrors CloseActivity: the end node is emitted only when a soft mask is set, so begin
        /// and end stay paired as long as the mask does not change between the two calls.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisableView(MivaFen.Rendering.PdfRenderingGraphicsState state) {
            if (state.DisposeBuilder != null) {
                this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);
                this.nextCategory.Flags = 0;
                this.nextCategory.DisplayItem = state.DisposeBuilder;
                this.nextCategory.SoftMask = state.DisposeBuilder;
                this.nextCategory.CTM.UpdateFrom(state.CTM);
                this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
            }
        }

        /// <summary>
        /// Unlike the two methods above, this always emits a node, even when state.DisposeBuilder
        /// is null.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ViewPath(MivaFen.Rendering.PdfRenderingGraphicsState state) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = state.DisposeBuilder;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Opens a transparency group. DisplayItem holds group, secondValues and firstValues in
        /// that order, so the two value arrays are reversed relative to the parameters. The node
        /// first captures the current fill alpha, blend mode and soft mask. Only then is the state
        /// reset to alpha 1, Normal blend and no soft mask, so drawing inside the group starts
        /// neutral while the group's own values travel on the node. Swapping these steps would hand
        /// the renderer the reset values.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BatchBuildMethod(double[] firstValues, double[] secondValues, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = new object[] { group, secondValues, firstValues };
            this.nextCategory.CTM.UpdateFrom(state.CTM);
            this.nextCategory.Alpha = state.FillAlpha;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
            state.DisposeBuilder = null;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }

        /// <summary>
        /// Closes a transparency group with a fresh CTM. Alpha, blend mode and soft mask are read
        /// from the state as it is at this point, not from the values captured when the group
        /// opened.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReplaceGroup(MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group) {
            this.nextCategory = this.RegisterConnection(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
            this.nextCategory.Flags = 0;
            this.nextCategory.DisplayItem = group;
            this.nextCategory.CTM = new PdfMatrix();
            this.nextCategory.Alpha = state.FillAlpha;
            this.nextCategory.BlendMode = state.BlendMode;
            this.nextCategory.SoftMask = state.DisposeBuilder;
            this.renderer.UpdateTreeNode(this.nextCategory, this.settings);
        }
    }
}
