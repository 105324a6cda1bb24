/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands, to be replayed
 * later in the order they were received. dataHeader is the head and pathToken the tail. Every
 * override builds one node, copies the parts of the graphics state that command needs, links it
 * after the tail and makes it the new tail. No override here draws anything itself. A few calls
 * change the state passed in: the clip calls raise ClipDepth, and BuildDrive resets alpha, blend
 * mode and soft mask once its node is recorded.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class NodeTable : GroupManager
    {
        /// <summary>
        /// A null root is replaced with a None command node, so pathToken always has a node to
        /// append to.
        /// </summary>
        internal NodeTable(PdfRenderNode rootNode)
        {
            dataHeader = rootNode ?? new PdfRenderNode(PdfRenderCommand.None);
            pathToken = dataHeader;
        }

        /// <summary>
        /// Records a save node carrying the current stroke color settings, blend mode and soft
        /// mask; CopyActivity records the matching restore node with the same fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Uncheck(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.BatchBuildEmulator;
            // Each node gets a new matrix built from the state's CTM instead of holding the
            // state's matrix object itself.
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.JoinNode;

            // Appending and then advancing the tail is the step every method repeats; swapping the
            // two lines would make the node link to itself.
            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyActivity(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.BatchBuildEmulator;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.JoinNode;

            pathToken.Next = node;

            pathToken = node;
        }

        /// <summary>
        /// Blend mode changes record only a matrix and the mode; colors and soft mask are left as
        /// the node's defaults.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateCommand(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateToolbar(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
            path.CopyActivity(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double extraSpace = state.LineWidth / 2;
            node.LLX -= extraSpace;
            node.LLY -= extraSpace;
            node.URX += extraSpace;
            node.URY += extraSpace;

            double x1;
            double y1;

            double x2;
            double y2;

            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

            node.LLX = System.Math.Min(x1, x2);
            node.LLY = System.Math.Min(y1, y2);

            node.URX = System.Math.Max(x1, x2);
            node.URY = System.Math.Max(y1, y2);

            node.DisplayItem = path.DisconnectOptions();
            node.CTM = new PdfMatrix(state.CTM);
            // Bit 1 of Flags marks the flagged case for strokes.
            if (flagged)
            {
                node.Flags = 1u;
            }

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            // The stroke context takes join, cap, width, miter limit and dash data from the state;
            // its other fields start at zero or false.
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
            node.SoftMask = state.JoinNode;

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestServer(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            path.CopyActivity(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double x1;
            double y1;

            double x2;
            double y2;

            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

            node.LLX = System.Math.Min(x1, x2);
            node.LLY = System.Math.Min(y1, y2);

            node.URX = System.Math.Max(x1, x2);
            node.URY = System.Math.Max(y1, y2);

            node.DisplayItem = path.DisconnectOptions();
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.JoinNode;

            // Flags are built as a sum: 1 for flagged, 2 for even-odd. Both together give 3.
            node.Flags = 0;

            if (flagged)
            {
                node.Flags += 1;
            }

            if (fillMode == PdfFillMode.PdfEvenOdd)
            {
                node.Flags += 2;
            }

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployControl(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            state.ClipDepth = state.ClipDepth + 1;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);

            node.DisplayItem = path.DisconnectOptions();
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.JoinNode;

            node.Flags = 0;

            if (fillMode == PdfFillMode.PdfEvenOdd)
            {
                node.Flags += 2;
            }

            // A flagged clip also packs the low byte of ShowReference into bits 24-31. Example:
            // flagged, even-odd, ShowReference 0x105 gives 1 + 2 + (0x05 << 24) = 0x05000003.
            if (flagged)
            {
                node.Flags += 1;

                uint clipIndex = (uint)(state.ShowReference & 0xFF);
                node.Flags += (clipIndex << 24);
            }

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenDatabase(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            state.ClipDepth = state.ClipDepth + 1;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            node.DisplayItem = path.DisconnectOptions();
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
            node.SoftMask = state.JoinNode;

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachMethod(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            // useStroke decides whether the shading takes the stroke alpha or the fill alpha.
            node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.JoinNode;

            if (flagged)
            {
                // Adds 4 to whatever Flags value the new node starts with.
                node.Flags += 4;
            }

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneConfig(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);

            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.JoinNode;

            // Bit 16 is ORed into Flags on every image node; image mask nodes set no Flags.
            node.Flags |= 16;

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideView(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.JoinNode;

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseMenuItem(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.JoinNode;

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateAspect(GraphicPattern pattern)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix();

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseDisk(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem holds two items: the path's options, then the stroke or fill pattern
            // chosen by useStroke. Flags is 8 for stroke and 0 for fill.
            node.DisplayItem = new object[] { path.DisconnectOptions(), useStroke ? state.StrokePattern : state.FillPattern };
            node.CTM = new PdfMatrix(state.CTM);

            node.Flags = useStroke ? 8u : 0;

            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;

            node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            node.SoftMask = state.JoinNode;

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectEmulator(double[] values, PdfRenderingGraphicsState state)
        {
            // No begin node is recorded when there is no soft mask, and JoinContext likewise skips
            // the end node.
            if (state.JoinNode != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                node.DisplayItem = new object[] { state.JoinNode, values };
                node.SoftMask = state.JoinNode;
                node.CTM = new PdfMatrix(state.CTM);
                pathToken.Next = node;

                pathToken = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinContext(PdfRenderingGraphicsState state)
        {
            if (state.JoinNode != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.JoinNode;
                node.SoftMask = state.JoinNode;
                node.CTM = new PdfMatrix(state.CTM);
                pathToken.Next = node;

                pathToken = node;
            }
        }

        /// <summary>
        /// Set-soft-mask nodes are recorded even when JoinNode is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateTextFile(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.JoinNode;
            node.SoftMask = state.JoinNode;
            node.CTM = new PdfMatrix(state.CTM);
            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildDrive(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem order is group, secondValues, firstValues, the reverse of the parameter
            // order.
            node.DisplayItem = new object[] { group, secondValues, firstValues };
            node.CTM = new PdfMatrix(state.CTM);

            // The group node keeps the outer alpha, blend mode and soft mask. The state is reset
            // only after the node is linked, so commands inside the group start at alpha 1, Normal
            // blending and no soft mask.
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.JoinNode;

            pathToken.Next = node;

            pathToken = node;

            state.FillAlpha = 1d;
            state.StrokeAlpha = 1d;
            state.BlendMode = PdfBlendMode.Normal;
            state.JoinNode = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangePartition(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // The end node reads alpha, blend mode and soft mask from the state as it is when the
            // group closes.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            node.CTM = new PdfMatrix();

            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.JoinNode;

            pathToken.Next = node;

            pathToken = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanAction()
        {
            // Appends a ParseComplete node with no state attached; it becomes the tail.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            pathToken.Next = node;

            pathToken = node;
        }
    }
}
