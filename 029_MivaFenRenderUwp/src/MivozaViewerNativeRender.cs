/*
 * Records page drawing operations as a chain of render nodes, and writes pixel spans into two
 * kinds of in-memory bitmaps. Package adds one PdfRenderNode to the tail of a singly linked list
 * for each call that emits a node. Each node takes from the PdfRenderingGraphicsState the matrix,
 * colour, alpha, blend mode and soft mask that its command needs, and SortConfig ends the chain
 * with a ParseComplete node. QueueStream targets a strip surface of byte rows holding a gray byte
 * then an alpha byte per pixel, while EditorTree targets one flat byte array holding red, green,
 * blue and alpha per pixel. Both convert packed ARGB ints into their own layout in a reused line
 * buffer, then hand the bytes to lockMap together with row offsets and coverage.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Keeps activeKeywords as the head and outputID as the tail of the node chain; each override
    /// that emits a node links it after the tail, so nodes appear in call order.
    /// </summary>
    internal class Package : DriveType
    {
        internal Package(PdfRenderNode firstNode)
        {
            // A null first node is replaced by a None-command node, so the tail is never null and
            // every append can write outputID.Next directly.
            if (firstNode == null)
            {
                activeKeywords = new PdfRenderNode(PdfRenderCommand.None);
                outputID = activeKeywords;
            }
            else
            {
                // The tail starts at firstNode itself, not at the end of any chain already hanging
                // from it, so the first append overwrites firstNode.Next.
                activeKeywords = firstNode;
                outputID = activeKeywords;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckServer(PdfRenderingGraphicsState state)
        {
            // A SaveGraphicsState snapshot records the stroke-side colour space, colour, alpha and
            // pattern, plus the matrix, blend mode and soft mask; no fill-side values are copied
            // into this node.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState);
            node.DisplayItem = state.ClearCondition;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            // Link first, then advance the tail; swapping these two lines would make the node
            // point at itself and leave it unlinked from the previous tail.
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ListMemory(PdfRenderingGraphicsState state)
        {
            // RestoreGraphicsState carries the same fields as the save node, read from the state
            // as it stands at the time of this call.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState);
            node.DisplayItem = state.ClearCondition;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void GenerateTreeNode(PdfRenderingGraphicsState state)
        {
            // Only the matrix and blend mode are recorded; colour, alpha and mask fields stay as
            // the node constructor left them.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetBlendMode);
            node.CTM = new PdfMatrix(state.CTM);
            node.BlendMode = state.BlendMode;
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void PrintDeployment(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool setFlag)
        {
            // The path fills the bounds in its own coordinates through ListMemory's ref outputs;
            // they are then widened and mapped through the CTM below.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.StrokePath);
            path.ListMemory(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
            // Half the line width is added on every side because the stroke reaches that far past
            // the path; bounds (0,0)-(10,10) with LineWidth 2 become (-1,-1)-(11,11) before the
            // transform.
            double halfWidth = state.LineWidth / 2d;
            node.LLX -= halfWidth;
            node.LLY -= halfWidth;
            node.URX += halfWidth;
            node.URY += halfWidth;
            double x1, y1;
            // All four corners are transformed. Min and Max then
            // reorder them, so a CTM that flips an axis still yields LL below and left of UR.
            state.CTM.TransformPoint(node.LLX, node.LLY, out x1, out y1);
            double x2, y2;
            state.CTM.TransformPoint(node.URX, node.URY, out x2, out y2);
            double x3, y3;
            state.CTM.TransformPoint(node.LLX, node.URY, out x3, out y3);
            double x4, y4;
            state.CTM.TransformPoint(node.URX, node.LLY, out x4, out y4);
            // For a CTM that scales y by -1, the widened box above maps its y values -1 and 11 to
            // 1 and -11, so Min and Max give LLY -11 and URY 1.
            node.LLX = Math.Min(Math.Min(x1, x2), Math.Min(x3, x4));
            node.LLY = Math.Min(Math.Min(y1, y2), Math.Min(y3, y4));
            node.URX = Math.Max(Math.Max(x1, x2), Math.Max(x3, x4));
            node.URY = Math.Max(Math.Max(y1, y2), Math.Max(y3, y4));
            node.DisplayItem = path.OrderEmulator();
            node.CTM = new PdfMatrix(state.CTM);
            // setFlag assigns bit value 1 outright, replacing any flags the constructor set.
            if (setFlag)
            {
                node.Flags = 1;
            }
            node.ColorSpace = state.StrokeColorSpace;
            node.Color = state.StrokeColor;
            node.Alpha = state.StrokeAlpha;
            node.Pattern = state.StrokePattern;
            // A new StrokeContext takes join, cap, width, miter limit and dash settings from the
            // state; Sn, Bn, IsDot, Toggle, Offset and Phase start at zero or false on each stroke
            // node.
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
            node.StrokeCtx.Phase = 0d;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UncheckOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillPath);
            // Fill bounds get no stroke widening. Otherwise this follows the same four-corner
            // transform and reordering as the stroke case.
            path.ListMemory(ref node.LLX, ref node.LLY, ref node.URX, ref node.URY);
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
            node.DisplayItem = path.OrderEmulator();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            // Flags is rebuilt from zero, with bit value 1 for setFlag and 2 for the Alternate
            // fill mode; both together give 3 and neither gives 0.
            node.Flags = 0;
            if (setFlag)
            {
                node.Flags += 1;
            }
            if (fillMode == PdfFillMode.Alternate)
            {
                node.Flags += 2;
            }
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InsertMenuItem(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool setFlag)
        {
            // ClipDepth is raised on the caller's state before the node is built, so each clip
            // call changes the state as well as the list.
            state.ClipDepth++;
            // Clip nodes record no bounding box; LLX through URY stay as the constructor set them.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipPath);
            node.DisplayItem = path.OrderEmulator();
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            node.Flags = 0;
            if (fillMode == PdfFillMode.Alternate)
            {
                node.Flags += 2;
            }
            // With setFlag, the low byte of state.PublishSolution goes into bits 24 to 31; for
            // PublishSolution 5, Alternate mode and setFlag the result is 2 + 1 + 0x05000000 =
            // 0x05000003.
            if (setFlag)
            {
                node.Flags += 1;
                uint mode = (uint)state.PublishSolution & 0xFF;
                node.Flags += mode << 24;
            }
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReduceAspect(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
        {
            // Same ClipDepth increment as the fill clip; this node copies stroke colour, alpha and
            // a full StrokeContext, but no pattern and no fill-mode or setFlag bits.
            state.ClipDepth++;
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ClipStrokePath);
            node.DisplayItem = path.OrderEmulator();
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
            node.StrokeCtx.Phase = 0d;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterTemplate(GraphicShading shading, PdfRenderingGraphicsState state, bool setFlag, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillShading);
            node.DisplayItem = shading;
            node.CTM = new PdfMatrix(state.CTM);
            // useStroke picks the stroke or fill alpha; the shading object itself goes into
            // DisplayItem.
            node.Alpha = (useStroke ? state.StrokeAlpha : state.FillAlpha);
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            // setFlag adds 4 to the flags as constructed, a different bit from the 1 that the path
            // commands use.
            if (setFlag)
            {
                node.Flags += 4;
            }
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void IncreaseLine(GraphicImage image, PdfRenderingGraphicsState state)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImage);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            // Bit value 0x10 is ORed in on every image fill, leaving any constructor bits in
            // place.
            node.Flags |= 0x10u;
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SearchEditor(GraphicImage image, PdfRenderingGraphicsState state)
        {
            // Unlike FillImage, this node also copies the fill colour space, colour and pattern,
            // and sets no 0x10 bit.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.FillImageMask);
            node.DisplayItem = image;
            node.CTM = new PdfMatrix(state.CTM);
            node.ColorSpace = state.FillColorSpace;
            node.Color = state.FillColor;
            node.Alpha = state.FillAlpha;
            node.Pattern = state.FillPattern;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void QuoteRegistry(GraphicPattern pattern, PdfRenderingGraphicsState state)
        {
            // Opens a pattern tile that RegisterMenu closes; only the matrix and soft mask are
            // copied from the state.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix(state.CTM);
            node.SoftMask = state.AddProject;
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RegisterMenu(GraphicPattern pattern)
        {
            // The closing node receives no state, so its matrix is a default-constructed
            // PdfMatrix, not the current CTM.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndPatternTile);
            node.DisplayItem = pattern;
            node.CTM = new PdfMatrix();
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UnregisterTextFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool useStroke)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.RenderPattern);
            // DisplayItem becomes a two-element array: index 0 holds the path's OrderEmulator
            // result and index 1 the stroke or fill pattern chosen by useStroke.
            object[] items = new object[2];
            items[0] = path.OrderEmulator();
            items[1] = (useStroke ? state.StrokePattern : state.FillPattern);
            node.DisplayItem = items;
            node.CTM = new PdfMatrix(state.CTM);
            // Flags is 8 for a stroked pattern and 0 for a filled one; only the width and miter
            // limit are set in the StrokeContext.
            node.Flags = (uint)(useStroke ? 8 : 0);
            node.StrokeCtx = new StrokeContext();
            node.StrokeCtx.LineWidth = state.LineWidth;
            node.StrokeCtx.MiterLimit = state.MiterLimit;
            node.Alpha = (useStroke ? state.StrokeAlpha : state.FillAlpha);
            node.SoftMask = state.AddProject;
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveAssistant(double[] values, PdfRenderingGraphicsState state)
        {
            // Nothing is appended when the state has no soft mask; ReducePackage applies the same
            // test, so begin and end nodes are emitted together only if AddProject is unchanged
            // between the two calls.
            if (state.AddProject != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginSoftMask);
                // DisplayItem pairs the soft mask with the caller's values array, in that order.
                node.DisplayItem = new object[] { state.AddProject, values };
                node.SoftMask = state.AddProject;
                node.CTM = new PdfMatrix(state.CTM);
                outputID.Next = node;
                outputID = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ReducePackage(PdfRenderingGraphicsState state)
        {
            if (state.AddProject != null)
            {
                PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndSoftMask);
                node.DisplayItem = state.AddProject;
                node.SoftMask = state.AddProject;
                node.CTM = new PdfMatrix(state.CTM);
                outputID.Next = node;
                outputID = node;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CopyOptions(PdfRenderingGraphicsState state)
        {
            // Appended even when AddProject is null; the node then carries null in both
            // DisplayItem and SoftMask.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.SetSoftMask);
            node.DisplayItem = state.AddProject;
            node.SoftMask = state.AddProject;
            node.CTM = new PdfMatrix(state.CTM);
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SplitAction(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup);
            // DisplayItem holds group, secondValues, firstValues, which is the reverse of the
            // parameter order, and readers of this node must index it that way.
            node.DisplayItem = new object[] { group, secondValues, firstValues };
            node.CTM = new PdfMatrix(state.CTM);
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            outputID.Next = node;
            outputID = node;
            // The group's alpha, blend mode and soft mask are recorded on the begin node above.
            // They are then reset on the state, so nodes emitted inside the group pick up alpha 1,
            // Normal blending and no mask instead of applying them again.
            state.FillAlpha = 1;
            state.StrokeAlpha = 1;
            state.BlendMode = PdfBlendMode.Normal;
            state.AddProject = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ResolvePartition(PdfRenderingGraphicsState state, PdfTransparencyGroup group)
        {
            // The end node records whatever alpha, blend mode and mask the state holds now; this
            // method does not restore the values that SplitAction reset.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup);
            node.DisplayItem = group;
            node.CTM = new PdfMatrix();
            node.Alpha = state.FillAlpha;
            node.BlendMode = state.BlendMode;
            node.SoftMask = state.AddProject;
            outputID.Next = node;
            outputID = node;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SortConfig()
        {
            // Terminal node of the chain; it carries only its command.
            PdfRenderNode node = new PdfRenderNode(PdfRenderCommand.ParseComplete);
            outputID.Next = node;
            outputID = node;
        }
    }

    /// <summary>
    /// Writes into a PdfGray8StripRenderingSurface whose Bitmap is an array of byte rows indexed
    /// from Bounds.Y1, with the source offsets below assuming two bytes per pixel.
    /// </summary>
    internal class QueueStream : NetworkTree
    {
        private PdfGray8StripRenderingSurface surface;
        private byte[] lineBuffer;
        /// <summary>
        /// lineBuffer holds two bytes per pixel, so one ListMemory call can convert at most 65536
        /// pixels before indexing runs past the buffer.
        /// </summary>
        private const int MaxPixels = 65536;

        internal QueueStream(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[2 * MaxPixels];
        }

        internal override int PrintDeployment(int color)
        {
            // Packs one ARGB colour into a 16-bit value with alpha in the high byte and the
            // integer mean of red, green and blue below it. The & 0xFF after each shift clears the
            // sign bits an arithmetic shift brings in for a negative color; 0x80FF0000 gives alpha
            // 128 and gray 255 / 3 = 85, so 0x8055.
            byte alpha = (byte)(color >> 24 & 0xFF);
            byte red = (byte)(color >> 16 & 0xFF);
            byte green = (byte)(color >> 8 & 0xFF);
            byte blue = (byte)(color & 0xFF);
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8 | gray);
        }

        internal override void CheckServer(StreamDesigner span)
        {
            // y is shared by the whole span; each segment supplies its own start x, which is
            // shifted by Bounds.X1 before the call.
            int y = span.RegisterMenu;
            int count = span.UnregisterTextFile();
            byte[][] rows = surface.Bitmap;
            // Segments are read from parentFont at indices 1 through count inclusive, so index 0
            // is never read here.
            for (int index = 1; index <= count; index++)
            {
                AssemblyCollection segment = span.parentFont[index];
                lockMap.CloneCondition(rows[y - surface.Bounds.Y1], segment.currentOutput - surface.Bounds.X1, segment.containerEnabled, span.valuesToken, span.previousFont, segment.versionHeader);
            }
        }

        internal override void ListMemory(int x, int y, int count, int[] pixels, int offset, byte[] coverage, int coverageOffset)
        {
            byte red, green, blue, alpha;
            // Each pixel becomes a gray byte followed by an alpha byte; pixel 0xFF306090 gives
            // gray (48 + 96 + 144) / 3 = 96 and alpha 255 in lineBuffer[0] and [1].
            for (int index = 0; index < count; index++)
            {
                alpha = (byte)(pixels[offset + index] >> 24 & 0xFF);
                red = (byte)(pixels[offset + index] >> 16 & 0xFF);
                green = (byte)(pixels[offset + index] >> 8 & 0xFF);
                blue = (byte)(pixels[offset + index] & 0xFF);
                lineBuffer[2 * index] = (byte)((red + green + blue) / 3);
                lineBuffer[2 * index + 1] = alpha;
            }
            byte[][] rows;
            rows = surface.Bitmap;
            // x and y are turned into positions inside the strip by subtracting Bounds.X1 and
            // Bounds.Y1.
            lockMap.CloneCondition(rows[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void GenerateTreeNode(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a DatabaseLayout; any other type makes the as cast yield null, and
            // reading Bitmap then throws NullReferenceException.
            byte[][] sourceRows = (source as DatabaseLayout).Bitmap;
            int maskStart = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // Without a mask, a single row of 0xFF bytes as wide as source.syncObjectInitialized
            // is reused for every row, because maskRowStep stays 0 and maskStart is 0.
            if (mask == null)
            {
                maskOffset = 0;
                maskStart = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.syncObjectInitialized];
                for (int index = 0; index < source.syncObjectInitialized; index++)
                {
                    maskRows[0][index] = 0xFF;
                }
            }
            else
            {
                // With a mask, copy row r reads mask row r, starting at column sourceX.
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            byte[][] destRows;
            destRows = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                // Only the source column offset is doubled, matching two bytes per source pixel;
                // the destination offset is passed unscaled as destX - Bounds.X1, as in
                // ListMemory.
                lockMap.CloneCondition(destRows[row + destY - surface.Bounds.Y1], destX - surface.Bounds.X1, width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskRows[row * maskRowStep], maskStart);
            }
        }
    }

    /// <summary>
    /// Writes into a PdfByteRenderingSurface whose Bitmap is one flat byte array with four bytes
    /// per pixel; offsets use syncObjectInitialized as the number of pixels per row.
    /// </summary>
    internal class EditorTree : NetworkTree
    {
        private PdfByteRenderingSurface surface;
        private byte[] lineBuffer;
        /// <summary>
        /// lineBuffer holds four bytes per pixel, so one ListMemory call can take up to 32768
        /// pixels, half the gray surface's limit for the same 131072-byte buffer.
        /// </summary>
        private const int MaxPixels = 32768;

        internal EditorTree(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[4 * MaxPixels];
        }

        internal override void CheckServer(StreamDesigner span)
        {
            int y = span.RegisterMenu;
            int count = span.UnregisterTextFile();
            for (int index = 1; index <= count; index++)
            {
                AssemblyCollection segment = span.parentFont[index];
                // The byte offset is (row * syncObjectInitialized + column) * 4; with Bounds at
                // (10,20), syncObjectInitialized 100 and a segment starting at x 15 on y 22, it is
                // (2 * 100 + 5) * 4 = 820.
                lockMap.DeleteLine(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.syncObjectInitialized + (segment.currentOutput - surface.Bounds.X1)) * 4, segment.containerEnabled, span.valuesToken, span.previousFont, segment.versionHeader);
            }
        }

        internal override void ListMemory(int x, int y, int count, int[] pixels, int offset, byte[] coverage, int coverageOffset)
        {
            for (int index = 0; index < count; index++)
            {
                // Bytes are stored in red, green, blue, alpha order, with alpha in slot 3 and red,
                // green and blue in slots 0 to 2, so 0x80102030 becomes 0x10, 0x20, 0x30, 0x80.
                lineBuffer[4 * index + 3] = (byte)(pixels[offset + index] >> 24 & 0xFF);
                lineBuffer[4 * index] = (byte)(pixels[offset + index] >> 16 & 0xFF);
                lineBuffer[4 * index + 1] = (byte)(pixels[offset + index] >> 8 & 0xFF);
                lineBuffer[4 * index + 2] = (byte)(pixels[offset + index] & 0xFF);
            }
            lockMap.DeleteLine(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.syncObjectInitialized + (x - surface.Bounds.X1)) * 4, count, lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void GenerateTreeNode(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a PdfByteRenderingSurface; any other type makes the as cast yield
            // null, and reading Bitmap then throws NullReferenceException.
            byte[] sourceBytes = (source as PdfByteRenderingSurface).Bitmap;
            int maskStart = sourceX;
            int maskRowStep = source.syncObjectInitialized;
            byte[] maskBytes;
            // Without a mask, a single all-0xFF row is used with step and start both 0, so every
            // row reads mask bytes from index 0.
            if (mask == null)
            {
                maskOffset = 0;
                maskStart = 0;
                maskRowStep = 0;
                maskBytes = new byte[source.syncObjectInitialized];
                for (int index = 0; index < source.syncObjectInitialized; index++)
                {
                    maskBytes[index] = 0xFF;
                }
            }
            else
            {
                // With a mask, the mask index for copy row r is r * source.syncObjectInitialized +
                // sourceX, at one byte per pixel.
                maskBytes = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int row = 0; row < height; row++)
            {
                // Source and destination use the same offset formula, each with its own bounds and
                // row width, and both results are multiplied by 4 for the four-byte pixels.
                lockMap.DeleteLine(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.syncObjectInitialized + (destX - surface.Bounds.X1)) * 4, width, sourceBytes, ((row + sourceY - source.Bounds.Y1) * source.syncObjectInitialized + (sourceX - source.Bounds.X1)) * 4, maskBytes, row * maskRowStep + maskStart);
            }
        }
    }
}
