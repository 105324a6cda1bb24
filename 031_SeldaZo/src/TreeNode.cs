/*
 * Records drawing operations as a singly linked list of PdfRenderNode commands instead of drawing
 * them. The constructor makes the given node, or a new None node, both the head (versionAvailable)
 * and the tail (lockEnabled). Every override then builds one node, copies the values it needs out
 * of the graphics state, sets it as the tail's Next and moves the tail to it, so nodes keep call
 * order. The two clip methods and the transparency-group start are the only ones that also change
 * the state they are given.
 */
using System;
using System.ComponentModel;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class TreeNode : PaneScope
    {
        /// <summary>
        /// A null rootNode still yields a real head node, so later appends never meet a null
        /// lockEnabled.
        /// </summary>
        internal TreeNode(PdfRenderNode rootNode)
        {
            versionAvailable = rootNode != null ? rootNode :  new PdfRenderNode(PdfRenderCommand.None);            
            lockEnabled = versionAvailable;
        }
        /*********************
         * 不涉及底层Surface的操作只做命令的保存
         * 
         */
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateIcon(PdfRenderingGraphicsState state)
        {
            // Color Alpha BlendMode SoftMask
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.UnregisterMenuItem;
            // A new PdfMatrix is built from the CTM, so the node holds its own matrix object
            // rather than the state's.
            node.CTM = new PdfMatrix(state.CTM);
            // Save records the stroke colour space, colour, alpha and pattern, not the fill ones,
            // together with blend mode and soft mask.
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableDomain;
            // Link from the old tail first, then move the tail. Swapping these two lines would
            // make the new node point to itself and leave it unlinked from the list.
            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveDevice(PdfRenderingGraphicsState state)
        {
            // Restore captures the same set of fields as the save node, read from the state as it
            // is at this call.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.UnregisterMenuItem;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableDomain;
            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenCommand(PdfRenderingGraphicsState state)
        {
            // BlendMode
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            // Only the CTM and blend mode are filled in; other node fields keep whatever the
            // PdfRenderNode constructor gives them.
            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;
            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenDockingPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool overprint)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // Fills the node's box with the path's extent by ref; the code below treats these
            // values as not yet transformed by the CTM.
            path.DetachTeltanex(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            // Half the line width is added on every side because a stroke reaches that far from
            // the path. For example, box (0,0)-(10,10) with width 2 becomes (-1,-1)-(11,11).
            double lineSize = state.LineWidth / 2;
            node.LLX -= lineSize;
            node.LLY -= lineSize;
            node.URX += lineSize;
            node.URY += lineSize;

            double xLL, yLL, xUR, yUR, xLR, yLR, xUL, yUL;

            // All four corners are transformed, so under rotation or skew the box still covers
            // the whole stroke.
            state.CTM.TransformPoint(node.LLX, node.LLY, out xLL, out yLL);
            state.CTM.TransformPoint(node.URX, node.URY, out xUR, out yUR);
            state.CTM.TransformPoint(node.URX, node.LLY, out xLR, out yLR);
            state.CTM.TransformPoint(node.LLX, node.URY, out xUL, out yUL);

            // The box is the min and max over the four transformed corners. With a CTM that scales
            // by 2, the example above becomes (-2,-2)-(22,22).
            node.LLX = Math.Min(Math.Min(xLL, xUR), Math.Min(xLR, xUL));
            node.LLY = Math.Min(Math.Min(yLL, yUR), Math.Min(yLR, yUL));
            node.URX = Math.Max(Math.Max(xLL, xUR), Math.Max(xLR, xUL));
            node.URY = Math.Max(Math.Max(yLL, yUR), Math.Max(yLR, yUL));
            node.DisplayItem = path.BatchBuildIcon();

            node.CTM = new PdfMatrix(state.CTM);
            // Color BlendMode SoftMask

            if (overprint == true)
            {
                // Flags is set only when overprint is true; otherwise it keeps the constructor's
                // value.
                node.Flags = 1;     // StrokeOverprint
            }

            // Color
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            // StrokeContext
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

            // BlendMode SoftMask
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableDomain;

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool overprint)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);

            // Unlike the stroke case, this box is not widened by the line width before its four
            // corners are transformed.
            path.DetachTeltanex(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double xLL, yLL, xUR, yUR, xLR, yLR, xUL, yUL;

            state.CTM.TransformPoint(node.LLX, node.LLY, out xLL, out yLL);
            state.CTM.TransformPoint(node.URX, node.URY, out xUR, out yUR);
            state.CTM.TransformPoint(node.URX, node.LLY, out xLR, out yLR);
            state.CTM.TransformPoint(node.LLX, node.URY, out xUL, out yUL);

            node.LLX = Math.Min(Math.Min(xLL, xUR), Math.Min(xLR, xUL));
            node.LLY = Math.Min(Math.Min(yLL, yUR), Math.Min(yLR, yUL));
            node.URX = Math.Max(Math.Max(xLL, xUR), Math.Max(xLR, xUL));
            node.URY = Math.Max(Math.Max(yLL, yUR), Math.Max(yLR, yUL));
            node.DisplayItem = path.BatchBuildIcon();
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableDomain;

            // Flags is reset and then built as bits: 1 for overprint and 2 for even-odd. Overprint
            // with EvenOdd gives 3; any other fill mode without overprint gives 0.
            node.Flags = 0;
            if (overprint == true)
            {
                node.Flags++;   // FillOverprint
            }
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2;    // EvenOdd
            }

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeServer(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool hasFillColor)
        {
            // ClipDepth is raised on the caller's state before the node is built, so the state
            // counts this clip as soon as it is recorded.
            state.ClipDepth++;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            // Clip nodes get no bounding box; LLX through URY stay at the constructor's values.
            node.DisplayItem = path.BatchBuildIcon();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableDomain;

            // Bits are 2 for even-odd, 1 for fill colour present and, only with a fill colour, the
            // low byte of SplitLine in bits 24 to 31. For example, EvenOdd with a fill colour and
            // SplitLine 0x134 gives 2 + 1 + (0x34 << 24) = 0x34000003.
            node.Flags = 0;
            if (fillMode == PdfFillMode.EvenOdd)
            {
                node.Flags += 2;    // EvenOdd
            }
            if (hasFillColor == true)
            {
                node.Flags += 1;   // hasFillColor

                UInt32 number = (UInt32)(state.SplitLine & 0xFF);
                node.Flags += number << 24;     // numFlatness
            }

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestFunction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Raises ClipDepth like the fill clip. The stroke settings are copied in full but,
            // unlike StrokePath, no pattern or box is recorded.
            state.ClipDepth++;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.BatchBuildIcon();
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
            node.SoftMask = state.EnableDomain;

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideEditor(GraphicShading shading, PdfRenderingGraphicsState state, bool useBBox, bool stroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            // The stroke flag only chooses which alpha is stored; no colour fields are set on this
            // node.
            node.Alpha = stroke == false ? state.FillAlpha : state.StrokeAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableDomain;

            if (useBBox == true)
            {
                // Bit 4 is added to the constructor's Flags value rather than replacing it.
                node.Flags += 4;    // useBBox
            }

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildIcon(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableDomain;

            // 0x10 is ORed in, keeping any other bits the node already has.
            node.Flags = node.Flags | 0x10;     // numComps = 1

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildPage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Unlike FillImage, the mask node also carries the fill colour space, colour and
            // pattern.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableDomain;

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceDatabase(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Only the CTM and soft mask are recorded with the pattern; no alpha or blend mode is
            // stored.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.EnableDomain;

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideReference(GraphicPattern pattern)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = pattern;
            // No graphics state is taken, so this node carries only the pattern and this matrix.
            node.CTM = new PdfMatrix();     // 恒等矩阵

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EditBuilder(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);

            // DisplayItem is a two-element array: the path's built item first, then the fill or
            // stroke pattern chosen by stroke.
            node.DisplayItem = new object[] {
                                                path.BatchBuildIcon(),
                                                stroke == false ? state.FillPattern : state.StrokePattern
                                            };
            node.CTM = new PdfMatrix(state.CTM);

            // Flags is 8 in the stroke case and 0 otherwise. The stroke context gets only width
            // and miter limit; its other fields keep StrokeContext defaults.
            node.Flags = stroke == false ? 0 : (UInt32)8;    // Overprint
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = stroke == false ? state.FillAlpha : state.StrokeAlpha;  // StrokeAlpha, FillAlpha
            node.SoftMask = state.EnableDomain;

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterMenuItem(double[] values, PdfRenderingGraphicsState state)
        {
            // No node is added when the state has no soft mask. HideDisk tests the same condition,
            // so begin and end nodes pair up as long as EnableDomain is the same at both calls.
            if (state.EnableDomain != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // DisplayItem holds the mask and then the values.
                node.DisplayItem = new object[] { state.EnableDomain, values };

                node.SoftMask = state.EnableDomain;
                node.CTM = new PdfMatrix(state.CTM);

                lockEnabled.Next = node;
                lockEnabled = node;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideDisk(PdfRenderingGraphicsState state)
        {
            if (state.EnableDomain != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.EnableDomain;

                node.SoftMask = state.EnableDomain;
                node.CTM = new PdfMatrix(state.CTM);

                lockEnabled.Next = node;
                lockEnabled = node;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachActivity(PdfRenderingGraphicsState state)
        {
            // Unlike begin and end, this node is always added, even when EnableDomain is null.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

            node.DisplayItem = state.EnableDomain;
            node.SoftMask = state.EnableDomain;
            node.CTM = new PdfMatrix(state.CTM);

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListAspect(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // The array order is group, secondValues, firstValues, so the two value arrays are
            // stored in reverse of their parameter order.
            node.DisplayItem = new object[] { group, secondValues, firstValues };
            node.CTM = new PdfMatrix(state.CTM);

            // Alpha, blend mode and soft mask are read into the node before the state is reset
            // below. Moving the reset first would store 1, Normal and null instead.
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableDomain;

            lockEnabled.Next = node;
            lockEnabled = node;

            // After this call the state is neutral, so nodes recorded for the group's contents
            // carry alpha 1, Normal blend and no soft mask. Nothing in this class puts the old
            // values back.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.EnableDomain = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateSolution(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            // Alpha, blend mode and soft mask are read from the state as it is now, which after
            // ListAspect means the neutral values unless the caller has set others since.
            node.CTM = new PdfMatrix();

            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableDomain;

            lockEnabled.Next = node;
            lockEnabled = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateFunction()
        {
            // Carries no data and is appended like any other node, so it is last only if no
            // further calls follow.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            lockEnabled.Next = node;
            lockEnabled = node;
        }
    }
}
