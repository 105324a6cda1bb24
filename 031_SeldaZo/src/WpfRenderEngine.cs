/*
 * Scanline output stage for a rasterizer. CommandSerializer gathers one row's coverage bytes and
 * its runs of adjacent covered pixels (spans), and can multiply them by a clip source's coverage.
 * The StoreInvoker subclasses each target one surface layout: 4-byte or 3-byte pixels in per-row
 * or flat arrays, int pixels, or gray bytes. They pass the finished row's spans, single color
 * runs, and rectangular blocks from another surface through an optional mask to outputCache
 * routines. NetworkConverter steps an integer evenly between two values using an error term, and
 * DomainHelper keeps a reusable chain of point nodes.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Writes into a surface stored as one byte array per row with 4 bytes per pixel, so every x
    /// offset is multiplied by 4.
    /// </summary>
    internal class StubType : StoreInvoker
    {
        private PdfStripRenderingSurface<byte> surface;
        /// <summary>
        /// Scratch space for IncreasePage, reused on every call, holding unpacked colors at 4 bytes
        /// per pixel.
        /// </summary>
        private byte[] colorBuffer;
        /// <summary>
        /// IncreasePage can take at most this many pixels per call, because colorBuffer is
        /// allocated only once for this size.
        /// </summary>
        private const int BufferPixels = 256 * 256;

        internal StubType(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            colorBuffer = new byte[4 * BufferPixels];
        }

        /// <summary>
        /// Sends every span of the scanline's current row to outputCache.FreeContext, along with
        /// the scanline's categoryAvailable value and its coverage array.
        /// </summary>
        internal override void HideStub(CommandSerializer scanline)
        {
            int y = scanline.RemovePlugin;
            int spanCount = scanline.NavigateConnection();
            // Span slots are 1-based, because CommandSerializer increments spanCount before
            // filling a slot and so never uses slot 0.
            for (int i = 1; i <= spanCount; i++)
            {
                TeltanexFactory span = scanline.lastLock[i];
                // Bitmap rows and columns are relative to Bounds, so y - Y1 picks the row and (x -
                // X1) * 4 gives the byte offset; with X1 = 50 a span starting at x = 53 begins at
                // byte 12. span.lastCaption is where the span's coverage starts inside lockHeader.
                outputCache.FreeContext(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                                    (span.rootUserData - this.surface.Bounds.X1) * 4, span.nodeCount,
                    scanline.categoryAvailable, scanline.lockHeader, span.lastCaption);
            }
        }

        /// <summary>
        /// Unpacks count packed int colors into bytes and then passes them, with their alpha
        /// values, to the destination row at x.
        /// </summary>
        internal override void IncreasePage(int x, int y, int count, int[] colors, int colorOffset,
            byte[] alpha, int alphaOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Each int is split with its top byte moved last: 0x11223344 becomes bytes 0x22,
                // 0x33, 0x44, 0x11.
                this.colorBuffer[4 * i + 3] = (byte) ((colors[colorOffset + i] >> 24) & 255);
                this.colorBuffer[4 * i + 0] = (byte) ((colors[colorOffset + i] >> 16) & 255);
                this.colorBuffer[4 * i + 1] = (byte) ((colors[colorOffset + i] >> 8) & 255);
                this.colorBuffer[4 * i + 2] = (byte) ((colors[colorOffset + i]) & 255);
            }

            outputCache.FreeContext(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                (x - this.surface.Bounds.X1)*4, count, this.colorBuffer, 0, alpha, alphaOffset);
        }

        /// <summary>
        /// Copies a width-by-height block from a surface of the same layout, row by row, using mask
        /// bytes from the given mask or full coverage when none is given.
        /// </summary>
        internal override void IncreasePackage(PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // This cast throws InvalidCastException if the source has another layout, so source
            // and destination must match.
            var sourceSurface = (PdfStripRenderingSurface<byte>) source;
            byte[][] sourceRows = sourceSurface.Bitmap;

            int maskX = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // With no mask, one row of 255 values as wide as the source acts as full opacity.
            // Because maskRowStep stays 0, every block row reads that same row from column 0.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.windowAvailable];

                for (int i = 0; i < source.windowAvailable; i++)
                    maskRows[0][i] = 255;
            }
            else
            {
                // With a mask, block row r reads mask row r (counted from the block's top, not
                // from sourceY), starting at column sourceX.
                maskRowStep = 1;
                var maskSurface = (PdfGray8StripRenderingSurface) mask;
                maskRows = maskSurface.Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // The source row is offset by its own Bounds.Y1, and the source column is scaled
                // by 4 bytes per pixel.
                outputCache.FreeContext(
                    this.surface.Bitmap[row + destY - this.surface.Bounds.Y1],
                    (destX - this.surface.Bounds.X1)*4, width, sourceRows[row + sourceY - sourceSurface.Bounds.Y1],
                    sourceX*4, maskRows[row*maskRowStep], maskX);
            }
        }
    }

    /// <summary>
    /// Same flow as StubType, but for one int per pixel: offsets are not scaled and colors are
    /// passed through without unpacking.
    /// </summary>
    internal class AssistantSite : StoreInvoker
    {
        private PdfStripRenderingSurface<int> surface;

        internal AssistantSite(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void HideStub(CommandSerializer scanline)
        {
            int y = scanline.RemovePlugin;
            int spanCount = scanline.NavigateConnection();
            for (int i = 1; i <= spanCount; i++)
            {
                TeltanexFactory span = scanline.lastLock[i];
                outputCache.FreeContext(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                                    span.rootUserData - this.surface.Bounds.X1, span.nodeCount,
                    scanline.categoryAvailable, scanline.lockHeader, span.lastCaption);
            }
        }

        internal override void IncreasePage(int x, int y, int count, int[] colors, int colorOffset,
            byte[] alpha, int alphaOffset)
        {
            outputCache.FreeContext(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count,
                 colors, colorOffset, alpha, alphaOffset);
        }

        /// <summary>
        /// Same row-by-row block copy as StubType.IncreasePackage, with int source rows and
        /// unscaled column offsets.
        /// </summary>
        internal override void IncreasePackage(PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            var sourceSurface = (PdfStripRenderingSurface<int>) source;
            int[][] sourceRows = sourceSurface.Bitmap;

            int maskX = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.windowAvailable];

                for (int i = 0; i < source.windowAvailable; i++)
                    maskRows[0][i] = 255;
            }
            else
            {
                maskRowStep = 1;
                var maskSurface = (PdfGray8StripRenderingSurface) mask;
                maskRows = maskSurface.Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                outputCache.FreeContext(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1],
                    destX - this.surface.Bounds.X1, width, sourceRows[row + sourceY - sourceSurface.Bounds.Y1],
                    sourceX, maskRows[row*maskRowStep], maskX);
            }
        }
    }

    /// <summary>
    /// Per-row byte surface with 3 bytes per destination pixel, written through OrderTeltanex.
    /// Colors and source blocks are still read at 4 bytes per pixel, so destination offsets use 3
    /// while source offsets use 4.
    /// </summary>
    internal class ConditionStack : StoreInvoker
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] colorBuffer;
        private const int BufferPixels = 256 * 256;

        internal ConditionStack(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            colorBuffer = new byte[4 * BufferPixels];
        }

        internal override void HideStub(CommandSerializer scanline)
        {
            int y = scanline.RemovePlugin;
            int spanCount = scanline.NavigateConnection();
            for (int i = 1; i <= spanCount; i++)
            {
                TeltanexFactory span = scanline.lastLock[i];
                outputCache.OrderTeltanex(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                                    (span.rootUserData - this.surface.Bounds.X1) * 3, span.nodeCount,
                    scanline.categoryAvailable, scanline.lockHeader, span.lastCaption);
            }
        }

        internal override void IncreasePage(int x, int y, int count, int[] colors, int colorOffset,
            byte[] alpha, int alphaOffset)
        {
            for (int i = 0; i < count; i++)
            {
                this.colorBuffer[4 * i + 3] = (byte) ((colors[colorOffset + i] >> 24) & 255);
                this.colorBuffer[4 * i + 0] = (byte) ((colors[colorOffset + i] >> 16) & 255);
                this.colorBuffer[4 * i + 1] = (byte) ((colors[colorOffset + i] >> 8) & 255);
                this.colorBuffer[4 * i + 2] = (byte) ((colors[colorOffset + i]) & 255);
            }

            // The destination offset uses 3 bytes per pixel, while the color buffer offset uses 4.
            outputCache.OrderTeltanex(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                (x - this.surface.Bounds.X1)*3, count, this.colorBuffer, colorOffset*4, alpha, alphaOffset);
        }

        internal override void IncreasePackage(PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            var sourceSurface = (PdfStripRenderingSurface<byte>) source;
            byte[][] sourceRows = sourceSurface.Bitmap;

            int maskX = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.windowAvailable];

                for (int i = 0; i < source.windowAvailable; i++)
                    maskRows[0][i] = 255;
            }
            else
            {
                maskRowStep = 1;
                var maskSurface = (PdfGray8StripRenderingSurface) mask;
                maskRows = maskSurface.Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // The destination column is scaled by 3 and the source column by 4, because the
                // source surface keeps 4 bytes per pixel.
                outputCache.OrderTeltanex(
                    this.surface.Bitmap[row + destY - this.surface.Bounds.Y1],
                    (destX - this.surface.Bounds.X1)*3, width, sourceRows[row + sourceY - sourceSurface.Bounds.Y1],
                    sourceX*4, maskRows[row*maskRowStep], maskX);
            }
        }
    }

    /// <summary>
    /// Gray 8-bit surface with one byte per pixel, which can also act as a mask target.
    /// </summary>
    internal class ActionCollection : StoreInvoker
    {
        private PdfGray8StripRenderingSurface surface;

        internal ActionCollection(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        /// <summary>
        /// Exposes this gray surface as the mask, so a scanline given this mask writes its coverage
        /// straight into the surface.
        /// </summary>
        internal override IMaskRenderingSurface SaveOutline()
        {
            return surface;
        }

        /// <summary>
        /// Copies each span's coverage bytes into the gray row unchanged, with no blending. Since
        /// both arrays are byte arrays, the byte count equals the pixel count.
        /// </summary>
        internal override void HideStub(CommandSerializer scanline)
        {
            int y = scanline.RemovePlugin;
            int spanCount = scanline.NavigateConnection();
            for (int i = 1; i <= spanCount; i++)
            {
                TeltanexFactory span = scanline.lastLock[i];
                Buffer.BlockCopy(scanline.lockHeader, span.lastCaption, this.surface.Bitmap[y - this.surface.Bounds.Y1],
                    span.rootUserData - this.surface.Bounds.X1, span.nodeCount);
            }
        }
    }

    /// <summary>
    /// Writes into one flat byte array, 4 bytes per pixel, using windowAvailable as the row length
    /// in pixels. With windowAvailable 100, Y1 10 and X1 5, pixel (7, 12) starts at byte (2*100 +
    /// 2)*4 = 808.
    /// </summary>
    internal class AddinProvider : StoreInvoker
    {
        private PdfByteRenderingSurface surface;
        private byte[] colorBuffer;
        /// <summary>
        /// IncreasePage can take at most 32768 pixels per call, because colorBuffer is sized for
        /// that.
        /// </summary>
        private const int BufferPixels = 128 * 256;

        internal AddinProvider(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            colorBuffer = new byte[4 * BufferPixels];
        }

        internal override void HideStub(CommandSerializer scanline)
        {
            int y = scanline.RemovePlugin;
            int spanCount = scanline.NavigateConnection();
            for (int i = 1; i <= spanCount; i++)
            {
                TeltanexFactory span = scanline.lastLock[i];
                outputCache.FreeContext(this.surface.Bitmap,
                                    ((y - this.surface.Bounds.Y1) * this.surface.windowAvailable +
                                     (span.rootUserData - this.surface.Bounds.X1)) * 4, span.nodeCount,
                    scanline.categoryAvailable, scanline.lockHeader, span.lastCaption);
            }
        }

        internal override void IncreasePage(int x, int y, int count, int[] colors, int colorOffset,
            byte[] alpha, int alphaOffset)
        {
            for (int i = 0; i < count; i++)
            {
                this.colorBuffer[4 * i + 3] = (byte) ((colors[colorOffset + i] >> 24) & 255);
                this.colorBuffer[4 * i + 0] = (byte) ((colors[colorOffset + i] >> 16) & 255);
                this.colorBuffer[4 * i + 1] = (byte) ((colors[colorOffset + i] >> 8) & 255);
                this.colorBuffer[4 * i + 2] = (byte) ((colors[colorOffset + i]) & 255);
            }

            outputCache.FreeContext(this.surface.Bitmap,
                ((y - this.surface.Bounds.Y1)*this.surface.windowAvailable + (x - this.surface.Bounds.X1))*4, count,
                this.colorBuffer, colorOffset*4, alpha, alphaOffset);
        }

        /// <summary>
        /// Flat-array block copy. The mask index for block row r is r*maskStride + maskX; with no
        /// mask, the stride is 0, so one row of 255 values serves every block row.
        /// </summary>
        internal override void IncreasePackage(PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            var sourceSurface = (PdfByteRenderingSurface) source;
            byte[] sourcePixels = sourceSurface.Bitmap;

            int maskX = sourceX;
            int maskStride = source.windowAvailable;
            byte[] maskPixels;
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskPixels = new byte[source.windowAvailable];

                for (int i = 0; i < source.windowAvailable; i++)
                    maskPixels[i] = 255;
            }
            else
            {
                // The mask is read as one flat array that shares the source's row length.
                var maskSurface = (PdfGray8RenderingSurface) mask;
                maskPixels = maskSurface.Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                outputCache.FreeContext(this.surface.Bitmap,
                    ((row + destY - this.surface.Bounds.Y1)*this.surface.windowAvailable +
                     (destX - this.surface.Bounds.X1))*4, width,
                    sourcePixels, ((row + sourceY - sourceSurface.Bounds.Y1)*sourceSurface.windowAvailable + sourceX)*4,
                    maskPixels, row*maskStride + maskX);
            }
        }
    }

    /// <summary>
    /// Flat byte array with 3 bytes per destination pixel, written through OrderTeltanex. Colors
    /// and source pixels are read at 4 bytes per pixel.
    /// </summary>
    internal class PageEventArgs : StoreInvoker
    {
        private PdfByteRenderingSurface surface;
        private byte[] colorBuffer;
        /// <summary>
        /// IncreasePage can take at most 16384 pixels per call.
        /// </summary>
        private const int BufferPixels = 64 * 256;

        internal PageEventArgs(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            colorBuffer = new byte[4 * BufferPixels];
        }

        internal override void HideStub(CommandSerializer scanline)
        {
            int y = scanline.RemovePlugin;
            int spanCount = scanline.NavigateConnection();
            for (int i = 1; i <= spanCount; i++)
            {
                TeltanexFactory span = scanline.lastLock[i];
                outputCache.OrderTeltanex(this.surface.Bitmap,
                                    ((y - this.surface.Bounds.Y1) * this.surface.windowAvailable +
                                     (span.rootUserData - this.surface.Bounds.X1)) * 3, span.nodeCount,
                    scanline.categoryAvailable, scanline.lockHeader, span.lastCaption);
            }
        }

        internal override void IncreasePage(int x, int y, int count, int[] colors, int colorOffset,
            byte[] alpha, int alphaOffset)
        {
            for (int i = 0; i < count; i++)
            {
                this.colorBuffer[4 * i + 3] = (byte) ((colors[colorOffset + i] >> 24) & 255);
                this.colorBuffer[4 * i + 0] = (byte) ((colors[colorOffset + i] >> 16) & 255);
                this.colorBuffer[4 * i + 1] = (byte) ((colors[colorOffset + i] >> 8) & 255);
                this.colorBuffer[4 * i + 2] = (byte) ((colors[colorOffset + i]) & 255);
            }

            outputCache.OrderTeltanex(this.surface.Bitmap,
                ((y - this.surface.Bounds.Y1)*this.surface.windowAvailable + (x - this.surface.Bounds.X1))*3,
                count,
                this.colorBuffer, colorOffset*4, alpha, alphaOffset);
        }

        internal override void IncreasePackage(PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            var sourceSurface = (PdfByteRenderingSurface) source;
            byte[] sourcePixels = sourceSurface.Bitmap;

            int maskX = sourceX;
            int maskStride = source.windowAvailable;
            byte[] maskPixels;
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskPixels = new byte[source.windowAvailable];

                for (int i = 0; i < source.windowAvailable; i++)
                    maskPixels[i] = 255;
            }
            else
            {
                var maskSurface = (PdfGray8RenderingSurface) mask;
                maskPixels = maskSurface.Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // The destination offset uses 3 bytes per pixel and the source offset 4, both
                // computed from row*windowAvailable plus the column.
                outputCache.OrderTeltanex(this.surface.Bitmap,
                    ((row + destY - this.surface.Bounds.Y1)*this.surface.windowAvailable +
                     (destX - this.surface.Bounds.X1))*3, width,
                    sourcePixels, ((row + sourceY - sourceSurface.Bounds.Y1)*sourceSurface.windowAvailable + sourceX)*4,
                    maskPixels, row*maskStride + maskX);
            }
        }
    }

    /// <summary>
    /// Holds one row of coverage at a time: per-pixel alpha bytes in lockHeader (or in a mask's
    /// lines) plus a list of spans. JoinDialog sizes the row for an x range. ExitServer or
    /// DisposeMemory sets the row index that mask writes use. ReduceServer and AddSolution add
    /// coverage, DisposeMemory applies any clip, and the blenders then read RemovePlugin,
    /// NavigateConnection and lastLock.
    /// </summary>
    internal class CommandSerializer
    {
        /// <summary>
        /// Left edge of the current range. Coverage x values are stored relative to this edge.
        /// </summary>
        private int startX;
        /// <summary>
        /// Number of span slots allocated so far. It only grows.
        /// </summary>
        private int capacity;
        /// <summary>
        /// Relative x of the last covered pixel, used to merge adjacent pixels into one span. The
        /// large sentinel makes sure the first pixel never counts as adjacent, and adding 1 to it
        /// does not overflow.
        /// </summary>
        private int lastX;
        private int currentY;
        private int spanCount;
        /// <summary>
        /// Base index added to every lockHeader access. The shown code only ever sets it to 0.
        /// </summary>
        private int alphaOffset;
        /// <summary>
        /// When set, coverage goes into this mask's lines instead of lockHeader.
        /// </summary>
        private IMaskRenderingSurface mask;
        /// <summary>
        /// When true, every coverage value is replaced by 255.
        /// </summary>
        internal bool firstManager;
        /// <summary>
        /// Optional clip source. When set, DisposeMemory multiplies its coverage into the row's
        /// spans.
        /// </summary>
        internal PathQueue fontEnabled;
        internal byte[] lockHeader;
        /// <summary>
        /// Spans in slots 1..spanCount. Each holds rootUserData (absolute start x), nodeCount
        /// (length) and lastCaption (start index in lockHeader).
        /// </summary>
        internal TeltanexFactory[] lastLock;
        /// <summary>
        /// Passed unchanged to outputCache with every span of the row.
        /// </summary>
        internal int categoryAvailable;

        internal CommandSerializer()
        {
            startX = 0;
            capacity = 0;
            lastX = 2147483632;
            lockHeader = null;
            lastLock = null;
            spanCount = 0;
            alphaOffset = 0;
        }

        /// <summary>
        /// Prepares for rows spanning minX..maxX: it grows the buffers if needed, then clears the
        /// span list.
        /// </summary>
        internal void JoinDialog(int minX, int maxX, IMaskRenderingSurface mask)
        {
            this.mask = mask;
            alphaOffset = 0;
            // Holds one byte per pixel in the range, plus one extra slot because span slot 0 is
            // unused; minX 10 and maxX 19 give 12.
            int length = maxX - minX + 2;
            if (length > capacity)
            {
                // In mask mode no lockHeader is kept, because coverage is written into the mask.
                lockHeader = mask == null ? new byte[length] : null;

                var spans = new TeltanexFactory[length];
                if (lastLock == null)
                {
                    lastLock = spans;
                }
                else
                {
                    // Existing span objects are carried over, so only the new slots from the old
                    // capacity upward need to be allocated.
                    Array.Copy(lastLock, spans, lastLock.Length);
                    lastLock = spans;
                }

                for (int i = capacity; i < length; i++)
                    lastLock[i] = new TeltanexFactory();

                capacity = length;
            }
            else if (mask == null && (lockHeader == null || lockHeader.Length < length))
                lockHeader = new byte[length];

            lastX = 2147483632;
            startX = minX;
            spanCount = 0;
        }

        /// <summary>
        /// Records coverage for one pixel and either extends the current span or opens a new one.
        /// </summary>
        internal void ReduceServer(int x, int alpha)
        {
            if (firstManager)
                alpha = 255;

            x -= startX;
            if (mask != null)
            {
                // The mask's X1 is shifted by startX so that it lines up with the relative x. The
                // mask line is chosen by currentY, so the row must already be set.
                int index = mask.GetIndexForPixel(x, currentY,
                    mask.MaskBounds.X1 - startX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                mask.GetMaskLine(x, currentY)[index] = (byte) alpha;
            }
            else
                lockHeader[alphaOffset + x] = (byte) alpha;

            // The pixel extends the open span only if it directly follows the last covered pixel.
            if (x == lastX + 1)
                lastLock[spanCount].nodeCount++;
            else
            {
                spanCount++;
                // The span start is stored in absolute x, while its coverage index is relative;
                // with startX 100, pixel 105 gives rootUserData 105 and lastCaption 5.
                lastLock[spanCount].rootUserData = x + startX;
                lastLock[spanCount].nodeCount = 1;
                lastLock[spanCount].lastCaption = x;
            }

            lastX = x;
        }

        /// <summary>
        /// Records the same alpha for count pixels starting at x, merging with the open span when
        /// the run is contiguous.
        /// </summary>
        internal void AddSolution(int x, int count, int alpha)
        {
            if (firstManager)
                alpha = 255;

            x -= startX;
            if (mask != null)
            {
                int index = mask.GetIndexForPixel(x, currentY,
                    mask.MaskBounds.X1 - startX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                ImageStack.FreeContext(mask.GetMaskLine(x, currentY),
                                       index, (byte) alpha, count);
            }
            else
                ImageStack.FreeContext(lockHeader, alphaOffset + x,
                                       (byte) alpha, count);

            if (x == lastX + 1)
                lastLock[spanCount].nodeCount += count;
            else
            {
                spanCount++;
                lastLock[spanCount].rootUserData = x + startX;
                lastLock[spanCount].nodeCount = count;
                lastLock[spanCount].lastCaption = x;
            }

            // Points lastX at the run's last pixel; with startX 100, a run of 3 at x 105 sets
            // lastX to 7, so a later pixel at x 108 extends the same span.
            lastX = x + count - 1;
        }

        /// <summary>
        /// Sets the current row and, when a clip is present, multiplies every span's coverage by
        /// the clip's coverage for that row. It only affects spans already added.
        /// </summary>
        internal void DisposeMemory(int y)
        {
            currentY = y;
            if (fontEnabled != null)
            {
                if (mask != null)
                {
                    for (int i = 1; i <= NavigateConnection(); i++)
                    {
                        // Here x is absolute (rootUserData), so the mask's X1 is used without the
                        // startX shift that ReduceServer applies.
                        int maskIndex = mask.GetIndexForPixel(lastLock[i].rootUserData, y,
                                                                    mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                        byte[] maskLine = mask.GetMaskLine(lastLock[i].rootUserData, y);
                        int clipIndex = fontEnabled.CleanServer(lastLock[i].rootUserData, y);
                        byte[] clipLine = fontEnabled.HideStub(y);
                        // The product is scaled back to 0..255 by (255 + a*c) >> 8: 255 and 255
                        // give 255, 128 and 128 give 64, and 0 gives 0.
                        for (int j = 0; j < lastLock[i].nodeCount; j++)
                            maskLine[maskIndex + j]
                                = (byte) ((255 + maskLine[maskIndex + j]*
                                           clipLine[clipIndex + j]) >> 8);
                    }
                }
                else
                {
                    for (int i = 1; i <= NavigateConnection(); i++)
                    {
                        int clipIndex = fontEnabled.CleanServer(lastLock[i].rootUserData, y);
                        byte[] clipLine = fontEnabled.HideStub(y);
                        // Without a mask, each span's bytes are found through lastCaption, its
                        // relative start in lockHeader.
                        for (int j = 0; j < lastLock[i].nodeCount; j++)
                            lockHeader[alphaOffset + lastLock[i].lastCaption + j]
                                = (byte) ((255 + lockHeader[alphaOffset + lastLock[i].lastCaption + j]*
                                           clipLine[clipIndex + j]) >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new row without clearing lockHeader. Stale bytes are never read, because
        /// consumers only read bytes covered by the new spans.
        /// </summary>
        internal void ExitServer(int y)
        {
            lastX = 2147483632;
            spanCount = 0;
            currentY = y;
        }

        internal int RemovePlugin
        {
            get { return currentY; }
        }

        internal int NavigateConnection()
        {
            return spanCount;
        }
    }

    /// <summary>
    /// Flat int array, one int per pixel. The index is (y - Y1)*windowAvailable + (x - X1), with no
    /// byte scaling.
    /// </summary>
    internal class QueueSerializer : StoreInvoker
    {
        private PdfIntRenderingSurface surface;

        internal QueueSerializer(PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override void HideStub(CommandSerializer scanline)
        {
            int y = scanline.RemovePlugin;
            int spanCount = scanline.NavigateConnection();
            for (int i = 1; i <= spanCount; i++)
            {
                TeltanexFactory span = scanline.lastLock[i];
                outputCache.FreeContext(this.surface.Bitmap,
                                    (y - this.surface.Bounds.Y1) * this.surface.windowAvailable +
                                     (span.rootUserData - this.surface.Bounds.X1), span.nodeCount,
                    scanline.categoryAvailable, scanline.lockHeader, span.lastCaption);
            }
        }

        internal override void IncreasePage(int x, int y, int count, int[] colors, int colorOffset,
            byte[] alpha, int alphaOffset)
        {
            outputCache.FreeContext(this.surface.Bitmap, (y - this.surface.Bounds.Y1)*this.surface.windowAvailable
                + (x - this.surface.Bounds.X1), count, colors, colorOffset, alpha, alphaOffset);
        }

        internal override void IncreasePackage(PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            var sourceSurface = (PdfIntRenderingSurface) source;
            int[] sourcePixels = sourceSurface.Bitmap;

            int maskX = sourceX;
            int maskStride = source.windowAvailable;
            byte[] maskPixels;
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskPixels = new byte[source.windowAvailable];

                for (int i = 0; i < source.windowAvailable; i++)
                    maskPixels[i] = 255;
            }
            else
            {
                var maskSurface = (PdfGray8RenderingSurface) mask;
                maskPixels = maskSurface.Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                outputCache.FreeContext(this.surface.Bitmap, (row + destY - this.surface.Bounds.Y1)*this.surface.windowAvailable +
                    (destX - this.surface.Bounds.X1), width, sourcePixels,
                    (row + sourceY - sourceSurface.Bounds.Y1)*sourceSurface.windowAvailable + sourceX,
                    maskPixels, row*maskStride + maskX);
            }
        }
    }

    /// <summary>
    /// Integer stepper for going from a start to an end value in a fixed number of steps, using a
    /// quotient, a remainder and a running error. For 0 to 10 in 4 steps it yields 0, 2, 5, 7, 10,
    /// and for 0 to -10 it yields 0, -3, -5, -8, -10.
    /// </summary>
    internal class NetworkConverter
    {
        /// <summary>
        /// The step count used as a divisor; never less than 1.
        /// </summary>
        private int denominator;
        /// <summary>
        /// Whole part of each step, rounded toward negative infinity after normalization.
        /// </summary>
        private int quotient;
        /// <summary>
        /// Fractional part of each step, kept in 1..denominator.
        /// </summary>
        private int remainder;
        /// <summary>
        /// Running error. A step carries an extra unit when this rises above 0.
        /// </summary>
        private int error;
        private int value;

        internal NetworkConverter()
        {
        }

        /// <summary>
        /// For 0 to 10 in 4 steps this gives quotient 2, remainder 2 and error -2.
        /// </summary>
        internal NetworkConverter(int start, int end, int steps)
        {
            // A step count of zero or less is treated as 1, so the division cannot fail.
            this.denominator = steps <= 0 ? 1 : steps;
            this.quotient = (end - start)/this.denominator;
            this.remainder = (end - start) % this.denominator;
            error = this.remainder;
            value = start;
            // C# division truncates toward zero. A zero or negative remainder is moved into
            // 1..steps by lowering the quotient; for -10/4, quotient -2 and remainder -2 become -3
            // and 2.
            if (error <= 0)
            {
                error += steps;
                this.remainder += steps;
                this.quotient--;
            }
            // Biasing error by one step delays the first carry until the accumulated remainder
            // rises above 0.
            error -= steps;
        }

        /// <summary>
        /// Same normalization for a plain division, but value starts at 0 and the error is not
        /// biased.
        /// </summary>
        internal NetworkConverter(int numerator, int divisor)
        {
            this.denominator = divisor <= 0 ? 1 : divisor;
            this.quotient = numerator/this.denominator;
            remainder = numerator % this.denominator;
            error = remainder;
            value = 0;
            if (error <= 0)
            {
                error += divisor;
                remainder += divisor;
                this.quotient--;
            }
        }

        internal int CleanServer
        {
            get { return quotient; }
        }

        internal int HideStub
        {
            get { return remainder; }
        }

        internal int IncreasePage
        {
            get { return error; }
        }

        internal int IncreasePackage
        {
            get { return value; }
        }

        /// <summary>
        /// Advances one step and returns the same instance it changed. From error -2 and value 0
        /// with quotient 2 and remainder 2, the first call gives error 0 and value 2, and the
        /// second call carries to give error -2 and value 5.
        /// </summary>
        public static NetworkConverter SplitAspect(NetworkConverter converter)
        {
            converter.error += converter.remainder;
            converter.value += converter.quotient;
            if (converter.error > 0)
            {
                converter.error -= converter.denominator;
                converter.value++;
            }

            return converter;
        }

        /// <summary>
        /// Undoes one SplitAspect. From value 5 and error -2 it restores value 2 and error 0.
        /// </summary>
        public static NetworkConverter SaveOutline(NetworkConverter converter)
        {
            if (converter.error <= converter.remainder)
            {
                converter.error += converter.denominator;
                converter.value--;
            }
            converter.error -= converter.remainder;
            converter.value -= converter.quotient;
            return converter;
        }

        /// <summary>
        /// Shifts the error down by one denominator, which delays the next carry by one full cycle.
        /// </summary>
        internal void UncheckBookmark()
        {
            error -= denominator;
        }

        internal void JoinDialog()
        {
            error += denominator;
        }
    }

    /// <summary>
    /// Linked list of points that reuses its nodes. OrderTeltanex rewinds to the head without
    /// freeing anything, and later calls overwrite the old nodes in place.
    /// </summary>
    internal class DomainHelper
    {
        /// <summary>
        /// Placeholder node that is never returned. The first real point is head.lastFilter.
        /// </summary>
        private EditorDictionary head;
        /// <summary>
        /// Last node written. BuildDockingPane appends after this node.
        /// </summary>
        private EditorDictionary current;

        internal DomainHelper()
        {
            DisableMemory();
        }

        /// <summary>
        /// Writes the point into the node after current, allocating a node only when the chain ends
        /// there, then moves current onto that node.
        /// </summary>
        internal EditorDictionary BuildDockingPane(double x, double y, int kind)
        {
            EditorDictionary node = this.current.lastFilter;
            if (node == null)
            {
                node = new EditorDictionary(x, y, kind);
                this.current.lastFilter = node;
            }
            else
            {
                node.nodeCount = x;
                node.lastCaption = y;
                node.rootUserData = kind;
            }

            this.current = this.current.lastFilter;
            return node;
        }

        /// <summary>
        /// Nodes after current may still hold points from an earlier pass, until they are
        /// overwritten.
        /// </summary>
        internal void OrderTeltanex()
        {
            current = head;
        }

        /// <summary>
        /// Replaces the chain with a fresh placeholder, dropping every node that was allocated
        /// before.
        /// </summary>
        internal void DisableMemory()
        {
            head = current = new EditorDictionary(0, 0, 0);
        }
    }

    /// <summary>
    /// Chain node: x is stored in nodeCount, y in lastCaption, kind in rootUserData, and the next
    /// node in lastFilter.
    /// </summary>
    internal class EditorDictionary
    {
        internal int rootUserData;
        internal double nodeCount;
        internal double lastCaption;
        internal EditorDictionary lastFilter;

        internal EditorDictionary(double x, double y, int kind)
        {
            this.rootUserData = kind;
            this.nodeCount = x;
            this.lastCaption = y;
        }
    }

    /// <summary>
    /// Same shape as EditorDictionary, but the fields map differently: x is stored in rootUserData,
    /// y in nodeCount and kind in lastCaption.
    /// </summary>
    internal class MenuItemStream
    {
        internal double rootUserData;
        internal double nodeCount;
        internal int lastCaption;
        internal MenuItemStream lastFilter;

        internal MenuItemStream(double x, double y, int kind)
        {
            this.rootUserData = x;
            this.nodeCount = y;
            this.lastCaption = kind;
        }
    }
}
