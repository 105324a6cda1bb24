/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. The constructor creates a None node that is both head (idPosition) and tail
 * (namesEnabled). Each override builds one node, copies the parts of PdfRenderingGraphicsState its
 * command needs, links it after the tail and makes it the new tail, so nodes stay in call order.
 * Bounding boxes are computed only for fill and stroke path nodes. The clip overrides raise
 * state.ClipDepth, and the transparency group begin resets alpha, blend mode and soft mask on
 * state after recording.
 */
using System;
using System.ComponentModel;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Primitives;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ClientTree : ReferenceResolver
    {
        /// <summary>
        /// Starting with head and tail on the same None node lets every append write
        /// namesEnabled.Next without a null check or a special first case.
        /// </summary>
        internal ClientTree()
        {
            idPosition = new PdfRenderNode(PdfRenderCommand.None);
            namesEnabled = idPosition;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeReference(PdfRenderingGraphicsState state)
        {
            // Records a SaveGraphicsState node with the stroke colour space, colour, alpha and
            // pattern plus blend mode and soft mask; fill settings are not captured on this node.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.RegisterCondition;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditTemplate;

            // Linking after the current tail and then moving the tail keeps nodes in the order of
            // calls; every override below ends with the same two steps.
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddProcess(PdfRenderingGraphicsState state)
        {
            // Mirrors the save above but records RestoreGraphicsState, snapshotting the state as
            // it is at the moment of this call.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.RegisterCondition;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditTemplate;

            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveDevice(PdfRenderingGraphicsState state)
        {
            // Only the transform and blend mode are captured; colour, alpha and soft mask stay
            // unset on this node.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenAspect(GraphicPath graphicPath, PdfRenderingGraphicsState state, bool flag)
        {
            var node = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // ClearCommand writes the path's untransformed bounds into the node's four corner
            // fields through ref, and the lines below then widen and transform them.
            graphicPath.ClearCommand(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // Half the line width is added on each side so the box covers the stroke's thickness:
            // width 4 with path bounds (10,10)-(20,20) gives (8,8)-(22,22) before the transform.
            var halfWidth = state.LineWidth / 2.0;
            node.LLX -= halfWidth;
            node.LLY -= halfWidth;
            node.URX += halfWidth;
            node.URY += halfWidth;

            double x1, y1;
            // All four corners are transformed, then Min and Max take the extent, since flips,
            // rotation or skew can reorder them.
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);

            double x2, y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

            double x3, y3, x4, y4;
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);

            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            node.DisplayItem = graphicPath;
            node.CTM = new PdfMatrix(state.CTM);
            // Flags bit 0 (value 1) carries the caller's flag; otherwise Flags is left as the new
            // node has it.
            if (flag) { node.Flags = 1; }
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = state.LineJoin;
            node.StrokeCtx.LineCap = state.LineCap;
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            // Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false on every new
            // StrokeContext, while the line style and dash values come from state.
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = state.DashPattern;
            node.StrokeCtx.DashPhase = state.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditTemplate;
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateTreeNode(GraphicPath graphicPath, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);

            // Unlike StrokePath, the bounds are not widened by the line width, so the box is the
            // transformed path extent only.
            graphicPath.ClearCommand(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            double x1, y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);

            double x2, y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);

            double x3, y3, x4, y4;
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);

            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));

            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            node.DisplayItem = graphicPath;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditTemplate;
            // Flags is rebuilt from zero: bit 0 (1) is the caller's flag and bit 1 (2) marks
            // even-odd filling, so flag true with EvenOdd gives 3 and flag false with any other
            // mode gives 0.
            node.Flags = 0x00;
            if (flag) { node.Flags++; }
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2;
            }
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListPackage(GraphicPath graphicPath, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            // Clip depth is raised on the shared state before recording, so nested clips count up;
            // no bounding box is computed for clip nodes.
            state.ClipDepth = state.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = graphicPath;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditTemplate;
            // Same low bits as FillPath; when flag is set the low byte of state.FreeQueue also
            // goes into bits 24-31. Example: flag true, EvenOdd and FreeQueue 0x1234 give 2 + 1 +
            // (0x34 << 24) = 0x34000003.
            node.Flags = 0x00;
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2;
            }
            if (flag)
            {
                node.Flags++;
                // Masking with 0xFF before the shift keeps only 8 bits, so the shifted value stays
                // within bits 24-31.
                uint queue = unchecked((uint)(state.FreeQueue & 0xFF));
                node.Flags += (queue << 24);
            }
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateSolution(GraphicPath graphicPath, PdfRenderingGraphicsState state)
        {
            // Clips to the stroked outline: depth is raised as in ListPackage, and stroke colour
            // and a fresh StrokeContext are recorded instead of fill settings.
            state.ClipDepth = state.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = graphicPath;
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
            node.SoftMask = state.EditTemplate;
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectRegistry(GraphicShading graphicShading, PdfRenderingGraphicsState state, bool flag, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);

            node.DisplayItem = graphicShading;
            node.CTM = new PdfMatrix(state.CTM);

            // useStroke chooses whether the stroke or the fill alpha applies to the shading.
            node.Alpha = (useStroke ? state.StrokeAlpha : state.FillAlpha);

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditTemplate;

            // Bit 2 (value 4) is added to whatever Flags the new node starts with.
            if (flag)
            {
                node.Flags += 4;
            }
            
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreePage(GraphicImage graphicImage, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);

            node.DisplayItem = graphicImage;
            node.CTM = new PdfMatrix(state.CTM);

            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditTemplate;
            // Bit 4 (0x10) is set on every image node; colour and colour space are not recorded,
            // unlike the image mask below.
            node.Flags |= 0x10;
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildDialog(GraphicImage graphicImage, PdfRenderingGraphicsState state)
        {
            // An image mask takes the current fill settings, so fill colour space, colour and
            // pattern are captured along with alpha.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = graphicImage;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditTemplate;
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortMethod(GraphicPattern graphicPattern, PdfRenderingGraphicsState state)
        {
            // Begin and end tile are separate nodes, so any nodes appended between SortMethod and
            // FindDeployment sit between them in the list.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = graphicPattern;
            node.CTM = new PdfMatrix(state.CTM);

            node.SoftMask = state.EditTemplate;
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindDeployment(GraphicPattern graphicPattern)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = graphicPattern;
            // The end node takes a default-constructed PdfMatrix rather than the current
            // transform.
            node.CTM = new PdfMatrix();

            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinAddin(GraphicPath graphicPath, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem packs the path and the stroke or fill pattern into one object array, in
            // that order; Flags bit 3 (8) marks the stroke case.
            node.DisplayItem = new object[] { graphicPath, useStroke ? state.StrokePattern : state.FillPattern };
            node.CTM = new PdfMatrix(state.CTM);
            node.Flags = (useStroke ? 8u : 0u);
            // Only line width and miter limit are set on this StrokeContext.
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = (useStroke ? state.StrokeAlpha : state.FillAlpha);
            node.SoftMask = state.EditTemplate;
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyProcess(double[] backdropColor, PdfRenderingGraphicsState state)
        {
            // With no soft mask on state nothing is appended; ExtractBitmap applies the same check
            // for the matching end node.
            if (state.EditTemplate != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // The array holds the soft mask first and the backdrop colour second.
                node.DisplayItem = new object[] { state.EditTemplate, backdropColor };
                node.SoftMask = state.EditTemplate;
                node.CTM = new PdfMatrix(state.CTM);
                namesEnabled.Next = node;
                namesEnabled = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractBitmap(PdfRenderingGraphicsState state)
        {
            if (state.EditTemplate != null)
            {
                var node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.EditTemplate;
                node.SoftMask = state.EditTemplate;
                node.CTM = new PdfMatrix(state.CTM);
                namesEnabled.Next = node;
                namesEnabled = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckAssembly(PdfRenderingGraphicsState state)
        {
            // Unlike the begin and end soft mask calls, this appends even when EditTemplate is
            // null, recording a null mask.
            var node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.EditTemplate;
            node.SoftMask = state.EditTemplate;
            node.CTM = new PdfMatrix(state.CTM);

            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeControl(double[] backdropColor, double[] groupValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            var node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem holds group, group values and backdrop colour in that order, and the
            // node keeps the alpha, blend mode and soft mask in force before the group.
            node.DisplayItem = new object[] { group, groupValues, backdropColor };
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditTemplate;
            namesEnabled.Next = node;
            namesEnabled = node;

            // After recording, state is reset to alpha 1, Normal blending and no soft mask, so
            // nodes appended inside the group carry neutral values and CopyProcess and
            // ExtractBitmap append nothing until a soft mask is set again.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.EditTemplate = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitContext(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            // The end node reads alpha, blend mode and soft mask from state as they stand at this
            // call, and uses a default-constructed matrix.
            node.CTM = new PdfMatrix();

            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EditTemplate;
            namesEnabled.Next = node;
            namesEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateBookmark()
        {
            // This node carries only its command; no state is read.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            namesEnabled.Next = node;
            namesEnabled = node;
        }
    }
}
