/*
 * Records PDF drawing operations as a singly linked list of render nodes instead of drawing them
 * at once. WindowStream holds the head and tail of the list and declares one virtual hook per
 * operation, all empty, so a plain WindowStream accepts every call and records nothing.
 * DeviceOptions overrides each hook to build a node for one command, fill it from the current
 * PdfRenderingGraphicsState, link it after the tail and move the tail forward, so the nodes keep
 * the order of the calls. A few hooks also change the shared state: the clip hooks raise
 * ClipDepth, and opening a transparency group resets alpha, blend mode and soft mask. StreamQueue
 * is a separate plain pair of doubles.
 */
using System;
using System.ComponentModel;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// PDF render stream handler.
    /// </summary>
    internal class WindowStream
    {
        /// <summary>
        /// Head of the recorded list; every recorded node is reached from it by following Next.
        /// </summary>
        protected PdfRenderNode captionEnabled;
        /// <summary>
        /// Tail of the list, the node the next append is linked after; every override sets Next on
        /// it and then moves it to the new node.
        /// </summary>
        protected PdfRenderNode containerID;
        /// <summary>
        /// Starts the list with a None node carrying a default PdfMatrix, so head and tail are the
        /// same node and appends never need a null check.
        /// </summary>
        internal WindowStream()
        {
            captionEnabled = new PdfRenderNode(PdfRenderCommand.None);
            captionEnabled.CTM = new PdfMatrix();
            containerID = captionEnabled;
        }
        /// <summary>
        /// Exposes the head. The setter replaces only the head and leaves the tail alone, so later
        /// appends still go after the old tail and are reachable from the new head only if its
        /// chain leads there.
        /// </summary>
        internal PdfRenderNode InsertBookmark
        {
            get
            {
                return captionEnabled;
            }
            set
            {
                captionEnabled = value;
            }
        }
        /// <summary>
        /// The last node appended so far, or the head when nothing has been recorded yet.
        /// </summary>
        internal PdfRenderNode BatchBuildForm
        {
            get
            {
                return containerID;
            }
        }
        /// <summary>
        /// The hooks below are empty here, so a plain WindowStream ignores every operation;
        /// DeviceOptions gives each one its recording behaviour.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AllocateTreeNode(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertAssembly(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FreePane(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReduceCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SearchMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CheckMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void QuoteIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowDockingPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ConnectControl() { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveConnection(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool useStroke) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ProcessSelection(GraphicImage image, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SelectSymbol(GraphicImage image, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveSymbol(GraphicPattern pattern, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ShowWindow(GraphicPattern pattern) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AttachNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CheckIcon(double[] values, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void OpenResource(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FindBuilder(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatMemory(double[] values, PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveVector(PdfRenderingGraphicsState state) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterConnection(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ConnectDirectory(PdfRenderingGraphicsState state, PdfTransparencyGroup group) { }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void LoadActivity() { }
    }
    /// <summary>
    /// Holds two doubles set through the constructor or the two properties; the parameterless
    /// constructor leaves both at zero.
    /// </summary>
    internal class StreamQueue
    {
        private double first;
        private double second;
        internal StreamQueue() { }
        internal StreamQueue(double first, double second)
        {
            this.first = first;
            this.second = second;
        }
        internal double CheckToolbox
        {
            get
            {
                return first;
            }
            set
            {
                first = value;
            }
        }
        internal double HideBookmark
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }
    }
    /// <summary>
    /// PDF render stream handler.
    /// </summary>
    internal class DeviceOptions : WindowStream
    {
        /// <summary>
        /// Uses the given node as head, or a new None node when rootNode is null, and makes it the
        /// tail as well. Appends link straight after rootNode, so any Next it already had is
        /// replaced by the first recorded node. The node made by the base constructor is dropped.
        /// </summary>
        internal DeviceOptions(PdfRenderNode rootNode)
        {
            captionEnabled = rootNode != null ? rootNode : new PdfRenderNode(PdfRenderCommand.None);
            containerID = captionEnabled;
        }
        /// <summary>
        /// Records a SaveGraphicsState marker holding state.RebuildBitmap as display item, plus the
        /// stroke-side colour space, colour, alpha and pattern, the blend mode and the soft mask
        /// current at the save.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AllocateTreeNode(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.RebuildBitmap;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableLine;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Records a RestoreGraphicsState marker with the same fields as the save marker. They are
        /// read from the state at the time of this call, so whether they show the values before or
        /// after the restore depends on when the caller invokes it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertAssembly(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.RebuildBitmap;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableLine;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Records a blend-mode change; only the CTM and the new blend mode are set on the node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FreePane(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);

            node.BlendMode = state.BlendMode;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Records a stroke. The node's box is the path's bounds from path.InsertAssembly, widened
        /// by half the line width on each side and then mapped through the CTM. Example: bounds
        /// (0,0)-(10,5) with LineWidth 2 become (-1,-1)-(11,6), and a CTM scaling by 2 gives
        /// (-2,-2)-(22,12). When flag is set Flags becomes 1; otherwise Flags keeps the value the
        /// node was built with.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceCommand(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);

            path.InsertAssembly(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            // Widening before the transform lets the CTM scale the stroke margin together with the
            // path.
            double halfWidth = state.LineWidth / 2.0;

            node.LLX -= halfWidth;
            node.LLY -= halfWidth;
            node.URX += halfWidth;
            node.URY += halfWidth;

            // All four corners are mapped, and Min/Max reorders them so LLX <= URX and
            // LLY <= URY still hold after a flip or a negative scale in the CTM.
            double x1, y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            double x2, y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            double x3, y3;
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            double x4, y4;
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);
            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            // The path's vector becomes the display item, recorded together with the CTM active at
            // the call.
            node.DisplayItem = path.RemoveVector();
            node.CTM = new PdfMatrix(state.CTM);

            if (flag)
                node.Flags = 1;

            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;

            // The stroke context takes width, join, cap, miter limit and dash settings from the
            // state, while Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false for each
            // new stroke.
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
            node.SoftMask = state.EnableLine;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Records a fill. The bounds are mapped through the CTM by the same four-corner method as
        /// the stroke case but without widening, since a fill adds nothing outside the path. Colour
        /// space, colour, alpha and pattern come from the fill side of the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);

            path.InsertAssembly(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);

            double x1, y1;
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            double x2, y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            double x3, y3;
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            double x4, y4;
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);
            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));

            node.DisplayItem = path.RemoveVector();
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableLine;

            // Flags is cleared first and built from two bits: 1 when flag is set, 2 for the
            // even-odd rule. Example: flag true with EvenOdd gives 3; flag false with any other
            // fill mode gives 0.
            node.Flags = 0;

            if (flag) node.Flags = node.Flags+1;

            if (fillMode == PdfFillMode.EvenOdd) node.Flags = node.Flags + 2;

            containerID.Next = node;
            containerID = node;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            // ClipDepth is raised before the node is built, so each recorded clip adds one level
            // to the shared state; no bounds are computed for a clip node.
            state.ClipDepth = state.ClipDepth + 1;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);

            node.DisplayItem = path.RemoveVector();
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableLine;

            // Bit 1 (value 2) marks even-odd; when flag is set, bit 0 is added and the low byte of
            // SearchClient goes into bits 24 to 31. Example: EvenOdd, flag true and SearchClient
            // 0x1A5 give 2 + 1 + (0xA5 << 24) = 0xA5000003. Adding acts like OR here because the
            // parts never overlap.
            node.Flags = 0;

            if (fillMode == PdfFillMode.EvenOdd) node.Flags = node.Flags + 2;

            if (flag)
            {
                node.Flags = node.Flags+1;

                uint _data = (uint)(state.SearchClient & 0xff);

                node.Flags = node.Flags + (_data << 24);
            }

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Records a clip by the stroked outline of the path. ClipDepth rises as in the fill clip,
        /// and the stroke context is filled the same way as for a stroked path, from the stroke
        /// side of the state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowDockingPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            state.ClipDepth = state.ClipDepth + 1;

            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            node.DisplayItem = path.RemoveVector();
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
            node.SoftMask = state.EnableLine;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Records a shading fill with the shading object as display item. Alpha comes from the
        /// stroke side when useStroke is set and from the fill side otherwise; flag adds 4 to
        /// whatever Flags the node was created with.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveConnection(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);

            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);

            node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableLine;

            if (flag) node.Flags = node.Flags + 4;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Records an image draw; only fill alpha, blend mode and soft mask are taken from the
        /// state, and bit 4 (value 16) is ORed into Flags.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ProcessSelection(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);

            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);

            node.Alpha = state.FillAlpha;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableLine;

            node.Flags = node.Flags | 16;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Records an image mask, which unlike a plain image also carries the fill colour space,
        /// colour and pattern, since a PDF image mask is painted with the fill colour.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SelectSymbol(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);

            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;

            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableLine;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Opens a pattern tile, recording the pattern, the current CTM and the soft mask;
        /// ShowWindow writes the matching end node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveSymbol(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);

            node.SoftMask = state.EnableLine;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Closes a pattern tile. The node takes no state at all and gets a default PdfMatrix
        /// instead of the current CTM.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ShowWindow(GraphicPattern pattern)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix();

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Records painting a path with a pattern. The display item is a two-element array: the
        /// path's vector first, then the stroke pattern when useStroke is set or the fill pattern
        /// otherwise. Flags is 8 for stroke and 0 for fill, and only line width and miter limit go
        /// into the stroke context.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AttachNode(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);

            node.DisplayItem = new object[] { path.RemoveVector(), useStroke ? state.StrokePattern : state.FillPattern };

            node.CTM = new PdfMatrix(state.CTM);

            node.Flags = (uint)(useStroke ? 1 << 3 : 0);

            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;

            node.Alpha = useStroke ? state.StrokeAlpha : state.FillAlpha;

            node.SoftMask = state.EnableLine;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Opens a soft-mask record only when the state has a soft mask; with EnableLine null
        /// nothing is appended. The display item is the mask followed by values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckIcon(double[] values, PdfRenderingGraphicsState state)
        {
            if (state.EnableLine != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

                node.DisplayItem = new object[] { state.EnableLine, values };
                node.SoftMask = state.EnableLine;
                node.CTM = new PdfMatrix(state.CTM);

                containerID.Next = node;
                containerID = node;
            }
        }
        /// <summary>
        /// Closes a soft-mask record under the same null check as the opening hook, so begin and
        /// end nodes stay paired as long as EnableLine does not change between the two calls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void OpenResource(PdfRenderingGraphicsState state)
        {
            if (state.EnableLine != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

                node.DisplayItem = state.EnableLine;
                node.SoftMask = state.EnableLine;
                node.CTM = new PdfMatrix(state.CTM);

                containerID.Next = node;
                containerID = node;
            }
        }
        /// <summary>
        /// Records a soft-mask change; unlike the begin and end hooks it appends even when
        /// EnableLine is null, writing a node with a null display item.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FindBuilder(PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

            node.DisplayItem = state.EnableLine;
            node.SoftMask = state.EnableLine;
            node.CTM = new PdfMatrix(state.CTM);

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Opens a transparency group. The display item array holds the group, then secondValues,
        /// then firstValues, which is the reverse of the parameter order, so readers must index it
        /// that way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterConnection(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

            node.DisplayItem = new object[] { group, secondValues, firstValues };
            node.CTM = new PdfMatrix(state.CTM);

            // The group's own alpha, blend mode and soft mask are stored on this node before the
            // state is reset below.
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableLine;

            containerID.Next = node;
            containerID = node;

            // After the node is linked, the state is set to alpha 1, Normal blend and no soft
            // mask, so nodes recorded after it carry these neutral values rather than the group's.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.EnableLine = null;
        }
        /// <summary>
        /// Closes a transparency group with a default PdfMatrix, taking alpha, blend mode and soft
        /// mask from the state as it is when called; this hook does not undo the reset made when
        /// the group was opened.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ConnectDirectory(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

            node.DisplayItem = group;
            node.CTM = new PdfMatrix();

            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.EnableLine;

            containerID.Next = node;
            containerID = node;
        }
        /// <summary>
        /// Appends a ParseComplete node that carries no state, marking the end of the recorded
        /// operations.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void LoadActivity()
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            containerID.Next = node;
            containerID = node;
        }
    }
}
