/*
 * Records drawing and state-change operations as PdfRenderNode entries appended in call order to
 * the chain inherited from ConfigProvider. Each override creates one node for one PdfRenderCommand
 * and fills it from the PdfRenderingGraphicsState passed in. That data can include a new PdfMatrix
 * built from the state's CTM, colour, alpha, pattern, blend mode, the EnablePlugin soft mask, and
 * a Flags word. Path-based overrides take their display item from the path's ClosePane result.
 * Stroke and fill overrides also store a bounding box transformed into device space. Paired calls
 * must match in order for the chain to stay balanced: save/restore, pattern tile begin/end, soft
 * mask begin/end and transparency group begin/end. The soft mask begin/end overrides add a node
 * only when EnablePlugin is non-null, and the transparency group begin also resets parts of the
 * caller's state. DisconnectCondition closes the list.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Xamarin.iOS
{
    internal class DialogInfo : ConfigProvider
    {       

        internal DialogInfo(PdfRenderNode previousOutput)
        {          
            // A supplied node becomes both head and tail, so the first append overwrites its Next.
            // A null argument gets a fresh None placeholder instead.
            this.firstColor = previousOutput != null ? previousOutput : new PdfRenderNode(PdfRenderCommand.None);
            this.rootSession = this.firstColor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowQueue(PdfRenderingGraphicsState previousOutput)
        {
            // The save node snapshots the stroke-side colour, alpha and pattern together with the
            // CTM. This lets a consumer see the state in force at the save point.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = previousOutput.AddCondition;
            node.CTM = new PdfMatrix(previousOutput.CTM);
            node.ColorSpace = previousOutput.StrokeColorSpace;
            node.Color = previousOutput.StrokeColor;
            node.Alpha = previousOutput.StrokeAlpha;
            node.Pattern = previousOutput.StrokePattern;
            node.BlendMode = previousOutput.BlendMode;
            node.SoftMask = previousOutput.EnablePlugin;

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildAddin(PdfRenderingGraphicsState previousOutput)
        {
            // Restore carries the same stroke-side fields as save, taken from the state after it
            // has been restored.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = previousOutput.AddCondition;
            node.CTM = new PdfMatrix(previousOutput.CTM);
            node.ColorSpace = previousOutput.StrokeColorSpace;
            node.Color = previousOutput.StrokeColor;
            node.Alpha = previousOutput.StrokeAlpha;
            node.Pattern = previousOutput.StrokePattern;
            node.BlendMode = previousOutput.BlendMode;
            node.SoftMask = previousOutput.EnablePlugin;

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RebuildTextFile(PdfRenderingGraphicsState previousOutput)
        {
            // This node carries only a CTM and the blend mode, with no colour or soft mask.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(previousOutput.CTM);
            node.BlendMode = previousOutput.BlendMode;

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterAssembly(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock, bool lastNames)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // RebuildAddin on the path writes its untransformed extent into the node's LLX, LLY,
            // URX and URY fields by reference.
            previousOutput.RebuildAddin(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // Half the line width is added on every side so the box covers the stroke. For
            // example, a path box (0,0)-(10,10) with LineWidth 2 becomes (-1,-1)-(11,11), and
            // under a CTM that scales by 2 it becomes (-2,-2)-(22,22).
            double lineWidth2 = activeLock.LineWidth / 2.0;
            node.LLX -= lineWidth2;
            node.LLY -= lineWidth2;
            node.URX += lineWidth2;
            node.URY += lineWidth2;

            double llx;
            double lly;
            // All four corners are transformed, so with rotation or skew the box is still
            // the full transformed extent.
            activeLock.CTM.TransformPoint(node.LLX, node.LLY, out llx, out lly);
            double urx;
            double ury;
            activeLock.CTM.TransformPoint(node.URX, node.URY, out urx, out ury);
            double ulx;
            double uly;
            activeLock.CTM.TransformPoint(node.LLX, node.URY, out ulx, out uly);
            double lrx;
            double lry;
            activeLock.CTM.TransformPoint(node.URX, node.LLY, out lrx, out lry);
            node.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            node.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            node.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            node.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

            node.DisplayItem = previousOutput.ClosePane();
            node.CTM = new PdfMatrix(activeLock.CTM);

            // Bit 0x01 is set only when lastNames is true. Otherwise Flags keeps whatever value
            // the constructor gave it.
            if (lastNames)
            {
                node.Flags = 0x01;
            }

            node.ColorSpace = activeLock.StrokeColorSpace;
            node.Color = activeLock.StrokeColor;
            node.Alpha = activeLock.StrokeAlpha;

            node.Pattern = activeLock.StrokePattern;

            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = activeLock.LineJoin;
            node.StrokeCtx.LineCap = activeLock.LineCap;
            node.StrokeCtx.LineWidth = activeLock.LineWidth;
            node.StrokeCtx.MiterLimit = activeLock.MiterLimit;
            // The dash-tracking fields (Sn, Bn, IsDot, Toggle, Offset, Phase) start at zero or
            // false for each stroke node. Only DashPattern and DashPhase come from the state.
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;

            node.StrokeCtx.DashPattern = activeLock.DashPattern;
            node.StrokeCtx.DashPhase = activeLock.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0;

            node.BlendMode = activeLock.BlendMode;
            node.SoftMask = activeLock.EnablePlugin;

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeDisk(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock, PdfFillMode lastNames, bool firstColor)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            // The fill box is not widened by the line width; only the path extent is transformed.
            previousOutput.RebuildAddin(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double llx;
            double lly;
            activeLock.CTM.TransformPoint(node.LLX, node.LLY, out llx, out lly);
            double urx;
            double ury;
            activeLock.CTM.TransformPoint(node.URX, node.URY, out urx, out ury);
            double ulx;
            double uly;
            activeLock.CTM.TransformPoint(node.LLX, node.URY, out ulx, out uly);
            double lrx;
            double lry;
            activeLock.CTM.TransformPoint(node.URX, node.LLY, out lrx, out lry);
            node.LLX = Math.Min(Math.Min(llx, urx), Math.Min(ulx, lrx));
            node.LLY = Math.Min(Math.Min(lly, ury), Math.Min(uly, lry));
            node.URX = Math.Max(Math.Max(llx, urx), Math.Max(ulx, lrx));
            node.URY = Math.Max(Math.Max(lly, ury), Math.Max(uly, lry));

            node.DisplayItem = previousOutput.ClosePane();
            node.CTM = new PdfMatrix(activeLock.CTM);

            node.ColorSpace = activeLock.FillColorSpace;
            node.Color = activeLock.FillColor;
            node.Alpha = activeLock.FillAlpha;

            node.Pattern = activeLock.FillPattern;

            node.BlendMode = activeLock.BlendMode;
            node.SoftMask = activeLock.EnablePlugin;

            // Flags is reset before bits are added, so the result is exactly 0x00 to 0x03. Bit
            // 0x01 comes from firstColor and bit 0x02 from the even-odd fill mode; for example,
            // both together give 0x03.
            node.Flags = 0;
            if (firstColor)
            {
                node.Flags += 0x01;
            }
            if (lastNames == PdfFillMode.EvenOdd)
            {
                node.Flags += 0x02;
            }

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildMethod(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock, PdfFillMode lastNames, bool firstColor)
        {
            // The clip depth on the caller's state grows by one before the node is built. A
            // matching decrement has to happen elsewhere when that state is restored.
            activeLock.ClipDepth = activeLock.ClipDepth + 1;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = previousOutput.ClosePane();
            node.CTM = new PdfMatrix(activeLock.CTM);

            node.ColorSpace = activeLock.FillColorSpace;
            node.Color = activeLock.FillColor;
            node.Alpha = activeLock.FillAlpha;

            node.BlendMode = activeLock.BlendMode;
            node.SoftMask = activeLock.EnablePlugin;

            node.Flags = 0;

            if (lastNames == PdfFillMode.EvenOdd)
            {
                node.Flags += 0x02;
            }

            if (firstColor)
            {
                node.Flags += 0x01;
                // Only the low byte of AllocateComponent is kept and placed in the top 8 bits of
                // Flags. For example, AllocateComponent 0x1234 gives clipKey 0x34. With even-odd
                // and firstColor both set, Flags becomes 0x34000003.
                uint clipKey = (uint)(activeLock.AllocateComponent & 0xFF);
                node.Flags += (uint)(clipKey << 24);
            }

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveReference(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock)
        {
            // Stroke clipping also raises ClipDepth. It records the stroke colour and line
            // settings instead of the fill colour and fill rule.
            activeLock.ClipDepth = activeLock.ClipDepth + 1;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = previousOutput.ClosePane();
            node.CTM = new PdfMatrix(activeLock.CTM);

            node.ColorSpace = activeLock.StrokeColorSpace;
            node.Color = activeLock.StrokeColor;
            node.Alpha = activeLock.StrokeAlpha;

            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineJoin = activeLock.LineJoin;
            node.StrokeCtx.LineCap = activeLock.LineCap;
            node.StrokeCtx.LineWidth = activeLock.LineWidth;
            node.StrokeCtx.MiterLimit = activeLock.MiterLimit;
            node.StrokeCtx.Sn = 0;
            node.StrokeCtx.Bn = 0;
            node.StrokeCtx.IsDot = false;

            node.StrokeCtx.DashPattern = activeLock.DashPattern;
            node.StrokeCtx.DashPhase = activeLock.DashPhase;
            node.StrokeCtx.Toggle = false;
            node.StrokeCtx.Offset = 0;
            node.StrokeCtx.Phase = 0;

            node.BlendMode = activeLock.BlendMode;
            node.SoftMask = activeLock.EnablePlugin;

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachConfig(GraphicShading previousOutput, PdfRenderingGraphicsState activeLock, bool lastNames, bool firstColor)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = previousOutput;
            node.CTM = new PdfMatrix(activeLock.CTM);
            // The flag firstColor chooses between stroke alpha and fill alpha. No colour, colour
            // space or pattern is stored, because the shading supplies its own colours.
            node.Alpha = firstColor ? activeLock.StrokeAlpha : activeLock.FillAlpha;

            node.BlendMode = activeLock.BlendMode;
            node.SoftMask = activeLock.EnablePlugin;

            // This uses += rather than assignment, so 0x04 is added to whatever Flags value the
            // new node starts with.
            if (lastNames)
            {
                node.Flags += 0x04;
            }

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DetachMenuItem(GraphicImage previousOutput, PdfRenderingGraphicsState activeLock)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = previousOutput;
            node.CTM = new PdfMatrix(activeLock.CTM);
            node.Alpha = activeLock.FillAlpha;

            node.BlendMode = activeLock.BlendMode;
            node.SoftMask = activeLock.EnablePlugin;

            // Image nodes are marked with bit 0x10. Image masks are not marked, but they carry the
            // fill colour and pattern to paint through the mask.
            node.Flags |= 0x10;

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectImage(GraphicImage previousOutput, PdfRenderingGraphicsState activeLock)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = previousOutput;
            node.CTM = new PdfMatrix(activeLock.CTM);
            node.ColorSpace = activeLock.FillColorSpace;
            node.Color = activeLock.FillColor;
            node.Alpha = activeLock.FillAlpha;
            node.Pattern = activeLock.FillPattern;

            node.BlendMode = activeLock.BlendMode;
            node.SoftMask = activeLock.EnablePlugin;

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void HideReference(GraphicPattern previousOutput, PdfRenderingGraphicsState activeLock)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = previousOutput;
            node.CTM = new PdfMatrix(activeLock.CTM);
            node.SoftMask = activeLock.EnablePlugin;

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowDatabase(GraphicPattern previousOutput)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = previousOutput;
            // The end-of-tile node uses a new default PdfMatrix rather than the state's CTM,
            // because no state is passed in.
            node.CTM = new PdfMatrix();

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void LoadNetwork(ExtensibleGraphicPath previousOutput, PdfRenderingGraphicsState activeLock, PdfMatrix lastNames, bool firstColor)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // The display item is a two-element array: the closed path, then either the stroke
            // pattern or the fill pattern, chosen by firstColor. Bit 0x08 records the same choice
            // in Flags.
            node.DisplayItem = new object[] { previousOutput.ClosePane(), firstColor ? activeLock.StrokePattern : activeLock.FillPattern };
            node.CTM = new PdfMatrix(activeLock.CTM);
            node.Flags = firstColor ? (uint)0x08 : (uint)0;
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = activeLock.LineWidth;
            node.StrokeCtx.MiterLimit = activeLock.MiterLimit;
            node.Alpha = firstColor ? activeLock.StrokeAlpha : activeLock.FillAlpha;
            node.SoftMask = activeLock.EnablePlugin;

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyDevice(double[] previousOutput, PdfRenderingGraphicsState activeLock)
        {
            // Without a soft mask on the state, no BeginSoftMask node is added. The array stored
            // is the mask followed by the caller's double array.
            if (activeLock.EnablePlugin != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                node.DisplayItem = new object[] { activeLock.EnablePlugin, previousOutput };
                node.SoftMask = activeLock.EnablePlugin;
                node.CTM = new PdfMatrix(activeLock.CTM);

                this.rootSession.Next = node;
                this.rootSession = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CleanAssistant(PdfRenderingGraphicsState previousOutput)
        {
            // As with the begin call, nothing is appended when EnablePlugin is null.
            if (previousOutput.EnablePlugin != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = previousOutput.EnablePlugin;
                node.SoftMask = previousOutput.EnablePlugin;
                node.CTM = new PdfMatrix(previousOutput.CTM);

                this.rootSession.Next = node;
                this.rootSession = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OrderTemplate(PdfRenderingGraphicsState previousOutput)
        {
            // Unlike the begin and end calls, this node is appended even when EnablePlugin is
            // null.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = previousOutput.EnablePlugin;
            node.SoftMask = previousOutput.EnablePlugin;
            node.CTM = new PdfMatrix(previousOutput.CTM);

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildMenuItem(double[] previousOutput, double[] activeLock, PdfRenderingGraphicsState lastNames, PdfTransparencyGroup firstColor)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // The group's display item is ordered group, then activeLock, then previousOutput,
            // which is the reverse of the parameter order.
            node.DisplayItem = new object[] { firstColor, activeLock, previousOutput };
            node.CTM = new PdfMatrix(lastNames.CTM);
            // The node records alpha, blend mode and soft mask before the state is reset below.
            // Reversing the two steps would store 1.0, Normal and null instead.
            node.Alpha = lastNames.FillAlpha;
            node.BlendMode = lastNames.BlendMode;
            node.SoftMask = lastNames.EnablePlugin;

            this.rootSession.Next = node;
            this.rootSession = node;

            // After the reset, the group's contents draw with full opacity, normal blending and no
            // soft mask. A later CopyDevice on this state will therefore add no BeginSoftMask
            // node.
            lastNames.FillAlpha = 1.0;
            lastNames.StrokeAlpha = 1.0;
            lastNames.BlendMode = PdfBlendMode.Normal;
            lastNames.EnablePlugin = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveBitmap(PdfRenderingGraphicsState previousOutput, PdfTransparencyGroup activeLock)
        {
            // The end node takes its alpha, blend mode and soft mask from the state passed here,
            // and its CTM is a new default PdfMatrix.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = activeLock;
            node.CTM = new PdfMatrix();
            node.Alpha = previousOutput.FillAlpha;
            node.BlendMode = previousOutput.BlendMode;
            node.SoftMask = previousOutput.EnablePlugin;

            this.rootSession.Next = node;
            this.rootSession = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectCondition()
        {
            // This terminator has no display item or CTM set. It marks the end of parsing for
            // whatever walks the chain.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            this.rootSession.Next = node;
            this.rootSession = node;
        }
    }
}
