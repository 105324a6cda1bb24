/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects. The constructor
 * sets the head and the tail to the given node, or to a placeholder node. Each override then
 * creates one node for its command, fills it from the current PdfRenderingGraphicsState and its
 * arguments, links it after the tail and makes it the new tail. The list keeps the order in which
 * calls arrive, so save and restore nodes, the begin and end pairs for pattern tiles, soft masks
 * and transparency groups, and the ParseComplete node only nest as the caller makes the calls.
 * Some overrides also change the state they are given.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// outputMap holds the head of the list and activeKeywords its tail. Both are assigned in the
    /// constructor, and only activeKeywords moves afterwards.
    /// </summary>
    internal class ComponentLayout : GroupService
    {
        #region ComponentLayout

        internal ComponentLayout(PdfRenderNode firstNode)
        {
            // A null firstNode is replaced by a node with PdfRenderCommand.None, so the tail is
            // never null and the append steps below need no null check. A caller that passes its
            // own node gets later nodes linked after it.
            this.outputMap = (firstNode != null) ? firstNode : new PdfRenderNode(PdfRenderCommand.None);
            // Head and tail start as the same node, and the first append sets its Next.
            this.activeKeywords = this.outputMap;
        }

        #endregion ComponentLayout

        #region RenderingNode

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterMethod(PdfRenderingGraphicsState state)
        {
            // Appends a SaveGraphicsState node carrying the stroke color space, color, alpha and
            // pattern, the blend mode and the value stored as SoftMask, with state.IncreaseToolbox
            // as DisplayItem. Fill color fields are not recorded on this node.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.IncreaseToolbox;
            // The node gets its own PdfMatrix instance constructed from state.CTM instead of the
            // state's object, and every node below that records a CTM does the same.
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseComponent;
            // This append step is shared by all methods here: link after the current tail, then
            // advance the tail. Swapping the two lines would link the node to itself and drop it
            // from the chain.
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Delete(PdfRenderingGraphicsState state)
        {
            // Appends a RestoreGraphicsState node with the same fields as the save node built by
            // RegisterMethod. It does not lower state.ClipDepth, which the clip methods below
            // raise.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.IncreaseToolbox;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseComponent;
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildTextFile(PdfRenderingGraphicsState state)
        {
            // Records a blend-mode change with only the CTM and the blend mode set. Color, alpha
            // and the soft-mask value are not set here.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool markNode)
        {
            // Appends a StrokePath node whose LLX, LLY, URX and URY form a box around the stroke
            // in the space after the CTM, built in the steps below.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // path.Delete writes the node's four box fields directly through ref arguments, and
            // the next steps widen and transform them in place.
            path.Delete(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // Widens the box by half the line width on each side so the stroke's thickness fits
            // inside it. Example: a box from 0,0 to 10,10 with LineWidth 2 becomes -1,-1 to 11,11
            // before the CTM is applied.
            double halfWidth = state.LineWidth / 2;
            node.LLX -= halfWidth;
            node.LLY -= halfWidth;
            node.URX += halfWidth;
            node.URY += halfWidth;
            double x1;
            double y1;
            // Only the lower-left and upper-right corners go through the CTM; the other two
            // corners are not transformed.
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            // Min and Max put LL below UR again after a flip. Example: if the CTM maps (-1,-1) to
            // (-1,1) and (11,11) to (11,-11), the node ends with LLY -11 and URY 1.
            node.LLX = Math.Min(x1, x2);
            node.LLY = Math.Min(y1, y2);
            node.URX = Math.Max(x1, x2);
            node.URY = Math.Max(y1, y2);
            node.DisplayItem = path.SavePath();
            node.CTM = new PdfMatrix(state.CTM);
            // Here markNode sets Flags to exactly 1; stroke nodes carry no fill-mode value.
            if (markNode)
            {
                node.Flags = 1;
            }
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            // Each node gets a new StrokeContext. Sn, Bn, IsDot, Toggle, Offset and Phase start at
            // zero or false for every stroke, while join, cap, width, miter limit and dash come
            // from the state.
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
            node.SoftMask = state.IncreaseComponent;
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GenerateComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool markNode)
        {
            // Appends a FillPath node with the same CTM-transformed box as StrokePath but without
            // line-width padding, and records the fill color fields instead of the stroke ones.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            path.Delete(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            double x1;
            double y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = Math.Min(x1, x2);
            node.LLY = Math.Min(y1, y2);
            node.URX = Math.Max(x1, x2);
            node.URY = Math.Max(y1, y2);
            node.DisplayItem = path.SavePath();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseComponent;
            // Flags is reset to 0 and built from two values: 1 for markNode and 2 for
            // PdfFillMode.Alternate. Example: a marked Alternate fill gives 3, and an unmarked
            // fill in any other mode gives 0.
            node.Flags = 0;
            if (markNode)
            {
                node.Flags = node.Flags + 1;
            }
            if (fillMode == PdfFillMode.Alternate)
            {
                node.Flags = node.Flags + 2;
            }
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitConnection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool markNode)
        {
            // Each clip raises state.ClipDepth by one before its node is appended. This method and
            // ListView are the only ones here that change it.
            state.ClipDepth += 1;
            // ClipPath nodes carry no bounding box and no pattern, unlike FillPath nodes.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.SavePath();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseComponent;
            node.Flags = 0;
            if (fillMode == PdfFillMode.Alternate)
            {
                node.Flags = node.Flags + 2;
            }
            // For marked clips, the low byte of state.ReduceClient goes into bits 24 to 31 of
            // Flags, next to the values 1 (marked) and 2 (Alternate).
            if (markNode)
            {
                node.Flags = node.Flags + 1;
                // Example: ReduceClient 0x1234 keeps 0x34, shifted to 0x34000000; with Alternate
                // fill the total is 0x34000003. Bits above the low byte are dropped.
                uint clipValue = (uint)(state.ReduceClient & 0xFF);
                node.Flags = node.Flags + (clipValue << 24);
            }
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Like SplitConnection, this raises state.ClipDepth, but it records the stroke color
            // and a full StrokeContext and sets no Flags.
            state.ClipDepth += 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.SavePath();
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
            node.StrokeCtx.Phase = 0;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseComponent;
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishFunction(GraphicShading shading, PdfRenderingGraphicsState state, bool markNode, bool useStroke)
        {
            // Appends a FillShading node with the shading as DisplayItem. useStroke chooses which
            // alpha is recorded, and no color or color space is set.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseComponent;
            if (markNode)
            {
                // Adds 4 to the existing Flags value instead of assigning it, so any bits the node
                // already has are kept.
                node.Flags = node.Flags + 4;
            }
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindStub(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Appends a FillImage node. Only alpha, blend mode and the soft-mask value accompany
            // the image, and 0x10 is ORed into Flags.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseComponent;
            node.Flags = node.Flags | 0x10;
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortServer(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // FillImageMask nodes, unlike FillImage nodes, record the fill color space, color and
            // pattern, and leave Flags untouched.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseComponent;
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveStore(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Opens a pattern tile. ToggleReference appends the matching EndPatternTile node with
            // the same pattern, and nodes appended between the two calls lie between them in the
            // list.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.IncreaseComponent;
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleReference(GraphicPattern pattern)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = pattern;
            // The end node takes a PdfMatrix from the parameterless constructor, not the state's
            // CTM, because this method receives no state.
            node.CTM = new PdfMatrix();
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployNetwork(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            // DisplayItem is a two-element array: the saved path first, then the stroke or fill
            // pattern chosen by useStroke. Code reading this node depends on that order.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            node.DisplayItem = new object[] { path.SavePath(), useStroke ? state.StrokePattern : state.FillPattern };
            node.CTM = new PdfMatrix(state.CTM);
            // Flags is 8 for stroking and 0 for filling. Only LineWidth and MiterLimit are set on
            // the StrokeContext.
            node.Flags = (uint)(useStroke ? 8 : 0);
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            node.SoftMask = state.IncreaseComponent;
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinFile(double[] values, PdfRenderingGraphicsState state)
        {
            // When state.IncreaseComponent is null, no BeginSoftMask node is appended and the call
            // has no effect. Otherwise DisplayItem is the pair of that value and the values array.
            if (state.IncreaseComponent != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                node.DisplayItem = new object[] { state.IncreaseComponent, values };
                node.SoftMask = state.IncreaseComponent;
                node.CTM = new PdfMatrix(state.CTM);
                this.activeKeywords.Next = node;
                this.activeKeywords = node;
                return;
            }
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachDevice(PdfRenderingGraphicsState state)
        {
            // Mirrors JoinFile: an EndSoftMask node is appended only when state.IncreaseComponent
            // is not null. If that value changes between the two calls, a begin node can be left
            // without an end node, or the reverse.
            if (state.IncreaseComponent != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.IncreaseComponent;
                node.SoftMask = state.IncreaseComponent;
                node.CTM = new PdfMatrix(state.CTM);
                this.activeKeywords.Next = node;
                this.activeKeywords = node;
                return;
            }
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitSolution(PdfRenderingGraphicsState state)
        {
            // Unlike JoinFile and AttachDevice, this appends a SetSoftMask node even when
            // state.IncreaseComponent is null, and so records the null.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.IncreaseComponent;
            node.SoftMask = state.IncreaseComponent;
            node.CTM = new PdfMatrix(state.CTM);
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanStore(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // Opens a transparency group. DisplayItem stores group, then secondValues, then
            // firstValues, the reverse of the parameter order for the two arrays.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            node.DisplayItem = new object[] { group, secondValues, firstValues };
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseComponent;
            // The node captures the state's alpha, blend mode and soft-mask value before the lines
            // below reset them. Moving the resets above this point would record the reset values
            // instead.
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            // Resets the caller's state to alpha 1.0, Normal blend and no soft-mask value, so
            // nodes appended for the group's contents carry these values. Nothing in this method
            // restores the old ones.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.IncreaseComponent = null;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnablePackage(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // Closes a transparency group opened by CleanStore. The group is the DisplayItem, the
            // matrix comes from the parameterless constructor, and alpha, blend mode and the
            // soft-mask value are read from the state as it is at this call.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseComponent;
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterPath()
        {
            // Appends a ParseComplete node that carries no state and no DisplayItem.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.activeKeywords.Next = node;
            this.activeKeywords = node;
            return;
        }

        #endregion RenderingNode
    }
}
