/*
 * Records drawing operations as a singly linked list of PdfRenderNode entries instead of drawing
 * them. nextGenerator holds the head and timerLength the tail. Each override builds one node from
 * the current graphics state, gives it a new PdfMatrix built from state.CTM, links it after the
 * tail and makes it the new tail, so nodes keep the order of the calls. Path strokes and fills
 * also store a device-space bounding box. Small bit values in node.Flags record options such as
 * stroke, even-odd filling and first shading call.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Container for a minimized render node tree.
    /// </summary>
    internal class IconStack : ImageInvoker
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Render.Xamarin.Android.IconStack"/> class.
        /// </summary>
        /// <param name="root">a root render node.</param>
        internal IconStack(PdfRenderNode root)
        {
            // A null root is replaced by a None node, so the list always has a head to append
            // after.
            this.nextGenerator = root ?? new PdfRenderNode(PdfRenderCommand.None);
            // The tail starts at the head, so the first recorded node is linked directly after the
            // root.
            this.timerLength = this.nextGenerator;
        }

        /// <summary>
        /// Saves the graphics state.
        /// </summary>
        /// <param name="state">The current graphics state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractRegistry(PdfRenderingGraphicsState state)
        {
            // The saved node takes only the stroke-side color space, color, alpha and pattern, not
            // the fill-side ones.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.BatchBuildTeltanex;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ResolveDockingPane;

            // Append, then advance the tail. Without the second step the next append would
            // overwrite this link and drop this node. Every method here ends with this same pair.
            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Restores the graphics state.
        /// </summary>
        /// <param name="state">The current graphics state.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void PrintFile(PdfRenderingGraphicsState state)
        {
            // Holds the same fields as the save node, read from the state at the time of the
            // restore.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.BatchBuildTeltanex;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ResolveDockingPane;

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Sets the blend mode for transparency.
        /// </summary>
        /// <param name="state">The current graphics state.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void IncreaseAspect(PdfRenderingGraphicsState state)
        {
            // Only the matrix and blend mode are stored; colors, alpha and soft mask stay unset on
            // this node.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;
            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Strokes a path.
        /// </summary>
        /// <param name="path">The path to stroke</param>
        /// <param name="state">The current graphics state.</param>
        /// <param name="evenOdd">if set to <c>true</c> [even odd].</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UncheckPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool evenOdd)
        {
            // The stroke box is the path box grown by half the line width, since the stroke
            // reaches that far past the path on each side.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // The node's four bound fields are passed by reference so the path writes its box
            // straight into them.
            path.PrintFile(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // Widening happens in user space before the transform, for example a box 0..100 with
            // line width 4 becomes -2..102.
            double halfLineWidth = state.LineWidth / 2;
            node.LLX -= halfLineWidth;
            node.LLY -= halfLineWidth;
            node.URX += halfLineWidth;
            node.URY += halfLineWidth;

            double x1;
            double y1;
            // Only the lower-left and upper-right corners are mapped through the CTM.
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

            // Min and max reorder the mapped corners, because a flipping matrix can swap them; for
            // example y' = -y maps -2 and 102 to 2 and -102, giving LLY -102 and URY 2.
            node.LLX = System.Math.Min(x1, x2);
            node.LLY = System.Math.Min(y1, y2);
            node.URX = System.Math.Max(x1, x2);
            node.URY = System.Math.Max(y1, y2);
            node.DisplayItem = path.ExtractToolbox();
            node.CTM = new PdfMatrix(state.CTM);
            // For a stroke node, Flags value 1 marks even-odd; otherwise Flags is left as the node
            // was created.
            if (evenOdd)
            {
                node.Flags = 1;
            }
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            // A fresh StrokeContext copies join, cap, width, miter limit, dash pattern and phase
            // from the state, and starts its counters, toggles and offsets at zero.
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
            node.SoftMask = state.ResolveDockingPane;

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Fills a path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="state">The current graphics state.</param>
        /// <param name="fillMode">The fill mode.</param>
        /// <param name="stroke">if set to <c>true</c> [stroke].</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CloseEditor(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            // Unlike a stroke, the fill box is the path box mapped to device space with no
            // widening.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            path.PrintFile(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double x1;
            double y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            double x2;
            double y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

            node.LLX = System.Math.Min(x1, x2);
            node.LLY = System.Math.Min(y1, y2);
            node.URX = System.Math.Max(x1, x2);
            node.URY = System.Math.Max(y1, y2);
            node.DisplayItem = path.ExtractToolbox();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ResolveDockingPane;
            // Bit 1 marks a combined stroke and bit 2 even-odd filling, for example stroke with
            // EvenOdd gives 3.
            node.Flags = 0;
            if (stroke)
            {
                node.Flags += 1;
            }
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2;
            }

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Clips the path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="state">The current graphics state.</param>
        /// <param name="fillMode">The fill mode.</param>
        /// <param name="stroke">if set to <c>true</c> [stroke].</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EnableContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            // Each clip raises the state's clip depth before its node is recorded.
            state.ClipDepth++;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.ExtractToolbox();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ResolveDockingPane;
            node.Flags = 0;
            // Bit 2 marks even-odd clipping, the same bit FillPath uses.
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2;
            }
            if (stroke)
            {
                node.Flags += 1;
                // When stroking, the low byte of UnregisterMethod is placed in the top byte of
                // Flags; for example 0x0A with even-odd gives 0x0A000000 + 2 + 1 = 0x0A000003.
                uint width = (uint)(state.UnregisterMethod & 0xFF);
                node.Flags += (width << 24);
            }

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Clips the stroke outline.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="state">The current graphics state.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ConnectIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Stroke-outline clipping also raises the clip depth, like path clipping.
            state.ClipDepth++;

            // Takes the stroke-side colors and a full StrokeContext, built as in stroking but
            // without a bounding box.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.ExtractToolbox();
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
            node.SoftMask = state.ResolveDockingPane;

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Fills the whole clip area with the color and alpha.
        /// </summary>
        /// <param name="shading">The shading.</param>
        /// <param name="state">The current graphics state.</param>
        /// <param name="firstCall">The first call.</param>
        /// <param name="stroke">if set to <c>true</c> [stroke].</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ShowDialog(GraphicShading shading, PdfRenderingGraphicsState state, bool firstCall, bool stroke)
        {
            // A shading node carries the shading object and no bounds.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            // The stroke flag picks stroke alpha, otherwise fill alpha is used.
            node.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ResolveDockingPane;
            if (firstCall)
            {
                // Bit 4 marks the first call.
                node.Flags += 4;
            }

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Draws an image obeying to the transformation matrix.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="state">The current graphics state.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisconnectNode(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ResolveDockingPane;
            // Bit 16 marks image nodes; the node is new, so OR-ing yields Flags with that bit set.
            node.Flags |= 16;

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Fills a path with color using the image as a stencil.
        /// </summary>
        /// <param name="stencil">The image used as a stencil.</param>
        /// <param name="state">The current graphics state.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EditSymbol(GraphicImage stencil, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = stencil;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ResolveDockingPane;

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Defines the boundaries of a pattern tile.
        /// </summary>
        /// <param name="tile">The tile.</param>
        /// <param name="state">The current graphics state.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void Find(GraphicPattern tile, PdfRenderingGraphicsState state)
        {
            // Opens a pattern tile; the matching RemoveWindow call records the end with the same
            // tile object.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = tile;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.ResolveDockingPane;

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Ends the pattern tile.
        /// </summary>
        /// <param name="tile">The tile.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RemoveWindow(GraphicPattern tile)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = tile;
            // The end node takes a default-constructed PdfMatrix instead of the state's CTM, since
            // no state is passed.
            node.CTM = new PdfMatrix();

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Fills a path with the pattern
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="state">The current graphics state.</param>
        /// <param name="matrix">The transformation matrix.</param>
        /// <param name="stroke">if set to <c>true</c> [stroke].</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void GeneratePartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem pairs the path data with the pattern, chosen as stroke or fill pattern
            // by the stroke flag.
            node.DisplayItem = new object[] { path.ExtractToolbox(), (stroke ? state.StrokePattern : state.FillPattern) };
            node.CTM = new PdfMatrix(state.CTM);
            // Flags 8 marks a stroked pattern and 0 a filled one.
            node.Flags = stroke ? 8 : 0U;
            // Only line width and miter limit are set in this StrokeContext.
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            node.SoftMask = state.ResolveDockingPane;

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Sets the soft mask specified by the graphics state.
        /// </summary>
        /// <param name="backdrop">The backdrop.</param>
        /// <param name="state">The current graphics state.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void QuoteDomain(double[] backdrop, PdfRenderingGraphicsState state)
        {
            // No node is added when the state has no soft mask, so a begin exists only where a
            // mask is present.
            if (state.ResolveDockingPane != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // The mask and the backdrop color are stored together so both are available when
                // the node is played back.
                node.DisplayItem = new object[] { state.ResolveDockingPane, backdrop };
                node.SoftMask = state.ResolveDockingPane;
                node.CTM = new PdfMatrix(state.CTM);

                this.timerLength.Next = node;
                this.timerLength = node;
            }
        }

        /// <summary>
        /// Restores the current soft mask.
        /// </summary>
        /// <param name="state">The current graphics state.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ExtractControl(PdfRenderingGraphicsState state)
        {
            // Like QuoteDomain, this records nothing without a soft mask, so begin and end nodes
            // pair up only when the mask is present at both calls.
            if (state.ResolveDockingPane != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.ResolveDockingPane;
                node.SoftMask = state.ResolveDockingPane;
                node.CTM = new PdfMatrix(state.CTM);
                this.timerLength.Next = node;
                this.timerLength = node;
            }
        }

        /// <summary>
        /// Sets the current soft mask.
        /// </summary>
        /// <param name="state">The current graphics state.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void JoinProcess(PdfRenderingGraphicsState state)
        {
            // This node is recorded even when the state's soft mask is null.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.ResolveDockingPane;
            node.SoftMask = state.ResolveDockingPane;
            node.CTM = new PdfMatrix(state.CTM);

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Begins a transparency group.
        /// </summary>
        /// <param name="backdrop">The backdrop.</param>
        /// <param name="boundingBox">The bounding box.</param>
        /// <param name="state">The current graphics state.</param>
        /// <param name="group">The group.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void QuoteDrive(double[] backdrop, double[] boundingBox, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem holds the group, its bounding box and the backdrop, in that order.
            node.DisplayItem = new object[] { group, boundingBox, backdrop };
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ResolveDockingPane;

            // The node is appended before the state is reset, so it keeps the outer alpha, blend
            // mode and soft mask.
            this.timerLength.Next = node;
            this.timerLength = node;

            // Content drawn inside the group starts at full alpha, blend mode 0 and no soft mask,
            // while the outer values are applied through the begin node.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = 0;
            state.ResolveDockingPane = null;
        }

        /// <summary>
        /// Ends a tansparency group.
        /// </summary>
        /// <param name="state">The current graphics state.</param>
        /// <param name="group">The group.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EnableSymbol(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            // Like the pattern tile end, this node gets a default-constructed matrix, not the
            // state's CTM.
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.ResolveDockingPane;

            this.timerLength.Next = node;
            this.timerLength = node;
        }

        /// <summary>
        /// Marks the end of a page.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CopyGroup()
        {
            // Appended as the final node once the page has been recorded.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            this.timerLength.Next = node;
            this.timerLength = node;
        }
    }
}
