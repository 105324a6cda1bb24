/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects for later playback.
 * The constructor sets outputEnabled as the list head and versionEnabled as its tail. Every
 * override builds one node for one operation (save, restore, stroke, fill, clip, shading, image,
 * pattern, soft mask, transparency group, end of parse), copies the parts of the
 * PdfRenderingGraphicsState that operation needs, links the node after the tail and moves the tail
 * to it. Nodes therefore appear in call order, and the list is only ever appended to. A few calls
 * also change the state they are given.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class ContextSettings : LineService
    {
        internal ContextSettings(PdfRenderNode firstNode)
        {
            // A null first node is replaced by a None node, so the head and tail are never null
            // and every append can write versionEnabled.Next without a check.
            outputEnabled = firstNode ?? new PdfRenderNode(PdfRenderCommand.None);
            // The tail starts at the head, and each later append moves it forward.
            versionEnabled = outputEnabled;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployCommand(PdfRenderingGraphicsState state)
        {
            // The save node takes the stroke colour space, colour, alpha and pattern, but none of
            // the fill values, along with the CTM, blend mode and soft mask.
            var node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

            node.DisplayItem = state.HideDevice;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SelectCondition;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateClient(PdfRenderingGraphicsState state)
        {
            // Restore records the same fields as save, read from the state as it stands at this
            // call.
            var node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

            node.DisplayItem = state.HideDevice;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SelectCondition;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigateFunction(PdfRenderingGraphicsState state)
        {
            // Only the CTM and blend mode are recorded; colour, alpha and soft mask are left unset
            // on this node.
            var node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void EnableCondition(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flagged)
        {
            var node = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // ShowToolbox writes the path's bounds, in path space, into the four corner fields by
            // reference.
            path.ShowToolbox(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            // Half the line width is added on every side because a stroke reaches that far past
            // the path. Example: bounds (0,0)-(10,10) with width 2 become (-1,-1)-(11,11).
            double dt = state.LineWidth / 2;
            node.LLX -= dt;
            node.LLY -= dt;
            node.URX += dt;
            node.URY += dt;

            double x, y;
            // Both corners go through the CTM, and min/max puts them back in order so that a
            // flipping matrix still gives LL below UR. Example: with scale (1,-1), (-1,-1) and
            // (11,11) map to (-1,1) and (11,-11), giving LL (-1,-11) and UR (11,1).
            state.CTM.TransformPoint(node.LLX, node.LLY, out x, out y);
            double x2, y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = System.Math.Min(x, x2);
            node.LLY = System.Math.Min(y, y2);
            node.URX = System.Math.Max(x, x2);
            node.URY = System.Math.Max(y, y2);

            node.DisplayItem = path.JoinPackage();
            node.CTM = new PdfMatrix(state.CTM);

            // Bit 0x1 is the only flag that a stroke node sets.
            if (flagged)
            {
                node.Flags = 1;
            }

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            node.StrokeCtx = new StrokeContext();

            node.StrokeCtx.LineJoin = state.LineJoin;
            node.StrokeCtx.LineCap = state.LineCap;
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;

            // The per-stroke counters and toggles start at zero or false; only join, cap, width,
            // miter limit and dash settings come from the state.
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = state.DashPattern;
            node.StrokeCtx.DashPhase = state.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SelectCondition;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            var node = new PdfRenderNode(PdfRenderCommand.FillPath);

            // Fill bounds are transformed the same way as stroke bounds, but without the
            // line-width margin.
            path.ShowToolbox(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double x, y;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x, out y);
            double x2, y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = System.Math.Min(x, x2);
            node.LLY = System.Math.Min(y, y2);
            node.URX = System.Math.Max(x, x2);
            node.URY = System.Math.Max(y, y2);

            node.DisplayItem = path.JoinPackage();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SelectCondition;

            // Flags form a bit set: 0x1 when flagged and 0x2 for even-odd, so a flagged even-odd
            // fill gives 3.
            node.Flags = 0;

            if (flagged) node.Flags += 0x1;
            if (fillMode == PdfFillMode.EvenOdd) node.Flags += 0x2;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flagged)
        {
            // Each clip call raises the clip depth in the shared state by one; nothing in this
            // class lowers it.
            state.ClipDepth++;

            var node = new PdfRenderNode(PdfRenderCommand.ClipPath);

            // Clip nodes carry no bounding box and no pattern.
            node.DisplayItem = path.JoinPackage();
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SelectCondition;

            node.Flags = 0;

            if (fillMode == PdfFillMode.EvenOdd) node.Flags += 0x2;

            if (flagged)
            {
                node.Flags += 0x1;
                // The low byte of ToggleAspect is stored in bits 24 to 31, and only when flagged.
                // Example: ToggleAspect 5 with a flagged even-odd clip gives 0x05000000 + 0x1 +
                // 0x2 = 0x05000003.
                uint aspect = (uint)state.ToggleAspect & 0xFF;
                node.Flags += aspect << 24;
            }

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectToolbar(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // As with the fill clip, the stroke clip raises ClipDepth before the node is built.
            state.ClipDepth++;

            var node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            // Unlike the stroked path, this clip node records no bounds, flags or pattern.
            node.DisplayItem = path.JoinPackage();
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
            node.SoftMask = state.SelectCondition;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloneDrive(GraphicShading shading, PdfRenderingGraphicsState state, bool flagged, bool useStrokeAlpha)
        {
            var node = new PdfRenderNode(PdfRenderCommand.FillShading);

            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            // useStrokeAlpha selects the stroke alpha; otherwise the fill alpha is used. No
            // colour, colour space or pattern is recorded.
            node.Alpha = !useStrokeAlpha ? state.FillAlpha : state.StrokeAlpha;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SelectCondition;

            // Bit 0x4 marks a flagged shading and is added to whatever Flags holds after
            // construction, kept apart from the path bits 0x1 and 0x2.
            if (flagged) node.Flags += 0x4;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinPackage(GraphicImage image, PdfRenderingGraphicsState state)
        {
            var node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SelectCondition;

            // Bit 0x10 is ORed in for a plain image; the flagged bit is never set here.
            node.Flags |= 0x10;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeployWindow(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Unlike a plain image, a mask node also carries the fill colour space, colour and
            // pattern alongside the fill alpha.
            var node = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SelectCondition;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceMenu(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            var node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            // The tile start records the pattern, CTM and soft mask, but no colour or alpha.
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.SelectCondition;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseActivity(GraphicPattern pattern)
        {
            var node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

            node.DisplayItem = pattern;
            // This call takes no state, so its CTM is a default-constructed matrix. The pattern is
            // the only link back to the matching BeginPatternTile node.
            node.CTM = new PdfMatrix();

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TogglePage(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool isStroke)
        {
            var node = new PdfRenderNode(PdfRenderCommand.RenderPattern);

            // DisplayItem is a two-element array: the path package first, then the stroke or fill
            // pattern chosen by isStroke.
            node.DisplayItem = new object[] { path.JoinPackage(), isStroke ? state.StrokePattern : state.FillPattern };
            node.CTM = new PdfMatrix(state.CTM);
            // Flags is assigned here, not added to: 8 for a stroke and 0 for a fill.
            node.Flags = (uint)(isStroke == false ? 0 : 8);

            // Only the width and miter limit go into the stroke context; join, cap and dash are
            // left unset.
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = isStroke ? state.StrokeAlpha : state.FillAlpha;
            node.SoftMask = state.SelectCondition;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitStub(double[] values, PdfRenderingGraphicsState state)
        {
            // When the state has no soft mask, no node is written and the call does nothing.
            if (state.SelectCondition != null)
            {
                var node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

                // DisplayItem holds the mask first and the values second.
                node.DisplayItem = new object[] { state.SelectCondition, values };
                node.SoftMask = state.SelectCondition;
                node.CTM = new PdfMatrix(state.CTM);

                versionEnabled.Next = node;
                versionEnabled = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeLine(PdfRenderingGraphicsState state)
        {
            // End uses the same test as begin, so a begin/end pair stays balanced only while
            // SelectCondition keeps the same null-ness between the two calls.
            if (state.SelectCondition != null)
            {
                var node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

                node.DisplayItem = state.SelectCondition;
                node.SoftMask = state.SelectCondition;
                node.CTM = new PdfMatrix(state.CTM);

                versionEnabled.Next = node;
                versionEnabled = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishGroup(PdfRenderingGraphicsState state)
        {
            // Unlike begin and end, this node is written even when SelectCondition is null, and
            // then it carries a null mask.
            var node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

            node.DisplayItem = state.SelectCondition;
            node.SoftMask = state.SelectCondition;
            node.CTM = new PdfMatrix(state.CTM);

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenPane(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            var node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

            // The array order is group, secondValues, firstValues, which is the reverse of the
            // parameter order.
            node.DisplayItem = new object[] { group, secondValues, firstValues };
            node.CTM = new PdfMatrix(state.CTM);
            // Alpha, blend mode and soft mask are read into the node before the reset below, so
            // the node keeps the values that were active outside the group.
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SelectCondition;

            versionEnabled.Next = node;
            versionEnabled = node;

            // The state is then reset to alpha 1, Normal blend and no soft mask, so operations
            // inside the group record neutral values. Moving the reset above the node would lose
            // the outer values.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.SelectCondition = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemovePane(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            var node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

            // The end node takes alpha, blend mode and soft mask from the state as it stands at
            // this call; after OpenPane those are the reset values unless the state has been
            // changed since.
            node.DisplayItem = group;
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.SelectCondition;

            versionEnabled.Next = node;
            versionEnabled = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExitTextFile()
        {
            // The ParseComplete node carries no state and closes the recorded sequence.
            var node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            versionEnabled.Next = node;
            versionEnabled = node;
        }
    }
}
