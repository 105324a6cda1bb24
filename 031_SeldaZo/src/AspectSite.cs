/*
 * Records drawing operations as a singly linked chain of PdfRenderNode objects instead of drawing
 * them. The constructor fixes the head node. Every override builds one node for its command and
 * fills it from the graphics state it is given: matrix, colour, alpha, pattern, blend mode, soft
 * mask, and a StrokeContext for strokes. It then links that node after the current tail and makes
 * it the new tail, so the chain keeps commands in call order. ReduceContext appends ParseComplete
 * as the last marker, and the clip and transparency-group methods also change the state object
 * they receive.
 */
namespace SeldaZo
{
    using System.ComponentModel;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// propStoreToken keeps the head of the chain and reasonEnabled its tail; every method below
    /// writes only through reasonEnabled, so the head never moves after construction.
    /// </summary>
    internal class AspectSite : ProjectInvoker
    {
        /// <summary>
        /// A null argument starts a fresh chain at a None node; passing an existing node makes
        /// every later command append after it. Head and tail begin as the same node.
        /// </summary>
        internal AspectSite(PdfRenderNode activeCancel)
        {
            propStoreToken = activeCancel ?? new PdfRenderNode(PdfRenderCommand.None);
            reasonEnabled = propStoreToken;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseDomain(PdfRenderingGraphicsState activeCancel)
        {
            // Save and restore nodes record only the stroke side of the state (colour space,
            // colour, alpha, pattern) plus blend mode and soft mask, with ReduceCondition as the
            // display item; fill colour and alpha are not captured here.
            var handle = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            handle.DisplayItem = activeCancel.ReduceCondition;
            handle.CTM = new PdfMatrix(activeCancel.CTM);
            handle.ColorSpace = activeCancel.StrokeColorSpace;
            handle.Color = activeCancel.StrokeColor;
            handle.Alpha = activeCancel.StrokeAlpha;
            handle.Pattern = activeCancel.StrokePattern;
            handle.BlendMode = activeCancel.BlendMode;
            handle.SoftMask = activeCancel.HideNode;
            // This two-step append ends every method: link after the old tail, then advance the
            // tail. Swapping the steps would make the new node point to itself and leave it
            // unlinked from the chain.
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectPartition(PdfRenderingGraphicsState activeCancel)
        {
            // Mirrors IncreaseDomain field for field, differing only in the command, so a restore
            // node carries the state as it is at restore time.
            var handle = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            handle.DisplayItem = activeCancel.ReduceCondition;
            handle.CTM = new PdfMatrix(activeCancel.CTM);
            handle.ColorSpace = activeCancel.StrokeColorSpace;
            handle.Color = activeCancel.StrokeColor;
            handle.Alpha = activeCancel.StrokeAlpha;
            handle.Pattern = activeCancel.StrokePattern;
            handle.BlendMode = activeCancel.BlendMode;
            handle.SoftMask = activeCancel.HideNode;
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestDialog(PdfRenderingGraphicsState activeCancel)
        {
            // A blend-mode change records just the matrix and the blend mode; every other node
            // field keeps its constructor default.
            PdfRenderNode handle = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            handle.CTM = new PdfMatrix(activeCancel.CTM);
            handle.BlendMode = activeCancel.BlendMode;
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        /// <summary>
        /// Records a stroked path with a device-space bounding box padded by half the line width,
        /// plus a StrokeContext copied from the state's line settings; handlerToken true sets Flags
        /// to 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateRegistry(ExtensibleGraphicPath activeCancel, PdfRenderingGraphicsState optionsHandle, bool handlerToken)
        {
            var handle = new PdfRenderNode(PdfRenderCommand.StrokePath);
            // The path writes its own bounds into the node's four corner fields through the ref
            // arguments.
            activeCancel.AllocateContext(ref handle.LLX, ref handle.LLY, ref handle.URX, ref handle.URY);
            // The box grows by half the line width on each side. For example, path bounds
            // (0,0)-(10,5) with line width 2 become (-1,-1)-(11,6).
            var reduce = optionsHandle.LineWidth / 2;
            handle.LLX -= reduce;
            handle.LLY -= reduce;
            handle.URX += reduce;
            handle.URY += reduce;
            double activeServer, idIndex;
            // Only the lower-left and upper-right corners pass through the CTM. Min and max then
            // reorder them, because a matrix that flips an axis can make the transformed lower
            // corner the larger one. Example: (-1,-1) and (11,6) under a y-flip give y values 1
            // and -6, so LLY becomes -6 and URY becomes 1.
            optionsHandle.CTM.TransformPoint(handle.LLX, handle.LLY, out activeServer, out idIndex);
            double buffer, fromTagArray;
            optionsHandle.CTM.TransformPoint(handle.URX, handle.URY, out buffer, out fromTagArray);
            handle.LLX = System.Math.Min(activeServer, buffer);
            handle.LLY = System.Math.Min(idIndex, fromTagArray);
            handle.URX = System.Math.Max(activeServer, buffer);
            handle.URY = System.Math.Max(idIndex, fromTagArray);
            // DisplayItem takes whatever the path's DisconnectProcess returns, read after its
            // bounds.
            handle.DisplayItem = activeCancel.DisconnectProcess();
            handle.CTM = new PdfMatrix(optionsHandle.CTM);
            if (handlerToken)
            {
                handle.Flags = 1;
            }
            handle.ColorSpace = optionsHandle.StrokeColorSpace;
            handle.Color = optionsHandle.StrokeColor;
            handle.Alpha = optionsHandle.StrokeAlpha;
            handle.Pattern = optionsHandle.StrokePattern;
            handle.StrokeCtx = new StrokeContext();
            handle.StrokeCtx.LineJoin = optionsHandle.LineJoin;
            handle.StrokeCtx.LineCap = optionsHandle.LineCap;
            handle.StrokeCtx.LineWidth = optionsHandle.LineWidth;
            handle.StrokeCtx.MiterLimit = optionsHandle.MiterLimit;
            // Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false on every stroke node;
            // only join, cap, width, miter limit and dash settings come from the state.
            handle.StrokeCtx.Sn = 0;
            handle.StrokeCtx.Bn = 0;
            handle.StrokeCtx.IsDot = false;
            handle.StrokeCtx.DashPattern = optionsHandle.DashPattern;
            handle.StrokeCtx.DashPhase = optionsHandle.DashPhase;
            handle.StrokeCtx.Toggle = false;
            handle.StrokeCtx.Offset = 0;
            handle.StrokeCtx.Phase = 0;
            handle.BlendMode = optionsHandle.BlendMode;
            handle.SoftMask = optionsHandle.HideNode;
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        /// <summary>
        /// Fill nodes use the same corner transform and min/max as strokes but without line-width
        /// padding, and take the fill side of the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseEditor(ExtensibleGraphicPath activeCancel, PdfRenderingGraphicsState optionsHandle, PdfFillMode handlerToken, bool dataCount)
        {
            var handle = new PdfRenderNode(PdfRenderCommand.FillPath);
            activeCancel.AllocateContext(ref handle.LLX, ref handle.LLY, ref handle.URX, ref handle.URY);
            double activeServer, idIndex;
            optionsHandle.CTM.TransformPoint(handle.LLX, handle.LLY, out activeServer, out idIndex);
            double buffer, fromTagArray;
            optionsHandle.CTM.TransformPoint(handle.URX, handle.URY, out buffer, out fromTagArray);
            handle.LLX = System.Math.Min(activeServer, buffer);
            handle.LLY = System.Math.Min(idIndex, fromTagArray);
            handle.URX = System.Math.Max(activeServer, buffer);
            handle.URY = System.Math.Max(idIndex, fromTagArray);
            handle.DisplayItem = activeCancel.DisconnectProcess();
            handle.CTM = new PdfMatrix(optionsHandle.CTM);
            handle.ColorSpace = optionsHandle.FillColorSpace;
            handle.Color = optionsHandle.FillColor;
            handle.Alpha = optionsHandle.FillAlpha;
            handle.Pattern = optionsHandle.FillPattern;
            handle.BlendMode = optionsHandle.BlendMode;
            handle.SoftMask = optionsHandle.HideNode;
            // Flags is built from values: 1 when dataCount is true, plus 2 for the even-odd fill
            // mode. An even-odd fill with dataCount gives 3; any other mode without dataCount
            // gives 0.
            handle.Flags = 0;
            if (dataCount)
            {
                handle.Flags++;
            }
            if (handlerToken == PdfFillMode.EvenOdd)
            {
                handle.Flags += 2;
            }
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreeBitmap(ExtensibleGraphicPath activeCancel, PdfRenderingGraphicsState optionsHandle, PdfFillMode handlerToken, bool dataCount)
        {
            // ClipDepth on the passed state rises by one for each clip node recorded; nothing in
            // this class lowers it again. Clip nodes carry no bounding box.
            optionsHandle.ClipDepth++;
            var handle = new PdfRenderNode(PdfRenderCommand.ClipPath);
            handle.DisplayItem = activeCancel.DisconnectProcess();
            handle.CTM = new PdfMatrix(optionsHandle.CTM);
            handle.ColorSpace = optionsHandle.FillColorSpace;
            handle.Color = optionsHandle.FillColor;
            handle.Alpha = optionsHandle.FillAlpha;
            handle.BlendMode = optionsHandle.BlendMode;
            handle.SoftMask = optionsHandle.HideNode;
            handle.Flags = 0;
            // Even-odd adds 2. dataCount adds 1, and only then is the low byte of RegisterTreeNode
            // moved into the top eight bits. Example: RegisterTreeNode 0x1A3 with both set gives 2
            // + 1 + (0xA3 << 24) = 0xA3000003.
            if (handlerToken == PdfFillMode.EvenOdd)
            {
                handle.Flags += 2;
            }
            if (dataCount)
            {
                handle.Flags++;
                var serviceConfig = (uint)(optionsHandle.RegisterTreeNode & 0xFF);
                handle.Flags += serviceConfig << 24;
            }
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SavePartition(ExtensibleGraphicPath activeCancel, PdfRenderingGraphicsState optionsHandle)
        {
            // A stroke clip also raises ClipDepth. It records the stroke style and stroke colour
            // but no pattern and no bounds.
            optionsHandle.ClipDepth++;
            var handle = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            handle.DisplayItem = activeCancel.DisconnectProcess();
            handle.CTM = new PdfMatrix(optionsHandle.CTM);
            handle.ColorSpace = optionsHandle.StrokeColorSpace;
            handle.Color = optionsHandle.StrokeColor;
            handle.Alpha = optionsHandle.StrokeAlpha;
            handle.StrokeCtx = new StrokeContext();
            handle.StrokeCtx.LineJoin = optionsHandle.LineJoin;
            handle.StrokeCtx.LineCap = optionsHandle.LineCap;
            handle.StrokeCtx.LineWidth = optionsHandle.LineWidth;
            handle.StrokeCtx.MiterLimit = optionsHandle.MiterLimit;
            handle.StrokeCtx.Sn = 0;
            handle.StrokeCtx.Bn = 0;
            handle.StrokeCtx.IsDot = false;
            handle.StrokeCtx.DashPattern = optionsHandle.DashPattern;
            handle.StrokeCtx.DashPhase = optionsHandle.DashPhase;
            handle.StrokeCtx.Toggle = false;
            handle.StrokeCtx.Offset = 0;
            handle.StrokeCtx.Phase = 0;
            handle.BlendMode = optionsHandle.BlendMode;
            handle.SoftMask = optionsHandle.HideNode;
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectProcess(GraphicShading activeCancel, PdfRenderingGraphicsState optionsHandle, bool handlerToken, bool dataCount)
        {
            var handle = new PdfRenderNode(PdfRenderCommand.FillShading);
            handle.DisplayItem = activeCancel;
            handle.CTM = new PdfMatrix(optionsHandle.CTM);
            // dataCount selects stroke alpha instead of fill alpha. No colour, colour space or
            // pattern is set on a shading node.
            handle.Alpha = dataCount ? optionsHandle.StrokeAlpha : optionsHandle.FillAlpha;
            handle.BlendMode = optionsHandle.BlendMode;
            handle.SoftMask = optionsHandle.HideNode;
            // Adds 4 to whatever Flags already holds from the constructor.
            if (handlerToken)
            {
                handle.Flags += 4;
            }
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseComponent(GraphicImage activeCancel, PdfRenderingGraphicsState optionsHandle)
        {
            var handle = new PdfRenderNode(PdfRenderCommand.FillImage);
            handle.DisplayItem = activeCancel;
            handle.CTM = new PdfMatrix(optionsHandle.CTM);
            handle.Alpha = optionsHandle.FillAlpha;
            handle.BlendMode = optionsHandle.BlendMode;
            handle.SoftMask = optionsHandle.HideNode;
            // Image nodes are marked with 0x10 through bitwise OR, which leaves any other bits in
            // Flags as they were.
            handle.Flags |= 0x10;
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteIcon(GraphicImage activeCancel, PdfRenderingGraphicsState optionsHandle)
        {
            // Unlike FillImage, an image-mask node also takes the fill colour space, colour and
            // pattern.
            var handle = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            handle.DisplayItem = activeCancel;
            handle.CTM = new PdfMatrix(optionsHandle.CTM);
            handle.ColorSpace = optionsHandle.FillColorSpace;
            handle.Color = optionsHandle.FillColor;
            handle.Alpha = optionsHandle.FillAlpha;
            handle.Pattern = optionsHandle.FillPattern;
            handle.BlendMode = optionsHandle.BlendMode;
            handle.SoftMask = optionsHandle.HideNode;
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatMenu(GraphicPattern activeCancel, PdfRenderingGraphicsState optionsHandle)
        {
            // Opening a pattern tile records only the pattern, the matrix and the soft mask.
            var handle = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            handle.DisplayItem = activeCancel;
            handle.CTM = new PdfMatrix(optionsHandle.CTM);
            handle.SoftMask = optionsHandle.HideNode;
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void JoinXmlFile(GraphicPattern activeCancel)
        {
            var handle = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            handle.DisplayItem = activeCancel;
            // Closing a tile takes no state, so it gets a newly constructed matrix rather than one
            // built from a CTM.
            handle.CTM = new PdfMatrix();
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ClearXmlFile(ExtensibleGraphicPath activeCancel, PdfRenderingGraphicsState optionsHandle, PdfMatrix handlerToken, bool dataCount)
        {
            var handle = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: the path object first, then the stroke pattern
            // when dataCount is true or the fill pattern otherwise. The same flag picks stroke or
            // fill alpha and sets Flags to 8 or 0. Only line width and miter limit go into the
            // StrokeContext.
            handle.DisplayItem = new object[] { activeCancel.DisconnectProcess(), dataCount ? optionsHandle.StrokePattern : optionsHandle.FillPattern };
            handle.CTM = new PdfMatrix(optionsHandle.CTM);
            handle.Flags = dataCount ? 0x8u : 0u;
            handle.StrokeCtx = new StrokeContext();
            handle.StrokeCtx.LineWidth = optionsHandle.LineWidth;
            handle.StrokeCtx.MiterLimit = optionsHandle.MiterLimit;
            handle.Alpha = dataCount ? optionsHandle.StrokeAlpha : optionsHandle.FillAlpha;
            handle.SoftMask = optionsHandle.HideNode;
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceFunction(double[] activeCancel, PdfRenderingGraphicsState optionsHandle)
        {
            // No node is recorded when the state has no soft mask. Otherwise the mask and the
            // double array travel together as a two-element display item.
            if (optionsHandle.HideNode != null)
            {
                PdfRenderNode handle = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                handle.DisplayItem = new object[] { optionsHandle.HideNode, activeCancel };
                handle.SoftMask = optionsHandle.HideNode;
                handle.CTM = new PdfMatrix(optionsHandle.CTM);
                reasonEnabled.Next = handle;
                reasonEnabled = handle;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void TestCommand(PdfRenderingGraphicsState activeCancel)
        {
            // Like ReplaceFunction, this appends nothing when the state holds no soft mask.
            if (activeCancel.HideNode != null)
            {
                PdfRenderNode handle = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                handle.DisplayItem = activeCancel.HideNode;
                handle.SoftMask = activeCancel.HideNode;
                handle.CTM = new PdfMatrix(activeCancel.CTM);
                reasonEnabled.Next = handle;
                reasonEnabled = handle;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteDialog(PdfRenderingGraphicsState activeCancel)
        {
            // SetSoftMask is recorded even when HideNode is null, in which case both DisplayItem
            // and SoftMask are null.
            PdfRenderNode handle = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            handle.DisplayItem = activeCancel.HideNode;
            handle.SoftMask = activeCancel.HideNode;
            handle.CTM = new PdfMatrix(activeCancel.CTM);
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ToggleConnection(double[] activeCancel, double[] optionsHandle, PdfRenderingGraphicsState handlerToken, PdfTransparencyGroup dataCount)
        {
            PdfRenderNode handle = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // The array order differs from the parameter order: the group first, then
            // optionsHandle, then activeCancel.
            handle.DisplayItem = new object[] { dataCount, optionsHandle, activeCancel };
            handle.CTM = new PdfMatrix(handlerToken.CTM);
            handle.Alpha = handlerToken.FillAlpha;
            handle.BlendMode = handlerToken.BlendMode;
            handle.SoftMask = handlerToken.HideNode;
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
            // The state is reset only after the begin node has captured the group's alpha, blend
            // mode and soft mask. Commands recorded inside the group then carry alpha 1, Normal
            // blend and no soft mask; reversing these steps would store the neutral values on the
            // begin node instead.
            handlerToken.FillAlpha = 1;
            handlerToken.StrokeAlpha = 1;
            handlerToken.BlendMode = PdfBlendMode.Normal;
            handlerToken.HideNode = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyMenu(PdfRenderingGraphicsState activeCancel, PdfTransparencyGroup optionsHandle)
        {
            PdfRenderNode handle = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            handle.DisplayItem = optionsHandle;
            // The end node reads alpha, blend mode and soft mask from the state at the time it is
            // called, and gets a newly constructed matrix.
            handle.CTM = new PdfMatrix();
            handle.Alpha = activeCancel.FillAlpha;
            handle.BlendMode = activeCancel.BlendMode;
            handle.SoftMask = activeCancel.HideNode;
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceContext()
        {
            // Appends the closing marker; nothing here stops further nodes from being linked after
            // it.
            PdfRenderNode handle = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            reasonEnabled.Next = handle;
            reasonEnabled = handle;
        }
    }
}
