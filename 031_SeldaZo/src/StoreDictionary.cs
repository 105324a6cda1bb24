/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects, one node per call,
 * kept in call order. StoreDictionary holds the head node and a tail pointer, and its virtual
 * hooks have empty bodies, so a plain instance ignores every drawing call. ContextLoader overrides
 * most hooks. Each override builds a node from the passed graphics state, links it after the tail
 * and moves the tail onto it. MenuConverter turns a four-number box into a fixed rectangular path.
 * The begin/end hooks each append a single node, and nothing here checks that they are balanced.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.ComponentModel;

namespace SeldaZo
{
    /// <summary>
    /// Represents storage dictionary.
    /// </summary>
    class StoreDictionary
    {
        /// <summary>
        /// Head of the node list. It starts as a None node, so recorded commands begin at its Next.
        /// </summary>
        protected PdfRenderNode parentPropStore;

        /// <summary>
        /// Tail of the list. Every append writes tail.Next and then moves this field, which keeps
        /// appends O(1) and in call order.
        /// </summary>
        protected PdfRenderNode handlerID;

        /// <summary>
        /// Creates new instance of <see cref="StoreDictionary"/> class.
        /// </summary>
        internal StoreDictionary()
        {
            // The head carries no drawing command and a default matrix. Readers of the list can
            // treat it as a sentinel.
            parentPropStore = new PdfRenderNode(PdfRenderCommand.None);
            parentPropStore.CTM = new PdfMatrix();
            // The tail starts at the head, so the first appended node becomes the head's Next.
            handlerID = parentPropStore;
        }

        /// <summary>
        /// Exposes the head. Setting it does not move the tail, so later appends still go after the
        /// old tail, not after the new head.
        /// </summary>
        internal PdfRenderNode GenerateNetwork
        {
            get
            {
                return parentPropStore;
            }

            set
            {
                parentPropStore = value;
            }
        }

        /// <summary>
        /// Returns the most recently appended node, or the head if nothing has been appended yet.
        /// </summary>
        internal PdfRenderNode UnregisterBookmark
        {
            get
            {
                return handlerID;
            }
        }

        /// <summary>
        /// All base hooks are empty, so calls on a plain StoreDictionary record nothing. The
        /// attribute only hides these members from editor member lists and does not change
        /// behaviour.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildCondition(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CopyReference(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EditRegistry(PdfRenderingGraphicsState gs)
        {
        }

        /// <summary>
        /// flat, pm and resets have meaning only in overrides. The base ignores them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void HideXmlFile(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs, bool flat)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ChangeStream(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs, PdfFillMode pm, bool resets)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UpdateDomain(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs, PdfFillMode pm, bool resets)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewActivity(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs, PdfFillMode pm, bool resets)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UncheckFile(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatConfig()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ToggleGroup(GraphicShading shading, PdfRenderingGraphicsState gs, bool s, bool resets)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SearchDisk(GraphicImage gi, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void TestRegistry(GraphicImage gi, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachSymbol(GraphicPattern gp, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildSymbol(GraphicPattern gp)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BuildAssembly(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs, PdfMatrix pm, bool resets)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewConnection(double[] box, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RebuildStream(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveStore(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateTeltanex(double[] box, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OrderClient(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectToolbar(double[] matteColor, double[] backdropColor, PdfRenderingGraphicsState gs, PdfTransparencyGroup tg)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ViewImage(PdfRenderingGraphicsState gs, PdfTransparencyGroup tg)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CheckStore()
        {
        }
    }

