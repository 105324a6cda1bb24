/*
 * Fixed limits and constants for the renderer, plus a class that turns each graphics operation
 * into a render command for a tile renderer. Every PartitionStack handler follows the same path.
 * ProcessAction stamps a PdfRenderCommand on the shared queryInstance node and returns it, and the
 * handler copies what the command needs from the PdfRenderingGraphicsState: CTM, colours, alpha,
 * blend mode, soft mask, stroke settings, bounds and Flags bits. It then passes the node with the
 * stored settings to the renderer's UncheckPlugin. The base ProcessAction returns the same node
 * each time, so fields a handler does not assign keep the previous command's values. Clip handlers
 * and the transparency group start also change the caller's state.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.ComponentModel;

    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Graphics;

    /// <summary>
    /// Defines helper variables and methods used to do fixed point numerical calculations.
    /// </summary>
    class ProjectEditor
    {
        /// <summary>
        /// Represents the minimum int value to use in fast int comparison.
        /// </summary>
        internal const int PDF_INT_MIN = -1048576;
        /// <summary>
        /// Represents the maximum int value to use in fast int comparison.
        /// </summary>
        internal const int PDF_INT_MAX = 1048576;

        /// <summary>
        /// Represents the precision of double numbers.
        /// </summary>
        internal const double PDF_PREC = 2.220446049250313e-16;
        /// <summary>
        /// Represents the sqrt of 2. Used in several drawing calculations.
        /// </summary>
        internal const double PDF_SQRT_OF_2 = 1.4142135623730951; //System.Math.Sqrt(2);
        /// <summary>
        /// Used for fix points shifting bits.
        /// </summary>
        internal const int PDF_FPOINT = 32; // 1 << 5;
        /// <summary>
        /// Math.PI narrowed to float, which keeps about seven significant digits.
        /// </summary>
        internal const float PDF_PI_RAD = (float)Math.PI;
        /// <summary>
        /// Represents stroke rendering worst case maximum path complexity. If complexity is exceeded worst case drawing operation will be cancelled. Worst case is path with dash pattern turned on.
        /// </summary>
        internal const int PDF_COMPLEXITY = 17;
        /// <summary>
        /// Represents stroke rendering worst case stroke split depth. Worst case is curve with dash pattern turned on.
        /// </summary>
        internal const int PDF_MAX_SPLIT_DEPTH = 15;
        /// <summary>
        /// Represents the maximum depth of isolated transparency groups.
        /// </summary>
        internal const int PDF_MAX_TRANSPARENCY_GROUP_STACK_SIZE = 256;
        /// <summary>
        /// Represents the maximum size of the transparency group data array.
        /// </summary>
        internal const int PDF_MAX_TRANSPARENCY_GROUP_DATA_SIZE = 8;
        /// <summary>
        /// Represents the maximum value of a color byte.
        /// </summary>
        internal const int PDF_COLOR_BYTE_MAX = 255;
        /// <summary>
        /// Represents bit shift value for fast division and multiplication by the <see cref="PDF_NEXT_SYNC_OBJECT_SIZE"/> value.
        /// </summary>
        internal const int PDF_NEXT_SYNC_OBJECT_SIZE_SHIFTER = 12;
        /// <summary>
        /// Represents the size of next synchronisation objects array.
        /// </summary>
        internal const int PDF_NEXT_SYNC_OBJECT_SIZE = 1 << PDF_NEXT_SYNC_OBJECT_SIZE_SHIFTER;// 4096;
        /// <summary>
        /// Used to generate padding while calculating cluster size.
        /// </summary>
        internal const int PDF_NEXT_SYNC_OBJECT_SIZE_PADDING_MASK = PDF_NEXT_SYNC_OBJECT_SIZE - 1;// 0xfff;
        /// <summary>
        /// Derived from the shifter, so changing PDF_NEXT_SYNC_OBJECT_SIZE_SHIFTER rescales it too:
        /// 4096 &gt;&gt; 4 is one sixteenth of the array size.
        /// </summary>
        internal const int PDF_CHECK_NEXT_SYNC_OBJECT = PDF_NEXT_SYNC_OBJECT_SIZE >> 4;// 256;
    }

    /// <summary>
    /// Overrides of MethodLayout that draw nothing themselves. Each fills the shared node and hands
    /// it to the renderer before returning.
    /// </summary>
    class PartitionStack : MethodLayout
    {
        #region private members
        /// <summary>
        /// Passed unchanged with every node to renderer.UncheckPlugin.
        /// </summary>
        private PdfRendererSettings settings;
        private PdfTileRenderer renderer;

        #endregion

        /// <summary>
        /// Dereferences queryInstance, so the base construction must leave that node non-null. Its
        /// StrokeContext is created once here and reused by every stroke and stroke-clip command,
        /// which is why those handlers clear and reset it.
        /// </summary>
        internal PartitionStack(PdfTileRenderer renderer, PdfRendererSettings settings)
        {
            this.renderer = renderer;
            this.settings = settings;

            this.queryInstance.StrokeCtx = new StrokeContext();
        }

        /// <summary>
        /// Exposes the renderer that receives every node.
        /// </summary>
        internal PdfTileRenderer RegisterToolbar
        {
            get
            {
                return this.renderer;
            }
        }

        /// <summary>
        /// Only Command changes, so every other field stays as the last handler left it until
        /// reassigned. Handlers store the result back in queryInstance, so an override that returns
        /// a different node becomes the shared one.
        /// </summary>
        internal virtual PdfRenderNode ProcessAction(PdfRenderCommand command)
        {
            this.queryInstance.Command = command;

            return this.queryInstance;
        }

        /// <summary>
        /// Sends the save-state command with the stroke-side values (stroke colour space, colour,
        /// alpha and pattern), not the fill ones. Flags is cleared because the shared node still
        /// holds the last command's bits.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchClient(PdfRenderingGraphicsState state)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.SaveGraphicsState);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = state.HideStore;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.ColorSpace = state.StrokeColorSpace;
            this.queryInstance.Color = state.StrokeColor;
            this.queryInstance.Alpha = state.StrokeAlpha;
            this.queryInstance.Pattern = state.StrokePattern;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Copies exactly the fields SearchClient copies, under the RestoreGraphicsState command.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortQueue(PdfRenderingGraphicsState state)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.RestoreGraphicsState);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = state.HideStore;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.ColorSpace = state.StrokeColorSpace;
            this.queryInstance.Color = state.StrokeColor;
            this.queryInstance.Alpha = state.StrokeAlpha;
            this.queryInstance.Pattern = state.StrokePattern;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Carries only the CTM and blend mode; colour, alpha, pattern and soft mask stay as the
        /// previous command set them.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AddConnection(PdfRenderingGraphicsState state)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.SetBlendMode);


            this.queryInstance.Flags = 0;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.BlendMode = state.BlendMode;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Sends a stroke with a device-space bounding box in LLX..URY. clipMode sets Flags to 1.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void PrintCondition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool clipMode)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.StrokePath);

            this.queryInstance.Flags = 0;

            // Writes the path's bounds into the node's four fields through ref, in path
            // coordinates, before the CTM is applied.
            path.SortQueue(ref this.queryInstance.LLX, ref this.queryInstance.LLY, ref  this.queryInstance.URX, ref  this.queryInstance.URY);

            // A stroke reaches half the line width beyond the path on each side, so the box grows
            // by that amount in user space first. A box from (0,0) to (10,10) with width 2 becomes
            // (-1,-1) to (11,11).
            double lineWidth = state.LineWidth / 2;

            this.queryInstance.LLX -= lineWidth;
            this.queryInstance.LLY -= lineWidth;
            this.queryInstance.URX += lineWidth;
            this.queryInstance.URY += lineWidth;

            double x1, y1, x2, y2, x3, y3, x4, y4;

            state.CTM.TransformPoint(this.queryInstance.LLX, this.queryInstance.LLY, out x1, out y1);
            state.CTM.TransformPoint(this.queryInstance.URX, this.queryInstance.URY, out x2, out y2);
            state.CTM.TransformPoint(this.queryInstance.LLX, this.queryInstance.URY, out x3, out y3);
            state.CTM.TransformPoint(this.queryInstance.URX, this.queryInstance.LLY, out x4, out y4);

            // After transformation the corners may swap (rotation or flip), so min/max rebuilds a
            // proper box. All four corners are mapped, so under rotation the box covers the
            // whole shape.
            this.queryInstance.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.queryInstance.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.queryInstance.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.queryInstance.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            this.queryInstance.DisplayItem = path;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            if (clipMode)
            {
                this.queryInstance.Flags = 1;
            }
            this.queryInstance.ColorSpace = state.StrokeColorSpace;
            this.queryInstance.Color = state.StrokeColor;
            this.queryInstance.Alpha = state.StrokeAlpha;
            this.queryInstance.Pattern = state.StrokePattern;
            // The StrokeContext is shared by every stroke command. Its Beg and Seg arrays are
            // cleared and Sn, Bn, Toggle, Offset and Phase are reset so nothing recorded for an
            // earlier stroke remains.
            System.Array.Clear(this.queryInstance.StrokeCtx.Beg, 0, this.queryInstance.StrokeCtx.Beg.Length);
            System.Array.Clear(this.queryInstance.StrokeCtx.Seg, 0, this.queryInstance.StrokeCtx.Seg.Length);
            this.queryInstance.StrokeCtx.LineJoin = state.LineJoin;
            this.queryInstance.StrokeCtx.LineCap = state.LineCap;
            this.queryInstance.StrokeCtx.LineWidth = state.LineWidth;
            this.queryInstance.StrokeCtx.MiterLimit = state.MiterLimit;
            this.queryInstance.StrokeCtx.Sn = 0;
            this.queryInstance.StrokeCtx.Bn = 0;
            this.queryInstance.StrokeCtx.IsDot = false;
            this.queryInstance.StrokeCtx.DashPattern = state.DashPattern;
            this.queryInstance.StrokeCtx.DashPhase = state.DashPhase;
            this.queryInstance.StrokeCtx.Toggle = false;
            this.queryInstance.StrokeCtx.Offset = 0;
            this.queryInstance.StrokeCtx.Phase = 0;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Sends a fill with the same transformed bounds as a stroke but without line-width growth,
        /// using the fill colour space, colour, alpha and pattern.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FindView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool extraFlag)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.FillPath);

            this.queryInstance.Flags = 0;

            path.SortQueue(ref this.queryInstance.LLX, ref this.queryInstance.LLY, ref this.queryInstance.URX, ref  this.queryInstance.URY);

            double x1, y1, x2, y2, x3, y3, x4, y4;

            state.CTM.TransformPoint(this.queryInstance.LLX, this.queryInstance.LLY, out x1, out y1);
            state.CTM.TransformPoint(this.queryInstance.URX, this.queryInstance.URY, out x2, out y2);
            state.CTM.TransformPoint(this.queryInstance.LLX, this.queryInstance.URY, out x3, out y3);
            state.CTM.TransformPoint(this.queryInstance.URX, this.queryInstance.LLY, out x4, out y4);

            this.queryInstance.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            this.queryInstance.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            this.queryInstance.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            this.queryInstance.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            this.queryInstance.DisplayItem = path;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.ColorSpace = state.FillColorSpace;
            this.queryInstance.Color = state.FillColor;
            this.queryInstance.Alpha = state.FillAlpha;
            this.queryInstance.Pattern = state.FillPattern;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            // Flags is rebuilt from zero: 1 for extraFlag and 2 for the winding rule. Both
            // together give 3; even-odd without extraFlag gives 0.
            this.queryInstance.Flags = 0;
            if (extraFlag)
            {
                this.queryInstance.Flags += 1;
            }
            if (fillMode == PdfFillMode.Winding)
            {
                this.queryInstance.Flags += 2;
            }

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Sends a fill-style clip. No bounds are computed, so LLX..URY still hold those of the
        /// last stroke or fill.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UncheckPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool extraFlag)
        {
            // Raises the depth on the caller's state, once per clip, before the node is sent.
            state.ClipDepth = state.ClipDepth + 1;

            this.queryInstance = this.ProcessAction(PdfRenderCommand.ClipPath);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = path;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.ColorSpace = state.FillColorSpace;
            this.queryInstance.Color = state.FillColor;
            this.queryInstance.Alpha = state.FillAlpha;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            this.queryInstance.Flags = 0;
            if (fillMode == PdfFillMode.Winding)
            {
                this.queryInstance.Flags += 2;
            }
            if (extraFlag)
            {
                this.queryInstance.Flags += 1;

                // Only the low byte of DisableDomain goes into bits 24..31. For example, 0x1203
                // with the winding rule gives 2 + 1 + (3 << 24) = 0x03000003. Without extraFlag
                // these high bits stay zero.
                uint depth = (uint)(state.DisableDomain & 0xff);

                this.queryInstance.Flags += depth << 24;
            }

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Clips by a stroked outline. It raises ClipDepth like the fill clip and resets the shared
        /// StrokeContext as the stroke handler does, but sets no pattern and no bounds.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AddDatabase(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            state.ClipDepth = state.ClipDepth + 1;

            this.queryInstance = this.ProcessAction(PdfRenderCommand.ClipStrokePath);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = path;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.ColorSpace = state.StrokeColorSpace;
            this.queryInstance.Color = state.StrokeColor;
            this.queryInstance.Alpha = state.StrokeAlpha;

            System.Array.Clear(this.queryInstance.StrokeCtx.Beg, 0, this.queryInstance.StrokeCtx.Beg.Length);
            System.Array.Clear(this.queryInstance.StrokeCtx.Seg, 0, this.queryInstance.StrokeCtx.Seg.Length);
            this.queryInstance.StrokeCtx.LineJoin = state.LineJoin;
            this.queryInstance.StrokeCtx.LineCap = state.LineCap;
            this.queryInstance.StrokeCtx.LineWidth = state.LineWidth;
            this.queryInstance.StrokeCtx.MiterLimit = state.MiterLimit;
            this.queryInstance.StrokeCtx.Sn = 0;
            this.queryInstance.StrokeCtx.Bn = 0;
            this.queryInstance.StrokeCtx.IsDot = false;
            this.queryInstance.StrokeCtx.DashPattern = state.DashPattern;
            this.queryInstance.StrokeCtx.DashPhase = state.DashPhase;
            this.queryInstance.StrokeCtx.Toggle = false;
            this.queryInstance.StrokeCtx.Offset = 0;
            this.queryInstance.StrokeCtx.Phase = 0;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Sends a shading fill. stroke picks which alpha applies, and ignoreCtm adds 4 to Flags;
        /// colour and colour space are not assigned.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EditMethod(GraphicShading shading, PdfRenderingGraphicsState state, bool ignoreCtm, bool stroke)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.FillShading);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = shading;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            if (ignoreCtm)
            {
                this.queryInstance.Flags += 4;
            }

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Images set 16 in Flags; since Flags was just cleared, the value sent is always 16.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SaveAspect(GraphicImage image, PdfRenderingGraphicsState state)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.FillImage);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = image;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.Alpha = state.FillAlpha;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            this.queryInstance.Flags |= 16;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// An image mask carries the fill colour space, colour and pattern with the mask, unlike
        /// FillImage, which sends only alpha, blend mode and soft mask.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AddMethod(GraphicImage imageMask, PdfRenderingGraphicsState state)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.FillImageMask);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = imageMask;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.ColorSpace = state.FillColorSpace;
            this.queryInstance.Color = state.FillColor;
            this.queryInstance.Alpha = state.FillAlpha;
            this.queryInstance.Pattern = state.FillPattern;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Opens a pattern tile with the current CTM and soft mask; RebuildSymbol sends the
        /// matching end command.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CleanQueue(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.BeginPatternTile);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = pattern;
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.SoftMask = state.ToggleGroup;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Assigns a newly constructed PdfMatrix rather than updating the existing one. Later
        /// UpdateFrom calls write into this new object, while anything still holding the old matrix
        /// keeps its values.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildSymbol(GraphicPattern pattern)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.EndPatternTile);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = pattern;
            this.queryInstance.CTM = new PdfMatrix();

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// DisplayItem becomes a two-element array of the path and the stroke or fill pattern.
        /// Flags is assigned outright, 8 for stroke and 0 for fill.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisconnectDialog(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.RenderPattern);

            this.queryInstance.DisplayItem = new object[] { path, stroke ? state.StrokePattern : state.FillPattern };
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.Flags = stroke ? 8u : 0u;
            this.queryInstance.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            this.queryInstance.SoftMask = state.ToggleGroup;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Sends the soft mask start only while state.ToggleGroup is non-null, pairing the mask
        /// with size in DisplayItem. DisposePane applies the same test to the end, so with no mask
        /// both calls send nothing.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FindMenuItem(double[] size, PdfRenderingGraphicsState state)
        {
            if(state.ToggleGroup != null)
            {
                this.queryInstance = this.ProcessAction(PdfRenderCommand.BeginSoftMask);

                this.queryInstance.Flags = 0;
                this.queryInstance.DisplayItem = new object[] { state.ToggleGroup, size };
                this.queryInstance.SoftMask = state.ToggleGroup;
                this.queryInstance.CTM.UpdateFrom(state.CTM);

                this.renderer.UncheckPlugin(this.queryInstance, this.settings);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisposePane(PdfRenderingGraphicsState state)
        {
            if (state.ToggleGroup != null)
            {
                this.queryInstance = this.ProcessAction(PdfRenderCommand.EndSoftMask);

                this.queryInstance.Flags = 0;
                this.queryInstance.DisplayItem = state.ToggleGroup;
                this.queryInstance.SoftMask = state.ToggleGroup;
                this.queryInstance.CTM.UpdateFrom(state.CTM);

                this.renderer.UncheckPlugin(this.queryInstance, this.settings);
            }
        }

        /// <summary>
        /// Unlike FindMenuItem and DisposePane, this sends even when ToggleGroup is null, leaving
        /// DisplayItem and SoftMask null.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildContext(PdfRenderingGraphicsState state)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.SetSoftMask);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = state.ToggleGroup;
            this.queryInstance.SoftMask = state.ToggleGroup;
            this.queryInstance.CTM.UpdateFrom(state.CTM);

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Captures the state's fill alpha, blend mode and soft mask into the node before resetting
        /// them. The group start keeps those values, while content drawn afterwards starts at alpha
        /// 1, Normal blending and no soft mask. DisplayItem is an array of group, size and bounds.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ExitOutline(double[] bounds, double[] size, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.BeginTransparencyGroup);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = new object[] { group, size, bounds };
            this.queryInstance.CTM.UpdateFrom(state.CTM);
            this.queryInstance.Alpha = state.FillAlpha;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            // The reset changes the caller's state and is not undone in this method.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.ToggleGroup = null;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Closes the group with a newly constructed matrix and the alpha, blend mode and soft mask
        /// the state holds at this call.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void TestIcon(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            this.queryInstance = this.ProcessAction(PdfRenderCommand.EndTransparencyGroup);

            this.queryInstance.Flags = 0;
            this.queryInstance.DisplayItem = group;
            this.queryInstance.CTM = new PdfMatrix();
            this.queryInstance.Alpha = state.FillAlpha;
            this.queryInstance.BlendMode = state.BlendMode;
            this.queryInstance.SoftMask = state.ToggleGroup;

            this.renderer.UncheckPlugin(this.queryInstance, this.settings);
        }

        /// <summary>
        /// Creates a fresh node for the completion marker instead of going through ProcessAction,
        /// so no field of the previous command is carried along. This new node then becomes
        /// queryInstance.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisposeTextFile()
        {
            this.queryInstance = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            this.renderer.UncheckPlugin(this.queryInstance,this.settings);
        }
    }
}
