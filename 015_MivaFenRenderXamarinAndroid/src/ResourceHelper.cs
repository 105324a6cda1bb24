/*
 * Records drawing operations as a singly linked chain of PdfRenderNode objects instead of drawing
 * them. The constructor fixes the head (optionsCount) and starts the tail (sessionSet) there. Each
 * call that emits a node builds one node for its command and copies the parts of the graphics
 * state that command needs. It then links the node after the tail and makes it the new tail, so
 * the chain keeps the call order. Flags bits mean: 1 text, 2 even-odd rule, 4 the shading extra
 * flag, 8 stroked pattern, 16 image, and the text render mode in the top byte for text clips.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;
    using System.ComponentModel;
    using Graphics;
    using Rendering;
    using Rendering.Core;

    internal class ResourceHelper : FileTree
    {
        /// <summary>
        /// With a null root, a None node starts the chain, so the tail is never null and each
        /// append can set Next without a check; head and tail start as the same node and only the
        /// tail moves afterwards.
        /// </summary>
        internal ResourceHelper(PdfRenderNode rootNode) : base()
        {
            this.optionsCount = rootNode ?? new PdfRenderNode(PdfRenderCommand.None);
            this.sessionSet = this.optionsCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintDockingPane(PdfRenderingGraphicsState state)
        {
            // Save nodes carry the stroke colour space, colour, alpha and pattern plus blend mode
            // and soft mask, but no fill values; the restore node below records the same set.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.ReplaceAddin;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UpdateQueue(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.ReplaceAddin;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FindCommand(PdfRenderingGraphicsState state)
        {
            // Only the CTM and blend mode are recorded here; colour, alpha and mask keep the
            // node's defaults.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void PrintImage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool isText)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // path.UpdateQueue writes the path's box into the node's four corner fields through
            // the ref arguments.
            path.UpdateQueue(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // The stroke reaches half the line width past the path on every side, so the box grows
            // by that amount before it is transformed; bounds (0,0)-(10,10) with width 2 become
            // (-1,-1)-(11,11).
            double halfWidth = state.LineWidth / 2;
            node.LLX -= halfWidth;
            node.LLY -= halfWidth;
            node.URX += halfWidth;
            node.URY += halfWidth;
            double x1, y1;
            // Only two opposite corners go through the CTM, and the Min/Max below reorders them
            // because a transform that flips an axis swaps them; with y scaled by -1, y values -1
            // and 11 map to 1 and -11, giving LLY -11 and URY 1.
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            double x2, y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = System.Math.Min(x1, x2);
            node.LLY = System.Math.Min(y1, y2);
            node.URX = System.Math.Max(x1, x2);
            node.URY = System.Math.Max(y1, y2);
            node.DisplayItem = path.PublishActivity();
            node.CTM = new PdfMatrix(state.CTM);
            // Text strokes set Flags to 1, replacing whatever value the node started with.
            if (isText)
            {
                node.Flags = 1;
            }
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            // Each stroke node gets its own StrokeContext: line style comes from the state, while
            // Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false.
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
            node.StrokeCtx.Phase = 0d;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void TestAction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            // Fill bounds are found the same way as stroke bounds, but with no half-width padding,
            // since a fill covers only the path's interior.
            path.UpdateQueue(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            double x1, y1, x2, y2;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = System.Math.Min(x1, x2);
            node.LLY = System.Math.Min(y1, y2);
            node.URX = System.Math.Max(x1, x2);
            node.URY = System.Math.Max(y1, y2);
            node.DisplayItem = path.PublishActivity();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            // Flags is cleared first, then bit 1 marks text and bit 2 the even-odd rule; a text
            // even-odd fill ends with 3, a non-text nonzero fill with 0.
            node.Flags = 0;
            if (isText)
            {
                node.Flags = node.Flags + 1;
            }
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags = node.Flags + 2;
            }
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FindDisk(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool isText)
        {
            // Each clip raises state.ClipDepth by one, so this method changes the state it is
            // given and not only the chain; clip nodes record the path but no bounds.
            state.ClipDepth = state.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.PublishActivity();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            node.Flags = 0;
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags = node.Flags + 2;
            }
            if (isText)
            {
                node.Flags = node.Flags + 1;
                // For text clips the low byte of PublishFunction moves into the top byte of Flags;
                // value 7 with even-odd gives 2 + 1 + (7 << 24) = 0x07000003.
                uint renderMode = (uint) (state.PublishFunction & 255);
                node.Flags = node.Flags + (renderMode << 24);
            }
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OpenPackage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Stroke clips also raise ClipDepth and record the stroke style as PrintImage does,
            // but with no pattern and no bounds.
            state.ClipDepth = state.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.PublishActivity();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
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
            node.StrokeCtx.Phase = 0d;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildIcon(GraphicShading shading, PdfRenderingGraphicsState state, bool extraFlag, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            // useStroke picks which alpha the shading uses: stroke alpha when true, fill alpha
            // otherwise.
            node.Alpha = (useStroke == false) ? (state.FillAlpha) : (state.StrokeAlpha);
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            if (extraFlag)
            {
                // Bit 4 is added to whatever Flags the new node starts with, not to a cleared
                // value.
                node.Flags = node.Flags + 4;
            }
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisconnectCommand(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            // Image nodes take bit 16 and fill alpha but no colour or pattern; the mask node below
            // takes the fill colour and pattern as well.
            node.Flags |= 16;
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RemoveServer(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CloneDomain(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            // The end node in SplitXmlFile names the same pattern object, so the two can be paired
            // when the chain is read.
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.SplitTreeNode;
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SplitXmlFile(GraphicPattern pattern)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = pattern;
            // The end node gets a new PdfMatrix rather than the state CTM, as this method receives
            // no state.
            node.CTM = new PdfMatrix();
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UncheckPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: index 0 holds the path's item, index 1 the
            // stroke pattern when useStroke is true, else the fill pattern.
            node.DisplayItem = new object[] { path.PublishActivity(), (useStroke == false) ? (state.FillPattern) : (state.StrokePattern) };
            node.CTM = new PdfMatrix(state.CTM);
            // Bit 8 marks a stroked pattern; only width and miter limit go into the stroke context
            // here, so join, cap and dashes keep StrokeContext defaults.
            node.Flags = (uint) ((useStroke != false) ? (8) : (0));
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = (useStroke == false) ? (state.FillAlpha) : (state.StrokeAlpha);
            node.SoftMask = state.SplitTreeNode;
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortResource(double[] bounds, PdfRenderingGraphicsState state)
        {
            // Nothing is appended when no soft mask is set, so after ViewLine clears the mask this
            // begin node and the end node below are skipped until a mask is set again.
            if (state.SplitTreeNode != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // DisplayItem holds the mask at index 0 and the bounds array at index 1.
                node.DisplayItem = new object[] { state.SplitTreeNode, bounds };
                node.SoftMask = state.SplitTreeNode;
                node.CTM = new PdfMatrix(state.CTM);
                this.sessionSet.Next = node;
                this.sessionSet = node;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CleanMethod(PdfRenderingGraphicsState state)
        {
            if (state.SplitTreeNode != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.SplitTreeNode;
                node.SoftMask = state.SplitTreeNode;
                node.CTM = new PdfMatrix(state.CTM);
                this.sessionSet.Next = node;
                this.sessionSet = node;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ReduceIcon(PdfRenderingGraphicsState state)
        {
            // Unlike the begin/end pair, this node is appended even with no soft mask, in which
            // case DisplayItem and SoftMask are null.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.SplitTreeNode;
            node.SoftMask = state.SplitTreeNode;
            node.CTM = new PdfMatrix(state.CTM);
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ViewLine(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem holds group, matrix and bounds at indexes 0, 1 and 2.
            node.DisplayItem = new object[] { group, matrix, bounds };
            node.CTM = new PdfMatrix(state.CTM);
            // The node keeps the alpha, blend mode and soft mask that were in effect before the
            // group.
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            this.sessionSet.Next = node;
            this.sessionSet = node;
            // After those are recorded, the state is reset to alpha 1, Normal blend and no soft
            // mask, so nodes recorded until the state changes again carry these values while the
            // earlier ones live only on the group node.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.SplitTreeNode = null;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortClient(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            // The end node uses a new PdfMatrix and whatever alpha, blend mode and mask the state
            // holds when the group closes.
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SplitTreeNode;
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void PrintTreeNode()
        {
            // ParseComplete is appended like any other node but carries no state.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.sessionSet.Next = node;
            this.sessionSet = node;
        }
    }
}
