/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. session holds the head and parentMessage the tail; each method builds one node, fills it
 * from the graphics state it is given, links it after the tail and makes it the new tail, so nodes
 * keep the order of the calls. Three methods also change the state they receive: the two clip
 * methods raise ClipDepth and the transparency group start resets alpha, blend mode and soft mask.
 * IncreaseConfig appends a ParseComplete node.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
namespace SeldaZo
{
    using System.ComponentModel;
    internal class ProjectSet : OutlineProvider
    {
        /// <summary>
        /// A null first node is replaced by a None-command node, so head and tail are never null
        /// and appends need no empty-list check.
        /// </summary>
        internal ProjectSet(PdfRenderNode firstNode)
        {
            session = firstNode ?? new PdfRenderNode(PdfRenderCommand.None);
            parentMessage = session;
        }

        /// <summary>
        /// Save nodes carry the stroke colour space, colour, alpha and pattern but no fill values,
        /// together with the IncreaseTextFile item, blend mode and soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishCommand(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.IncreaseTextFile;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// Restore nodes record the same fields as save nodes, with the values the state holds at
        /// the moment of this call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveServer(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.IncreaseTextFile;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// Only the matrix and blend mode are set; colour, alpha and soft mask stay as the
        /// PdfRenderNode constructor leaves them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneBuilder(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// path.ClearDeployment fills the node's LLX, LLY, URX, URY by reference; the box is then
        /// padded by half the line width and mapped through the CTM to a device-space box. A
        /// flagged stroke sets Flags to 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceTreeNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
            path.ClearDeployment(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            // Padding is added in user space before the transform, so the CTM scales it along with
            // the path; a line width of 2 widens each side by 1.
            double halfLineWidth = state.LineWidth / 2;
            node.LLX -= halfLineWidth;
            node.LLY -= halfLineWidth;
            node.URX += halfLineWidth;
            node.URY += halfLineWidth;

            double xLLX;
            double xLLY;
            // All four corners are transformed, so the box holds for rotation and skew as well as
            // scale and translation.
            state.CTM.TransformPoint(node.LLX, node.LLY, out xLLX, out xLLY);

            double xURX;
            double xURY;
            state.CTM.TransformPoint(node.URX, node.URY, out xURX, out xURY);

            double xULX;
            double xULY;
            state.CTM.TransformPoint(node.LLX, node.URY, out xULX, out xULY);

            double xLRX;
            double xLRY;
            state.CTM.TransformPoint(node.URX, node.LLY, out xLRX, out xLRY);

            // For example, path box (0,0)-(10,5) with width 2 becomes (-1,-1)-(11,6); under a
            // rotation (x, y) -> (-y, x) the corners map to (1,-1), (-6,11), (-6,-1) and (1,11),
            // giving the box (-6,-1)-(1,11).
            node.LLX = Math.Min(Math.Min(xLLX, xURX), Math.Min(xULX, xLRX));
            node.LLY = Math.Min(Math.Min(xLLY, xURY), Math.Min(xULY, xLRY));
            node.URX = Math.Max(Math.Max(xLLX, xURX), Math.Max(xULX, xLRX));
            node.URY = Math.Max(Math.Max(xLLY, xURY), Math.Max(xULY, xLRY));

            node.DisplayItem = path.DeleteNode();
            node.CTM = new PdfMatrix(state.CTM);
            if (flagged)
            {
                node.Flags = 1U;
            }
            
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            // Join, cap, width, miter limit and dash come from the state, while Sn, Bn, IsDot,
            // Toggle, Offset and Phase start at zero or false on each node.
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
            node.StrokeCtx.Phase = 0.0;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// Computes the same transformed box as the stroke node but without line-width padding.
        /// Flags start at 0; 1 marks flagged and 2 marks even-odd fill, so a flagged even-odd fill
        /// stores 3.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            path.ClearDeployment(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double xLLX;
            double xLLY;
            state.CTM.TransformPoint(node.LLX, node.LLY, out xLLX, out xLLY);

            double xURX;
            double xURY;
            state.CTM.TransformPoint(node.URX, node.URY, out xURX, out xURY);

            double xULX;
            double xULY;
            state.CTM.TransformPoint(node.LLX, node.URY, out xULX, out xULY);

            double xLRX;
            double xLRY;
            state.CTM.TransformPoint(node.URX, node.LLY, out xLRX, out xLRY);

            node.LLX = Math.Min(Math.Min(xLLX, xURX), Math.Min(xULX, xLRX));
            node.LLY = Math.Min(Math.Min(xLLY, xURY), Math.Min(xULY, xLRY));
            node.URX = Math.Max(Math.Max(xLLX, xURX), Math.Max(xULX, xLRX));
            node.URY = Math.Max(Math.Max(xLLY, xURY), Math.Max(xULY, xLRY));

            node.DisplayItem = path.DeleteNode();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            node.Flags = 0U;
            if (flagged)
            {
                node.Flags += 1U;
            }

            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2U;
            }

            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// Raises state.ClipDepth before recording, so the count in the state already includes this
        /// clip. Flags use 2 for even-odd and 1 for flagged, and a flagged clip also puts the low 8
        /// bits of state.ConnectDialog in bits 24-31; ConnectDialog 3 with even-odd gives 2 + 1 +
        /// (3 &lt;&lt; 24) = 0x03000003. No bounding box is computed for clip nodes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeConfig(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            state.ClipDepth++;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.DeleteNode();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            node.Flags = 0U;
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2U;
            }

