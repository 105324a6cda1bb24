/*
 * Records drawing operations as a singly linked list of render nodes and writes pixel rows into
 * strip bitmaps. DockingPaneSite keeps the head of the list in keywordsLength and the tail in
 * colorHandle. Each of its overrides builds one node, fills it from the graphics state as it
 * stands at the moment of the call, and appends that node at the tail. ActionEventArgs and
 * AssemblyFactory take spans, single pixel runs or blocks copied from another surface. They
 * convert page coordinates to strip-relative rows and offsets, then hand each row to
 * currentContainer. AssistantSite just holds an x/y pair.
 */
using MivaFen.Rendering.Core; using MivaFen.Graphics; using MivaFen.Rendering;
using System; using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{

    /// <summary>
    /// Mutable pair of doubles with no validation; the parameterless constructor leaves both at
    /// zero.
    /// </summary>
    internal class AssistantSite
    {
        private double x; private double y;
        internal AssistantSite() { }

        internal AssistantSite(double x, double y) { this.x = x; this.y = y; }

        /// <summary>
        /// SelectTeltanex reads and writes x, and ProcessTeltanex reads and writes y.
        /// </summary>
        internal double SelectTeltanex { get { return x; } set { x = value; } }

        internal double ProcessTeltanex { get { return y; } set { y = value; } }
    }

    /// <summary>
    /// Render-list builder: keywordsLength stays on the first node, and colorHandle always points
    /// at the most recently appended one.
    /// </summary>
    internal class DockingPaneSite : ActivitySettings
    {
        /// <summary>
        /// A null start node is replaced by a new node with the None command, so the tail is never
        /// null and every later append can set colorHandle.Next. Head and tail begin as the same
        /// node.
        /// </summary>
        internal DockingPaneSite(PdfRenderNode startNode) { keywordsLength = startNode != null ? startNode : new PdfRenderNode(PdfRenderCommand.None); colorHandle = keywordsLength; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BatchBuildOutline(PdfRenderingGraphicsState state)
        {
            // The save node records the stroke-side colour, alpha and pattern, plus the blend mode
            // and soft mask. Fill-side settings are not stored on it.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.RegisterConfig; node.CTM = new PdfMatrix(state.CTM); node.ColorSpace = state.StrokeColorSpace; node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha; node.Pattern = state.StrokePattern; node.BlendMode = state.BlendMode; node.SoftMask = state.UnregisterSelection;
            // Linking must come before advancing the tail. Reversing the two assignments would
            // make the new node point to itself and drop it from the chain.
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreasePartition(PdfRenderingGraphicsState state)
        {
            // Carries the same fields as the save node, read from the state as it is when the
            // restore is recorded.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.RegisterConfig; node.CTM = new PdfMatrix(state.CTM); node.ColorSpace = state.StrokeColorSpace; node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha; node.Pattern = state.StrokePattern; node.BlendMode = state.BlendMode; node.SoftMask = state.UnregisterSelection;
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterOptions(PdfRenderingGraphicsState state)
        {
            // Only the transform and the blend mode are stored; colour, alpha and mask are left
            // unset.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM); node.BlendMode = state.BlendMode; colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveActivity(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
        {
            // path.IncreasePartition writes the path's box into the node's four corner fields
            // through the ref arguments, in path (untransformed) space.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath); path.IncreasePartition(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // Widens the box by half the line width so that it covers the outer edge of the
            // stroke. For example, width 4 turns (10,10)-(20,20) into (8,8)-(22,22).
            double halfWidth = state.LineWidth / 2; node.LLX -= halfWidth; node.LLY -= halfWidth; node.URX += halfWidth; node.URY += halfWidth;
            // Only the lower-left and upper-right corners are sent through the CTM. The Min/Max on
            // the next line puts them back in order when the transform flips an axis. For example,
            // a y scale of -1 maps 8 and 22 to -8 and -22, so LLY becomes -22 and URY becomes -8.
            double x1, y1; state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1); double x2, y2; state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = Math.Min(x1, x2); node.LLY = Math.Min(y1, y2); node.URX = Math.Max(x1, x2); node.URY = Math.Max(y1, y2); node.DisplayItem = path.RemoveCondition();
            // Bit 1 of Flags carries the caller's flag.
            node.CTM = new PdfMatrix(state.CTM); if (flag) { node.Flags = 1; }
            node.ColorSpace = state.StrokeColorSpace; node.Color = state.StrokeColor; node.Alpha = state.StrokeAlpha; node.Pattern = state.StrokePattern;
            // Line join, cap, width, miter limit and dash settings are taken from the state. Sn,
            // Bn, Offset and Phase are set to zero, and IsDot and Toggle to false.
            node.StrokeCtx = new StrokeContext(); node.StrokeCtx.LineJoin = state.LineJoin; node.StrokeCtx.LineCap = state.LineCap; node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit; node.StrokeCtx.Sn = 0; node.StrokeCtx.Bn = 0; node.StrokeCtx.IsDot = false; node.StrokeCtx.DashPattern = state.DashPattern;
            node.StrokeCtx.DashPhase = state.DashPhase; node.StrokeCtx.Toggle = false; node.StrokeCtx.Offset = 0; node.StrokeCtx.Phase = 0;
            node.BlendMode = state.BlendMode; node.SoftMask = state.UnregisterSelection;
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CloseDockingPane(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag)
        {
            // Same box computation as the stroke case, but without widening, since a fill has no
            // line width.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath); path.IncreasePartition(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            double x1, y1; state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1); double x2, y2; state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            node.LLX = Math.Min(x1, x2); node.LLY = Math.Min(y1, y2); node.URX = Math.Max(x1, x2); node.URY = Math.Max(y1, y2); node.DisplayItem = path.RemoveCondition();
            node.CTM = new PdfMatrix(state.CTM); node.ColorSpace = state.FillColorSpace; node.Color = state.FillColor;
            node.Alpha = state.FillAlpha; node.Pattern = state.FillPattern; node.BlendMode = state.BlendMode; node.SoftMask = state.UnregisterSelection;
            // Flags bit 1 comes from flag and bit 2 marks the Alternate fill mode. For example,
            // flag true with Alternate gives 3.
            node.Flags = 0; if (flag) { node.Flags |= 1; }
            if (fillMode == PdfFillMode.Alternate) { node.Flags |= 2; }
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void AddForm(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) {
            // ClipDepth is raised as each clip is recorded. No bounding box is computed for clip
            // nodes.
            ++state.ClipDepth; PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.RemoveCondition(); node.CTM = new PdfMatrix(state.CTM); node.ColorSpace = state.FillColorSpace; node.Color = state.FillColor;
            node.Alpha = state.FillAlpha; node.BlendMode = state.BlendMode; node.SoftMask = state.UnregisterSelection; node.Flags = 0;
            if (fillMode == PdfFillMode.Alternate) { node.Flags |= 2; }
            // With flag set, the low 8 bits of ToggleMethod go into the top byte of Flags. For
            // example, 0x1A3 keeps 0xA3, which adds 0xA3000000 to the flags already set.
            if (flag) { node.Flags |= 1; UInt32 toggle = (UInt32)(state.ToggleMethod & 0xff); node.Flags |= toggle << 24; }
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void TestLine(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) {
            // Stroke clip: raises ClipDepth like AddForm and copies the same stroke style as
            // RemoveActivity, but records no bounds.
            ++state.ClipDepth; PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.RemoveCondition(); node.CTM = new PdfMatrix(state.CTM); node.ColorSpace = state.StrokeColorSpace; node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha; node.StrokeCtx = new StrokeContext(); node.StrokeCtx.LineJoin = state.LineJoin; node.StrokeCtx.LineCap = state.LineCap;
            node.StrokeCtx.LineWidth = state.LineWidth; node.StrokeCtx.MiterLimit = state.MiterLimit; node.StrokeCtx.Sn = 0; node.StrokeCtx.Bn = 0; node.StrokeCtx.IsDot = false;
            node.StrokeCtx.DashPattern = state.DashPattern; node.StrokeCtx.DashPhase = state.DashPhase; node.StrokeCtx.Toggle = false; node.StrokeCtx.Offset = 0; node.StrokeCtx.Phase = 0;
            node.BlendMode = state.BlendMode; node.SoftMask = state.UnregisterSelection; colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildDatabase(GraphicShading shading, PdfRenderingGraphicsState state, bool flag, bool stroking) {
            // The stroking argument chooses between stroke and fill alpha. Shading nodes take no
            // colour or pattern.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading); node.DisplayItem = shading; node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = stroking ? state.StrokeAlpha : state.FillAlpha; node.BlendMode = state.BlendMode;
            node.SoftMask = state.UnregisterSelection; if (flag) { node.Flags += 4; }
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CloneRegistry(GraphicImage image, PdfRenderingGraphicsState state) {
            // Image nodes always carry bit 16 in Flags and use the fill alpha.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage); node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM); node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode; node.SoftMask = state.UnregisterSelection; node.Flags |= 16;
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ExtractAssistant(GraphicImage image, PdfRenderingGraphicsState state) {
            // Unlike FillImage, the mask node also records fill colour space, colour and pattern.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask); node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM); node.ColorSpace = state.FillColorSpace; node.Color = state.FillColor;
            node.Alpha = state.FillAlpha; node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode; node.SoftMask = state.UnregisterSelection;
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildTreeNode(GraphicPattern pattern, PdfRenderingGraphicsState state) {
            // BeginPatternTile and EndPatternTile both carry the pattern as DisplayItem. The begin
            // node uses the current CTM and soft mask.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile); node.DisplayItem = pattern; node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.UnregisterSelection;
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void CleanFile(GraphicPattern pattern) {
            // The end node gets a fresh default PdfMatrix rather than the state's CTM.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile); node.DisplayItem = pattern; node.CTM = new PdfMatrix();
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void RebuildIcon(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool stroking) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem is a two-element array: the path data, then the stroke or fill pattern
            // chosen by stroking.
            node.DisplayItem = new object[] {
                                        path.RemoveCondition(),stroking ? state.StrokePattern : state.FillPattern};
            // Flags is 8 when stroking, otherwise 0. Only line width and miter limit are copied
            // into StrokeCtx here.
            node.CTM = new PdfMatrix(state.CTM); node.Flags = stroking ? 8u : 0u;
            node.StrokeCtx = new StrokeContext(); node.StrokeCtx.LineWidth = state.LineWidth; node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = stroking ? state.StrokeAlpha : state.FillAlpha; node.SoftMask = state.UnregisterSelection;
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void ShowReference(double[] bounds, PdfRenderingGraphicsState state) {
            // A BeginSoftMask node is added only when the state has a soft mask. Its DisplayItem
            // pairs that mask with the bounds array.
            if (state.UnregisterSelection != null) {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                node.DisplayItem = new object[] { state.UnregisterSelection, bounds };
                node.SoftMask = state.UnregisterSelection; node.CTM = new PdfMatrix(state.CTM); colorHandle.Next = node; colorHandle = node;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void SortActivator(PdfRenderingGraphicsState state) {
            // Also skipped when the state has no soft mask at the time of the call.
            if (state.UnregisterSelection != null) {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.UnregisterSelection; node.SoftMask = state.UnregisterSelection;
                node.CTM = new PdfMatrix(state.CTM); colorHandle.Next = node; colorHandle = node;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UpdateStore(PdfRenderingGraphicsState state) {
            // Unlike the begin and end soft-mask nodes, this one is appended even when
            // UnregisterSelection is null.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.UnregisterSelection; node.SoftMask = state.UnregisterSelection; node.CTM = new PdfMatrix(state.CTM);
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void UncheckControl(double[] bbox, double[] matrix, PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
            // DisplayItem holds the group, the matrix and the bbox, in that order.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            node.DisplayItem = new object[] { group, matrix, bbox };
            node.CTM = new PdfMatrix(state.CTM); node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode; node.SoftMask = state.UnregisterSelection;
            // The outer alpha, blend mode and soft mask have already been stored on the node.
            // Afterwards the state is reset to alpha 1, Normal blending and no mask, so content
            // recorded inside the group does not carry them. Resetting before filling the node
            // would lose them.
            colorHandle.Next = node; colorHandle = node; state.FillAlpha = 1; state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal; state.UnregisterSelection = null;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void IncreaseBitmap(PdfRenderingGraphicsState state, PdfTransparencyGroup group) {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            // The end node gets a default PdfMatrix and reads alpha, blend mode and mask from the
            // state as it is when the group closes.
            node.DisplayItem = group; node.CTM = new PdfMatrix(); node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode; node.SoftMask = state.UnregisterSelection;
            colorHandle.Next = node; colorHandle = node;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal override void GenerateTeltanex() {
            // The ParseComplete node carries no graphics-state data.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete); colorHandle.Next = node; colorHandle = node;
        }
    }

    /// <summary>
    /// Writes into a bitmap with two bytes per pixel, a gray byte followed by an alpha byte, so
    /// every x position becomes a byte offset by doubling.
    /// </summary>
    internal class ActionEventArgs : ActivatorCollection
    {
        private TextFileService surface;
        /// <summary>
        /// Reusable scratch row holding MaxPixels gray/alpha pairs. Runs passed to
        /// IncreasePartition must not be longer than MaxPixels.
        /// </summary>
        private byte[] grayAlphaBuffer;
        private const int MaxPixels = 65536;

        internal ActionEventArgs(TextFileService surface) { this.surface = surface; grayAlphaBuffer = new byte[2 * MaxPixels]; }

        /// <summary>
        /// Packs alpha into the high byte and the average of red, green and blue into the low byte.
        /// For example, 0x80FF0000 gives alpha 0x80 and gray (255+0+0)/3 = 85, so the result is
        /// 0x8055.
        /// </summary>
        internal override int RemoveActivity(int argb) {
            byte alpha = (byte)((argb >> 24) & 0xff); byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff); byte blue = (byte)(argb & 0xff);
            byte gray = (byte)((red + green + blue) / 3);
            return (((UInt16)(alpha << 8)) | gray);
        }

        internal override void BatchBuildOutline(DialogAttribute span)
        {
            // RebuildIcon supplies the page row. Runs are read from propStoreToken at indices 1 to
            // count, so entry 0 is not used.
            int y = span.RebuildIcon;
            int count = span.ShowReference();
            for (int i = 1; i <= count; i++)
            {
                BuilderService run = span.propStoreToken[i];
                // Subtracting Bounds.Y1 turns the page row into a strip row. The run's start,
                // minus Bounds.X1 and doubled, becomes the byte offset in that row.
                byte[][] rows = surface.Bitmap; currentContainer.HideMenu(rows[y - surface.Bounds.Y1],
                    (run.activeContainer - surface.Bounds.X1) * 2, run.versionToken, span.optionsPosition,
                    span.nodeLength, run.activeWrapper);
            }
        }

        internal override void IncreasePartition(int x, int y, int length, int[] pixels,
            int offset, byte[] mask, int maskOffset)
        {
            byte red, green, blue, alpha;
            // Converts each ARGB pixel into the scratch buffer with the same averaging as
            // RemoveActivity.
            for (int i = 0; i < length; i++) { alpha = (byte)((pixels[offset + i] >> 24) & 0xff); red = (byte)((pixels[offset + i] >> 16) & 0xff);
                green = (byte)((pixels[offset + i] >> 8) & 0xff); blue = (byte)(pixels[offset + i] & 0xff);
                // Gray goes to the even index and alpha to the odd index after it.
                grayAlphaBuffer[2 * i] = (byte)((red + green + blue) / 3); grayAlphaBuffer[2 * i + 1] = alpha; }
            byte[][] rows = surface.Bitmap;
            this.currentContainer.HideMenu(rows[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 2,
                length, grayAlphaBuffer, 0, mask, maskOffset);
        }

        internal override void UnregisterOptions(PdfRenderingSurface source, int sourceX, int sourceY, int length,
            int rowCount, int destX, int destY, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            // The source is read as a TextFileService bitmap. Without a mask surface, a single row
            // of source.Width bytes set to 255 stands in for the mask, and maskStep 0 makes every
            // row reuse it from offset 0. With a mask surface, maskStep 1 picks the mask row
            // matching each copied row, starting at sourceX.
            byte[][] sourceRows = (source as TextFileService).Bitmap; int maskX = sourceX; int maskStep = 0; byte[][] maskRows;
            if (maskSurface == null) { maskX = 0; maskRows = new byte[1][]; maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++) { maskRows[0][i] = 255; } } else { maskStep = 1; maskRows = (maskSurface as PdfGray8StripRenderingSurface).Bitmap; }
            byte[][] destRows = surface.Bitmap;
            for (int row = 0; row < rowCount; row++) {
                // Destination and source rows are both made strip-relative with their own
                // Bounds.Y1. The source byte offset is sourceX doubled.
                this.currentContainer.HideMenu(destRows[row + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 2,
                    length, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[row * maskStep], maskX); }
        }
    }

    /// <summary>
    /// Same span, run and block logic as ActionEventArgs, for a bitmap with one int per pixel.
    /// Offsets are therefore not doubled, and rows go to ResolveMemory instead of HideMenu.
    /// </summary>
    internal class AssemblyFactory : ActivatorCollection
    {
        private PdfStripRenderingSurface<int> surface;

        internal AssemblyFactory(PdfStripRenderingSurface<int> surface) { this.surface = surface; }

        internal override void BatchBuildOutline(DialogAttribute span)
        {
            int y = span.RebuildIcon; int count = span.ShowReference();
            for (int i = 1; i <= count; i++)
            {
                BuilderService run = span.propStoreToken[i];
                // The strip row is y minus Bounds.Y1 and the start element is the run's x minus
                // Bounds.X1.
                currentContainer.ResolveMemory(surface.Bitmap[y - surface.Bounds.Y1], run.activeContainer - surface.Bounds.X1,
                    run.versionToken, span.optionsPosition, span.nodeLength, run.activeWrapper);
            }
        }

        internal override void IncreasePartition(int x, int y, int length, int[] pixels,
            int offset, byte[] mask, int maskOffset) {
            // The pixels are passed through unchanged, with no gray conversion or scratch buffer.
            this.currentContainer.ResolveMemory(surface.Bitmap[y - surface.Bounds.Y1],
                x - surface.Bounds.X1, length, pixels, offset, mask, maskOffset);
        }

        internal override void UnregisterOptions(PdfRenderingSurface source, int sourceX, int sourceY, int length,
            int rowCount, int destX, int destY, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            // The source is read as an int strip surface. The missing-mask case builds a single
            // opaque row shared by every row, exactly as in the gray version.
            int[][] sourceRows = (source as PdfStripRenderingSurface<int>).Bitmap; int maskX = sourceX; int maskStep = 0; byte[][] maskRows;
            if (maskSurface == null)
            {
                maskX = 0; maskRows = new byte[1][]; maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++) { maskRows[0][i] = 255; }
            }
            else { maskStep = 1; maskRows = (maskSurface as PdfGray8StripRenderingSurface).Bitmap; }
            for (int row = 0; row < rowCount; row++)
            {
                // One ResolveMemory call per row. The source offset is sourceX as given, with no
                // Bounds.X1 shift.
                this.currentContainer.ResolveMemory(surface.Bitmap[row + destY - surface.Bounds.Y1], destX - surface.Bounds.X1,
                    length, sourceRows[row + sourceY - source.Bounds.Y1], sourceX, maskRows[row * maskStep], maskX);
            }
        }
    }

}