    /// <summary>
    /// Coverts box to graphics path.
    /// </summary>
    class MenuConverter : ExtensibleGraphicPath
    {
        /// <summary>
        /// box is read as x0, y0, x1, y1 and must hold at least four values. The points become
        /// (x0,y0), (x1,y0), (x1,y1), (x0,y1). For example, {0, 0, 10, 5} gives (0,0), (10,0),
        /// (10,5), (0,5).
        /// </summary>
        internal MenuConverter(double[] box)
            : base(8)
        {
            this.points[0] = box[0];
            this.points[1] = box[1];
            this.points[2] = box[2];
            this.points[3] = box[1];
            this.points[4] = box[2];
            this.points[5] = box[3];
            this.points[6] = box[0];
            this.points[7] = box[3];

            // The count is taken from the array length, so it depends on the base constructor
            // sizing points to exactly the eight coordinates written above.
            this.pointsCount = points.Length;
            this.pointsStart = 0;
            // Five operator entries describe the four points. operatorsCount below must match the
            // number written here.
            this.operators[0] = 0;
            this.operators[1] = 1;
            this.operators[2] = 1;
            this.operators[3] = 1;
            this.operators[4] = 5;

            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// Empty override: this fixed rectangle does nothing on this base call.
        /// </summary>
        internal override void NavigateDialog()
        {
        }
    }