            if (flagged)
            {
                node.Flags += 1U;
                // Masking with 0xff keeps the shifted value inside the top byte, so larger values
                // wrap; 259 is stored as 3.
                uint xDepth = (uint)(state.ConnectDialog & 0xff);
                node.Flags += xDepth << 24;
            }
            
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// Stroke-based clip: raises ClipDepth as FreeConfig does and records stroke colour and a
        /// fresh StrokeContext, but sets no flags and no bounding box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            state.ClipDepth++;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.DeleteNode();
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
            node.StrokeCtx.Phase = 0.0;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// Alpha is the stroke or fill alpha as chosen by useStroke, and no colour is recorded. A
        /// flagged shading adds 4 to Flags, a value distinct from the path flags 1 and 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteDirectory(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            
            if (flagged)
            {
                node.Flags += 4U;
            }

            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// Image nodes always get bit 16 through |=, which leaves other bits unchanged; only fill
        /// alpha, blend mode and soft mask come from the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachOutline(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            node.Flags |= 16U;
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// Unlike DetachOutline, this node records fill colour space, colour and pattern, and sets
        /// no flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteClient(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            parentMessage.Next = node;
            parentMessage = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeleteNode(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.ChangeAddin;
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// The end node carries only the pattern and a PdfMatrix built with no arguments, since
        /// this method receives no state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideDomain(GraphicPattern pattern)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix();
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// DisplayItem is a two-element array of the path's DeleteNode result and the stroke or
        /// fill pattern; Flags 8 marks the stroke case, and the StrokeContext gets only line width
        /// and miter limit.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            node.DisplayItem = new object[] { path.DeleteNode(), useStroke ? state.StrokePattern : state.FillPattern };
            node.CTM = new PdfMatrix(state.CTM);
            node.Flags = useStroke ? 8U : 0U;
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            node.SoftMask = state.ChangeAddin;
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// Nothing is appended when the state has no soft mask; otherwise DisplayItem pairs the
        /// mask with the values array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckStore(double[] values, PdfRenderingGraphicsState state)
        {
            if (state.ChangeAddin != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                node.DisplayItem = new object[] { state.ChangeAddin, values };
                node.SoftMask = state.ChangeAddin;
                node.CTM = new PdfMatrix(state.CTM);
                parentMessage.Next = node;
                parentMessage = node;
            }
        }

        /// <summary>
        /// Same null check as UncheckStore, so end nodes appear only for states that carry a soft
        /// mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortAddin(PdfRenderingGraphicsState state)
        {
            if (state.ChangeAddin != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.ChangeAddin;
                node.SoftMask = state.ChangeAddin;
                node.CTM = new PdfMatrix(state.CTM);
                parentMessage.Next = node;
                parentMessage = node;
            }
        }

        /// <summary>
        /// Unlike the begin and end methods, a SetSoftMask node is appended even when ChangeAddin
        /// is null, recording null as the mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestStore(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.ChangeAddin;
            node.SoftMask = state.ChangeAddin;
            node.CTM = new PdfMatrix(state.CTM);
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// DisplayItem holds group, secondValues and firstValues in that order, the reverse of the
        /// parameter order for the two arrays. The node keeps the alpha, blend mode and soft mask
        /// in force before the group; the state is then reset to alpha 1.0, Normal blend and no
        /// soft mask, so nodes recorded afterwards see those neutral values. Nothing here restores
        /// the earlier values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestConnection(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            node.DisplayItem = new object[] { group, secondValues, firstValues };
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            parentMessage.Next = node;
            parentMessage = node;
            // The reset follows the node setup; moving it above would record the neutral values on
            // the begin node instead of the outer ones.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.ChangeAddin = null;
        }

        /// <summary>
        /// Records the fill alpha, blend mode and soft mask the state holds when this is called,
        /// with a PdfMatrix built with no arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceDisk(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ChangeAddin;
            parentMessage.Next = node;
            parentMessage = node;
        }

        /// <summary>
        /// The ParseComplete node holds no state and is linked like every other node, so any later
        /// call still extends the list after it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseConfig()
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            parentMessage.Next = node;
            parentMessage = node;
        }
    }
}
