/*
 * Turns a black-and-white strip bitmap into a readable byte stream, and records drawing events as
 * a singly linked list of render nodes. FunctionSerializer reads the surface's Bitmap, an array of
 * strips, as one continuous byte sequence and keeps its read position across calls. MenuInfo holds
 * the head and tail of a node list and declares one empty hook per drawing event. TextFileScope
 * overrides most hooks so that each call copies parts of a PdfRenderingGraphicsState into a new
 * PdfRenderNode and links it at the tail. Nodes therefore sit in call order, and a reader walking
 * Next links from QuoteDatabase sees the events in that order.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Exposes the surface's strip bitmap through Read as a flat byte stream. The total length is
    /// held in outputToken and the current read position in windowHeader; both are inherited
    /// fields.
    /// </summary>
    internal class FunctionSerializer : PluginConverter
    {
        /// <summary>
        /// Bytes per strip, used to turn a stream position into a strip index and an offset inside
        /// that strip. It must be set to a positive value through JoinAction before Read is called,
        /// because Read divides by it.
        /// </summary>
        private int stripLength;

        internal FunctionSerializer(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            // Total length is each row of lineLength bits rounded up to whole bytes, times
            // currentVariable. Example: lineLength 10 gives (10 + 7) / 8 = 2 bytes, and
            // currentVariable 3 gives 6 bytes in all.
            outputToken = (surface.lineLength + 7) / 8 * surface.currentVariable;
        }

        /// <summary>
        /// Gets or sets the strip length in bytes with no check, so a value of zero makes Read
        /// throw a DivideByZeroException.
        /// </summary>
        internal int JoinAction
        {
            get
            {
                return stripLength;
            }

            set
            {
                stripLength = value;
            }
        }

        /// <summary>
        /// Copies up to count bytes from the current position into buffer, starting at offset, and
        /// returns how many bytes were copied. It turns the position into a strip index and an
        /// in-strip offset, then walks forward strip by strip.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // There is nothing to read for an empty bitmap or once the position reaches the total;
            // returning 0 marks the end of the stream.
            if (outputToken == 0 || windowHeader == outputToken)
            {
                return 0;
            }

            // Clamps the request to the bytes still left, so a large count never reads past the
            // total.
            int i = (int)Math.Min(outputToken - windowHeader, (long)count);
            byte[][] data = (versionMap as PdfBlackWhiteStripRenderingSurface).Bitmap;
            // Example: stripLength 4 and position 6 give strip 1, offset 2.
            int stripNum = (int)(windowHeader / stripLength);
            int offsetInStrip = (int)(windowHeader % stripLength);
            // The position moves forward by the full amount before copying; the loop below only
            // changes local copies of strip, offset and count.
            windowHeader += i;

            int j;
            int bytesToCopy = i;
            while (bytesToCopy > 0)
            {
                // Takes the rest of the current strip or what is left to copy, whichever is less.
                // Continuing the example with count 5: the first pass copies 2 bytes from strip 1
                // at offset 2, and the second copies 3 bytes from strip 2 at offset 0.
                j = Math.Min(bytesToCopy, stripLength - offsetInStrip);
                Array.Copy(data[stripNum], offsetInStrip, buffer, offset, j);
                // Subtracting the whole remainder of the strip rather than j still ends the loop
                // correctly. The count only overshoots on the last chunk, where it drops to zero
                // or below (3 - 4 = -1 in the example).
                bytesToCopy -= stripLength - offsetInStrip;
                stripNum++;
                // Every strip after the first is read from its start.
                offsetInStrip = 0;
                offset += j;
            }

            return i;
        }
    }

    /// <summary>
    /// Keeps a singly linked list of render nodes and declares one hook per drawing event. Every
    /// hook here does nothing, so a plain MenuInfo holds only its starting node.
    /// </summary>
    internal class MenuInfo
    {
        /// <summary>
        /// Head of the node list.
        /// </summary>
        protected PdfRenderNode windowHeader;
        /// <summary>
        /// Tail of the node list; new nodes are linked after it.
        /// </summary>
        protected PdfRenderNode colorEnabled;

        internal MenuInfo()
        {
            // The list starts with a None node carrying a new PdfMatrix. The list is therefore
            // never empty, and appends can always go through the tail.
            windowHeader = new PdfRenderNode(PdfRenderCommand.None);
            windowHeader.CTM = new PdfMatrix();
            colorEnabled = windowHeader;
        }

        /// <summary>
        /// Head of the list, where a reader starts following Next links. Setting it does not move
        /// the tail, so later appends still go after the old tail.
        /// </summary>
        internal PdfRenderNode QuoteDatabase
        {
            get
            {
                return windowHeader;
            }

            set
            {
                windowHeader = value;
            }
        }

        /// <summary>
        /// Tail of the list, the node appended most recently.
        /// </summary>
        internal PdfRenderNode JoinAction
        {
            get
            {
                return colorEnabled;
            }
        }

        /// <summary>
        /// Each hook is called with the graphics state in effect for its event; the base versions
        /// ignore all their arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectPage(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectView(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void InsertActivator(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisposeComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveSolution(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BatchBuildMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool flag)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectActivator(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterIcon()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DisconnectContext(GraphicShading shading, PdfRenderingGraphicsState gs, bool flag, bool stroking)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void NavigatePage(GraphicImage image, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveVector(GraphicImage image, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void Delete(GraphicPattern pattern, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UnregisterXmlFile(GraphicPattern pattern)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfMatrix matrix, bool stroking)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ReplaceActivator(double[] values, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FormatActivity(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SplitDialog(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ExitTreeNode(double[] values, PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UncheckMenuItem(PdfRenderingGraphicsState gs)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResolveView(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState gs, PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void PublishCommand(PdfRenderingGraphicsState gs, PdfTransparencyGroup group)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void CopyAspect()
        {
        }
    }

    /// <summary>
    /// Records drawing events. Each override builds one PdfRenderNode for its command, copies the
    /// needed parts of the graphics state into it and appends it at the tail. ResolveSolution,
    /// UnregisterIcon, ExitTreeNode and UncheckMenuItem keep the empty base versions, so those
    /// calls add no node.
    /// </summary>
    internal class TextFileScope : MenuInfo
    {
        internal TextFileScope(PdfRenderNode rootNode)
        {
            // The None node built by the base constructor is replaced here. A given rootNode
            // becomes both head and tail, so the first append replaces whatever rootNode.Next
            // held.
            windowHeader = rootNode ?? new PdfRenderNode(PdfRenderCommand.None);
            colorEnabled = windowHeader;
        }

        /// <summary>
        /// Appends a SaveGraphicsState node that records the stroke-side colour space, colour,
        /// alpha and pattern, plus the blend mode and soft mask. Its CTM is a new PdfMatrix built
        /// from gs.CTM, so the node does not hold the state's own matrix object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectPage(PdfRenderingGraphicsState gs)
        {
            PdfRenderNode saveGSNode = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);

            saveGSNode.DisplayItem = gs.SortConfig;
            saveGSNode.CTM = new PdfMatrix(gs.CTM);
            saveGSNode.ColorSpace = gs.StrokeColorSpace;
            saveGSNode.Color = gs.StrokeColor;
            saveGSNode.Alpha = gs.StrokeAlpha;
            saveGSNode.Pattern = gs.StrokePattern;
            saveGSNode.BlendMode = gs.BlendMode;
            saveGSNode.SoftMask = gs.RebuildReference;

            // Links the node from the old tail first, then moves the tail. Swapping these two
            // lines would make the node point to itself and leave it out of the list.
            colorEnabled.Next = saveGSNode;
            colorEnabled = saveGSNode;
        }

        /// <summary>
        /// Appends the matching RestoreGraphicsState node, holding the same stroke-side record of
        /// the state at the time of the call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectView(PdfRenderingGraphicsState gs)
        {
            PdfRenderNode restoreGSNode = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);

            restoreGSNode.DisplayItem = gs.SortConfig;
            restoreGSNode.CTM = new PdfMatrix(gs.CTM);
            restoreGSNode.ColorSpace = gs.StrokeColorSpace;
            restoreGSNode.Color = gs.StrokeColor;
            restoreGSNode.Alpha = gs.StrokeAlpha;
            restoreGSNode.Pattern = gs.StrokePattern;
            restoreGSNode.BlendMode = gs.BlendMode;
            restoreGSNode.SoftMask = gs.RebuildReference;

            colorEnabled.Next = restoreGSNode;
            colorEnabled = restoreGSNode;
        }

        /// <summary>
        /// Appends a SetBlendMode node that carries only the CTM and the blend mode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertActivator(PdfRenderingGraphicsState gs)
        {
            PdfRenderNode blendModeNode = new PdfRenderNode(PdfRenderCommand.SetBlendMode);

            blendModeNode.CTM = new PdfMatrix(gs.CTM);
            blendModeNode.BlendMode = gs.BlendMode;

            colorEnabled.Next = blendModeNode;
            colorEnabled = blendModeNode;
        }

        /// <summary>
        /// Appends a StrokePath node. Its box is the path's bounds widened by half the line width
        /// and mapped through the CTM, and it also holds the stroke colour and a StrokeContext.
        /// Setting flag makes Flags 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisposeComponent(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool flag)
        {
            PdfRenderNode pathNode = new PdfRenderNode(PdfRenderCommand.StrokePath);

            // The path writes its untransformed bounds straight into the node's box fields through
            // ref.
            path.DisconnectView(ref pathNode.LLX, ref pathNode.LLY, ref pathNode.URX, ref pathNode.URY);

            // adjust LLx, LLy, URx, URy to include line width
            double halfLW = gs.LineWidth / 2;
            // Example: bounds (0,0)-(10,10) with LineWidth 2 become (-1,-1)-(11,11).
            pathNode.LLX -= halfLW;
            pathNode.LLY -= halfLW;
            pathNode.URX += halfLW;
            pathNode.URY += halfLW;

            double llX;
            double llY;
            gs.CTM.TransformPoint(pathNode.LLX, pathNode.LLY, out llX, out llY);

            double urX;
            double urY;
            gs.CTM.TransformPoint(pathNode.URX, pathNode.URY, out urX, out urY);

            // Only two opposite corners are transformed, and Min/Max put them back in order
            // because the CTM can flip an axis. Example: a y-flip maps the corners to (-1,1) and
            // (11,-11), giving the box (-1,-11)-(11,1).
            pathNode.LLX = Math.Min(llX, urX);
            pathNode.LLY = Math.Min(llY, urY);
            pathNode.URX = Math.Max(llX, urX);
            pathNode.URY = Math.Max(llY, urY);

            pathNode.DisplayItem = path.UncheckMenuItem();
            pathNode.CTM = new PdfMatrix(gs.CTM);
            if (flag)
            {
                pathNode.Flags = 1;
            }

            pathNode.ColorSpace = gs.StrokeColorSpace;
            pathNode.Color = gs.StrokeColor;
            pathNode.Alpha = gs.StrokeAlpha;
            pathNode.Pattern = gs.StrokePattern;

            // The dash progress fields start at zero or false for each stroked path; only join,
            // cap, width, miter limit and dash settings come from the state.
            pathNode.StrokeCtx = new StrokeContext();

            pathNode.StrokeCtx.LineJoin = gs.LineJoin;
            pathNode.StrokeCtx.LineCap = gs.LineCap;
            pathNode.StrokeCtx.LineWidth = gs.LineWidth;
            pathNode.StrokeCtx.MiterLimit = gs.MiterLimit;
            pathNode.StrokeCtx.Sn = 0;
            pathNode.StrokeCtx.Bn = 0;
            pathNode.StrokeCtx.IsDot = false;
            pathNode.StrokeCtx.DashPattern = gs.DashPattern;
            pathNode.StrokeCtx.DashPhase = gs.DashPhase;
            pathNode.StrokeCtx.Toggle = false;
            pathNode.StrokeCtx.Offset = 0;
            pathNode.StrokeCtx.Phase = 0;

            pathNode.BlendMode = gs.BlendMode;
            pathNode.SoftMask = gs.RebuildReference;

            colorEnabled.Next = pathNode;
            colorEnabled = pathNode;
        }

        /// <summary>
        /// Appends a FillPath node with the fill-side colour space, colour, alpha and pattern, and
        /// the path bounds mapped through the CTM with no line-width margin. Flags adds 1 for flag
        /// and 2 for EvenOdd, so both together give 3.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitStream(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool flag)
        {
            PdfRenderNode pathNode = new PdfRenderNode(PdfRenderCommand.FillPath);

            path.DisconnectView(ref pathNode.LLX, ref pathNode.LLY, ref pathNode.URX, ref pathNode.URY);

            double llx;
            double lly;
            gs.CTM.TransformPoint(pathNode.LLX, pathNode.LLY, out llx, out lly);

            double urx;
            double ury;
            gs.CTM.TransformPoint(pathNode.URX, pathNode.URY, out urx, out ury);

            pathNode.LLX = Math.Min(llx, urx);
            pathNode.LLY = Math.Min(lly, ury);

            pathNode.URX = Math.Max(llx, urx);
            pathNode.URY = Math.Max(lly, ury);

            pathNode.DisplayItem = path.UncheckMenuItem();
            pathNode.CTM = new PdfMatrix(gs.CTM);

            pathNode.ColorSpace = gs.FillColorSpace;
            pathNode.Color = gs.FillColor;
            pathNode.Alpha = gs.FillAlpha;
            pathNode.Pattern = gs.FillPattern;

            pathNode.BlendMode = gs.BlendMode;
            pathNode.SoftMask = gs.RebuildReference;
            pathNode.Flags = 0;

            if (flag)
            {
                pathNode.Flags++;
            }

            if (fillMode == PdfFillMode.EvenOdd)
            {
                pathNode.Flags += 2;
            }

            colorEnabled.Next = pathNode;
            colorEnabled = pathNode;
        }

        /// <summary>
        /// Appends a ClipPath node with the fill-side colour, alpha, blend mode and soft mask.
        /// Flags gets 2 for EvenOdd and 1 for flag. When flag is set, the low byte of
        /// gs.ExitTextFile is also placed in the top byte of Flags.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildMethod(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool flag)
        {
            // ClipDepth on the state is raised once for each clip recorded here.
            gs.ClipDepth++;

            PdfRenderNode pathNode = new PdfRenderNode(PdfRenderCommand.ClipPath);

            pathNode.DisplayItem = path.UncheckMenuItem();
            pathNode.CTM = new PdfMatrix(gs.CTM);
            pathNode.ColorSpace = gs.FillColorSpace;
            pathNode.Color = gs.FillColor;
            pathNode.Alpha = gs.FillAlpha;
            pathNode.BlendMode = gs.BlendMode;
            pathNode.SoftMask = gs.RebuildReference;
            pathNode.Flags = 0;

            if (fillMode == PdfFillMode.EvenOdd)
            {
                pathNode.Flags += 2;
            }

            if (flag)
            {
                pathNode.Flags++;

                // add depth of clipping
                var depth = (uint)(gs.ExitTextFile & 0xff);
                // Example: ExitTextFile 0x105 keeps 5, which shifts to 0x05000000; with EvenOdd
                // and flag both set, Flags ends as 0x05000003. Masking to 8 bits keeps the shifted
                // value within the uint.
                pathNode.Flags += (depth << 24);
            }

            colorEnabled.Next = pathNode;
            colorEnabled = pathNode;
        }

        /// <summary>
        /// Appends a ClipStrokePath node and raises gs.ClipDepth the same way the fill clip does.
        /// It records the stroke colour and a StrokeContext set up as for StrokePath; no box is set
        /// and Flags is not changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectActivator(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs)
        {
            gs.ClipDepth++;

            PdfRenderNode pathNode = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);

            pathNode.DisplayItem = path.UncheckMenuItem();
            pathNode.CTM = new PdfMatrix(gs.CTM);
            pathNode.ColorSpace = gs.StrokeColorSpace;
            pathNode.Color = gs.StrokeColor;
            pathNode.Alpha = gs.StrokeAlpha;

            pathNode.StrokeCtx = new StrokeContext();

            pathNode.StrokeCtx.LineJoin = gs.LineJoin;
            pathNode.StrokeCtx.LineCap = gs.LineCap;
            pathNode.StrokeCtx.LineWidth = gs.LineWidth;
            pathNode.StrokeCtx.MiterLimit = gs.MiterLimit;
            pathNode.StrokeCtx.Sn = 0;
            pathNode.StrokeCtx.Bn = 0;
            pathNode.StrokeCtx.IsDot = false;
            pathNode.StrokeCtx.DashPattern = gs.DashPattern;
            pathNode.StrokeCtx.DashPhase = gs.DashPhase;
            pathNode.StrokeCtx.Toggle = false;
            pathNode.StrokeCtx.Offset = 0;
            pathNode.StrokeCtx.Phase = 0;

            pathNode.BlendMode = gs.BlendMode;
            pathNode.SoftMask = gs.RebuildReference;

            colorEnabled.Next = pathNode;
            colorEnabled = pathNode;
        }

        /// <summary>
        /// Appends a FillShading node. Alpha comes from the stroke side when stroking and from the
        /// fill side otherwise, and flag adds 4 to Flags.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DisconnectContext(GraphicShading shading, PdfRenderingGraphicsState gs, bool flag, bool stroking)
        {
            PdfRenderNode shadingNode = new PdfRenderNode(PdfRenderCommand.FillShading);

            shadingNode.DisplayItem = shading;
            shadingNode.CTM = new PdfMatrix(gs.CTM);
            shadingNode.Alpha = !stroking ? gs.FillAlpha : gs.StrokeAlpha;
            shadingNode.BlendMode = gs.BlendMode;
            shadingNode.SoftMask = gs.RebuildReference;

            if (flag)
            {
                shadingNode.Flags += 4;
            }

            colorEnabled.Next = shadingNode;
            colorEnabled = shadingNode;
        }

        /// <summary>
        /// Appends a FillImage node with fill alpha, blend mode and soft mask, and sets bit 16 in
        /// Flags; no colour is recorded.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void NavigatePage(GraphicImage image, PdfRenderingGraphicsState gs)
        {
            PdfRenderNode imageMaskNode = new PdfRenderNode(PdfRenderCommand.FillImage);

            imageMaskNode.DisplayItem = image;
            imageMaskNode.CTM = new PdfMatrix(gs.CTM);
            imageMaskNode.Alpha = gs.FillAlpha;
            imageMaskNode.BlendMode = gs.BlendMode;
            imageMaskNode.SoftMask = gs.RebuildReference;
            imageMaskNode.Flags |= 16u;

            colorEnabled.Next = imageMaskNode;
            colorEnabled = imageMaskNode;
        }

        /// <summary>
        /// Appends a FillImageMask node. Unlike the FillImage node, it also records the fill colour
        /// space, colour and pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveVector(GraphicImage image, PdfRenderingGraphicsState gs)
        {
            PdfRenderNode imageNode = new PdfRenderNode(PdfRenderCommand.FillImageMask);

            imageNode.DisplayItem = image;
            imageNode.CTM = new PdfMatrix(gs.CTM);
            imageNode.ColorSpace = gs.FillColorSpace;
            imageNode.Color = gs.FillColor;
            imageNode.Alpha = gs.FillAlpha;
            imageNode.Pattern = gs.FillPattern;
            imageNode.BlendMode = gs.BlendMode;
            imageNode.SoftMask = gs.RebuildReference;

            colorEnabled.Next = imageNode;
            colorEnabled = imageNode;
        }

        /// <summary>
        /// Appends a BeginPatternTile node for pattern with the current CTM and soft mask;
        /// UnregisterXmlFile appends the matching EndPatternTile.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Delete(GraphicPattern pattern, PdfRenderingGraphicsState gs)
        {
            PdfRenderNode tilingNode = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);

            tilingNode.DisplayItem = pattern;
            tilingNode.CTM = new PdfMatrix(gs.CTM);
            tilingNode.SoftMask = gs.RebuildReference;

            colorEnabled.Next = tilingNode;
            colorEnabled = tilingNode;
        }

        /// <summary>
        /// Appends an EndPatternTile node. No state is passed in, so its CTM is a new PdfMatrix
        /// instead of one built from gs.CTM.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterXmlFile(GraphicPattern pattern)
        {
            PdfRenderNode tilingNode = new PdfRenderNode(PdfRenderCommand.EndPatternTile);

            tilingNode.DisplayItem = pattern;
            tilingNode.CTM = new PdfMatrix();

            colorEnabled.Next = tilingNode;
            colorEnabled = tilingNode;
        }

        /// <summary>
        /// Appends a RenderPattern node whose DisplayItem is a two-element array. It holds the
        /// path's UncheckMenuItem result and the stroke pattern when stroking, or the fill pattern
        /// otherwise. Flags is 8 when stroking and 0 otherwise. The StrokeContext carries only line
        /// width and miter limit, and the matrix argument is not stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishWindow(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfMatrix matrix, bool stroking)
        {
            PdfRenderNode patternNode = new PdfRenderNode(PdfRenderCommand.RenderPattern);

            patternNode.DisplayItem = new object[2] { path.UncheckMenuItem(), !stroking ? gs.FillPattern : gs.StrokePattern };
            patternNode.CTM = new PdfMatrix(gs.CTM);
            patternNode.Flags = stroking ? 8u : 0u;

            patternNode.StrokeCtx = new StrokeContext();
            patternNode.StrokeCtx.LineWidth = gs.LineWidth;
            patternNode.StrokeCtx.MiterLimit = gs.MiterLimit;
            patternNode.Alpha = stroking ? gs.StrokeAlpha : gs.FillAlpha;
            patternNode.SoftMask = gs.RebuildReference;

            colorEnabled.Next = patternNode;
            colorEnabled = patternNode;
        }

        /// <summary>
        /// Appends a BeginSoftMask node only when the state has a soft mask; with none, nothing is
        /// added. DisplayItem pairs the mask with values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReplaceActivator(double[] values, PdfRenderingGraphicsState gs)
        {
            if (gs.RebuildReference != null)
            {
                PdfRenderNode beginSoftMaskNode = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);

                beginSoftMaskNode.DisplayItem = new object[] { gs.RebuildReference, values };
                beginSoftMaskNode.SoftMask = gs.RebuildReference;
                beginSoftMaskNode.CTM = new PdfMatrix(gs.CTM);

                colorEnabled.Next = beginSoftMaskNode;
                colorEnabled = beginSoftMaskNode;
            }
        }

        /// <summary>
        /// Appends an EndSoftMask node under the same null check as ReplaceActivator, holding the
        /// mask as both DisplayItem and SoftMask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FormatActivity(PdfRenderingGraphicsState gs)
        {
            if (gs.RebuildReference != null)
            {
                PdfRenderNode endSoftMaskNode = new PdfRenderNode(PdfRenderCommand.EndSoftMask);

                endSoftMaskNode.DisplayItem = gs.RebuildReference;
                endSoftMaskNode.SoftMask = gs.RebuildReference;
                endSoftMaskNode.CTM = new PdfMatrix(gs.CTM);

                colorEnabled.Next = endSoftMaskNode;
                colorEnabled = endSoftMaskNode;
            }
        }

        /// <summary>
        /// Appends a SetSoftMask node with no null check, so a node is added even when the state
        /// has no soft mask.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitDialog(PdfRenderingGraphicsState gs)
        {
            PdfRenderNode beginSoftMaskNode = new PdfRenderNode(PdfRenderCommand.SetSoftMask);

            beginSoftMaskNode.DisplayItem = gs.RebuildReference;
            beginSoftMaskNode.SoftMask = gs.RebuildReference;
            beginSoftMaskNode.CTM = new PdfMatrix(gs.CTM);

            colorEnabled.Next = beginSoftMaskNode;
            colorEnabled = beginSoftMaskNode;
        }

        /// <summary>
        /// Appends a BeginTransparencyGroup node whose DisplayItem holds group, secondValues and
        /// firstValues in that order. It then resets the state's alphas to 1, the blend mode to
        /// Normal and the soft mask to null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolveView(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState gs, PdfTransparencyGroup group)
        {
            PdfRenderNode beginTransparencyGroupNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);

            beginTransparencyGroupNode.DisplayItem = new object[] { group, secondValues, firstValues };
            beginTransparencyGroupNode.CTM = new PdfMatrix(gs.CTM);
            beginTransparencyGroupNode.Alpha = gs.FillAlpha;
            beginTransparencyGroupNode.BlendMode = gs.BlendMode;
            beginTransparencyGroupNode.SoftMask = gs.RebuildReference;

            colorEnabled.Next = beginTransparencyGroupNode;
            colorEnabled = beginTransparencyGroupNode;

            // The reset has to come after the node is filled. The node keeps the outer alpha,
            // blend mode and mask, while nodes recorded inside the group copy the reset values.
            gs.FillAlpha = 1;
            gs.StrokeAlpha = 1;
            gs.BlendMode = PdfBlendMode.Normal;
            gs.RebuildReference = null;
        }

        /// <summary>
        /// Appends an EndTransparencyGroup node with a new PdfMatrix and whatever alpha, blend mode
        /// and soft mask the state holds when it is called. Nothing here restores the values that
        /// ResolveView reset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PublishCommand(PdfRenderingGraphicsState gs, PdfTransparencyGroup group)
        {
            PdfRenderNode endTransparencyGroupNode = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);

            endTransparencyGroupNode.DisplayItem = group;
            endTransparencyGroupNode.CTM = new PdfMatrix();
            endTransparencyGroupNode.Alpha = gs.FillAlpha;
            endTransparencyGroupNode.BlendMode = gs.BlendMode;
            endTransparencyGroupNode.SoftMask = gs.RebuildReference;

            colorEnabled.Next = endTransparencyGroupNode;
            colorEnabled = endTransparencyGroupNode;
        }

        /// <summary>
        /// Appends a ParseComplete node that carries no state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyAspect()
        {
            var renderNode = new PdfRenderNode(PdfRenderCommand.ParseComplete);

            colorEnabled.Next = renderNode;
            colorEnabled = renderNode;
        }
    }
}