    /// <summary>
    /// Collects rendering commands into new storage.
    /// </summary>
    class ContextLoader : StoreDictionary
    {
        /// <summary>
        /// A null pd gets a fresh None head. A non-null pd becomes the tail directly, so the first
        /// append overwrites pd.Next and unlinks anything already chained after it.
        /// </summary>
        internal ContextLoader(PdfRenderNode pd)
        {
            this.parentPropStore = pd ?? new PdfRenderNode(PdfRenderCommand.None);
            handlerID = parentPropStore;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildCondition(PdfRenderingGraphicsState gs)
        {
            // Save node: snapshots the stroke-side colour state together with blend mode and soft
            // mask.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            prn.DisplayItem = gs.AddAddin;
            // A new matrix is built from gs.CTM rather than storing the state's own matrix object.
            // Every other override here does the same.
            prn.CTM = new PdfMatrix(gs.CTM);
            prn.ColorSpace = gs.StrokeColorSpace;
            prn.Color = gs.StrokeColor;
            prn.Alpha = gs.StrokeAlpha;
            prn.Pattern = gs.StrokePattern;
            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyReference(PdfRenderingGraphicsState gs)
        {
            // Restore node: records the state exactly as passed. Any matching to an earlier save
            // node is left to whoever reads the list.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            prn.DisplayItem = gs.AddAddin;
            prn.CTM = new PdfMatrix(gs.CTM);
            prn.ColorSpace = gs.StrokeColorSpace;
            prn.Color = gs.StrokeColor;
            prn.Alpha = gs.StrokeAlpha;
            prn.Pattern = gs.StrokePattern;
            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditRegistry(PdfRenderingGraphicsState gs)
        {
            // Blend-mode node: carries only the matrix and blend mode. No colour or alpha is
            // recorded.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            prn.CTM = new PdfMatrix(gs.CTM);
            prn.BlendMode = gs.BlendMode;

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideXmlFile(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs, bool flat)
        {
            // Stroke node. Its device-space bounding box is computed before the node is linked in.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.StrokePath);
            gp.ChangeDialog(ref prn.LLX, ref prn.LLY, ref prn.URX, ref prn.URY);
            // A stroke reaches half the line width beyond the path on every side, so the path box
            // is padded first. Example: a path box (0,0)-(10,10) with width 2 becomes
            // (-1,-1)-(11,11) before the transform.
            double lw2 = gs.LineWidth / 2;
            prn.LLX -= lw2;
            prn.LLY -= lw2;
            prn.URX += lw2;
            prn.URY += lw2;

            //recalc bounds
            double x0;
            double y0;
            gs.CTM.TransformPoint(prn.LLX, prn.LLY, out x0, out y0);
            double x1;
            double y1;
            gs.CTM.TransformPoint(prn.URX, prn.URY, out x1, out y1);
            double x2;
            double y2;
            gs.CTM.TransformPoint(prn.LLX, prn.URY, out x2, out y2);
            double x3;
            double y3;
            gs.CTM.TransformPoint(prn.URX, prn.LLY, out x3, out y3);
            // All four corners are transformed, then reordered with Min and Max, so a flipping
            // transform such as a negative y scale still gives LL below UR; under rotation the box
            // covers the whole transformed extent.
            prn.LLX = Math.Min(Math.Min(x0, x1), Math.Min(x2, x3));
            prn.LLY = Math.Min(Math.Min(y0, y1), Math.Min(y2, y3));
            prn.URX = Math.Max(Math.Max(x0, x1), Math.Max(x2, x3));
            prn.URY = Math.Max(Math.Max(y0, y1), Math.Max(y2, y3));

            prn.DisplayItem = gp.SearchDisk();
            prn.CTM = new PdfMatrix(gs.CTM);
            // Flags is assigned rather than OR-ed here. When flat is false, it keeps the
            // constructor's value.
            if (flat)
                prn.Flags = 0x01; //flat
            prn.ColorSpace = gs.StrokeColorSpace;
            prn.Color = gs.StrokeColor;
            prn.Alpha = gs.StrokeAlpha;
            prn.Pattern = gs.StrokePattern;
            // Each stroke node gets its own context. Join, cap, width, miter limit and dash come
            // from the state, and Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false.
            StrokeContext stc = new StrokeContext();
            stc.LineJoin = gs.LineJoin;
            stc.LineCap = gs.LineCap;
            stc.LineWidth = gs.LineWidth;
            stc.MiterLimit = gs.MiterLimit;
            stc.Sn = 0;
            stc.Bn = 0;
            stc.IsDot = false;
            stc.DashPattern = gs.DashPattern;
            stc.DashPhase = gs.DashPhase;
            stc.Toggle = false;
            stc.Offset = 0;
            stc.Phase = 0;
            prn.StrokeCtx = stc;

            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeStream(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs, PdfFillMode pm, bool resets)
        {
            // Fill node: bounds are taken from the path box with no padding, then transformed the
            // same way as in HideXmlFile.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.FillPath);
            gp.ChangeDialog(ref prn.LLX, ref prn.LLY, ref prn.URX, ref prn.URY);

            //recalc bounds

            double x0;
            double y0;
            // Same four-corner transform as for strokes, with no line-width padding because a fill
            // does not extend past its path.
            gs.CTM.TransformPoint(prn.LLX, prn.LLY, out x0, out y0);
            double x1;
            double y1;
            gs.CTM.TransformPoint(prn.URX, prn.URY, out x1, out y1);
            double x2;
            double y2;
            gs.CTM.TransformPoint(prn.LLX, prn.URY, out x2, out y2);
            double x3;
            double y3;
            gs.CTM.TransformPoint(prn.URX, prn.LLY, out x3, out y3);
            prn.LLX = Math.Min(Math.Min(x0, x1), Math.Min(x2, x3));
            prn.LLY = Math.Min(Math.Min(y0, y1), Math.Min(y2, y3));
            prn.URX = Math.Max(Math.Max(x0, x1), Math.Max(x2, x3));
            prn.URY = Math.Max(Math.Max(y0, y1), Math.Max(y2, y3));

            prn.DisplayItem = gp.SearchDisk();
            prn.CTM = new PdfMatrix(gs.CTM);
            // Fill-side colour, alpha and pattern are used here, where the stroke node uses the
            // stroke-side values.
            prn.ColorSpace = gs.FillColorSpace;
            prn.Color = gs.FillColor;
            prn.Alpha = gs.FillAlpha;
            prn.Pattern = gs.FillPattern;
            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;
            // Flags is rebuilt from zero: plus 1 when resets, plus 0x02 for even-odd. For example,
            // resets with EvenOdd gives 3, and neither gives 0.
            prn.Flags = 0;
            if (resets)
                prn.Flags += 1; //FillOnly (При наличии обводки)
            if (pm == PdfFillMode.EvenOdd)
                prn.Flags += 0x02; //FillShape

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewActivity(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs, PdfFillMode pm, bool resets)
        {
            // Each clip node raises ClipDepth on the caller's state before the node is recorded.
            // Nothing in this class lowers it.
            gs.ClipDepth = gs.ClipDepth + 1;

            // Clip nodes record no bounding box, so LLX..URY keep whatever the node constructor
            // sets.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.ClipPath);
            prn.DisplayItem = gp.SearchDisk();
            prn.CTM = new PdfMatrix(gs.CTM);
            prn.ColorSpace = gs.FillColorSpace;
            prn.Color = gs.FillColor;
            prn.Alpha = gs.FillAlpha;
            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;
            prn.Flags = 0;

            // Same 0x02 even-odd bit as a fill node.
            if (pm == PdfFillMode.EvenOdd)
                prn.Flags += 0x02; //FillShape

            if (resets)
            {
                prn.Flags += 1; //Текущий клиппинг контур
                // Only the low byte of PublishControl is kept, so the shift into bits 24-31 cannot
                // spill past 32 bits. Example: PublishControl 0x1234 gives level 0x34; with
                // even-odd and resets, Flags becomes 0x34000003.
                uint level = (uint)(gs.PublishControl & 0xFF);
                prn.Flags += (level << 24); //Уровень 24-31
            }

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckFile(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs)
        {
            // Stroke-based clip: it raises ClipDepth as well, and it builds the same stroke
            // context as HideXmlFile but records no bounds and no pattern.
            gs.ClipDepth = gs.ClipDepth + 1;

            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            prn.DisplayItem = gp.SearchDisk();
            prn.CTM = new PdfMatrix(gs.CTM);
            prn.ColorSpace = gs.StrokeColorSpace;
            prn.Color = gs.StrokeColor;
            prn.Alpha = gs.StrokeAlpha;

            StrokeContext stc = new StrokeContext();
            stc.LineJoin = gs.LineJoin;
            stc.LineCap = gs.LineCap;
            stc.LineWidth = gs.LineWidth;
            stc.MiterLimit = gs.MiterLimit;
            stc.Sn = 0;
            stc.Bn = 0;
            stc.IsDot = false;
            stc.DashPattern = gs.DashPattern;
            stc.DashPhase = gs.DashPhase;
            stc.Toggle = false;
            stc.Offset = 0;
            stc.Phase = 0;
            prn.StrokeCtx = stc;

            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleGroup(GraphicShading shading, PdfRenderingGraphicsState gs, bool s, bool resets)
        {
            // Shading node: the shading object itself is the display item, so no colour is
            // recorded.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.FillShading);
            prn.DisplayItem = shading;
            prn.CTM = new PdfMatrix(gs.CTM);
            // resets selects the stroke alpha, otherwise the fill alpha is used.
            prn.Alpha = resets ? gs.StrokeAlpha : gs.FillAlpha;
            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;

            // += adds to the constructor's Flags value rather than replacing it.
            if (s)
                prn.Flags += 0x04; //Background

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchDisk(GraphicImage gi, PdfRenderingGraphicsState gs)
        {
            // Image node: only alpha, blend mode and soft mask are taken from the state, with no
            // colour or pattern.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.FillImage);
            prn.DisplayItem = gi;
            prn.CTM = new PdfMatrix(gs.CTM);
            prn.Alpha = gs.FillAlpha;
            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;

            // OR keeps any bits already set and adds 0x10. This hook is the only one that sets
            // that bit.
            prn.Flags = prn.Flags | 0x10;

            handlerID.Next = prn;
            handlerID = prn;
        }

        //DrawMask
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestRegistry(GraphicImage gi, PdfRenderingGraphicsState gs)
        {
            // Mask node: unlike a plain image, it records fill colour, colour space and pattern
            // along with alpha.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            prn.DisplayItem = gi;
            prn.CTM = new PdfMatrix(gs.CTM);
            prn.ColorSpace = gs.FillColorSpace;
            prn.Color = gs.FillColor;
            prn.Alpha = gs.FillAlpha;
            prn.Pattern = gs.FillPattern;
            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachSymbol(GraphicPattern gp, PdfRenderingGraphicsState gs)
        {
            // Start of a pattern tile: records the pattern, matrix and soft mask.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            prn.DisplayItem = gp;
            prn.CTM = new PdfMatrix(gs.CTM);
            prn.SoftMask = gs.ResolveDirectory;

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildSymbol(GraphicPattern gp)
        {
            // End of a pattern tile: no graphics state is passed, so the node gets a default
            // matrix and no alpha or soft mask.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            prn.DisplayItem = gp;
            prn.CTM = new PdfMatrix();

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildAssembly(ExtensibleGraphicPath gp, PdfRenderingGraphicsState gs, PdfMatrix pm, bool resets)
        {
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // The display item is a two-element array: the path's SearchDisk result first, then
            // the stroke pattern when resets is true or the fill pattern otherwise.
            prn.DisplayItem = new object[] { gp.SearchDisk(), resets ? gs.StrokePattern : gs.FillPattern };
            prn.CTM = new PdfMatrix(gs.CTM);
            // resets also picks the 0x08 flag and the stroke alpha below, so a stroke render sets
            // all three together.
            prn.Flags = (uint)(resets ? 0x08 : 0x00);
            // Only width and miter limit are copied into this stroke context. Join, cap and dash
            // stay at their defaults.
            prn.StrokeCtx = new StrokeContext();
            prn.StrokeCtx.LineWidth = gs.LineWidth;
            prn.StrokeCtx.MiterLimit = gs.MiterLimit;
            prn.Alpha = resets ? gs.StrokeAlpha : gs.FillAlpha;
            prn.SoftMask = gs.ResolveDirectory;

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewConnection(double[] box, PdfRenderingGraphicsState gs)
        {
            // With no soft mask in the state, nothing is appended. RebuildStream applies the same
            // test, so a begin/end pair appears only if ResolveDirectory is non-null at both
            // calls.
            if (gs.ResolveDirectory != null)
            {
                PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // The display item pairs the mask with the box passed in, in that order.
                prn.DisplayItem = new object[] { gs.ResolveDirectory, box };
                prn.SoftMask = gs.ResolveDirectory;
                prn.CTM = new PdfMatrix(gs.CTM);

                handlerID.Next = prn;
                handlerID = prn;
            }

            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildStream(PdfRenderingGraphicsState gs)
        {
            if (gs.ResolveDirectory != null)
            {
                // Closes the soft-mask node opened by ViewConnection, with the mask as both
                // display item and soft mask.
                PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                prn.DisplayItem = gs.ResolveDirectory;
                prn.SoftMask = gs.ResolveDirectory;
                prn.CTM = new PdfMatrix(gs.CTM);

                handlerID.Next = prn;
                handlerID = prn;
            }

            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveStore(PdfRenderingGraphicsState gs)
        {
            // Unlike the begin/end pair, this node is appended even when ResolveDirectory is null.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            prn.DisplayItem = gs.ResolveDirectory;
            prn.SoftMask = gs.ResolveDirectory;
            prn.CTM = new PdfMatrix(gs.CTM);

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectToolbar(double[] matteColor, double[] backdropColor, PdfRenderingGraphicsState gs, PdfTransparencyGroup tg)
        {
            // The group node captures the entry alpha, blend mode and soft mask before the resets
            // below. Reversing the order would record the reset values instead.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // Array order is group, backdrop, matte, which is the reverse of the parameter order
            // for the two colours. Readers must index it this way.
            prn.DisplayItem = new object[] { tg, backdropColor, matteColor };
            prn.CTM = new PdfMatrix(gs.CTM);
            prn.Alpha = gs.FillAlpha;
            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;

            handlerID.Next = prn;
            handlerID = prn;

            // Content inside the group is then recorded with alpha 1, Normal blend and no soft
            // mask. The group's own values are carried once, on the begin node.
            gs.FillAlpha = 1;
            gs.StrokeAlpha = 1;
            gs.BlendMode = PdfBlendMode.Normal;
            gs.ResolveDirectory = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewImage(PdfRenderingGraphicsState gs, PdfTransparencyGroup tg)
        {
            // End-of-group node: records whatever alpha, blend mode and soft mask the state holds
            // at this call. DisconnectToolbar does not restore the values it reset.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            prn.DisplayItem = tg;
            prn.CTM = new PdfMatrix();
            prn.Alpha = gs.FillAlpha;
            prn.BlendMode = gs.BlendMode;
            prn.SoftMask = gs.ResolveDirectory;

            handlerID.Next = prn;
            handlerID = prn;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckStore()
        {
            // Final marker node with no state. Any later appends would still be linked after it.
            PdfRenderNode prn = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            handlerID.Next = prn;
            handlerID = prn;
        }
    }
}
