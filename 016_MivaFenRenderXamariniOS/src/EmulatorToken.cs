/*
 * Turns drawing operations on a PDF page into render nodes and passes each one to a tile renderer.
 * Every override follows the same steps. It picks a command through OrderPage and resets Flags. It
 * copies the colour, alpha, blend, soft-mask and transform data that command needs from the
 * graphics state it receives, and packs options into bits of Flags. It then hands the node and the
 * stored renderer settings to the renderer's SplitControl. The base OrderPage reuses one inherited
 * node, rootQuery, for every command except the final ParseComplete, so any field a method does
 * not assign keeps the value left by the previous command. The clip methods and the
 * transparency-group start also change the graphics state passed to them.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// The rootQuery field used throughout is not declared here; it comes from the PathSet
    /// hierarchy, and every method below fills and overwrites it.
    /// </summary>
    internal class EmulatorToken : PathSet
    {
        /// <summary>
        /// Tile renderer that receives every node through SplitControl; OpenAssistant exposes it
        /// read-only.
        /// </summary>
        private PdfTileRenderer urlCount;
        /// <summary>
        /// Renderer settings sent unchanged with each node. In methods whose graphics-state
        /// parameter is also named syncObjectCollection, this field is reached as
        /// this.syncObjectCollection.
        /// </summary>
        private PdfRendererSettings syncObjectCollection;

        /// <summary>
        /// Attaches one new StrokeContext to the inherited node. The stroke and clip-stroke methods
        /// clear and refill this same context on every call rather than allocating a new one.
        /// </summary>
        internal EmulatorToken(PdfTileRenderer wrapperHeader, PdfRendererSettings syncObjectCollection)
        {
            this.urlCount = wrapperHeader;
            this.syncObjectCollection = syncObjectCollection;
            rootQuery.StrokeCtx = new StrokeContext();
        }

        internal PdfTileRenderer OpenAssistant
        {
            get { return urlCount; }
        }

        /// <summary>
        /// Sets the command on the shared node and returns that same node, so assigning the result
        /// back to rootQuery keeps a single instance. Because the method is virtual, a subclass may
        /// return a different node, and every method here writes only to what it returns.
        /// </summary>
        internal virtual PdfRenderNode OrderPage(PdfRenderCommand wrapperHeader)
        {
            rootQuery.Command = wrapperHeader;
            return rootQuery;
        }

        /// <summary>
        /// Emits SaveGraphicsState with the stroke-side colour, alpha and pattern, the blend mode,
        /// the soft mask and the transform. The state's EnableEmulator becomes the display item.
        /// Fill colour is not copied.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestPage(PdfRenderingGraphicsState wrapperHeader)
        {
            rootQuery = OrderPage(PdfRenderCommand.SaveGraphicsState);
            rootQuery.Flags = 0;
            rootQuery.DisplayItem = wrapperHeader.EnableEmulator;
            rootQuery.CTM.UpdateFrom(wrapperHeader.CTM);
            rootQuery.ColorSpace = wrapperHeader.StrokeColorSpace;
            rootQuery.Color = wrapperHeader.StrokeColor;
            rootQuery.Alpha = wrapperHeader.StrokeAlpha;
            rootQuery.Pattern = wrapperHeader.StrokePattern;
            rootQuery.BlendMode = wrapperHeader.BlendMode;
            rootQuery.SoftMask = wrapperHeader.ClearRegistry;

            urlCount.SplitControl(rootQuery, syncObjectCollection);
        }

        /// <summary>
        /// Mirrors TestPage field for field and differs only in the command, so both ends of a
        /// save/restore pair reach the renderer in the same shape.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinMenu(PdfRenderingGraphicsState wrapperHeader)
        {
            rootQuery = OrderPage(PdfRenderCommand.RestoreGraphicsState);
            rootQuery.Flags = 0;
            rootQuery.DisplayItem = wrapperHeader.EnableEmulator;
            rootQuery.CTM.UpdateFrom(wrapperHeader.CTM);
            rootQuery.ColorSpace = wrapperHeader.StrokeColorSpace;
            rootQuery.Color = wrapperHeader.StrokeColor;
            rootQuery.Alpha = wrapperHeader.StrokeAlpha;
            rootQuery.Pattern = wrapperHeader.StrokePattern;
            rootQuery.BlendMode = wrapperHeader.BlendMode;
            rootQuery.SoftMask = wrapperHeader.ClearRegistry;

            urlCount.SplitControl(rootQuery, syncObjectCollection);
        }

        /// <summary>
        /// Emits SetBlendMode with only the transform and the blend mode set. Colour, alpha,
        /// pattern and mask keep whatever the previous node held.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddMemory(PdfRenderingGraphicsState wrapperHeader)
        {
            rootQuery = OrderPage(PdfRenderCommand.SetBlendMode);
            rootQuery.Flags = 0;
            rootQuery.CTM.UpdateFrom(wrapperHeader.CTM);
            rootQuery.BlendMode = wrapperHeader.BlendMode;

            urlCount.SplitControl(rootQuery, syncObjectCollection);
        }

        /// <summary>
        /// Emits StrokePath with a bounding box in device space. The bool parameter urlCount hides
        /// the renderer field, which is why the final call uses this.urlCount; a true value sets
        /// Flags to 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearDockingPane(ExtensibleGraphicPath wrapperHeader, PdfRenderingGraphicsState syncObjectCollection, bool urlCount)
        {
            rootQuery = OrderPage(PdfRenderCommand.StrokePath);
            rootQuery.Flags = 0;
            // The path's bounds are written into the node's four box fields by ref, then widened
            // by half the line width on every side. A line of width 4 around (10,10)-(20,20) gives
            // (8,8)-(22,22).
            wrapperHeader.JoinMenu(ref rootQuery.LLX, ref rootQuery.LLY, ref rootQuery.URX, ref rootQuery.URY);
            double k = syncObjectCollection.LineWidth / 2.0;
            rootQuery.LLX -= k;
            rootQuery.LLY -= k;
            rootQuery.URX += k;
            rootQuery.URY += k;
            double x0, y0, x1, y1, x2, y2, x3, y3;
            // All four corners are transformed. With a scale-by-2 matrix,
            // (8,8)-(22,22) becomes (16,16)-(44,44).
            syncObjectCollection.CTM.TransformPoint(rootQuery.LLX, rootQuery.LLY, out x0, out y0);
            syncObjectCollection.CTM.TransformPoint(rootQuery.URX, rootQuery.URY, out x1, out y1);
            syncObjectCollection.CTM.TransformPoint(rootQuery.LLX, rootQuery.URY, out x2, out y2);
            syncObjectCollection.CTM.TransformPoint(rootQuery.URX, rootQuery.LLY, out x3, out y3);
            // Taking the minimum and maximum over all four corners keeps the box axis-aligned
            // under rotation or skew. With a 45° rotation of the unit square, corner (1,1) maps to
            // (0,1.41), while (0,1) and (1,0) map to (-0.71,0.71) and (0.71,0.71). The two
            // diagonal corners alone would give zero width instead of the range -0.71 to 0.71.
            rootQuery.LLX = Math.Min(Math.Min(x0, x1), Math.Min(x2, x3));
            rootQuery.LLY = Math.Min(Math.Min(y0, y1), Math.Min(y2, y3));
            rootQuery.URX = Math.Max(Math.Max(x0, x1), Math.Max(x2, x3));
            rootQuery.URY = Math.Max(Math.Max(y0, y1), Math.Max(y2, y3));
            rootQuery.DisplayItem = wrapperHeader;
            rootQuery.CTM.UpdateFrom(syncObjectCollection.CTM);
            if (urlCount)
                rootQuery.Flags = 1;
            rootQuery.ColorSpace = syncObjectCollection.StrokeColorSpace;
            rootQuery.Color = syncObjectCollection.StrokeColor;
            rootQuery.Alpha = syncObjectCollection.StrokeAlpha;
            rootQuery.Pattern = syncObjectCollection.StrokePattern;
            // The StrokeContext object is shared across calls. Clearing Beg and Seg and zeroing
            // the counters, dash toggle, offset and phase starts each stroke from an empty segment
            // and dash state, so nothing from the previous stroke carries over.
            Array.Clear(rootQuery.StrokeCtx.Beg, 0, rootQuery.StrokeCtx.Beg.Length);
            Array.Clear(rootQuery.StrokeCtx.Seg, 0, rootQuery.StrokeCtx.Seg.Length);
            rootQuery.StrokeCtx.LineJoin = syncObjectCollection.LineJoin;
            rootQuery.StrokeCtx.LineCap = syncObjectCollection.LineCap;
            rootQuery.StrokeCtx.LineWidth = syncObjectCollection.LineWidth;
            rootQuery.StrokeCtx.MiterLimit = syncObjectCollection.MiterLimit;
            rootQuery.StrokeCtx.Sn = 0;
            rootQuery.StrokeCtx.Bn = 0;
            rootQuery.StrokeCtx.IsDot = false;
            rootQuery.StrokeCtx.DashPattern = syncObjectCollection.DashPattern;
            rootQuery.StrokeCtx.DashPhase = syncObjectCollection.DashPhase;
            rootQuery.StrokeCtx.Toggle = false;
            rootQuery.StrokeCtx.Offset = 0;
            rootQuery.StrokeCtx.Phase = 0.0;
            rootQuery.BlendMode = syncObjectCollection.BlendMode;
            rootQuery.SoftMask = syncObjectCollection.ClearRegistry;

            this.urlCount.SplitControl(rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// Emits FillPath with the path's bounds moved to device space as for a stroke, but without
        /// line-width padding. Both parameters urlCount and rootQuery hide fields of the same
        /// names, hence the this. prefixes throughout.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractTreeNode(ExtensibleGraphicPath wrapperHeader, PdfRenderingGraphicsState syncObjectCollection,
            PdfFillMode urlCount, bool rootQuery)
        {
            this.rootQuery = OrderPage(PdfRenderCommand.FillPath);
            this.rootQuery.Flags = 0;
            wrapperHeader.JoinMenu(ref this.rootQuery.LLX, ref this.rootQuery.LLY, ref this.rootQuery.URX, ref this.rootQuery.URY);
            double x0, y0, x1, y1, x2, y2, x3, y3;
            syncObjectCollection.CTM.TransformPoint(this.rootQuery.LLX, this.rootQuery.LLY, out x0, out y0);
            syncObjectCollection.CTM.TransformPoint(this.rootQuery.URX, this.rootQuery.URY, out x1, out y1);
            syncObjectCollection.CTM.TransformPoint(this.rootQuery.LLX, this.rootQuery.URY, out x2, out y2);
            syncObjectCollection.CTM.TransformPoint(this.rootQuery.URX, this.rootQuery.LLY, out x3, out y3);
            this.rootQuery.LLX = Math.Min(Math.Min(x0, x1), Math.Min(x2, x3));
            this.rootQuery.LLY = Math.Min(Math.Min(y0, y1), Math.Min(y2, y3));
            this.rootQuery.URX = Math.Max(Math.Max(x0, x1), Math.Max(x2, x3));
            this.rootQuery.URY = Math.Max(Math.Max(y0, y1), Math.Max(y2, y3));
            this.rootQuery.DisplayItem = wrapperHeader;
            this.rootQuery.CTM.UpdateFrom(syncObjectCollection.CTM);
            this.rootQuery.ColorSpace = syncObjectCollection.FillColorSpace;
            this.rootQuery.Color = syncObjectCollection.FillColor;
            this.rootQuery.Alpha = syncObjectCollection.FillAlpha;
            this.rootQuery.Pattern = syncObjectCollection.FillPattern;
            this.rootQuery.BlendMode = syncObjectCollection.BlendMode;
            this.rootQuery.SoftMask = syncObjectCollection.ClearRegistry;

            // Flags is built from zero here. Bit 0 comes from the bool parameter and bit 1 marks
            // even-odd filling, so an even-odd fill with the bool set yields 3.
            this.rootQuery.Flags = 0;
            if (rootQuery)
                this.rootQuery.Flags++;
            if (urlCount == PdfFillMode.EvenOdd)
                this.rootQuery.Flags += 2;

            this.urlCount.SplitControl(this.rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// Emits ClipPath and first raises the state's ClipDepth by one, so the graphics state
        /// counts nested clips. No bounding box or pattern is sent. Flags gets 2 for even-odd and 1
        /// for the bool; when the bool is set, the low byte of RegisterTreeNode is also stored in
        /// the top byte of Flags.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitControl(ExtensibleGraphicPath wrapperHeader, PdfRenderingGraphicsState syncObjectCollection,
            PdfFillMode urlCount, bool rootQuery)
        {
            syncObjectCollection.ClipDepth = syncObjectCollection.ClipDepth + 1;
            this.rootQuery = OrderPage(PdfRenderCommand.ClipPath);
            this.rootQuery.Flags = 0;
            this.rootQuery.DisplayItem = wrapperHeader;
            this.rootQuery.CTM.UpdateFrom(syncObjectCollection.CTM);
            this.rootQuery.ColorSpace = syncObjectCollection.FillColorSpace;
            this.rootQuery.Color = syncObjectCollection.FillColor;
            this.rootQuery.Alpha = syncObjectCollection.FillAlpha;
            this.rootQuery.BlendMode = syncObjectCollection.BlendMode;
            this.rootQuery.SoftMask = syncObjectCollection.ClearRegistry;

            this.rootQuery.Flags = 0;
            if (urlCount == PdfFillMode.EvenOdd)
                this.rootQuery.Flags += 2;

            if (rootQuery)
            {
                this.rootQuery.Flags++;
                // Masking with 255 keeps the shifted value inside 32 bits. For example,
                // RegisterTreeNode 0x1234 masks to 0x34 and shifts to 0x34000000; with even-odd
                // filling, Flags ends as 0x34000003.
                uint SlotsPerPage = (uint)(syncObjectCollection.RegisterTreeNode & 255);
                this.rootQuery.Flags += SlotsPerPage << 24;
            }

            this.urlCount.SplitControl(this.rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// Emits ClipStrokePath. It raises ClipDepth like ClipPath and reinitialises the shared
        /// StrokeContext like StrokePath, but sends no bounding box, pattern or option bits.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinToolbar(ExtensibleGraphicPath wrapperHeader, PdfRenderingGraphicsState syncObjectCollection)
        {
            syncObjectCollection.ClipDepth = syncObjectCollection.ClipDepth + 1;
            rootQuery = OrderPage(PdfRenderCommand.ClipStrokePath);
            rootQuery.Flags = 0;
            rootQuery.DisplayItem = wrapperHeader;
            rootQuery.CTM.UpdateFrom(syncObjectCollection.CTM);
            rootQuery.ColorSpace = syncObjectCollection.StrokeColorSpace;
            rootQuery.Color = syncObjectCollection.StrokeColor;
            rootQuery.Alpha = syncObjectCollection.StrokeAlpha;
            Array.Clear(rootQuery.StrokeCtx.Beg, 0, rootQuery.StrokeCtx.Beg.Length);
            Array.Clear(rootQuery.StrokeCtx.Seg, 0, rootQuery.StrokeCtx.Seg.Length);
            rootQuery.StrokeCtx.LineJoin = syncObjectCollection.LineJoin;
            rootQuery.StrokeCtx.LineCap = syncObjectCollection.LineCap;
            rootQuery.StrokeCtx.LineWidth = syncObjectCollection.LineWidth;
            rootQuery.StrokeCtx.MiterLimit = syncObjectCollection.MiterLimit;
            rootQuery.StrokeCtx.Sn = 0;
            rootQuery.StrokeCtx.Bn = 0;
            rootQuery.StrokeCtx.IsDot = false;
            rootQuery.StrokeCtx.DashPattern = syncObjectCollection.DashPattern;
            rootQuery.StrokeCtx.DashPhase = syncObjectCollection.DashPhase;
            rootQuery.StrokeCtx.Toggle = false;
            rootQuery.StrokeCtx.Offset = 0;
            rootQuery.StrokeCtx.Phase = 0.0;
            rootQuery.BlendMode = syncObjectCollection.BlendMode;
            rootQuery.SoftMask = syncObjectCollection.ClearRegistry;

            urlCount.SplitControl(rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// Emits FillShading without colour, colour space or pattern. The last bool takes stroke
        /// alpha instead of fill alpha, and the other bool adds 4 to Flags.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatPackage(GraphicShading wrapperHeader, PdfRenderingGraphicsState syncObjectCollection, bool urlCount, bool rootQuery)
        {
            this.rootQuery = OrderPage(PdfRenderCommand.FillShading);
            this.rootQuery.Flags = 0;
            this.rootQuery.DisplayItem = wrapperHeader;
            this.rootQuery.CTM.UpdateFrom(syncObjectCollection.CTM);
            this.rootQuery.Alpha = !rootQuery ? syncObjectCollection.FillAlpha : syncObjectCollection.StrokeAlpha;
            this.rootQuery.BlendMode = syncObjectCollection.BlendMode;
            this.rootQuery.SoftMask = syncObjectCollection.ClearRegistry;
            if (urlCount)
                this.rootQuery.Flags += 4;

            this.urlCount.SplitControl(this.rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// Emits FillImage with fill alpha, blend mode and soft mask, and always sets bit 0x10 in
        /// Flags.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildVector(GraphicImage wrapperHeader, PdfRenderingGraphicsState syncObjectCollection)
        {
            rootQuery = OrderPage(PdfRenderCommand.FillImage);
            rootQuery.Flags = 0;
            rootQuery.DisplayItem = wrapperHeader;
            rootQuery.CTM.UpdateFrom(syncObjectCollection.CTM);
            rootQuery.Alpha = syncObjectCollection.FillAlpha;
            rootQuery.BlendMode = syncObjectCollection.BlendMode;
            rootQuery.SoftMask = syncObjectCollection.ClearRegistry;
            rootQuery.Flags |= 0x10;

            urlCount.SplitControl(rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// Emits FillImageMask. Unlike FillImage it carries the full fill colour, colour space and
        /// pattern, since an image mask marks its area in the current fill.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearClient(GraphicImage wrapperHeader, PdfRenderingGraphicsState syncObjectCollection)
        {
            rootQuery = OrderPage(PdfRenderCommand.FillImageMask);
            rootQuery.Flags = 0;
            rootQuery.DisplayItem = wrapperHeader;
            rootQuery.CTM.UpdateFrom(syncObjectCollection.CTM);
            rootQuery.ColorSpace = syncObjectCollection.FillColorSpace;
            rootQuery.Color = syncObjectCollection.FillColor;
            rootQuery.Alpha = syncObjectCollection.FillAlpha;
            rootQuery.Pattern = syncObjectCollection.FillPattern;
            rootQuery.BlendMode = syncObjectCollection.BlendMode;
            rootQuery.SoftMask = syncObjectCollection.ClearRegistry;

            urlCount.SplitControl(rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// Emits BeginPatternTile carrying only the pattern, the transform and the soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployToolbar(GraphicPattern wrapperHeader, PdfRenderingGraphicsState syncObjectCollection)
        {
            rootQuery = OrderPage(PdfRenderCommand.BeginPatternTile);
            rootQuery.Flags = 0;
            rootQuery.DisplayItem = wrapperHeader;
            rootQuery.CTM.UpdateFrom(syncObjectCollection.CTM);
            rootQuery.SoftMask = syncObjectCollection.ClearRegistry;

            urlCount.SplitControl(rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// No graphics state is passed here, so the node gets a newly constructed PdfMatrix instead
        /// of a copied transform. Later UpdateFrom calls then write into this new matrix object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishProject(GraphicPattern wrapperHeader)
        {
            rootQuery = OrderPage(PdfRenderCommand.EndPatternTile);
            rootQuery.Flags = 0;
            rootQuery.DisplayItem = wrapperHeader;
            rootQuery.CTM = new PdfMatrix();

            urlCount.SplitControl(rootQuery, syncObjectCollection);
        }

        /// <summary>
        /// Emits RenderPattern with a two-item display item: the path, then the stroke pattern when
        /// the bool is true or the fill pattern otherwise. The same bool picks stroke or fill alpha
        /// and sets Flags to 8 or 0; Flags is assigned outright here rather than reset and then
        /// built up.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishTemplate(ExtensibleGraphicPath wrapperHeader, PdfRenderingGraphicsState syncObjectCollection, PdfMatrix urlCount,
            bool rootQuery)
        {
            this.rootQuery = OrderPage(PdfRenderCommand.RenderPattern);
            this.rootQuery.DisplayItem = new object[] { wrapperHeader, rootQuery ? syncObjectCollection.StrokePattern : syncObjectCollection.FillPattern };
            this.rootQuery.CTM.UpdateFrom(syncObjectCollection.CTM);
            this.rootQuery.Flags = (uint)(rootQuery ? 8 : 0);
            this.rootQuery.Alpha = rootQuery ? syncObjectCollection.StrokeAlpha : syncObjectCollection.FillAlpha;
            this.rootQuery.SoftMask = syncObjectCollection.ClearRegistry;

            this.urlCount.SplitControl(this.rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// Emits BeginSoftMask only when the state has a soft mask; otherwise nothing reaches the
        /// renderer. The display item pairs that mask with the array passed in.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseMenuItem(double[] wrapperHeader, PdfRenderingGraphicsState syncObjectCollection)
        {
            if (syncObjectCollection.ClearRegistry != null)
            {
                rootQuery = OrderPage(PdfRenderCommand.BeginSoftMask);
                rootQuery.Flags = 0;
                rootQuery.DisplayItem = new object[] { syncObjectCollection.ClearRegistry, wrapperHeader };
                rootQuery.SoftMask = syncObjectCollection.ClearRegistry;
                rootQuery.CTM.UpdateFrom(syncObjectCollection.CTM);

                urlCount.SplitControl(rootQuery, this.syncObjectCollection);
            }
        }

        /// <summary>
        /// Counterpart of CloseMenuItem with the same null test on the state's soft mask. The mask
        /// itself is the display item.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterActivity(PdfRenderingGraphicsState wrapperHeader)
        {
            if (wrapperHeader.ClearRegistry != null)
            {
                rootQuery = OrderPage(PdfRenderCommand.EndSoftMask);
                rootQuery.Flags = 0;
                rootQuery.DisplayItem = wrapperHeader.ClearRegistry;
                rootQuery.SoftMask = wrapperHeader.ClearRegistry;
                rootQuery.CTM.UpdateFrom(wrapperHeader.CTM);

                urlCount.SplitControl(rootQuery, syncObjectCollection);
            }
        }

        /// <summary>
        /// SetSoftMask is emitted without a null test, so a null mask is passed on as both the
        /// display item and SoftMask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectClient(PdfRenderingGraphicsState wrapperHeader)
        {
            rootQuery = OrderPage(PdfRenderCommand.SetSoftMask);
            rootQuery.Flags = 0;
            rootQuery.DisplayItem = wrapperHeader.ClearRegistry;
            rootQuery.SoftMask = wrapperHeader.ClearRegistry;
            rootQuery.CTM.UpdateFrom(wrapperHeader.CTM);
            urlCount.SplitControl(rootQuery, syncObjectCollection);
        }

        /// <summary>
        /// Emits BeginTransparencyGroup. The display item holds the group, then the second array,
        /// then the first, which is the reverse of the order of the parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitQueue(double[] wrapperHeader, double[] syncObjectCollection, PdfRenderingGraphicsState urlCount, PdfTransparencyGroup rootQuery)
        {
            this.rootQuery = OrderPage(PdfRenderCommand.BeginTransparencyGroup);
            this.rootQuery.Flags = 0;
            this.rootQuery.DisplayItem = new object[] { rootQuery, syncObjectCollection, wrapperHeader };
            this.rootQuery.CTM.UpdateFrom(urlCount.CTM);
            this.rootQuery.Alpha = urlCount.FillAlpha;
            this.rootQuery.BlendMode = urlCount.BlendMode;
            this.rootQuery.SoftMask = urlCount.ClearRegistry;
            // The state's alpha, blend mode and mask were captured in the node just above before
            // being reset here, so swapping the two blocks would send neutral values. Content
            // drawn afterwards inside the group sees fill and stroke alpha 1, Normal blending and
            // no mask.
            urlCount.FillAlpha = 1.0;
            urlCount.StrokeAlpha = 1.0;
            urlCount.BlendMode = PdfBlendMode.Normal;
            urlCount.ClearRegistry = null;

            this.urlCount.SplitControl(this.rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// Emits EndTransparencyGroup with a newly constructed matrix. Alpha, blend mode and mask
        /// come from the state passed in, not from the values captured when the group began.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectDevice(PdfRenderingGraphicsState wrapperHeader, PdfTransparencyGroup syncObjectCollection)
        {
            rootQuery = OrderPage(PdfRenderCommand.EndTransparencyGroup);
            rootQuery.Flags = 0;
            rootQuery.DisplayItem = syncObjectCollection;
            rootQuery.CTM = new PdfMatrix();
            rootQuery.Alpha = wrapperHeader.FillAlpha;
            rootQuery.BlendMode = wrapperHeader.BlendMode;
            rootQuery.SoftMask = wrapperHeader.ClearRegistry;

            urlCount.SplitControl(rootQuery, this.syncObjectCollection);
        }

        /// <summary>
        /// Emits ParseComplete on a newly built node instead of going through OrderPage. Afterwards
        /// rootQuery no longer refers to the node that holds the constructor's StrokeContext.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortPane()
        {
            rootQuery = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            urlCount.SplitControl(rootQuery, syncObjectCollection);
        }
    }
}
