/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects instead of drawing
 * them. windowEnabled holds the first node and lineHeader the last. Each override builds one node
 * for its command, fills it from the PdfRenderingGraphicsState and its other arguments, links it
 * after lineHeader and moves lineHeader onto it, so nodes stay in call order. Path fill and stroke
 * nodes also get a device-space bounding box. Flags bits carry options: 1 for stroke adjustment or
 * a clip reference, 2 for a winding fill, 4 for do-not-cache, 8 for a stroke pattern and 16 for an
 * image, with a clip reference value in the top byte.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TreeNodeResolver : PaneStack
    {
        internal TreeNodeResolver(PdfRenderNode startNode)
        {
            // A null start node is replaced by an empty node with command None. The list therefore
            // always has a head, and appending never meets a null tail. Head and tail begin as the
            // same node.
            this.windowEnabled = startNode == null ? new PdfRenderNode(PdfRenderCommand.None) : startNode;
            this.lineHeader = this.windowEnabled;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildDomain(PdfRenderingGraphicsState state)
        {
            // Save and restore nodes carry the stroke-side colour space, colour, alpha and
            // pattern, together with the blend mode and soft mask current at that point.
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            parseRes.DisplayItem = state.SortTreeNode;
            parseRes.CTM = new PdfMatrix(state.CTM);
            parseRes.ColorSpace = state.StrokeColorSpace;
            parseRes.Color = state.StrokeColor;
            parseRes.Alpha = state.StrokeAlpha;
            parseRes.Pattern = state.StrokePattern;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;
            // Every override ends with this append. Without the second assignment, the next append
            // would overwrite this node's Next and drop the node it had just linked.
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ListMenuItem(PdfRenderingGraphicsState state)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            parseRes.DisplayItem = state.SortTreeNode;
            parseRes.CTM = new PdfMatrix(state.CTM);
            parseRes.ColorSpace = state.StrokeColorSpace;
            parseRes.Color = state.StrokeColor;
            parseRes.Alpha = state.StrokeAlpha;
            parseRes.Pattern = state.StrokePattern;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void BuildAspect(PdfRenderingGraphicsState state)
        {
            // A blend mode change records only the matrix and the blend mode. Colour, alpha and
            // soft mask stay as the new node has them.
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            parseRes.CTM = new PdfMatrix(state.CTM);
            parseRes.BlendMode = state.BlendMode;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void EditPartition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool strokeAdjustment)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // The path's ListMenuItem receives the node's four box fields by ref. The values it
            // leaves there are treated as the lower-left and upper-right corners in user space.
            path.ListMenuItem(ref parseRes.LLX, ref parseRes.LLY, ref parseRes.URX, ref parseRes.URY);

            // The box grows by half the line width on each side before it is transformed, so the
            // stroke's thickness falls inside it. Width 4 turns (0,0)-(10,5) into (-2,-2)-(12,7).
            double value = state.LineWidth / 2;
            parseRes.LLX -= value;
            parseRes.LLY -= value;
            parseRes.URX += value;
            parseRes.URY += value;
            double pointX_1, pointY_1;
            state.CTM.TransformPoint(parseRes.LLX, parseRes.LLY, out pointX_1, out pointY_1);

            double pointX_2, pointY_2;
            state.CTM.TransformPoint(parseRes.URX, parseRes.URY, out pointX_2, out pointY_2);

            // Min and max reorder the two transformed corners so LL stays at or below UR even when
            // the CTM flips an axis. With a CTM that scales x by -2, corners (0,0) and (10,5)
            // become (0,0) and (-20,5), giving LLX -20 and URX 0.
            parseRes.LLX = Math.Min(pointX_1, pointX_2);
            parseRes.LLY = Math.Min(pointY_1, pointY_2);

            parseRes.URX = Math.Max(pointX_1, pointX_2);
            parseRes.URY = Math.Max(pointY_1, pointY_2);


            parseRes.DisplayItem = path.NavigatePackage();
            parseRes.CTM = new PdfMatrix(state.CTM);
            // With stroke adjustment, Flags becomes exactly 1. Otherwise it keeps the value the
            // new node starts with.
            if (strokeAdjustment)
            {
                parseRes.Flags = 1u;
            }
            parseRes.ColorSpace = state.StrokeColorSpace;
            parseRes.Color = state.StrokeColor;

            parseRes.Alpha = state.StrokeAlpha;
            parseRes.Pattern = state.StrokePattern;
            // The stroke context takes join, cap, width, miter limit and dash settings from the
            // state. Its Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false for every
            // node.
            parseRes.StrokeCtx = new StrokeContext();
            parseRes.StrokeCtx.LineJoin = state.LineJoin;
            parseRes.StrokeCtx.LineCap = state.LineCap;
            parseRes.StrokeCtx.LineWidth = state.LineWidth;
            parseRes.StrokeCtx.MiterLimit = state.MiterLimit;
            parseRes.StrokeCtx.Sn = 0;
            parseRes.StrokeCtx.Bn = 0;
            parseRes.StrokeCtx.IsDot = false;
            parseRes.StrokeCtx.DashPattern = state.DashPattern;
            parseRes.StrokeCtx.DashPhase = state.DashPhase;
            parseRes.StrokeCtx.Toggle = false;
            parseRes.StrokeCtx.Offset = 0;
            parseRes.StrokeCtx.Phase = 0;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SplitMenu(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool strokeAdjustment)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.FillPath);
            // Unlike StrokePath, this box is not widened by the line width before the transform.
            path.ListMenuItem(ref parseRes.LLX, ref parseRes.LLY, ref parseRes.URX, ref parseRes.URY);

            double pointX_1, pointY_1;
            state.CTM.TransformPoint(parseRes.LLX, parseRes.LLY, out pointX_1, out pointY_1);

            double pointX_2, pointY_2;
            state.CTM.TransformPoint(parseRes.URX, parseRes.URY, out pointX_2, out pointY_2);

            parseRes.LLX = Math.Min(pointX_1, pointX_2);
            parseRes.LLY = Math.Min(pointY_1, pointY_2);

            parseRes.URX = Math.Max(pointX_1, pointX_2);
            parseRes.URY = Math.Max(pointY_1, pointY_2);


            parseRes.DisplayItem = path.NavigatePackage();
            parseRes.CTM = new PdfMatrix(state.CTM);
            // Fill nodes take the fill-side colour space, colour, alpha and pattern, where stroke
            // nodes take the stroke side.
            parseRes.ColorSpace = state.FillColorSpace;
            parseRes.Color = state.FillColor;

            parseRes.Alpha = state.FillAlpha;
            parseRes.Pattern = state.FillPattern;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;
            // Flags is reset first so the additions below form the whole value. Stroke adjustment
            // adds 1 and a winding fill adds 2, so both together give 3.
            parseRes.Flags = 0;

            if (strokeAdjustment)
                parseRes.Flags += 1u;
            if (fillMode == PdfFillMode.Winding)
                parseRes.Flags += 2u;

            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UnregisterMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool useReference)
        {
            // The state's ClipDepth is raised before the node is recorded, so every clip call
            // leaves the state one level deeper. Clip nodes get no bounding box.
            state.ClipDepth++;

            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.ClipPath);
            parseRes.DisplayItem = path.NavigatePackage();
            parseRes.CTM = new PdfMatrix(state.CTM);
            parseRes.ColorSpace = state.FillColorSpace;
            parseRes.Color = state.FillColor;
            parseRes.Alpha = state.FillAlpha;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;
            parseRes.Flags = 0;

            if (fillMode == PdfFillMode.Winding)
                parseRes.Flags += 2u;
            // A reference clip sets bit 1 and stores the low byte of state.SearchReference in bits
            // 24-31. A winding clip with SearchReference 0x1234 gets 2 + 1 + (0x34 << 24) =
            // 0x34000003.
            if (useReference)
            {
                parseRes.Flags++;
                uint value = (uint)(state.SearchReference & 0xFF);
                parseRes.Flags += value << 24;
            }
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SaveReference(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Like UnregisterMethod, this raises ClipDepth before recording. The node gets the
            // stroke colour and a stroke context built as in EditPartition, but no pattern.
            state.ClipDepth++;

            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            parseRes.DisplayItem = path.NavigatePackage();
            parseRes.CTM = new PdfMatrix(state.CTM);
            parseRes.ColorSpace = state.StrokeColorSpace;
            parseRes.Color = state.StrokeColor;
            parseRes.Alpha = state.StrokeAlpha;
            parseRes.StrokeCtx = new StrokeContext();
            parseRes.StrokeCtx.LineJoin = state.LineJoin;
            parseRes.StrokeCtx.LineCap = state.LineCap;

            parseRes.StrokeCtx.LineWidth = state.LineWidth;
            parseRes.StrokeCtx.MiterLimit = state.MiterLimit;
            parseRes.StrokeCtx.Sn = 0;
            parseRes.StrokeCtx.Bn = 0;
            parseRes.StrokeCtx.IsDot = false;
            parseRes.StrokeCtx.DashPattern = state.DashPattern;
            parseRes.StrokeCtx.DashPhase = state.DashPhase;
            parseRes.StrokeCtx.Toggle = false;
            parseRes.StrokeCtx.Offset = 0;
            parseRes.StrokeCtx.Phase = 0;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortDevice(GraphicShading shading, PdfRenderingGraphicsState state, bool doNotCache, bool useStroke)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.FillShading);
            parseRes.DisplayItem = shading;
            parseRes.CTM = new PdfMatrix(state.CTM);
            // Alpha comes from the stroke side when useStroke is set and from the fill side
            // otherwise.
            parseRes.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;

            // doNotCache adds 4 to the node's Flags.
            if (doNotCache)
                parseRes.Flags += 4u;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OpenContext(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.FillImage);
            parseRes.DisplayItem = image;
            parseRes.CTM = new PdfMatrix(state.CTM);
            parseRes.Alpha = state.FillAlpha;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;
            // Image nodes are marked with bit 16 and record no colour or colour space.
            // SaveProject's FillImageMask node, by contrast, also records the fill colour space,
            // colour and pattern.
            parseRes.Flags |= 16u;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SaveProject(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            parseRes.DisplayItem = image;
            parseRes.CTM = new PdfMatrix(state.CTM);
            parseRes.ColorSpace = state.FillColorSpace;
            parseRes.Color = state.FillColor;
            parseRes.Alpha = state.FillAlpha;
            parseRes.Pattern = state.FillPattern;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void IncreaseGroup(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            // A pattern tile start records only the pattern, the matrix and the soft mask.
            parseRes.DisplayItem = pattern;
            parseRes.CTM = new PdfMatrix(state.CTM);
            parseRes.SoftMask = state.ConnectStub;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void IncreaseConfig(GraphicPattern pattern)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            parseRes.DisplayItem = pattern;
            // The closing tile node gets a newly built default PdfMatrix, since this call receives
            // no state.
            parseRes.CTM = new PdfMatrix();
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ClearPlugin(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array. The first element is the path's NavigatePackage
            // result; the second is the stroke pattern when useStroke is set, or the fill pattern
            // otherwise.
            parseRes.DisplayItem = new object[]{path.NavigatePackage(), useStroke ? state.StrokePattern : state.FillPattern};
            parseRes.CTM = new PdfMatrix(state.CTM);
            // Bit 8 marks a stroked pattern, and only the width and miter limit go into the stroke
            // context.
            parseRes.Flags = (uint)(useStroke ? 8 : 0);
            parseRes.StrokeCtx = new StrokeContext();
            parseRes.StrokeCtx.LineWidth = state.LineWidth;
            parseRes.StrokeCtx.MiterLimit = state.MiterLimit;
            parseRes.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;
            parseRes.SoftMask = state.ConnectStub;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CleanPackage(double[] bounds, PdfRenderingGraphicsState state)
        {
            // Begin and end soft mask nodes are appended only when the state has a soft mask, so a
            // call without one adds nothing to the list.
            if (state.ConnectStub != null)
            {
                PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // DisplayItem pairs the soft mask with the bounds array passed in.
                parseRes.DisplayItem = new object[]{state.ConnectStub, bounds};
                parseRes.SoftMask = state.ConnectStub;
                parseRes.CTM = new PdfMatrix(state.CTM);
                lineHeader.Next = parseRes;
                lineHeader = parseRes;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RegisterResource(PdfRenderingGraphicsState state)
        {
            if (state.ConnectStub != null)
            {
                PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                parseRes.DisplayItem = state.ConnectStub;
                parseRes.SoftMask = state.ConnectStub;
                parseRes.CTM = new PdfMatrix(state.CTM);
                lineHeader.Next = parseRes;
                lineHeader = parseRes;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void TestIcon(PdfRenderingGraphicsState state)
        {
            // Unlike the begin and end soft mask calls, this records a node even when ConnectStub
            // is null.
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            parseRes.DisplayItem = state.ConnectStub;
            parseRes.SoftMask = state.ConnectStub;
            parseRes.CTM = new PdfMatrix(state.CTM);
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildOutline(double[] bounds, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem holds the group, the matrix array and the bounds array, in that order.
            parseRes.DisplayItem = new object[]{group, matrix, bounds};
            parseRes.CTM = new PdfMatrix(state.CTM);
            parseRes.Alpha = state.FillAlpha;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;

            // The group's fill alpha, blend mode and soft mask are recorded on the begin node
            // first. The state is then set to alpha 1, blend mode 0 and no soft mask, so nodes
            // recorded inside the group carry these neutral values. Nothing in this method puts
            // the old values back.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = 0;
            state.ConnectStub = null;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void HideProcess(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            parseRes.DisplayItem = group;
            // The end node gets a newly built default matrix plus the state's current fill alpha,
            // blend mode and soft mask.
            parseRes.CTM = new PdfMatrix();
            parseRes.Alpha = state.FillAlpha;
            parseRes.BlendMode = state.BlendMode;
            parseRes.SoftMask = state.ConnectStub;
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void OpenMenuItem()
        {
            // The final node carries only its command and no state.
            PdfRenderNode parseRes = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            lineHeader.Next = parseRes;
            lineHeader = parseRes;
        }
    }
}
