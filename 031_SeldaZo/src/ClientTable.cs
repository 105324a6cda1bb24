/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. The constructor creates a None head node and points activeCaption at it. Each override
 * builds at most one node, copies the colour, alpha, pattern, blend mode, soft mask and
 * transformation it needs from the PdfRenderingGraphicsState, and links it after activeCaption,
 * making it the new tail. This keeps nodes in call order. Clip and transparency-group recording
 * also change the state passed in, and the soft mask begin and end methods record nothing when the
 * state has no soft mask.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace SeldaZo
{
    internal class ClientTable : ReferenceTree
    {
        internal ClientTable()
        {
            // The head node carries no command and only anchors the list. variableLength keeps the
            // head, while activeCaption tracks the tail that new nodes are linked after.
            variableLength = new PdfRenderNode(PdfRenderCommand.None);
            activeCaption = variableLength;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditTemplate(PdfRenderingGraphicsState windowToken)
        {
            // A save node snapshots the stroke side of the state (colour space, colour, alpha,
            // pattern) plus blend mode and soft mask; fill values are not copied here.
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            loc_commandQuery.DisplayItem = windowToken.EditAspect;
            // Each node gets its own PdfMatrix instance built from the current CTM, rather than
            // holding a reference to the state's matrix object.
            loc_commandQuery.CTM = new PdfMatrix(windowToken.CTM);
            loc_commandQuery.ColorSpace = windowToken.StrokeColorSpace;
            loc_commandQuery.Color = windowToken.StrokeColor;
            loc_commandQuery.Alpha = windowToken.StrokeAlpha;
            loc_commandQuery.Pattern = windowToken.StrokePattern;
            loc_commandQuery.BlendMode = windowToken.BlendMode;
            loc_commandQuery.SoftMask = windowToken.SearchEditor;
            // The node is linked after the old tail before activeCaption moves to it. Swapping
            // these two lines would point the new node at itself and leave it out of the list.
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceSymbol(PdfRenderingGraphicsState windowToken)
        {
            // The restore node records the state as it is at the time of this call, using the same
            // stroke fields as the save node.
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            loc_commandQuery.DisplayItem = windowToken.EditAspect;
            loc_commandQuery.CTM = new PdfMatrix(windowToken.CTM);
            loc_commandQuery.ColorSpace = windowToken.StrokeColorSpace;
            loc_commandQuery.Color = windowToken.StrokeColor;
            loc_commandQuery.Alpha = windowToken.StrokeAlpha;
            loc_commandQuery.Pattern = windowToken.StrokePattern;
            loc_commandQuery.BlendMode = windowToken.BlendMode;
            loc_commandQuery.SoftMask = windowToken.SearchEditor;
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteActivator(PdfRenderingGraphicsState windowToken)
        {
            // Only the CTM and the blend mode are recorded for a blend mode change.
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            loc_commandQuery.CTM = new PdfMatrix(windowToken.CTM);
            loc_commandQuery.BlendMode = windowToken.BlendMode;
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckEditor(GraphicPath windowToken, PdfRenderingGraphicsState childAddress,
            bool nodeList)
        {
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // The path's DisableQueue is handed the node's four bound fields by ref. The lines
            // after treat them as the path's lower-left and upper-right corners before the CTM is
            // applied.
            windowToken.DisableQueue(ref loc_commandQuery.LLX, ref loc_commandQuery.LLY, ref loc_commandQuery.URX, ref loc_commandQuery.URY);
            // The box grows by half the line width on every side, so bounds (0,0)-(10,4) with
            // width 2 become (-1,-1)-(11,5).
            double loc_halfLineWidth = childAddress.LineWidth/2.0;
            loc_commandQuery.LLX -= loc_halfLineWidth;
            loc_commandQuery.LLY -= loc_halfLineWidth;
            loc_commandQuery.URX += loc_halfLineWidth;
            loc_commandQuery.URY += loc_halfLineWidth;
            double loc_checkX0, loc_checkY0;
            // Only these two corners are transformed; Min and Max then reorder the results. With a
            // CTM that flips y, (-1,-1) and (11,5) map to (-1,1) and (11,-5), and the box becomes
            // (-1,-5)-(11,1).
            childAddress.CTM.TransformPoint(loc_commandQuery.LLX, loc_commandQuery.LLY, out loc_checkX0, out loc_checkY0);
            double loc_checkX1, loc_checkY1;
            childAddress.CTM.TransformPoint(loc_commandQuery.URX, loc_commandQuery.URY, out loc_checkX1, out loc_checkY1);
            loc_commandQuery.LLX = System.Math.Min(loc_checkX0, loc_checkX1);
            loc_commandQuery.LLY = System.Math.Min(loc_checkY0, loc_checkY1);
            loc_commandQuery.URX = System.Math.Max(loc_checkX0, loc_checkX1);
            loc_commandQuery.URY = System.Math.Max(loc_checkY0, loc_checkY1);
            loc_commandQuery.DisplayItem = windowToken;
            loc_commandQuery.CTM = new PdfMatrix(childAddress.CTM);
            // Flags becomes 1 when nodeList is true; otherwise Flags keeps whatever value the node
            // was constructed with.
            if (nodeList)
                loc_commandQuery.Flags = 1;
            loc_commandQuery.ColorSpace = childAddress.StrokeColorSpace;
            loc_commandQuery.Color = childAddress.StrokeColor;
            loc_commandQuery.Alpha = childAddress.StrokeAlpha;
            loc_commandQuery.Pattern = childAddress.StrokePattern;
            // Each stroke node gets a fresh StrokeContext with the state's join, cap, width, miter
            // limit and dash settings. Its Sn, Bn, IsDot, Toggle, Offset and Phase fields start at
            // zero or false.
            loc_commandQuery.StrokeCtx = new StrokeContext();
            loc_commandQuery.StrokeCtx.LineJoin = childAddress.LineJoin;
            loc_commandQuery.StrokeCtx.LineCap = childAddress.LineCap;
            loc_commandQuery.StrokeCtx.LineWidth = childAddress.LineWidth;
            loc_commandQuery.StrokeCtx.MiterLimit = childAddress.MiterLimit;
            loc_commandQuery.StrokeCtx.Sn = 0;
            loc_commandQuery.StrokeCtx.Bn = 0;
            loc_commandQuery.StrokeCtx.IsDot = false;
            loc_commandQuery.StrokeCtx.DashPattern = childAddress.DashPattern;
            loc_commandQuery.StrokeCtx.DashPhase = childAddress.DashPhase;
            loc_commandQuery.StrokeCtx.Toggle = false;
            loc_commandQuery.StrokeCtx.Offset = 0;
            loc_commandQuery.StrokeCtx.Phase = 0;
            loc_commandQuery.BlendMode = childAddress.BlendMode;
            loc_commandQuery.SoftMask = childAddress.SearchEditor;
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitStub(GraphicPath windowToken, PdfRenderingGraphicsState childAddress,
            PdfFillMode nodeList,
            bool lockCollection)
        {
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.FillPath);
            // Fill bounds use the path box as it is, without the half-line-width padding used for
            // strokes. The corners are then transformed and reordered the same way as in
            // UncheckEditor.
            windowToken.DisableQueue(ref loc_commandQuery.LLX, ref loc_commandQuery.LLY, ref loc_commandQuery.URX, ref loc_commandQuery.URY);
            double loc_checkX0, loc_checkY0;
            childAddress.CTM.TransformPoint(loc_commandQuery.LLX, loc_commandQuery.LLY, out loc_checkX0, out loc_checkY0);
            double loc_checkX1, loc_checkY1;
            childAddress.CTM.TransformPoint(loc_commandQuery.URX, loc_commandQuery.URY, out loc_checkX1, out loc_checkY1);
            loc_commandQuery.LLX = System.Math.Min(loc_checkX0, loc_checkX1);
            loc_commandQuery.LLY = System.Math.Min(loc_checkY0, loc_checkY1);
            loc_commandQuery.URX = System.Math.Max(loc_checkX0, loc_checkX1);
            loc_commandQuery.URY = System.Math.Max(loc_checkY0, loc_checkY1);
            loc_commandQuery.DisplayItem = windowToken;
            loc_commandQuery.CTM = new PdfMatrix(childAddress.CTM);
            loc_commandQuery.ColorSpace = childAddress.FillColorSpace;
            loc_commandQuery.Color = childAddress.FillColor;
            loc_commandQuery.Alpha = childAddress.FillAlpha;
            loc_commandQuery.Pattern = childAddress.FillPattern;
            loc_commandQuery.BlendMode = childAddress.BlendMode;
            loc_commandQuery.SoftMask = childAddress.SearchEditor;
            // Flags is cleared first. Bit 0 then comes from lockCollection and bit 1 marks
            // even-odd filling, so nonzero fill with lockCollection true gives 1, and even-odd
            // with it true gives 3.
            loc_commandQuery.Flags = 0;
            if (lockCollection)
                loc_commandQuery.Flags |= (1 << 0);
            if (nodeList == PdfFillMode.EvenOdd)
                loc_commandQuery.Flags |= (1 << 1);
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseMemory(GraphicPath windowToken, PdfRenderingGraphicsState childAddress,
            PdfFillMode nodeList,
            bool lockCollection)
        {
            // The state's ClipDepth is raised before the node is built, so the caller's state
            // counts this clip; no bounding box is computed for it.
            childAddress.ClipDepth += 1;
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.ClipPath);
            loc_commandQuery.DisplayItem = windowToken;
            loc_commandQuery.CTM = new PdfMatrix(childAddress.CTM);
            loc_commandQuery.ColorSpace = childAddress.FillColorSpace;
            loc_commandQuery.Color = childAddress.FillColor;
            loc_commandQuery.Alpha = childAddress.FillAlpha;
            loc_commandQuery.BlendMode = childAddress.BlendMode;
            loc_commandQuery.SoftMask = childAddress.SearchEditor;
            loc_commandQuery.Flags = 0;
            if (nodeList == PdfFillMode.EvenOdd)
                loc_commandQuery.Flags |= (1 << 1);
            if (lockCollection)
            {
                loc_commandQuery.Flags |= (1 << 0);
                // Only when lockCollection is set, the low byte of CheckReference goes into bits
                // 24-31. A value of 0x1A5 keeps 0xA5, which ORs 0xA5000000 into Flags.
                uint loc_clipDepth = (uint) (childAddress.CheckReference & 0xFF);
                loc_commandQuery.Flags |= (loc_clipDepth << 24);
            }
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateSolution(GraphicPath windowToken, PdfRenderingGraphicsState childAddress)
        {
            // Stroke clips also raise ClipDepth and record the stroke colour and a stroke context,
            // but no pattern and no bounds.
            childAddress.ClipDepth += 1;
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            loc_commandQuery.DisplayItem = windowToken;
            loc_commandQuery.CTM = new PdfMatrix(childAddress.CTM);
            loc_commandQuery.ColorSpace = childAddress.StrokeColorSpace;
            loc_commandQuery.Color = childAddress.StrokeColor;
            loc_commandQuery.Alpha = childAddress.StrokeAlpha;
            loc_commandQuery.StrokeCtx = new StrokeContext();
            loc_commandQuery.StrokeCtx.LineJoin = childAddress.LineJoin;
            loc_commandQuery.StrokeCtx.LineCap = childAddress.LineCap;
            loc_commandQuery.StrokeCtx.LineWidth = childAddress.LineWidth;
            loc_commandQuery.StrokeCtx.MiterLimit = childAddress.MiterLimit;
            loc_commandQuery.StrokeCtx.Sn = 0;
            loc_commandQuery.StrokeCtx.Bn = 0;
            loc_commandQuery.StrokeCtx.IsDot = false;
            loc_commandQuery.StrokeCtx.DashPattern = childAddress.DashPattern;
            loc_commandQuery.StrokeCtx.DashPhase = childAddress.DashPhase;
            loc_commandQuery.StrokeCtx.Toggle = false;
            loc_commandQuery.StrokeCtx.Offset = 0;
            loc_commandQuery.StrokeCtx.Phase = 0;
            loc_commandQuery.BlendMode = childAddress.BlendMode;
            loc_commandQuery.SoftMask = childAddress.SearchEditor;
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableImage(GraphicShading windowToken, PdfRenderingGraphicsState childAddress,
            bool nodeList,
            bool lockCollection)
        {
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.FillShading);
            loc_commandQuery.DisplayItem = windowToken;
            loc_commandQuery.CTM = new PdfMatrix(childAddress.CTM);
            // lockCollection chooses which alpha is recorded: stroke alpha when true, fill alpha
            // when false.
            loc_commandQuery.Alpha = !lockCollection ? childAddress.FillAlpha : childAddress.StrokeAlpha;
            loc_commandQuery.BlendMode = childAddress.BlendMode;
            loc_commandQuery.SoftMask = childAddress.SearchEditor;
            // When nodeList is true, 4 (bit 2) is added to the Flags value the new node starts
            // with.
            if (nodeList)
                loc_commandQuery.Flags += (1 << 2);
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddXmlFile(GraphicImage windowToken, PdfRenderingGraphicsState childAddress)
        {
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.FillImage);
            loc_commandQuery.DisplayItem = windowToken;
            loc_commandQuery.CTM = new PdfMatrix(childAddress.CTM);
            loc_commandQuery.Alpha = childAddress.FillAlpha;
            loc_commandQuery.BlendMode = childAddress.BlendMode;
            loc_commandQuery.SoftMask = childAddress.SearchEditor;
            // Image nodes always carry bit 4 (16) in Flags. Unlike image-mask nodes, they record
            // no colour space, colour or pattern.
            loc_commandQuery.Flags |= (1 << 4);
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceActivator(GraphicImage windowToken, PdfRenderingGraphicsState childAddress)
        {
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            loc_commandQuery.DisplayItem = windowToken;
            loc_commandQuery.CTM = new PdfMatrix(childAddress.CTM);
            // An image mask takes the fill colour space, colour and pattern, as a path fill does.
            loc_commandQuery.ColorSpace = childAddress.FillColorSpace;
            loc_commandQuery.Color = childAddress.FillColor;
            loc_commandQuery.Alpha = childAddress.FillAlpha;
            loc_commandQuery.Pattern = childAddress.FillPattern;
            loc_commandQuery.BlendMode = childAddress.BlendMode;
            loc_commandQuery.SoftMask = childAddress.SearchEditor;
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatControl(GraphicPattern windowToken, PdfRenderingGraphicsState childAddress)
        {
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            loc_commandQuery.DisplayItem = windowToken;
            loc_commandQuery.CTM = new PdfMatrix(childAddress.CTM);
            // The tile start records only the CTM and soft mask. Its end node in AttachStore uses
            // a default PdfMatrix, since that method receives no graphics state.
            loc_commandQuery.SoftMask = childAddress.SearchEditor;
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachStore(GraphicPattern windowToken)
        {
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            loc_commandQuery.DisplayItem = windowToken;
            loc_commandQuery.CTM = new PdfMatrix();
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddTreeNode(GraphicPath windowToken, PdfRenderingGraphicsState childAddress,
            PdfMatrix nodeList,
            bool lockCollection)
        {
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem packs the path together with the stroke or fill pattern chosen by
            // lockCollection. The same flag picks stroke alpha and sets Flags to 8; fill gives 0.
            loc_commandQuery.DisplayItem = new object[] {windowToken, lockCollection ? childAddress.StrokePattern : childAddress.FillPattern};
            loc_commandQuery.CTM = new PdfMatrix(childAddress.CTM);
            loc_commandQuery.Flags = lockCollection ? 8u : 0u;
            // Only line width and miter limit are copied into this stroke context; join, cap and
            // dash fields are not set.
            loc_commandQuery.StrokeCtx = new StrokeContext();
            loc_commandQuery.StrokeCtx.LineWidth = childAddress.LineWidth;
            loc_commandQuery.StrokeCtx.MiterLimit = childAddress.MiterLimit;
            loc_commandQuery.Alpha = lockCollection ? childAddress.StrokeAlpha : childAddress.FillAlpha;
            loc_commandQuery.SoftMask = childAddress.SearchEditor;
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateDrive(double[] windowToken, PdfRenderingGraphicsState childAddress)
        {
            // A begin node is recorded only when the state has a soft mask. DisplayItem pairs that
            // mask with the double array passed in.
            if (childAddress.SearchEditor != null)
            {
                var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                loc_commandQuery.DisplayItem = new object[] {childAddress.SearchEditor, windowToken};
                loc_commandQuery.SoftMask = childAddress.SearchEditor;
                loc_commandQuery.CTM = new PdfMatrix(childAddress.CTM);
                activeCaption.Next = loc_commandQuery;
                activeCaption = loc_commandQuery;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterAssembly(PdfRenderingGraphicsState windowToken)
        {
            // The end node is likewise skipped without a soft mask, so begin and end nodes appear
            // only for states that carry one.
            if (windowToken.SearchEditor != null)
            {
                var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                loc_commandQuery.DisplayItem = windowToken.SearchEditor;
                loc_commandQuery.SoftMask = windowToken.SearchEditor;
                loc_commandQuery.CTM = new PdfMatrix(windowToken.CTM);
                activeCaption.Next = loc_commandQuery;
                activeCaption = loc_commandQuery;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachDockingPane(PdfRenderingGraphicsState windowToken)
        {
            // Unlike the begin and end methods, this records a node even when SearchEditor is
            // null, so a null soft mask is recorded as well.
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            loc_commandQuery.DisplayItem = windowToken.SearchEditor;
            loc_commandQuery.SoftMask = windowToken.SearchEditor;
            loc_commandQuery.CTM = new PdfMatrix(windowToken.CTM);
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeDrive(double[] windowToken, double[] childAddress,
            PdfRenderingGraphicsState nodeList,
            PdfTransparencyGroup lockCollection)
        {
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem order is the group, then the second array argument, then the first.
            loc_commandQuery.DisplayItem = new object[] {lockCollection, childAddress, windowToken};
            loc_commandQuery.CTM = new PdfMatrix(nodeList.CTM);
            // Alpha, blend mode and soft mask are captured into the node before the state is reset
            // below. Reversing that order would record 1, Normal and null instead.
            loc_commandQuery.Alpha = nodeList.FillAlpha;
            loc_commandQuery.BlendMode = nodeList.BlendMode;
            loc_commandQuery.SoftMask = nodeList.SearchEditor;
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
            // The caller's state is reset to full fill and stroke alpha, Normal blending and no
            // soft mask. Nodes recorded until the group ends therefore carry these neutral values.
            nodeList.FillAlpha = 1;
            nodeList.StrokeAlpha = 1;
            nodeList.BlendMode = PdfBlendMode.Normal;
            nodeList.SearchEditor = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteAspect(PdfRenderingGraphicsState windowToken, PdfTransparencyGroup childAddress)
        {
            var loc_commandQuery = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            // The end node reads alpha, blend mode and soft mask from the state at the time of
            // this call, not from the begin node, and uses a default PdfMatrix.
            loc_commandQuery.DisplayItem = childAddress;
            loc_commandQuery.CTM = new PdfMatrix();
            loc_commandQuery.Alpha = windowToken.FillAlpha;
            loc_commandQuery.BlendMode = windowToken.BlendMode;
            loc_commandQuery.SoftMask = windowToken.SearchEditor;
            activeCaption.Next = loc_commandQuery;
            activeCaption = loc_commandQuery;
        }
    }
}
