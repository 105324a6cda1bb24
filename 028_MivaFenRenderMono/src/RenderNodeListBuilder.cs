/*
 * Records each graphics callback as a PdfRenderNode appended to the tail of the chain inherited
 * from RenderNodeBuilder. Each node captures the parts of the graphics state that its command
 * needs, including a PdfMatrix built from state.CTM rather than state.CTM itself. Stroke and fill
 * nodes also get a device-space bounding box, and several commands encode options as bit values in
 * node.Flags. Clip calls increment state.ClipDepth and BeginTransparencyGroup resets alpha, blend
 * mode and EditDisk on the caller's state; the other overrides only read state. Nodes appear in
 * the chain in the order the callbacks were made.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
namespace MivaFen.Render.Mono
{
    internal class RenderNodeListBuilder : RenderNodeBuilder
    {
        /// <summary>
        /// The base constructor runs first and creates its own seed node, which is replaced here; a
        /// null startNode gets a fresh None node, and no CTM is set on it here.
        /// </summary>
        internal RenderNodeListBuilder(PdfRenderNode startNode)
        {
            firstNode = startNode ?? new PdfRenderNode(PdfRenderCommand.None);
            lastNode = firstNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveGraphicsState(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

            node.DisplayItem = state.DetachPlugin;

            node.CTM = new PdfMatrix(state.CTM);

            // Save and restore nodes record only the stroke-side colour space, colour, alpha and
            // pattern, together with the blend mode and EditDisk; fill-side values are not
            // captured.
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RestoreGraphicsState(PdfRenderingGraphicsState state)
        {
            // The fields match SaveGraphicsState but are read from the state passed to this call,
            // so the node holds whatever the caller's state holds at restore time.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.DetachPlugin;

            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SetBlendMode(PdfRenderingGraphicsState state)
        {
            // Only the matrix and blend mode are recorded; colour, alpha and soft mask stay at the
            // node's defaults.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);

            node.BlendMode = state.BlendMode;

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // ListActivity writes the four corner fields by ref, in the path's own coordinates,
            // before any transformation.
            path.ListActivity(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            // The box is grown by half the line width on every side so the stroke fits inside it;
            // for example, LineWidth 2 turns (0,0)-(10,5) into (-1,-1)-(11,6).
            double halfWidth = state.LineWidth / 2d;
            node.LLX -= halfWidth;
            node.LLY -= halfWidth;
            node.URX += halfWidth;
            node.URY += halfWidth;

            double x1;
            double y1;
            // Only these two opposite corners are mapped through the CTM, and min/max then
            // re-orders them. A matrix that flips y maps y values -1 and 6 to 1 and -6, giving LLY
            // -6 and URY 1.
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);

            double x2;
            double y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

            node.LLX = Math.Min(x1, x2);
            node.LLY = Math.Min(y1, y2);
            node.URX = Math.Max(x1, x2);
            node.URY = Math.Max(y1, y2);

            node.DisplayItem = path.DeployPackage();
            node.CTM = new PdfMatrix(state.CTM);

            // Bit value 1 marks a flagged stroke; otherwise Flags keeps the value the node was
            // created with.
            if (flagged)
            {
                node.Flags = 0x00000001;
            }

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            // The stroke parameters are copied from state, while Sn, Bn, IsDot, Toggle, Offset and
            // Phase are reset to zero or false on every new node.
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
            node.StrokeCtx.Phase = 0.0f;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);

            // Fill bounds follow the same corner transform as StrokePath but without any
            // line-width padding.
            path.ListActivity(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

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

            node.DisplayItem = path.DeployPackage();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;

            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            // Flags are rebuilt from zero: value 1 means flagged and value 2 means Alternate fill
            // mode, so a flagged Alternate fill gives 3.
            node.Flags = 0;

            if (flagged)
            {
                node.Flags += 1;
            }

            if (fillMode == PdfFillMode.Alternate)
            {
                node.Flags += 2;
            }

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            // The shared state's ClipDepth is raised before the node is built, so the caller sees
            // the new depth right after this call.
            state.ClipDepth += 1;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.DeployPackage();
            node.CTM = new PdfMatrix(state.CTM);

            // Clip nodes record no bounding box and no pattern, only the fill-side colour values,
            // blend mode and EditDisk.
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            node.Flags = 0;
            if (fillMode == PdfFillMode.Alternate)
            {
                node.Flags += 2;
            }

            if (flagged)
            {
                node.Flags += 1;
                // Only when flagged, the low byte of ExitDockingPane is moved into bits 24 to 31.
                // For example, 0x103 keeps 0x03 and adds 0x03000000; with Alternate fill mode the
                // total becomes 0x03000003.
                uint clipBits = (uint)(state.ExitDockingPane & 0xFF);
                node.Flags += clipBits << 24;
            }

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClipStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Unlike ClipPath, this takes no fill mode or flagged argument, so Flags is never set
            // here, but the stroke parameters are recorded.
            state.ClipDepth += 1;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.DeployPackage();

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
            node.StrokeCtx.Phase = 0.0f;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillShading(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStrokeAlpha)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);

            // The caller decides which alpha a shading uses; all other colour fields stay unset,
            // because the shading object itself is the display item.
            node.Alpha = useStrokeAlpha ? state.StrokeAlpha : state.FillAlpha;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            if (flagged)
            {
                // A flagged shading uses bit value 4, so it does not collide with the 1 and 2 used
                // by path nodes.
                node.Flags += 4;
            }

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillImage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            // Every image node gets bit value 16, whatever the other flags are.
            node.Flags |= 16;

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillImageMask(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Unlike FillImage, a mask node carries the fill colour space, colour and pattern,
            // since the mask is painted with the current fill.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginPatternTile(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // The matching EndPatternTile node carries the same pattern object, so a reader can
            // pair the two nodes.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            node.DisplayItem = pattern;

            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.EditDisk;

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndPatternTile(GraphicPattern pattern)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

            node.DisplayItem = pattern;

            // EndPatternTile receives no state, so its node gets a new default PdfMatrix instead
            // of the current CTM.
            node.CTM = new PdfMatrix();

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RenderPattern(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array, with the path package at index 0 and the stroke
            // or fill pattern at index 1; readers depend on this order.
            node.DisplayItem = new object[2] { path.DeployPackage(), stroke ? state.StrokePattern : state.FillPattern };
            node.CTM = new PdfMatrix(state.CTM);

            // Bit value 8 marks a stroked pattern; a filled pattern leaves Flags at 0.
            node.Flags = (uint)(stroke ? 8 : 0);

            // Only line width and miter limit are set for pattern painting; joins, caps and dashes
            // are not recorded.
            node.StrokeCtx = new StrokeContext
            {
                LineWidth = state.LineWidth,
                MiterLimit = state.MiterLimit
            };

            node.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            node.SoftMask = state.EditDisk;

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginSoftMask(double[] bounds, PdfRenderingGraphicsState state)
        {
            // With a null EditDisk no node is appended, so a soft mask that is not set leaves no
            // trace in the chain.
            if (state.EditDisk != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // The payload array holds the EditDisk value at index 0 and the bounds at index 1.
                node.DisplayItem = new object[2] { state.EditDisk, bounds };

                node.SoftMask = state.EditDisk;
                node.CTM = new PdfMatrix(state.CTM);

                lastNode.Next = node;
                lastNode = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndSoftMask(PdfRenderingGraphicsState state)
        {
            // This uses the same null test as BeginSoftMask, so begin and end nodes are appended
            // or skipped together for the same EditDisk.
            if (state.EditDisk != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.EditDisk;
                node.SoftMask = state.EditDisk;
                node.CTM = new PdfMatrix(state.CTM);

                lastNode.Next = node;
                lastNode = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SetSoftMask(PdfRenderingGraphicsState state)
        {
            // Unlike the begin and end calls, this appends a node even when EditDisk is null, so a
            // reader can clear a mask.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.EditDisk;
            node.SoftMask = state.EditDisk;
            node.CTM = new PdfMatrix(state.CTM);

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BeginTransparencyGroup(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // The payload order is group, matrix, then bounds; readers index into it by these
            // positions.
            node.DisplayItem = new object[3] { group, matrix, bounds };
            node.CTM = new PdfMatrix(state.CTM);

            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            lastNode.Next = node;
            lastNode = node;

            // The outer alpha, blend mode and EditDisk are recorded on the node first and only
            // then reset on the state. This way the group's own content starts at alpha 1, Normal
            // blending and no soft mask. Reversing the order would record the defaults instead.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.EditDisk = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            // The end node gets a new default PdfMatrix and records the state's current alpha,
            // blend and EditDisk; the values reset at the group's start are not restored here.
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditDisk;

            lastNode.Next = node;
            lastNode = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ParseComplete()
        {
            // The final marker carries only its command, with no matrix, display item or state.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            lastNode.Next = node;
            lastNode = node;
        }
    }
}
