/*
 * Records drawing operations as a singly linked chain of PdfRenderNode objects instead of drawing
 * them. nameHandle holds the chain's head and lineID its tail. Each recording method builds a node
 * from the current graphics state and links it after lineID, so nodes keep call order. Paths,
 * images, shadings and patterns go into DisplayItem, and Flags bits mark variants such as a
 * flagged operation, fill mode 2 or a stroked pattern. The clip methods and AttachMethod also
 * change the state they are given. FindSelection appends a ParseComplete node.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.ComponentModel;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ServerSite : SelectionInfo
    {
        internal ServerSite(PdfRenderNode startNode)
        {
            // A null start node is replaced by a None-command node, so the chain has a head and
            // lineID.Next can be set without a null check.
            nameHandle = startNode != null ? startNode : new PdfRenderNode(PdfRenderCommand.None);
            lineID = nameHandle;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveReference(PdfRenderingGraphicsState state)
        {
            // The save node records the stroke-side color space, color, alpha and pattern, not the
            // fill side, plus the blend mode and the soft mask taken from IncreaseCondition.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.HideControl;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseCondition;
            // The old tail's Next must be set before lineID moves. Reversing these two lines would
            // leave the new node unlinked from the chain that starts at nameHandle.
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisableQueue(PdfRenderingGraphicsState state)
        {
            // This node is filled exactly like the save node; only the command differs.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.HideControl;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseCondition;
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateStream(PdfRenderingGraphicsState state)
        {
            // Only the matrix and blend mode are recorded. Color, alpha and soft mask stay unset
            // on this node.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveView(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // path.DisableQueue fills the node's bounds through the ref arguments before the CTM
            // is applied. They are then padded by half the line width on every side, so the
            // stroke's width lies inside the box.
            path.DisableQueue(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            double halfWidth = state.LineWidth / 2;
            // For example, bounds of 0,0 to 10,10 with LineWidth 2 become -1,-1 to 11,11. A CTM
            // that scales by 2 then gives -2,-2 to 22,22.
            node.LLX -= halfWidth;
            node.LLY -= halfWidth;
            node.URX += halfWidth;
            node.URY += halfWidth;
            double x1 = new double();
            double y1 = new double();
            // All four corners are transformed; Min and Max reorder them, so a flipping
            // CTM (negative scale) still gives LLX <= URX and LLY <= URY.
            state.CTM.TransformPoint(node.LLX, node.LLY, ref x1, ref y1);
            double x2 = new double();
            double y2 = new double();
            state.CTM.TransformPoint(node.URX, node.URY, ref x2, ref y2);
            double x3 = new double();
            double y3 = new double();
            state.CTM.TransformPoint(node.LLX, node.URY, ref x3, ref y3);
            double x4 = new double();
            double y4 = new double();
            state.CTM.TransformPoint(node.URX, node.LLY, ref x4, ref y4);
            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            // DisplayItem holds what path.AllocateIcon returns, not the path object itself.
            node.DisplayItem = path.AllocateIcon();
            node.CTM = new PdfMatrix(state.CTM);
            // A flagged stroke sets Flags to 1. No other flag bits are set here.
            if (flagged)
            {
                node.Flags = 1;
            }
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            // A new StrokeContext takes join, cap, width, miter limit and dash settings from the
            // state. Sn, Bn, IsDot, Toggle, Offset and Phase are set to zero or false on every
            // stroke node.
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
            node.SoftMask = state.IncreaseCondition;
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ReduceAssistant(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean flagged)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            // This builds the same device-space bounding box as the stroke case but without
            // line-width padding, so it covers only the path's transformed bounds.
            path.DisableQueue(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            double x1 = new double();
            double y1 = new double();
            state.CTM.TransformPoint(node.LLX, node.LLY, ref x1, ref y1);
            double x2 = new double();
            double y2 = new double();
            state.CTM.TransformPoint(node.URX, node.URY, ref x2, ref y2);
            double x3 = new double();
            double y3 = new double();
            state.CTM.TransformPoint(node.LLX, node.URY, ref x3, ref y3);
            double x4 = new double();
            double y4 = new double();
            state.CTM.TransformPoint(node.URX, node.LLY, ref x4, ref y4);
            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            node.DisplayItem = path.AllocateIcon();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseCondition;
            // Flags starts at 0, gains 1 when flagged and 2 when fillMode is 2. Both together give
            // 3.
            node.Flags = 0;
            if (flagged)
            {
                node.Flags = node.Flags + 1;
            }
            if (fillMode == (PdfFillMode)2)
            {
                node.Flags = node.Flags + 2;
            }
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisableDisk(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean withIndex)
        {
            // The clip is counted on the caller's state through ClipDepth, not only on the node.
            // Clip nodes get no bounding box, and their colors come from the fill side.
            state.ClipDepth = state.ClipDepth + 1;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.AllocateIcon();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseCondition;
            // Flags gets 2 for fillMode 2 and 1 for withIndex. With withIndex it also gets the low
            // byte of state.AttachImage in bits 24 to 31. For example, withIndex, fillMode 2 and
            // AttachImage 0x1234 give 2 + 1 + (0x34 << 24) = 0x34000003. The & 0xff limits the
            // index to 0..255, which fits in the top byte.
            node.Flags = 0;
            if (fillMode == (PdfFillMode)2)
            {
                node.Flags = node.Flags + 2;
            }
            if (withIndex)
            {
                node.Flags = node.Flags + 1;
                uint index = (uint)(state.AttachImage & 0xff);
                node.Flags = node.Flags + (index << 24);
            }
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FindControl(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // This counts the clip on the state like DisableDisk does, but records stroke color
            // and a StrokeContext built as in SaveView. It sets no bounds, pattern or Flags.
            state.ClipDepth++;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.AllocateIcon();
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
            node.SoftMask = state.IncreaseCondition;
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisableForm(GraphicShading shading, PdfRenderingGraphicsState state, Boolean flagged, Boolean useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            // The shading object goes into DisplayItem and no color is recorded. Alpha comes from
            // the stroke side when useStroke is true and from the fill side otherwise.
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = (useStroke == false) ? state.FillAlpha : state.StrokeAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseCondition;
            if (flagged == true)
            {
                // This adds 4 to whatever Flags value the constructor left, rather than assigning
                // it.
                node.Flags += 4;
            }
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortResource(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            // Image nodes get bit 0x10 ORed into Flags and the fill alpha. No color or pattern is
            // recorded.
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseCondition;
            node.Flags = node.Flags | 0x10;

            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CloneTeltanex(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Unlike FillImage, an image-mask node also records the fill color space, color and
            // pattern.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseCondition;
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CopyImage(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            // A pattern tile start records only the pattern, the matrix and the soft mask.
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.IncreaseCondition;
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CloseQueue(GraphicPattern pattern)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = pattern;
            // The end node receives no state, so its CTM is a PdfMatrix built with no arguments.
            node.CTM = new PdfMatrix();
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CheckStore(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, Boolean useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: the AllocateIcon result first, then the fill or
            // stroke pattern chosen by useStroke.
            node.DisplayItem = new Object[] { path.AllocateIcon(), (useStroke == false) ? state.FillPattern : state.StrokePattern };
            node.CTM = new PdfMatrix(state.CTM);
            // Flags is 8 for a stroked pattern and 0 for a filled one. StrokeCtx gets only width
            // and miter limit; its other fields stay as the new StrokeContext left them.
            node.Flags = (uint)((useStroke == true) ? 8 : 0);
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = (useStroke == false) ? state.FillAlpha : state.StrokeAlpha;
            node.SoftMask = state.IncreaseCondition;
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void NavigateImage(double[] values, PdfRenderingGraphicsState state)
        {
            // Nothing is appended when there is no soft mask. A Begin/EndSoftMask pair therefore
            // appears only if IncreaseCondition is non-null at both calls.
            if (state.IncreaseCondition != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // DisplayItem holds the soft mask object and then the values array.
                node.DisplayItem = new Object[] { state.IncreaseCondition, values };
                node.SoftMask = state.IncreaseCondition;
                node.CTM = new PdfMatrix(state.CTM);
                lineID.Next = node;
                lineID = node;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RegisterAddin(PdfRenderingGraphicsState state)
        {
            if (state.IncreaseCondition != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.IncreaseCondition;
                node.SoftMask = state.IncreaseCondition;
                node.CTM = new PdfMatrix(state.CTM);
                lineID.Next = node;
                lineID = node;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ClearDevice(PdfRenderingGraphicsState state)
        {
            // Unlike BeginSoftMask, this node is appended even when IncreaseCondition is null, and
            // then records null in both DisplayItem and SoftMask.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.IncreaseCondition;
            node.SoftMask = state.IncreaseCondition;
            node.CTM = new PdfMatrix(state.CTM);
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AttachMethod(double[] first, double[] second, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // The array order is group, then second, then first, which reverses the order of the
            // two array parameters.
            node.DisplayItem = new Object[] { group, second, first };
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseCondition;
            lineID.Next = node;
            lineID = node;
            // The node captures fill alpha, blend mode and soft mask before these lines reset the
            // state to alpha 1, Normal blend and no soft mask. Swapping the order would record the
            // reset values. Nodes appended afterwards carry the reset values.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.IncreaseCondition = null;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void DisposeDevice(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            // The end node uses an argument-less PdfMatrix instead of state.CTM. It records
            // whatever fill alpha, blend mode and soft mask the state holds at this call.
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.IncreaseCondition;
            lineID.Next = node;
            lineID = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void FindSelection()
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            // This node is appended like any other but carries only its command.
            lineID.Next = node;
            lineID = node;
        }
    }
}
