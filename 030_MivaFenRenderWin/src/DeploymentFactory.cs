/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. The constructor seeds the list with a head node, either the one passed in or a new None
 * node. Each override builds one node from its arguments and the current
 * PdfRenderingGraphicsState, links it after the current tail and makes it the new tail. Path
 * operations also store a device-space bounding box. Clip and transparency-group operations also
 * change the state object they are given. CloseVector appends a node carrying only the
 * ParseComplete command.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Win
{
    internal class DeploymentFactory : QueueSettings
    {
        internal DeploymentFactory(PdfRenderNode rootNode)
            : base()
        {
            // A null root is replaced by a None node, so the tail is never null and every append
            // can set Next without a check. lockID keeps the head of the list, and messageSet
            // starts on it and then follows the last node added.
            lockID = rootNode ?? new PdfRenderNode(PdfRenderCommand.None);
            messageSet = lockID;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildDeployment(PdfRenderingGraphicsState state)
        {
            // Save and restore nodes record the stroke colour space, colour, alpha and pattern
            // alongside the CTM, blend mode and soft mask, but no fill values.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

            node.DisplayItem = state.PrintTreeNode;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableSelection;

            // The old tail's Next is pointed at the new node before the tail moves to it; swapping
            // these two lines would link the node to itself and drop it from the chain.
            this.messageSet.Next = node;
            this.messageSet = node;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckAspect(PdfRenderingGraphicsState state)
      {
            // Mirrors BatchBuildDeployment with the RestoreGraphicsState command, filling the same
            // fields from the state as it stands at the time of this call.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

            node.DisplayItem = state.PrintTreeNode;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableSelection;

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateDevice(PdfRenderingGraphicsState state)
        {
            // Only the CTM and blend mode are set on this node; colour, alpha, pattern and soft
            // mask are left as the constructor sets them.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;

            this.messageSet.Next = node;
            this.messageSet = node;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditDomain(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool clipping)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // Join writes the path's user-space bounding box into the node's four corner fields
            // through its ref arguments.
            path.Join(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            // Half the line width is added on every side because a stroke reaches that far beyond
            // the path; for example a box (10,10)-(20,20) with LineWidth 2 becomes (9,9)-(21,21)
            // before it is transformed.
            double delta = state.LineWidth / 2;
            node.LLX -= delta;
            node.LLY -= delta;
            node.URX += delta;
            node.URY += delta;

            double x1, y1, x2, y2, x3, y3, x4, y4;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);

            // The corners are re-sorted after transforming because a flipping or rotating CTM can
            // swap them; a rotated box is covered by the extent of all four transformed corners.
            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            // UnregisterDeployment supplies the path item stored on the node; the fill, clip and
            // pattern methods call it in the same way.
            node.DisplayItem = path.UnregisterDeployment();
            node.CTM = new PdfMatrix(state.CTM);
            // Bit 0x01 of Flags is set only when clipping is true; the fill and clip methods use
            // the same bit for the same argument.
            if (clipping)
            {
                node.Flags = 0x01;
            }
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            // Each stroke node gets a new StrokeContext: the line style and dash settings come
            // from the state, while Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false
            // for this node.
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
            node.SoftMask = state.EnableSelection;

            this.messageSet.Next = node;
            this.messageSet = node;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleGroup(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode rule, bool clipping)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);

            // Unlike EditDomain, no half line width is added here, so the stored box is the path's
            // own extent, transformed through the CTM with the same four-corner min and max.
            path.Join(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double x1, y1, x2, y2, x3, y3, x4, y4;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);

            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            node.DisplayItem = path.UnregisterDeployment();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableSelection;
            // Flags starts at 0 and bits are added: 0x01 for clipping and 0x02 for the Winding
            // rule, so a clipped winding fill gives 0x03. Any other fill rule leaves 0x02 clear.
            node.Flags = 0;
            if (clipping)
            {
                node.Flags += 0x01;
            }

            if (rule == PdfFillMode.Winding)
            {
                node.Flags += 0x02;
            }

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterCondition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode rule, bool clipping)
        {
            // ClipDepth on the state object is raised by one for every clip recorded here and in
            // InsertDisk; neither method lowers it.
            state.ClipDepth += 1;

            // No bounding box is computed for clip nodes, so the four corner fields keep whatever
            // the PdfRenderNode constructor gives them.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);

            node.DisplayItem = path.UnregisterDeployment();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableSelection;
            node.Flags = 0;

            if (rule == PdfFillMode.Winding)
            {
                node.Flags += 0x02;
            }

            if (clipping)
            {
                node.Flags += 0x01;
                // When clipping, the low eight bits of CloseDirectory are packed into the top byte
                // of Flags; for example CloseDirectory 3 with the Winding rule gives 0x03000000 +
                // 0x02 + 0x01 = 0x03000003. Values above 255 lose their higher bits.
                uint cDepth = (uint)(state.CloseDirectory & 0xFF);
                node.Flags += (cDepth << 24);
            }

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertDisk(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // A stroke-based clip: it raises ClipDepth like UnregisterCondition and carries a
            // fresh StrokeContext built as in EditDomain, but sets no Flags and no bounding box.
            state.ClipDepth += 1;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            node.DisplayItem = path.UnregisterDeployment();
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
            node.SoftMask = state.EnableSelection;

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisableFile(GraphicShading shading, PdfRenderingGraphicsState state, bool background, bool stroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);

            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            // Alpha follows the stroke argument, taking the stroke alpha when it is true and the
            // fill alpha otherwise. No colour, colour space or pattern is set on shading nodes.
            node.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableSelection;

            if (background)
            {
                // Bit 0x04 is added to whatever Flags value the new node already holds, and only
                // when background is true.
                node.Flags += 0x04;
            }

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatToolbar(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);

            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableSelection;
            // Bit 0x10 is ORed into Flags on every image node. Unlike the FillImageMask node, no
            // colour, colour space or pattern is stored.
            node.Flags |= 0x10;

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeCommand(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // An image-mask node carries the fill colour space, colour and pattern in addition to
            // the image.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableSelection;

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterDeployment(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // The begin node stores the current CTM and soft mask with the pattern. The end node
            // built by CloseLine stores only the pattern and a matrix from the parameterless
            // constructor.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.EnableSelection;

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseLine(GraphicPattern pattern)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix();

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GenerateToolbar(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);

            // DisplayItem is a two-element array: the path item first, then the stroke or fill
            // pattern chosen by the stroke argument. Flags is 8 for stroke and 0 for fill.
            node.DisplayItem = new object[] { path.UnregisterDeployment(), stroke ? state.StrokePattern : state.FillPattern };
            node.CTM = new PdfMatrix(state.CTM);
            node.Flags = stroke ? (uint)8 : (uint)0;
            // Only the line width and miter limit are copied into this StrokeContext; the dash and
            // join settings used by EditDomain are not set.
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = stroke ? state.StrokeAlpha : state.FillAlpha;
            node.SoftMask = state.EnableSelection;

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitSymbol(double[] backdrop, PdfRenderingGraphicsState state)
        {
            // Nothing is recorded when the state has no soft mask, so such a call leaves the list
            // unchanged. The begin node stores the mask and the backdrop array together.
            if (state.EnableSelection != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

                node.DisplayItem = new object[] { state.EnableSelection, backdrop };
                node.SoftMask = state.EnableSelection;
                node.CTM = new PdfMatrix(state.CTM);

                this.messageSet.Next = node;
                this.messageSet = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseMenu(PdfRenderingGraphicsState state)
        {
            // Uses the same null check as SplitSymbol, so a begin or end soft-mask node is
            // recorded only when a mask is set at the time of its call.
            if (state.EnableSelection != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

                node.DisplayItem = state.EnableSelection;
                node.SoftMask = state.EnableSelection;
                node.CTM = new PdfMatrix(state.CTM);

                this.messageSet.Next = node;
                this.messageSet = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewOutline(PdfRenderingGraphicsState state)
        {
            // Unlike the begin and end soft-mask methods, this records a node even when
            // EnableSelection is null.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

            node.DisplayItem = state.EnableSelection;
            node.SoftMask = state.EnableSelection;
            node.CTM = new PdfMatrix(state.CTM);

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExtractQueue(double[] bounds, double[] transform, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

            // DisplayItem holds the group, the transform and the bounds, in that order.
            node.DisplayItem = new object[] { group, transform, bounds };
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableSelection;

            this.messageSet.Next = node;
            this.messageSet = node;

            // The node has already taken the group's alpha, blend mode and soft mask, and the
            // state is then set to alpha 1, Normal blend and no mask, so nodes recorded inside the
            // group do not carry those values. Appending after the reset would store the neutral
            // values instead.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.EnableSelection = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListDockingPane(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

            node.DisplayItem = group;
            // The end node gets a matrix from the parameterless constructor, together with the
            // alpha, blend mode and mask of the state at the time of this call.
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableSelection;

            this.messageSet.Next = node;
            this.messageSet = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseVector()
        {
            // A ParseComplete node carries no state, only its command.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            this.messageSet.Next = node;
            this.messageSet = node;
        }
    }
}
