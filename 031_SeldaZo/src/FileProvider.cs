/*
 * Records drawing operations as a singly linked chain of PdfRenderNode objects instead of drawing
 * them. The constructor makes the given root node, or a fresh PdfRenderCommand.None node when it
 * is null, both the head (messageEnabled) and the tail (handlerPosition). Each override, when it
 * records anything, creates one node tagged with a render command and fills it from the graphics
 * state passed in. It then links that node after the tail and moves the tail to it, so node order
 * is exactly call order. Save/restore, clip, soft-mask, pattern-tile and transparency-group
 * begin/end nodes are matched only by that order. ChangeVector appends a ParseComplete node to
 * mark the end of the chain.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class FileProvider : AspectCollection
    {
        internal FileProvider(PdfRenderNode rootNode)
        {
            // A null rootNode is replaced by a new node with PdfRenderCommand.None, so the head is
            // never null and each append can dereference the tail without a check.
            this.messageEnabled = (PdfRenderNode)(rootNode ?? (object)new PdfRenderNode(PdfRenderCommand.None));
            // Head and tail start as the same node; appends grow the chain from here, and
            // messageEnabled keeps pointing at the first node.
            handlerPosition = messageEnabled;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanBuilder(PdfRenderingGraphicsState state)
        {
            // Records a save point carrying the current CTM, the stroke colour settings, blend
            // mode and soft mask; the fill colour, fill alpha and fill pattern are not stored on
            // this node.
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            ptr.DisplayItem = state.DisposeResource;
            // new PdfMatrix(state.CTM) gives each node its own matrix instance rather than sharing
            // the state's CTM object.
            ptr.CTM = new PdfMatrix(state.CTM);
            ptr.ColorSpace = state.StrokeColorSpace;
            ptr.Color = state.StrokeColor;
            ptr.Alpha = state.StrokeAlpha;
            ptr.Pattern = state.StrokePattern;
            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;
            // The append is two steps: link after the current tail, then make the new node the
            // tail. Swapping them would set ptr.Next to ptr itself and lose the link from the old
            // tail.
            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildResource(PdfRenderingGraphicsState state)
        {
            // Mirrors CleanBuilder field for field but with RestoreGraphicsState, so the restore
            // node reports the state as it stands when the restore call is made.
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            ptr.DisplayItem = state.DisposeResource;
            ptr.CTM = new PdfMatrix(state.CTM);
            ptr.ColorSpace = state.StrokeColorSpace;
            ptr.Color = state.StrokeColor;
            ptr.Alpha = state.StrokeAlpha;
            ptr.Pattern = state.StrokePattern;
            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;
            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindPage(PdfRenderingGraphicsState state)
        {
            // Only CTM and blend mode are set; the node's other fields keep whatever the
            // PdfRenderNode constructor gives them.
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            ptr.CTM = new PdfMatrix(state.CTM);
            ptr.BlendMode = state.BlendMode;
            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        // stroke
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckEditor(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Boolean flagged)
        {
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // PublishComponent writes the four bounds by reference straight into the node's LLX,
            // LLY, URX and URY fields, still in untransformed path coordinates.
            path.PublishComponent(ref ptr.LLX, ref ptr.LLY, ref ptr.URX, ref ptr.URY);

            // Half the line width is added on every side because a stroke reaches that far past
            // the path outline. For example, LineWidth 4 turns a box (10,10)-(20,30) into
            // (8,8)-(22,32).
            double scaling = state.LineWidth / 2.0;

            ptr.LLX -= scaling;
            ptr.LLY -= scaling;
            ptr.URX += scaling;
            ptr.URY += scaling;

            double x_1, y_1;
            state.CTM.TransformPoint(ptr.LLX, ptr.LLY, out x_1, out y_1);

            double x_2, y_2;
            state.CTM.TransformPoint(ptr.URX, ptr.URY, out x_2, out y_2);

            // Only the two opposite corners go through the CTM, and Min/Max then reorder them so
            // LL stays below and left of UR even when the matrix flips an axis. For example, a
            // y-scale of -1 maps LLY 8 and URY 32 to -8 and -32, giving LLY -32 and URY -8.
            ptr.LLX = Math.Min(x_1, x_2);
            ptr.LLY = Math.Min(y_1, y_2);
            ptr.URX = Math.Max(x_1, x_2);
            ptr.URY = Math.Max(y_1, y_2);

            ptr.DisplayItem = path.ViewAspect();
            ptr.CTM = new PdfMatrix(state.CTM);
            // Bit 0x01 records the flagged argument; when flagged is false, Flags is left as the
            // constructor set it.
            if (flagged)
            {
                ptr.Flags = 0x01;
            }
            ptr.ColorSpace = state.StrokeColorSpace;
            ptr.Color = state.StrokeColor;
            ptr.Alpha = state.StrokeAlpha;
            ptr.Pattern = state.StrokePattern;
            // The stroke context takes join, cap, width, miter limit and dash settings from the
            // state, while Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false for each
            // node.
            ptr.StrokeCtx = new StrokeContext();
            ptr.StrokeCtx.LineJoin = state.LineJoin;
            ptr.StrokeCtx.LineCap = state.LineCap;
            ptr.StrokeCtx.LineWidth = state.LineWidth;
            ptr.StrokeCtx.MiterLimit = state.MiterLimit;
            ptr.StrokeCtx.Sn = 0;
            ptr.StrokeCtx.Bn = 0;
            ptr.StrokeCtx.IsDot = false;
            ptr.StrokeCtx.DashPattern = state.DashPattern;
            ptr.StrokeCtx.DashPhase = state.DashPhase;
            ptr.StrokeCtx.Toggle = false;
            ptr.StrokeCtx.Offset = 0;
            ptr.StrokeCtx.Phase = 0.0;
            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;
            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        // fillPath
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean flagged)
        {
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.FillPath);

            // Unlike the stroke case, the box is not widened by the line width, since a fill
            // covers only the area inside the path.
            path.PublishComponent(ref ptr.LLX, ref ptr.LLY, ref ptr.URX, ref ptr.URY);

            double x_1, y_1;
            state.CTM.TransformPoint(ptr.LLX, ptr.LLY, out x_1, out y_1);

            double x_2, y_2;
            state.CTM.TransformPoint(ptr.URX, ptr.URY, out x_2, out y_2);

            ptr.LLX = Math.Min(x_1, x_2);
            ptr.LLY = Math.Min(y_1, y_2);
            ptr.URX = Math.Max(x_1, x_2);
            ptr.URY = Math.Max(y_1, y_2);

            ptr.DisplayItem = path.ViewAspect();
            ptr.CTM = new PdfMatrix(state.CTM);
            ptr.ColorSpace = state.FillColorSpace;
            ptr.Color = state.FillColor;
            ptr.Alpha = state.FillAlpha;
            ptr.Pattern = state.FillPattern;
            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;
            // Flags is built from zero: bit 0x01 for flagged and 0x02 for even-odd filling. A
            // flagged even-odd fill therefore gets 3, and an unflagged fill in any other mode
            // keeps 0.
            ptr.Flags = 0;

            if (flagged)
            {
                ++ptr.Flags;
            }

            if (fillMode == PdfFillMode.EvenOdd)
            {
                ptr.Flags += 0x02;
            }

            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, Boolean flagged)
        {
            // ClipDepth on the shared state is raised before the node is built, one step per
            // recorded clip; nothing in this class lowers it.
            ++state.ClipDepth;

            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.ClipPath);

            // A clip node gets no bounding box and no pattern, only the path's display item, the
            // CTM and the fill colour settings.
            ptr.DisplayItem = path.ViewAspect();
            ptr.CTM = new PdfMatrix(state.CTM);
            ptr.ColorSpace = state.FillColorSpace;
            ptr.Color = state.FillColor;
            ptr.Alpha = state.FillAlpha;
            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;
            ptr.Flags = 0;

            if (fillMode == PdfFillMode.EvenOdd)
            {
                ptr.Flags += 0x02;
            }
            if (flagged)
            {
                ++ptr.Flags;
                // When flagged, bit 0x01 is added and the low byte of state.ToggleDevice is placed
                // in bits 24-31. For example, ToggleDevice 0x1A5 with even-odd filling gives 0x02
                // + 0x01 + (0xA5 << 24) = 0xA5000003.
                UInt32 method = (UInt32)(state.ToggleDevice & 0xff);
                ptr.Flags += method << 24;
            }

            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintDrive(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Like ReduceMenuItem, this raises ClipDepth, but the clip comes from the stroked
            // path. The node therefore takes stroke colour settings and a full stroke context
            // instead of a fill mode.
            ++state.ClipDepth;

            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            ptr.DisplayItem = path.ViewAspect();
            ptr.CTM = new PdfMatrix(state.CTM);
            ptr.ColorSpace = state.StrokeColorSpace;
            ptr.Color = state.StrokeColor;
            ptr.Alpha = state.StrokeAlpha;

            ptr.StrokeCtx = new StrokeContext();
            ptr.StrokeCtx.LineJoin = state.LineJoin;
            ptr.StrokeCtx.LineCap = state.LineCap;
            ptr.StrokeCtx.LineWidth = state.LineWidth;
            ptr.StrokeCtx.MiterLimit = state.MiterLimit;
            ptr.StrokeCtx.Sn = 0;
            ptr.StrokeCtx.Bn = 0;
            ptr.StrokeCtx.IsDot = false;
            ptr.StrokeCtx.DashPattern = state.DashPattern;
            ptr.StrokeCtx.DashPhase = state.DashPhase;
            ptr.StrokeCtx.Toggle = false;
            ptr.StrokeCtx.Offset = 0;
            ptr.StrokeCtx.Phase = 0.0;

            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;

            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewXmlFile(GraphicShading shading, PdfRenderingGraphicsState state, Boolean flagged, Boolean useStroke)
        {
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.FillShading);

            ptr.DisplayItem = shading;
            ptr.CTM = new PdfMatrix(state.CTM);
            // Alpha comes from the stroke or fill side depending on useStroke; no colour space,
            // colour or pattern is set, and the shading object itself is the display item.
            ptr.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;

            if (flagged)
            {
                // Bit 0x04 marks a flagged shading; += adds it onto whatever value the node was
                // created with.
                ptr.Flags += 0x04;
            }

            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ViewAspect(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.FillImage);

            ptr.DisplayItem = image;
            ptr.CTM = new PdfMatrix(state.CTM);
            // Images take only fill alpha, blend mode and soft mask, with no colour or pattern;
            // bit 0x10 is ORed into Flags for the FillImage node.
            ptr.Alpha = state.FillAlpha;
            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;
            ptr.Flags |= 0x10;

            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindSymbol(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            ptr.DisplayItem = image;
            ptr.CTM = new PdfMatrix(state.CTM);
            // An image mask, unlike FillImage, takes the fill colour space, colour and pattern,
            // since the mask is painted in the current fill colour.
            ptr.ColorSpace = state.FillColorSpace;
            ptr.Color = state.FillColor;
            ptr.Alpha = state.FillAlpha;
            ptr.Pattern = state.FillPattern;
            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;

            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachOutline(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Opens a pattern tile; nodes appended until the matching DisablePackage call belong
            // to the tile only by their position in the chain.
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            ptr.DisplayItem = pattern;
            ptr.CTM = new PdfMatrix(state.CTM);
            ptr.SoftMask = state.SavePlugin;

            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisablePackage(GraphicPattern pattern)
        {
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            ptr.DisplayItem = pattern;
            // DisablePackage receives no state, so the end node gets a new default PdfMatrix
            // instead of the current CTM.
            ptr.CTM = new PdfMatrix();

            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        // pattern node
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveSelection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, Boolean useStroke)
        {
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array holding the path's display item followed by the
            // stroke or fill pattern. useStroke picks the pattern and the alpha, and sets bit 0x08
            // for the stroke case.
            ptr.DisplayItem = new Object[]
            {
                path.ViewAspect(),
                useStroke ? state.StrokePattern : state.FillPattern
            };

            ptr.CTM = new PdfMatrix(state.CTM);
            ptr.Flags = (UInt32)(useStroke ? 0x08 : 0x00);
            // This stroke context carries only line width and miter limit; join, cap and dash
            // settings are left at their defaults.
            ptr.StrokeCtx = new StrokeContext();
            ptr.StrokeCtx.LineWidth = state.LineWidth;
            ptr.StrokeCtx.MiterLimit = state.MiterLimit;
            ptr.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            ptr.SoftMask = state.SavePlugin;

            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        // applySoftMask
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckMethod(Double[] values, PdfRenderingGraphicsState state)
        {
            // No node is appended when the state has no soft mask, so a BeginSoftMask node does
            // not exist for every call.
            if (state.SavePlugin != null)
            {
                PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // DisplayItem pairs the soft mask with the values array passed in, in that order.
                ptr.DisplayItem = new Object[]
                {
                    state.SavePlugin,
                    values
                };

                ptr.SoftMask = state.SavePlugin;
                ptr.CTM = new PdfMatrix(state.CTM);
                handlerPosition.Next = ptr;
                handlerPosition = ptr;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleToolbar(PdfRenderingGraphicsState state)
        {
            // This uses the same null check as UncheckMethod. BeginSoftMask and EndSoftMask nodes
            // stay paired only while state.SavePlugin is null for both calls or non-null for both.
            if (state.SavePlugin != null)
            {
                PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                ptr.DisplayItem = state.SavePlugin;
                ptr.SoftMask = state.SavePlugin;
                ptr.CTM = new PdfMatrix(state.CTM);
                handlerPosition.Next = ptr;
                handlerPosition = ptr;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildTeltanex(PdfRenderingGraphicsState state)
        {
            // Unlike the begin/end pair, this appends a node even when state.SavePlugin is null,
            // so a null soft mask is recorded too.
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            ptr.DisplayItem = state.SavePlugin;
            ptr.SoftMask = state.SavePlugin;
            ptr.CTM = new PdfMatrix(state.CTM);
            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        // addTransparencyGroup
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideAddin(Double[] firstValues, Double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // The array order is group, secondValues, firstValues, which reverses the parameter
            // order of the two value arrays; readers of this node must index it in that order.
            ptr.DisplayItem = new Object[]
            {
                group,
                secondValues,
                firstValues
            };
            ptr.CTM = new PdfMatrix(state.CTM);
            ptr.Alpha = state.FillAlpha;
            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;
            handlerPosition.Next = ptr;
            handlerPosition = ptr;
            // The node has already captured the current fill alpha, blend mode and soft mask. The
            // state is now reset to alpha 1.0, Normal blending and no soft mask, so nodes appended
            // from this state inside the group do not carry them again; CheckPath does not put
            // them back.
            state.FillAlpha = 1.0;
            state.StrokeAlpha = 1.0;
            state.BlendMode = PdfBlendMode.Normal;
            state.SavePlugin = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckPath(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            ptr.DisplayItem = group;
            // The end node uses a default PdfMatrix and records the state's fill alpha, blend mode
            // and soft mask as they stand at the end call.
            ptr.CTM = new PdfMatrix();
            ptr.Alpha = state.FillAlpha;
            ptr.BlendMode = state.BlendMode;
            ptr.SoftMask = state.SavePlugin;
            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ChangeVector()
        {
            // ParseComplete carries only its command, but appending it still moves the tail, so
            // any later call would add nodes after it.
            PdfRenderNode ptr = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            handlerPosition.Next = ptr;
            handlerPosition = ptr;
        }
    }
}
