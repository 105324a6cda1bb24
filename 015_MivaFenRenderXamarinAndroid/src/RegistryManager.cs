/*
 * Turns each callback into a render command and passes it, with the stored settings, to the tile
 * renderer's FindControl. The callbacks cover graphics state, path, shading, image, pattern, soft
 * mask and transparency group. Each callback goes through TogglePath, which stamps the command on
 * the single inherited nameHandle node and returns that same object. The node is therefore
 * overwritten field by field rather than rebuilt, and the renderer receives the same instance each
 * time. Any field a callback does not assign keeps whatever the previous callback left in it. Only
 * FindSelection swaps in a fresh node.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// RegistryManager turns graphics operations into render nodes and passes them to a PdfTileRenderer.
    /// </summary>
    internal class RegistryManager : SelectionInfo
    {
        /// <summary>Settings passed to the renderer.</summary>
        private MivaFen.Rendering.PdfRendererSettings settings;

        /// <summary>Instance of PdfTileRenderer.</summary>
        private MivaFen.Rendering.PdfTileRenderer renderer;

        internal RegistryManager(MivaFen.Rendering.PdfTileRenderer d, MivaFen.Rendering.PdfRendererSettings r)
        {
            // The stroke context is allocated once here, and the stroke and clip-stroke callbacks
            // clear and refill it instead of creating a new one.
            renderer = d;
            this.settings = r;
            nameHandle.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
        }

        internal MivaFen.Rendering.PdfTileRenderer ReplaceContext
        {
            get { return renderer; }
        }

        /// <summary>
        /// Sets the command on the shared node and returns it without resetting anything else, so
        /// every caller zeroes Flags and assigns the fields it needs. Because the method is
        /// virtual, a subclass can return a different node.
        /// </summary>
        internal virtual MivaFen.Rendering.Core.PdfRenderNode TogglePath(MivaFen.Rendering.Core.PdfRenderCommand c)
        {
            nameHandle.Command = c;
            return nameHandle;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SaveReference(
            MivaFen.Rendering.PdfRenderingGraphicsState p)
        {
            // Save and restore both carry the full stroke-side state (colour space, colour, alpha,
            // pattern) plus blend mode and soft mask, read from p at the moment of the call.
            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.SaveGraphicsState);
            nameHandle.Flags = (uint)0;
            nameHandle.DisplayItem = p.HideControl;
            nameHandle.CTM.UpdateFrom(p.CTM);
            nameHandle.ColorSpace = p.StrokeColorSpace;
            nameHandle.Color = p.StrokeColor;
            nameHandle.Alpha = p.StrokeAlpha;
            nameHandle.Pattern = p.StrokePattern;
            nameHandle.BlendMode = p.BlendMode;
            nameHandle.SoftMask = p.IncreaseCondition;

            renderer.FindControl(
                nameHandle, 
                settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisableQueue(
            MivaFen.Rendering.PdfRenderingGraphicsState p)
        {
            // Same fields as the save node, but taken from the state passed in at restore time,
            // which may differ from the one seen at save.
            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.RestoreGraphicsState);
            nameHandle.Flags = 0;
            nameHandle.DisplayItem = p.HideControl;
            nameHandle.CTM.UpdateFrom(p.CTM);
            nameHandle.ColorSpace = p.StrokeColorSpace;
            nameHandle.Color = p.StrokeColor;
            nameHandle.Alpha = p.StrokeAlpha;
            nameHandle.Pattern = p.StrokePattern;
            nameHandle.BlendMode = p.BlendMode;
            nameHandle.SoftMask = p.IncreaseCondition;
            renderer.FindControl(
                nameHandle,
                settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateStream(
            MivaFen.Rendering.PdfRenderingGraphicsState p)
        {
            // Only the matrix and blend mode are refreshed here, so colour, alpha, pattern and
            // soft mask stay as the previous command set them.
            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.SetBlendMode);
            nameHandle.Flags = 0;
            nameHandle.CTM.UpdateFrom(p.CTM);
            nameHandle.BlendMode = p.BlendMode;
            renderer.FindControl(
                nameHandle,
                settings);
        }

        /// <summary>
        /// Emits a stroke command whose LLX, LLY, URX and URY end up holding a device-space
        /// bounding box of the stroked path.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SaveView(
                MivaFen.Rendering.Core.ExtensibleGraphicPath p,
                MivaFen.Rendering.PdfRenderingGraphicsState r,
                bool flag)
        {
            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.StrokePath);
            nameHandle.Flags = 0;
            // p writes its own untransformed bounds into the four node fields by reference.
            p.DisableQueue(ref nameHandle.LLX, ref nameHandle.LLY, ref nameHandle.URX, ref nameHandle.URY);

            // Half the line width is added on every side because a stroke extends that far from
            // the path centre line. For example, bounds 0,0,10,10 with LineWidth 2 become
            // -1,-1,11,11.
            double lineWidth = r.LineWidth / 2.0;

            nameHandle.LLX -= lineWidth;
            nameHandle.LLY -= lineWidth;
            nameHandle.URX += lineWidth;
            nameHandle.URY += lineWidth;

            double x1 = 0, y1 = 0;
            // All four corners are transformed, so under rotation or skew the resulting
            // box covers the whole rotated rectangle.
            r.CTM.TransformPoint(nameHandle.LLX, nameHandle.LLY, ref x1, ref y1);

            double x2 = 0, y2 = 0;
            r.CTM.TransformPoint(nameHandle.URX, nameHandle.URY, ref x2, ref y2);

            double x3 = 0, y3 = 0;
            r.CTM.TransformPoint(nameHandle.LLX, nameHandle.URY, ref x3, ref y3);

            double x4 = 0, y4 = 0;
            r.CTM.TransformPoint(nameHandle.URX, nameHandle.LLY, ref x4, ref y4);

            // Example: a 90° rotation mapping (x,y) to (-y,x) turns the corners of -1,-1,11,11
            // into (1,-1), (-11,11), (-11,-1) and (1,11), giving the box -11,-1 to 1,11.
            nameHandle.LLX = System.Math.Min(System.Math.Min(x1, x2), System.Math.Min(x3, x4));
            nameHandle.LLY = System.Math.Min(System.Math.Min(y1, y2), System.Math.Min(y3, y4));

            nameHandle.URX = System.Math.Max(System.Math.Max(x1, x2), System.Math.Max(x3, x4));
            nameHandle.URY = System.Math.Max(System.Math.Max(y1, y2), System.Math.Max(y3, y4));

            nameHandle.DisplayItem = p;
            nameHandle.CTM.UpdateFrom(r.CTM);

            // flag sets bit 1 of Flags, which was zeroed above, so the result is exactly 1.
            if (flag)
            {
                nameHandle.Flags = 1;
            }

            nameHandle.ColorSpace = r.StrokeColorSpace;
            nameHandle.Color = r.StrokeColor;
            nameHandle.Alpha = r.StrokeAlpha;
            nameHandle.Pattern = r.StrokePattern;

            // Beg and Seg are cleared in place, and the counters Sn, Bn, Offset and Phase are
            // zeroed below, so no segment or dash progress from an earlier stroke carries over.
            System.Array.Clear(nameHandle.StrokeCtx.Beg, 0, nameHandle.StrokeCtx.Beg.Length);
            System.Array.Clear(nameHandle.StrokeCtx.Seg, 0, nameHandle.StrokeCtx.Seg.Length);

            nameHandle.StrokeCtx.LineJoin = r.LineJoin;
            nameHandle.StrokeCtx.LineCap = r.LineCap;
            nameHandle.StrokeCtx.LineWidth = r.LineWidth;
            nameHandle.StrokeCtx.MiterLimit = r.MiterLimit;
            nameHandle.StrokeCtx.Sn = 0;
            nameHandle.StrokeCtx.Bn = 0;
            nameHandle.StrokeCtx.IsDot = false;
            nameHandle.StrokeCtx.DashPattern = r.DashPattern;
            nameHandle.StrokeCtx.DashPhase = r.DashPhase;
            nameHandle.StrokeCtx.Toggle = false;
            nameHandle.StrokeCtx.Offset = 0;
            nameHandle.StrokeCtx.Phase = 0.0;

            nameHandle.BlendMode = r.BlendMode;
            nameHandle.SoftMask = r.IncreaseCondition;
            this.renderer.FindControl(nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ReduceAssistant(
                MivaFen.Rendering.Core.ExtensibleGraphicPath p,
                MivaFen.Rendering.PdfRenderingGraphicsState r,
                MivaFen.Graphics.PdfFillMode fillMode,
                bool d)
        {
            // The fill follows the same bounding-box steps as the stroke but without the
            // half-line-width padding, since a fill covers only the path interior.
            this.nameHandle = this.TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.FillPath);
            this.nameHandle.Flags = 0;
            p.DisableQueue(ref this.nameHandle.LLX, ref this.nameHandle.LLY, ref this.nameHandle.URX, ref this.nameHandle.URY);

            double x1 = 0, y1 = 0;
            r.CTM.TransformPoint(this.nameHandle.LLX, this.nameHandle.LLY, ref x1, ref y1);

            double x2 = 0, y2 = 0;
            r.CTM.TransformPoint(this.nameHandle.URX, this.nameHandle.URY, ref x2, ref y2);

            double x3 = 0, y3 = 0;
            r.CTM.TransformPoint(this.nameHandle.LLX, this.nameHandle.URY, ref x3, ref y3);

            double x4 = 0, y4 = 0;
            r.CTM.TransformPoint(this.nameHandle.URX, this.nameHandle.LLY, ref x4, ref y4);

            this.nameHandle.LLX = System.Math.Min(System.Math.Min(x1, x2), System.Math.Min(x3, x4));
            this.nameHandle.LLY = System.Math.Min(System.Math.Min(y1, y2), System.Math.Min(y3, y4));

            this.nameHandle.URX = System.Math.Max(System.Math.Max(x1, x2), System.Math.Max(x3, x4));
            this.nameHandle.URY = System.Math.Max(System.Math.Max(y1, y2), System.Math.Max(y3, y4));

            this.nameHandle.DisplayItem = p;
            this.nameHandle.CTM.UpdateFrom(r.CTM);
            this.nameHandle.ColorSpace = r.FillColorSpace;
            this.nameHandle.Color = r.FillColor;
            this.nameHandle.Alpha = r.FillAlpha;
            this.nameHandle.Pattern = r.FillPattern;
            this.nameHandle.BlendMode = r.BlendMode;
            this.nameHandle.SoftMask = r.IncreaseCondition;
            // Flags is rebuilt as a bit set: 1 when d is true and 2 for even-odd fill. For
            // example, both give 3, while nonzero winding with d false gives 0.
            this.nameHandle.Flags = 0;

            if (d)
            {
                this.nameHandle.Flags += 1;
            }

            if (fillMode == MivaFen.Graphics.PdfFillMode.EvenOdd)
            {
                this.nameHandle.Flags += 2;
            }

            this.renderer.FindControl(this.nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisableDisk(
                MivaFen.Rendering.Core.ExtensibleGraphicPath p,
                MivaFen.Rendering.PdfRenderingGraphicsState r,
                MivaFen.Graphics.PdfFillMode fillMode,
                bool d)
        {
            // The state's clip depth is raised before the node is sent, for every clip regardless
            // of d or fill mode.
            r.ClipDepth++;

            this.nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.ClipPath);
            this.nameHandle.Flags = 0;
            this.nameHandle.DisplayItem = p;
            this.nameHandle.CTM.UpdateFrom(r.CTM);
            this.nameHandle.ColorSpace = r.FillColorSpace;
            this.nameHandle.Color = r.FillColor;
            this.nameHandle.Alpha = r.FillAlpha;
            this.nameHandle.BlendMode = r.BlendMode;
            this.nameHandle.SoftMask = r.IncreaseCondition;
            this.nameHandle.Flags = 0;

            if (fillMode == MivaFen.Graphics.PdfFillMode.EvenOdd)
            {
                this.nameHandle.Flags += 2;
            }

            if (d)
            {
                this.nameHandle.Flags += 1;

                // When d is true, the low byte of r.AttachImage goes into the top byte of Flags.
                // For example, AttachImage 0x103 with even-odd gives 2 + 1 + (3 << 24) =
                // 0x03000003; values above 255 wrap through the mask.
                System.UInt32 clipDepth = (System.UInt32)(r.AttachImage & 0xFF);
                this.nameHandle.Flags += (clipDepth << 24);
            }

            this.renderer.FindControl(this.nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FindControl(
                MivaFen.Rendering.Core.ExtensibleGraphicPath p,
                MivaFen.Rendering.PdfRenderingGraphicsState r)        {
            // A clip by stroke also raises the clip depth, then fills the stroke context the same
            // way SaveView does, but it computes no bounds, sets no pattern and adds no Flags
            // bits.
            r.ClipDepth++;

            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath);
            nameHandle.Flags = 0;
            nameHandle.DisplayItem = p;
            nameHandle.CTM.UpdateFrom(r.CTM);
            nameHandle.ColorSpace = r.StrokeColorSpace;
            nameHandle.Color = r.StrokeColor;
            nameHandle.Alpha = r.StrokeAlpha;

            System.Array.Clear(nameHandle.StrokeCtx.Beg, 0, nameHandle.StrokeCtx.Beg.Length);
            System.Array.Clear(nameHandle.StrokeCtx.Seg, 0, nameHandle.StrokeCtx.Seg.Length);

            nameHandle.StrokeCtx.LineJoin = r.LineJoin;
            nameHandle.StrokeCtx.LineCap = r.LineCap;
            nameHandle.StrokeCtx.LineWidth = r.LineWidth;
            nameHandle.StrokeCtx.MiterLimit = r.MiterLimit;
            nameHandle.StrokeCtx.Sn = 0;
            nameHandle.StrokeCtx.Bn = 0;
            nameHandle.StrokeCtx.IsDot = false;
            nameHandle.StrokeCtx.DashPattern = r.DashPattern;
            nameHandle.StrokeCtx.DashPhase = r.DashPhase;
            nameHandle.StrokeCtx.Toggle = false;
            nameHandle.StrokeCtx.Offset = 0;
            nameHandle.StrokeCtx.Phase = 0.0;

            nameHandle.BlendMode = r.BlendMode;
            nameHandle.SoftMask = r.IncreaseCondition;

            renderer.FindControl(nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisableForm(
                MivaFen.Rendering.Core.GraphicShading p,
                MivaFen.Rendering.PdfRenderingGraphicsState r,
                bool flag,
                bool d)
        {
            this.nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.FillShading);
            this.nameHandle.Flags = 0;
            this.nameHandle.DisplayItem = p;
            this.nameHandle.CTM.UpdateFrom(r.CTM);
            // d selects stroke alpha instead of fill alpha, and flag below sets bit 4 of Flags.
            // Colour, colour space and pattern are not assigned for shadings.
            this.nameHandle.Alpha = d ? r.StrokeAlpha : r.FillAlpha;
            this.nameHandle.BlendMode = r.BlendMode;
            this.nameHandle.SoftMask = r.IncreaseCondition;

            if (flag)
            {
                this.nameHandle.Flags += 4;
            }

            this.renderer.FindControl(this.nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void SortResource(
                MivaFen.Rendering.Core.GraphicImage p,
                MivaFen.Rendering.PdfRenderingGraphicsState r)
        {
            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.FillImage);
            nameHandle.Flags = 0;
            nameHandle.DisplayItem = p;
            nameHandle.CTM.UpdateFrom(r.CTM);
            nameHandle.Alpha = r.FillAlpha;
            nameHandle.BlendMode = r.BlendMode;
            nameHandle.SoftMask = r.IncreaseCondition;
            // Images always carry bit 0x10, and since Flags was just zeroed the OR yields exactly
            // 0x10.
            nameHandle.Flags = nameHandle.Flags | 0x10;
            renderer.FindControl(nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CloneTeltanex(
                MivaFen.Rendering.Core.GraphicImage p,
                MivaFen.Rendering.PdfRenderingGraphicsState r)
        {
            // Unlike a plain image, an image mask takes the fill colour space, colour and pattern,
            // and sets no Flags bits.
            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.FillImageMask);
            nameHandle.Flags = 0;
            nameHandle.DisplayItem = p;
            nameHandle.CTM.UpdateFrom(r.CTM);
            nameHandle.ColorSpace = r.FillColorSpace;
            nameHandle.Color = r.FillColor;
            nameHandle.Alpha = r.FillAlpha;
            nameHandle.Pattern = r.FillPattern;
            nameHandle.BlendMode = r.BlendMode;
            nameHandle.SoftMask = r.IncreaseCondition;
            renderer.FindControl(nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CopyImage(
                MivaFen.Rendering.Core.GraphicPattern p,
                MivaFen.Rendering.PdfRenderingGraphicsState r)
        {
            // A pattern tile begin carries only the pattern, the matrix and the soft mask;
            // CloseQueue emits the matching EndPatternTile command.
            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.BeginPatternTile);
            nameHandle.Flags = 0;
            nameHandle.DisplayItem = p;
            nameHandle.CTM.UpdateFrom(r.CTM);
            nameHandle.SoftMask = r.IncreaseCondition;
            renderer.FindControl(nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CloseQueue(
                MivaFen.Rendering.Core.GraphicPattern p)
        {
            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.EndPatternTile);
            nameHandle.Flags = 0;
            nameHandle.DisplayItem = p;
            // The node's matrix object is replaced by a new PdfMatrix here rather than updated in
            // place, so later UpdateFrom calls write into this new object.
            nameHandle.CTM = new MivaFen.Graphics.PdfMatrix();
            renderer.FindControl(nameHandle, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CheckStore(
                    MivaFen.Rendering.Core.ExtensibleGraphicPath p,
                    MivaFen.Rendering.PdfRenderingGraphicsState r,
                    MivaFen.Graphics.PdfMatrix matrix,
                    bool d)
        {
            // DisplayItem pairs the path with the stroke or fill pattern chosen by d. Bit 8 marks
            // the stroke case, and the assignment replaces any earlier Flags value.
            this.nameHandle = this.TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.RenderPattern);
            this.nameHandle.DisplayItem = new object[] { p, d ? r.StrokePattern : r.FillPattern };
            this.nameHandle.CTM.UpdateFrom(r.CTM);
            this.nameHandle.Flags = (uint)(d ? 8 : 0);
            this.nameHandle.Alpha = d ? r.StrokeAlpha : r.FillAlpha;
            this.nameHandle.SoftMask = r.IncreaseCondition;
            this.renderer.FindControl(this.nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void NavigateImage(
                    double[] p,
                    MivaFen.Rendering.PdfRenderingGraphicsState r)
        {
            // With no soft mask in the state nothing is emitted; RegisterAddin applies the same
            // test before sending EndSoftMask.
            if (r.IncreaseCondition != null)
            {
                nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.BeginSoftMask);
                nameHandle.Flags = 0;
                // DisplayItem holds the mask first, then the caller's array p.
                nameHandle.DisplayItem = new object[] { r.IncreaseCondition, p };
                nameHandle.SoftMask = r.IncreaseCondition;
                nameHandle.CTM.UpdateFrom(r.CTM);
                renderer.FindControl(nameHandle, settings);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void RegisterAddin(
                MivaFen.Rendering.PdfRenderingGraphicsState p)
        {
            if (p.IncreaseCondition != null)
            {
                nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.EndSoftMask);
                nameHandle.Flags = 0;
                nameHandle.DisplayItem = p.IncreaseCondition;
                nameHandle.SoftMask = p.IncreaseCondition;
                nameHandle.CTM.UpdateFrom(p.CTM);
                renderer.FindControl(nameHandle, settings);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ClearDevice(
            MivaFen.Rendering.PdfRenderingGraphicsState p)
        {
            // Unlike the begin and end soft-mask callbacks, this one emits even when the state has
            // no soft mask, sending null as both DisplayItem and SoftMask.
            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.SetSoftMask);
            nameHandle.Flags = 0;
            nameHandle.DisplayItem = p.IncreaseCondition;
            nameHandle.SoftMask = p.IncreaseCondition;
            nameHandle.CTM.UpdateFrom(p.CTM);
            renderer.FindControl(nameHandle, settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AttachMethod(
                 double[] p, double[] r,
                 MivaFen.Rendering.PdfRenderingGraphicsState pdfGS,
                 MivaFen.Graphics.PdfTransparencyGroup group)
        {
            // The node records the group's fill alpha, blend mode and soft mask before the state
            // is reset below. Swapping these steps would send 1, Normal and null instead of the
            // real values.
            this.nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.BeginTransparencyGroup);
            this.nameHandle.Flags = 0;
            // DisplayItem is ordered group, r, p, which puts the two arrays in the reverse of
            // their parameter order.
            this.nameHandle.DisplayItem = new object[] { group, r, p };
            this.nameHandle.CTM.UpdateFrom(pdfGS.CTM);
            this.nameHandle.Alpha = pdfGS.FillAlpha;
            this.nameHandle.BlendMode = pdfGS.BlendMode;
            this.nameHandle.SoftMask = pdfGS.IncreaseCondition;

            // reset transparency for transparency grouping
            pdfGS.FillAlpha = 1d;
            // Stroke alpha is reset as well, although only fill alpha was recorded on the node.
            pdfGS.StrokeAlpha = 1d;
            pdfGS.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
            pdfGS.IncreaseCondition = null;
            this.renderer.FindControl(this.nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void DisposeDevice(
                MivaFen.Rendering.PdfRenderingGraphicsState p,
                MivaFen.Graphics.PdfTransparencyGroup r)
        {
            nameHandle = TogglePath(MivaFen.Rendering.Core.PdfRenderCommand.EndTransparencyGroup);
            nameHandle.Flags = 0;
            nameHandle.DisplayItem = r;
            // The matrix is a fresh PdfMatrix rather than p's CTM, while alpha, blend mode and
            // soft mask come from p as it stands at the end of the group.
            nameHandle.CTM = new MivaFen.Graphics.PdfMatrix();
            nameHandle.Alpha = p.FillAlpha;
            nameHandle.BlendMode = p.BlendMode;
            nameHandle.SoftMask = p.IncreaseCondition;
            renderer.FindControl(nameHandle, this.settings);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void FindSelection()
        {
            // A new node is allocated here instead of going through TogglePath. nameHandle now
            // refers to it, so later callbacks reuse this node rather than the one whose StrokeCtx
            // the constructor set.
            nameHandle = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete);
            renderer.FindControl(nameHandle, settings);
        }
    }
}
