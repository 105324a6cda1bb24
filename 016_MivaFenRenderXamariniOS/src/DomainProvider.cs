using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.ComponentModel;
using System.Linq;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Records each drawing command as a node in a singly linked chain. childCaption is the head
    /// and lineInitialized is the tail, and every command appends at the tail. The chain is only
    /// ever extended, never reordered or trimmed.
    /// </summary>
    class DomainProvider : ActionSettings
    {
        /// <summary>
        /// Constructs instance of PdfRenderTableBuilder class (internal)
        /// </summary>
        /// <param name="node">the node</param>
        internal DomainProvider(PdfRenderNode node)
        {
            // A null node is replaced by an empty None node, so the chain always has a head.
            // Appending therefore never needs a null check on the tail.
            this.childCaption = node != null ? node : new PdfRenderNode(PdfRenderCommand.None);
            // The tail starts at the head, so the first recorded command becomes head.Next.
            this.lineInitialized = this.childCaption;
        }

        /// <summary>
        /// Render command "save graphics state" (internal)
        /// </summary>
        /// <param name="state">the state</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatEditor(PdfRenderingGraphicsState state)
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            // add save state to display list
            node.DisplayItem = state.DeployDevice;
            // set CTM
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            // Save records only the stroke colour space, colour, alpha and pattern. Fill values
            // are not captured in this node.
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            // add node
            this.lineInitialized.Next = node;
            // Advancing the tail after linking keeps commands in call order. Without it the next
            // command would overwrite this node's Next link.
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "restore graphics state" (internal)
        /// </summary>
        /// <param name="state">the state</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DetachVector(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.DeployDevice;
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            // Restore captures the same fields as save, taken from the state after the restore has
            // happened.
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "set blend mode" (internal)
        /// </summary>
        /// <param name="state">the state</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ViewMethod(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            // Only the CTM and blend mode are recorded, and no colour, alpha or soft mask is set.
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "stroke path" (internal)
        /// </summary>
        /// <param name="path">the path</param>
        /// <param name="state">the state</param>
        /// <param name="overprint">the overprint</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildTeltanex(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool overprint)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // extract path bounds in user space
            path.DetachVector(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // extend bounds to account for line width
            double LineWidth = state.LineWidth / 2;
            // A stroke reaches half the line width beyond the path on each side, so the user-space
            // box grows by that half. For example, with width 4 and x bounds 10..20 the box
            // becomes 8..22.
            node.LLX -= LineWidth;
            node.LLY -= LineWidth;
            node.URX += LineWidth;
            node.URY += LineWidth;
            // extract path bounds in device space
            double X1;
            double Y1;
            // All four corners are mapped into device space.
            state.CTM.TransformPoint(node.LLX, node.LLY, out X1, out Y1);
            double X2;
            double Y2;
            state.CTM.TransformPoint(node.URX, node.URY, out X2, out Y2);
            double X3;
            double Y3;
            state.CTM.TransformPoint(node.LLX, node.URY, out X3, out Y3);
            double X4;
            double Y4;
            state.CTM.TransformPoint(node.URX, node.LLY, out X4, out Y4);
            // Min and max re-sort the mapped corners, because a CTM that flips an axis swaps them.
            // For example, a y flip maps LLY 8 and URY 22 to -8 and -22, which gives LLY -22 and
            // URY -8.
            node.LLX = Math.Min(Math.Min(X1, X2), Math.Min(X3, X4));
            node.LLY = Math.Min(Math.Min(Y1, Y2), Math.Min(Y3, Y4));
            node.URX = Math.Max(Math.Max(X1, X2), Math.Max(X3, X4));
            node.URY = Math.Max(Math.Max(Y1, Y2), Math.Max(Y3, Y4));
            // add path to node
            node.DisplayItem = path.AddToolbox();
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            if (overprint == true)
            {
                // Bit 0x1 marks overprint. Flags is assigned here rather than added to, and stroke
                // sets no other bit.
                node.Flags = 0x1;
            }
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            // Each stroke gets its own context copied from the state. Sn, Bn, Toggle, Offset and
            // Phase start at zero and IsDot starts false for every node.
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = state.LineJoin;
            node.StrokeCtx.LineCap = state.LineCap;
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = state.DashPattern;
            node.StrokeCtx.DashPhase = state.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "fill path" (internal)
        /// </summary>
        /// <param name="path">the path</param>
        /// <param name="state">the state</param>
        /// <param name="fillMode">the fillMode</param>
        /// <param name="overprint">the overprint</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DetachDirectory(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool overprint)
        {
            // The fill box is not widened, unlike the stroke box, since a fill has no line width.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            // extract path bounds in user space
            path.DetachVector(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // extract path bounds in device space
            double X1;
            double Y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out X1, out Y1);
            double X2;
            double Y2;
            state.CTM.TransformPoint(node.URX, node.URY, out X2, out Y2);
            double X3;
            double Y3;
            state.CTM.TransformPoint(node.LLX, node.URY, out X3, out Y3);
            double X4;
            double Y4;
            state.CTM.TransformPoint(node.URX, node.LLY, out X4, out Y4);
            node.LLX = Math.Min(Math.Min(X1, X2), Math.Min(X3, X4));
            node.LLY = Math.Min(Math.Min(Y1, Y2), Math.Min(Y3, Y4));
            node.URX = Math.Max(Math.Max(X1, X2), Math.Max(X3, X4));
            node.URY = Math.Max(Math.Max(Y1, Y2), Math.Max(Y3, Y4));
            // add path to node
            node.DisplayItem = path.AddToolbox();
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            // Flags is reset before the bits are added. Bit 0x1 is overprint and bit 0x2 is the
            // winding fill rule; with both set, Flags is 3. Any other fill mode leaves bit 0x2
            // clear.
            node.Flags = 0;
            if (overprint == true)
            {
                node.Flags += 0x1;
            }
            if (fillMode == MivaFen.Graphics.PdfFillMode.Winding)
            {
                node.Flags += 0x2;
            }
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "clip path" (internal)
        /// </summary>
        /// <param name="path">the path</param>
        /// <param name="state">the state</param>
        /// <param name="fillMode">the fillMode</param>
        /// <param name="overprint">the overprint</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void InsertPackage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool overprint)
        {
            // increment clip depth counter of the state
            state.ClipDepth = state.ClipDepth + 1;
            // ClipDepth is raised before the node is built, so each clip command counts one level
            // deeper.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.AddToolbox();
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            // color space, color and alpha are needed to perform filling of clip mask
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            // Clip flags use the same 0x1 and 0x2 bits as fill.
            node.Flags = 0;
            if (fillMode == MivaFen.Graphics.PdfFillMode.Winding)
            {
                node.Flags += 0x2;
            }
            if (overprint == true)
            {
                node.Flags += 0x1;
                // The depth goes into the top byte only when overprint is set. For example,
                // ConnectNode 3 with overprint and winding gives Flags 0x03000003. Higher bits of
                // ConnectNode are dropped, so 300 becomes 44.
                uint depth = (uint)(state.ConnectNode & 0xFF); // NOTE: limited to 255 levels
                node.Flags += (depth << 24);
            }
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }


        /// <summary>
        /// Render command "clip path to stroke"
        /// </summary>
        /// <param name="path">the path</param>
        /// <param name="state">the state</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void HideBuilder(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // increment clip depth counter of the state
            state.ClipDepth = state.ClipDepth + 1;
            // A clip to the stroke outline also raises ClipDepth by one. Its node carries a full
            // stroke context, so the clip area can be built from the stroked shape.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.AddToolbox();
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            // color space,color and alpha of the stroke operation
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = state.LineJoin;
            node.StrokeCtx.LineCap = state.LineCap;
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            // The counters in the stroke context start at zero, as they do for a stroke path.
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = state.DashPattern;
            node.StrokeCtx.DashPhase = state.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }
        /// <summary>
        /// Render command "fill shading" (internal)
        /// </summary>
        ///
        /// <param name="shading">the shading</param>
        /// <param name="state">the state</param>
        /// <param name="softMaskUsed">the softMaskUsed flag</param>
        /// <param name="overprint">the overprint</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SearchDialog(GraphicShading shading, PdfRenderingGraphicsState state, bool softMaskUsed, bool overprint)
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            // add shading
            node.DisplayItem = shading;
            // set CTM
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            // node alpha, defined by stroke or fill depending on if overprint is used
            node.Alpha = (overprint == false) ? state.FillAlpha : state.StrokeAlpha;
            // Alpha comes from the fill state unless overprint is set, in which case it comes from
            // the stroke state.
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            // set soft mask used flag
            if (softMaskUsed == true)
            {
                // Bit 0x4 marks that a soft mask is in use. It is added to whatever Flags already
                // holds, because Flags is not reset here.
                node.Flags += 0x4;
            }
            // add node
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "fill image" (internal)
        /// </summary>
        /// <param name="image">the image</param>
        /// <param name="state">the state</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RemoveView(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            // The image is stored without a colour or colour space. Only alpha, blend mode and
            // soft mask are taken from the state.
            node.DisplayItem = image;
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            node.Flags |= 0x10; // NOTE: to identify node as fill image, not to do through clipping
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "fill image mask" (internal)
        /// </summary>
        /// <param name="image">the image</param>
        /// <param name="state">the state</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisconnectComponent(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            // add image mask operator
            node.DisplayItem = image;
            // set CTM
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            // set fill color used to fill image mask
            node.ColorSpace = state.FillColorSpace;
            // The fill colour, alpha and pattern are recorded because an image mask is painted
            // with the current fill.
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            // add node
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "render tiling pattern" (internal)
        /// </summary>
        /// <param name="pattern">the pattern</param>
        /// <param name="state">the state</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OpenFile(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            // add tiling pattern
            node.DisplayItem = pattern;
            // set CTM
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            // The tile start keeps the state's CTM and soft mask, but no colour or alpha.
            node.SoftMask = state.UnregisterDirectory;
            // add node
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "end tiling pattern" (internal)
        /// </summary>
        /// <param name="pattern">the pattern</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildDirectory(GraphicPattern pattern)
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            // add tiling pattern
            node.DisplayItem = pattern;
            // set CTM
            node.CTM = new MivaFen.Graphics.PdfMatrix();
            // add node
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "render pattern" (internal)
        /// </summary>
        /// <param name="path">the path</param>
        /// <param name="state">the state</param>
        /// <param name="ctm">the pattern space home transformation matrix</param>
        /// <param name="isStroke">the stroke flag</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RemovePane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, MivaFen.Graphics.PdfMatrix ctm, bool isStroke)
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // add display list item
            node.DisplayItem = new object[] { path.AddToolbox(), isStroke == false ? state.FillPattern : state.StrokePattern };
            // ctm
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            // fill or stroke operation
            node.Flags = isStroke == true ? (uint)8 : (uint)0;
            // create empty stroke settings for non stroke operation, needed to get correct bounds
            node.StrokeCtx = new StrokeContext();
            // Line width and miter limit are set even for a fill, so that bounds can be worked out
            // from this context.
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            // alpha
            node.Alpha = isStroke == true ? state.StrokeAlpha : state.FillAlpha;
            node.SoftMask = state.UnregisterDirectory;
            // add node
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "begin soft mask operation (internal)"
        /// </summary>
        /// <param name="initialValue">the initialValue</param>
        /// <param name="state">the state</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ConnectContext(double[] initialValue, PdfRenderingGraphicsState state)
        {
            // create node only if soft mask is used in graphics state
            if (state.UnregisterDirectory != null)
            {
                // create node
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // The array holds the soft mask first and the initial values second.
                node.DisplayItem = new object[] { state.UnregisterDirectory, initialValue };
                node.SoftMask = state.UnregisterDirectory;
                node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
                // add node
                this.lineInitialized.Next = node;
                this.lineInitialized = node;
            }
        }

        /// <summary>
        /// Render command "end soft mask operation (internal)"
        /// </summary>
        /// <param name="state">the state</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FreeSelection(PdfRenderingGraphicsState state)
        {
            // create node only if soft mask is used in graphics state
            if (state.UnregisterDirectory != null)
            {
                // create node
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                // The begin and end soft mask nodes are both skipped when the state has no soft
                // mask. They match in number only if the soft mask is unchanged between the two
                // calls.
                node.DisplayItem = state.UnregisterDirectory;
                node.SoftMask = state.UnregisterDirectory;
                node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
                // add node
                this.lineInitialized.Next = node;
                this.lineInitialized = node;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CleanDialog(PdfRenderingGraphicsState state)
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            // Unlike begin and end, set soft mask always adds a node, even when the soft mask is
            // null.
            node.DisplayItem = state.UnregisterDirectory;
            node.SoftMask = state.UnregisterDirectory;
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            // add node
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ProcessCondition(double[] initialValue, double[] groupValue, MivaFen.Rendering.PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // The array holds the group first, then the group values, then the initial values.
            node.DisplayItem = new object[] { group, groupValue, initialValue };
            node.CTM = new MivaFen.Graphics.PdfMatrix(state.CTM);
            // The group's alpha, blend mode and soft mask are taken before the reset below. They
            // belong to the group as a whole.
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            // add node
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
            // update state for transparency group rendering
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
            state.UnregisterDirectory = null;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SaveTeltanex(PdfRenderingGraphicsState state, MivaFen.Graphics.PdfTransparencyGroup group)
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            // The end node uses a fresh PdfMatrix, not the state's CTM.
            node.CTM = new MivaFen.Graphics.PdfMatrix();
            // Alpha, blend mode and soft mask are read from the state as it stands at the end of
            // the group.
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterDirectory;
            // add node
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }

        /// <summary>
        /// Render command "parse complete" (internal)
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ProcessClient()
        {
            // create node
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            // add node
            this.lineInitialized.Next = node;
            this.lineInitialized = node;
        }
    }
}
