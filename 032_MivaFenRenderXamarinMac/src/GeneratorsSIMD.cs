/*
 * Adapts several pixel layouts to one set of span-writing calls and builds the per-cell coverage
 * data that feeds them. Each VectorDesigner subclass holds one surface and turns surface
 * coordinates into row-relative or flat-array offsets by subtracting the surface Bounds origin. It
 * forwards scanline spans, colour spans and block copies to the inherited currentNames object, and
 * some subclasses first repack 32-bit ARGB colours into a gray/alpha or R,G,B,A byte buffer.
 * AddinAttribute walks line segments given in 1/256-pixel units and accumulates signed cover and
 * area into DialogSettings cells taken from a WindowSettings pool. It links the touched cells into
 * a list, and PrintMemory then buckets them by row in ascending x for lookup through ReduceMemory.
 * DisableMethod clears the cell list and bounds but leaves the pool position alone; only
 * WindowSettings.PrintBookmark rewinds the pool so its cells are reused.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    #region Store Layout Methods
    /// <summary>
    /// Writes into a strip surface of gray rows, and its packed colour buffer holds two bytes per
    /// pixel: gray first, alpha second.
    /// </summary>
    internal class StoreLayout : VectorDesigner
    {
        #region Variables

        /// <summary>
        /// Caps OrderBuilder's span: spanBuffer holds 65536 pixels at two bytes each (131072
        /// bytes), so a longer length throws IndexOutOfRangeException.
        /// </summary>
        private const int MaxSpanLength = 65536;

        private PdfGray8StripRenderingSurface surface;
        /// <summary>
        /// Scratch buffer for OrderBuilder, overwritten from index 0 on every call.
        /// </summary>
        private byte[] spanBuffer;

        #endregion

        internal StoreLayout(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            this.spanBuffer = new byte[MaxSpanLength << 1];
        }

        #region Methods

        /// <summary>
        /// Packs an ARGB int into alpha in bits 8-15 and the unweighted, truncated RGB mean in bits
        /// 0-7; e.g. 0x80FF0000 gives alpha 128, gray (255 + 0 + 0) / 3 = 85, result 0x8055.
        /// </summary>
        internal override int ToggleNode(int color)
        {
            var alpha = (byte)((color >> 24) & 0xff); // A
            var red = (byte)((color >> 16) & 0xff); // R
            var green = (byte)((color >> 8) & 0xff); // G
            var blue = (byte)(color & 0xff); // B
            var gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        /// <summary>
        /// Forwards each span to RegisterOutline with the destination row chosen by y minus
        /// Bounds.Y1 and the start column shifted by Bounds.X1; a span outside the surface bounds
        /// makes the row lookup throw IndexOutOfRangeException.
        /// </summary>
        internal override void ReplaceDockingPane(SolutionDictionary scanline)
        {
            var y = scanline.PublishVector;
            var spanCount = scanline.ListTeltanex();
            // Spans are read from index 1 up to and including the count from ListTeltanex(), so
            // slot 0 of lineToken is never passed on.
            var spanIndex = 1;
            var rows = this.surface.Bitmap;
            for (; spanIndex <= spanCount; ++spanIndex)
            {
                var span = scanline.lineToken[spanIndex];
                this.currentNames.RegisterOutline(
                    rows[y - this.surface.Bounds.Y1],
                    span.firstGenerator - this.surface.Bounds.X1,
                    span.childData,
                    scanline.parentOutput,
                    scanline.captionID,
                    span.addressDisposed);
            }
        }

        /// <summary>
        /// Converts length ARGB colours starting at colorOffset into gray/alpha byte pairs with the
        /// same averaging as ToggleNode, then hands the buffer to RegisterOutline for row y.
        /// </summary>
        internal override void OrderBuilder(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            for (var index = 0; index < length; ++index)
            {
                var alpha = (byte)((colors[colorOffset + index] >> 24) & 0xff); // A
                var red = (byte)((colors[colorOffset + index] >> 16) & 0xff); // R
                var green = (byte)((colors[colorOffset + index] >> 8) & 0xff); // G
                var blue = (byte)(colors[colorOffset + index] & 0xff); // B
                var gray = (byte)((red + green + blue) / 3);
                // Pixel i occupies bytes 2i (gray) and 2i + 1 (alpha).
                this.spanBuffer[(index << 1)] = gray;
                this.spanBuffer[(index << 1) + 1] = alpha;
            }

            var rows = this.surface.Bitmap;
            this.currentNames.RegisterOutline(
                rows[y - this.surface.Bounds.Y1],
                x - this.surface.Bounds.X1,
                length,
                this.spanBuffer,
                colorOffset << 1,
                covers,
                coverOffset);
        }

        /// <summary>
        /// Copies a width by height block row by row. The source must be a LineSet and any mask a
        /// PdfGray8StripRenderingSurface, because the as casts give null otherwise and the Bitmap
        /// access throws NullReferenceException.
        /// </summary>
        internal override void DeleteProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskX)
        {
            var sourceRows = (source as LineSet).Bitmap;

            // maskRowStep 0 makes every block row reuse mask row 0; 1 walks the mask rows in step
            // with the block rows, starting at mask row 0 rather than at sourceY.
            var maskRowStep = 0;
            var maskOffset = sourceX;
            byte[][] maskRows = null;
            // With no mask, one row of 255 values as wide as the source is built and read from
            // offset 0, giving every pixel full coverage.
            if (mask == null)
            {
                maskOffset = 0;

                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (var i = 0; i < maskRows[0].Length; ++i)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            var destination = this.surface.Bitmap;
            for (var index = 0; index < height; ++index)
            {
                // sourceX << 1 matches the two-byte pixel layout used for spanBuffer, while the
                // destination column is passed as a pixel index.
                this.currentNames.RegisterOutline(
                    destination[index + destinationY - this.surface.Bounds.Y1],
                    destinationX - this.surface.Bounds.X1,
                    width,
                    sourceRows[index + sourceY - source.Bounds.Y1],
                    sourceX << 1,
                    maskRows[index * maskRowStep],
                    maskOffset);
            }
        }

        #endregion
    }
    #endregion

    #region Domain Settings Methods
    /// <summary>
    /// Writes into a strip surface of int rows, one int per pixel, so colours and source offsets
    /// reach ReplaceSelection without repacking or scaling.
    /// </summary>
    internal class DomainSettings : VectorDesigner
    {
        #region Variables

        private PdfStripRenderingSurface<int> surface;

        #endregion

        internal DomainSettings(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        #region Methods

        internal override void ReplaceDockingPane(SolutionDictionary scanline)
        {
            var y = scanline.PublishVector;
            var spanCount = scanline.ListTeltanex();
            var spanIndex = 1;
            var rows = surface.Bitmap;
            for (; spanIndex <= spanCount; ++spanIndex)
            {
                var span = scanline.lineToken[spanIndex];
                this.currentNames.ReplaceSelection(
                    rows[y - surface.Bounds.Y1],
                    span.firstGenerator - surface.Bounds.X1,
                    span.childData,
                    scanline.parentOutput,
                    scanline.captionID,
                    span.addressDisposed);
            }
        }

        /// <summary>
        /// No conversion buffer: the caller's colors array and colorOffset go straight to
        /// ReplaceSelection.
        /// </summary>
        internal override void OrderBuilder(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            this.currentNames.ReplaceSelection(
                this.surface.Bitmap[y - this.surface.Bounds.Y1],
                x - this.surface.Bounds.X1,
                length,
                colors,
                colorOffset,
                covers,
                coverOffset);
        }

        /// <summary>
        /// Same row-by-row block copy as StoreLayout.DeleteProcess, but the source must be a
        /// PdfStripRenderingSurface&lt;int&gt; and sourceX is passed unscaled.
        /// </summary>
        internal override void DeleteProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskX)
        {
            var sourceRows = ((source as PdfStripRenderingSurface<int>)).Bitmap;
            var maskRowStep = 0;
            var maskOffset = sourceX;
            byte[][] maskRows = null;
            if (mask == null)
            {
                maskOffset = 0;

                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (var i = 0; i < maskRows[0].Length; ++i)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (var index = 0; index < height; ++index)
            {
                this.currentNames.ReplaceSelection(
                    this.surface.Bitmap[index + destinationY - this.surface.Bounds.Y1],
                    destinationX - this.surface.Bounds.X1,
                    width,
                    sourceRows[index + sourceY - source.Bounds.Y1],
                    sourceX,
                    maskRows[index * maskRowStep],
                    maskOffset);
            }
        }

        #endregion
    }
    #endregion

    #region Project Editor Methods
    /// <summary>
    /// Writes into a strip surface of byte rows addressed at three bytes per destination pixel,
    /// while its colour buffer and source rows use four bytes per pixel.
    /// </summary>
    internal class ProjectEditor : VectorDesigner
    {
        #region Variables

        private const int MaxSpanLength = 65536;

        private PdfStripRenderingSurface<byte> surface;
        private byte[] spanBuffer;

        #endregion

        internal ProjectEditor(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // Four bytes per pixel: 65536 pixels need 262144 bytes.
            this.spanBuffer = new byte[MaxSpanLength << 2];
        }

        #region Methods

        internal override void ReplaceDockingPane(SolutionDictionary scanline)
        {
            var y = scanline.PublishVector;
            var spanCount = scanline.ListTeltanex();
            var spanIndex = 1;
            var rows = this.surface.Bitmap;
            for (; spanIndex <= spanCount; ++spanIndex)
            {
                var span = scanline.lineToken[spanIndex];
                // Multiplying by 3 turns the pixel column into a byte offset; a span starting 10
                // pixels past X1 starts at byte 30.
                this.currentNames.OpenDrive(
                    rows[y - this.surface.Bounds.Y1],
                    (span.firstGenerator - this.surface.Bounds.X1) * 3,
                    span.childData,
                    scanline.parentOutput,
                    scanline.captionID,
                    span.addressDisposed);
            }
        }

        /// <summary>
        /// Unpacks each ARGB int into R, G, B, A byte order, so alpha moves from the top byte of
        /// the int to the fourth byte of the pixel.
        /// </summary>
        internal override void OrderBuilder(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            for (var index = 0; index < length; ++index)
            {
                this.spanBuffer[(index << 2) + 3] = (byte)((colors[colorOffset + index] >> 24) & 0xff); // A
                this.spanBuffer[(index << 2)] = (byte)((colors[colorOffset + index] >> 16) & 0xff); // R
                this.spanBuffer[(index << 2) + 1] = (byte)((colors[colorOffset + index] >> 8) & 0xff); // G
                this.spanBuffer[(index << 2) + 2] = (byte)(colors[colorOffset + index] & 0xff); // B
            }

            var rows = this.surface.Bitmap;
            this.currentNames.OpenDrive(
                rows[y - this.surface.Bounds.Y1],
                (x - this.surface.Bounds.X1) * 3,
                length,
                this.spanBuffer,
                colorOffset << 2,
                covers,
                coverOffset);
        }

        internal override void DeleteProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskX)
        {
            var sourceRows = ((source as PdfStripRenderingSurface<byte>)).Bitmap;
            var maskRowStep = 0;
            var maskOffset = sourceX;
            byte[][] maskRows = null;
            if (mask == null)
            {
                maskOffset = 0;

                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (var i = 0; i < maskRows[0].Length; ++i)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (var index = 0; index < height; ++index)
            {
                // Destination offset is in three-byte units and the source offset sourceX << 2 in
                // four-byte units; the mask offset stays in pixels.
                this.currentNames.OpenDrive(
                    this.surface.Bitmap[index + destinationY - this.surface.Bounds.Y1],
                    (destinationX - this.surface.Bounds.X1) * 3,
                    width,
                    sourceRows[index + sourceY - source.Bounds.Y1],
                    sourceX << 2,
                    maskRows[index * maskRowStep],
                    maskOffset);
            }
        }

        #endregion
    }
    #endregion

    #region Xml File Factory Methods
    /// <summary>
    /// Writes into a single flat byte array with two bytes per pixel, so every destination offset
    /// is (row * Width + column) doubled.
    /// </summary>
    internal class XmlFileFactory : VectorDesigner
    {
        #region Variables

        /// <summary>
        /// 16384 pixels at two bytes each give a 32768-byte buffer.
        /// </summary>
        private const int MaxSpanLength = 16384;

        private PdfByteRenderingSurface surface;
        private byte[] spanBuffer;

        #endregion

        internal XmlFileFactory(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.spanBuffer = new byte[MaxSpanLength << 1];
        }

        #region Methods

        internal override int ToggleNode(int color)
        {
            var alpha = (byte)((color >> 24) & 0xff); // A
            var red = (byte)((color >> 16) & 0xff); // R
            var green = (byte)((color >> 8) & 0xff); // G
            var blue = (byte)(color & 0xff); // B
            var gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void ReplaceDockingPane(SolutionDictionary scanline)
        {
            var y = scanline.PublishVector;
            var spanCount = scanline.ListTeltanex();
            var spanIndex = 1;
            for (; spanIndex <= spanCount; ++spanIndex)
            {
                var span = scanline.lineToken[spanIndex];
                // Example: Bounds at (10, 20), Width 100, and a span at x 15 on row 22 give ((2 *
                // 100) + 5) << 1 = 410.
                this.currentNames.PrintTextFile(
                    this.surface.Bitmap,
                    ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.firstGenerator - this.surface.Bounds.X1)) << 1,
                    span.childData,
                    scanline.parentOutput,
                    scanline.captionID,
                    span.addressDisposed);
            }
        }

        internal override void OrderBuilder(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            for (var index = 0; index < length; ++index)
            {
                var alpha = (byte)((colors[colorOffset + index] >> 24) & 0xff); // A
                var red = (byte)((colors[colorOffset + index] >> 16) & 0xff); // R
                var green = (byte)((colors[colorOffset + index] >> 8) & 0xff); // G
                var blue = (byte)(colors[colorOffset + index] & 0xff); // B
                var gray = (byte)((red + green + blue) / 3);
                this.spanBuffer[(index << 1)] = gray;
                this.spanBuffer[(index << 1) + 1] = alpha;
            }

            this.currentNames.PrintTextFile(
                this.surface.Bitmap,
                ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) << 1,
                length,
                this.spanBuffer,
                colorOffset << 1,
                covers,
                coverOffset);
        }

        /// <summary>
        /// Unlike the strip variants, the mask is one flat PdfGray8RenderingSurface array indexed
        /// by row * maskStride + maskOffset; a null mask sets the stride to 0, so every row reads
        /// the same 255-filled row.
        /// </summary>
        internal override void DeleteProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskX)
        {
            var sourcePixels = ((source as PdfByteRenderingSurface)).Bitmap;
            var maskOffset = sourceX;
            var maskStride = source.Width;
            var maskPixels = default(byte[]);
            if (mask == null)
            {
                maskOffset = 0;
                maskStride = 0;

                maskPixels = new byte[source.Width];
                for (var i = 0; i < maskPixels.Length; ++i)
                {
                    maskPixels[i] = 255;
                }
            }
            else
            {
                maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (var row = 0; row < height; ++row)
            {
                // Source byte offset: the source row (row + sourceY - source.Bounds.Y1) times
                // source.Width plus sourceX, doubled for two bytes per pixel.
                this.currentNames.PrintTextFile(
                    this.surface.Bitmap,
                    ((row + destinationY - this.surface.Bounds.Y1) * this.surface.Width + (destinationX - this.surface.Bounds.X1)) << 1,
                    width,
                    sourcePixels,
                    ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) << 1,
                    maskPixels,
                    row * maskStride + maskOffset);
            }
        }

        #endregion
    }
    #endregion

    #region Drive Invoker Methods
    /// <summary>
    /// Same gray/alpha conversion as XmlFileFactory, but RegisterOutline gets an undoubled
    /// destination pixel index while the colour-buffer and source offsets stay doubled.
    /// </summary>
    internal class DriveInvoker : VectorDesigner
    {

        #region Variables

        private const int MaxSpanLength = 16384;

        private PdfByteRenderingSurface surface;
        private byte[] spanBuffer;

        #endregion

        internal DriveInvoker(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.spanBuffer = new byte[MaxSpanLength << 1];
        }

        #region Methods

        internal override int ToggleNode(int color)
        {
            var alpha = (byte)((color >> 24) & 0xff); // A
            var red = (byte)((color >> 16) & 0xff); // R
            var green = (byte)((color >> 8) & 0xff); // G
            var blue = (byte)(color & 0xff); // B
            var gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void ReplaceDockingPane(SolutionDictionary scanline)
        {
            var y = scanline.PublishVector;
            var spanCount = scanline.ListTeltanex();
            var spanIndex = 1;
            for (; spanIndex <= spanCount; ++spanIndex)
            {
                var span = scanline.lineToken[spanIndex];
                this.currentNames.RegisterOutline(
                    this.surface.Bitmap,
                    (y - this.surface.Bounds.Y1) * this.surface.Width + (span.firstGenerator - this.surface.Bounds.X1),
                    span.childData,
                    scanline.parentOutput,
                    scanline.captionID,
                    span.addressDisposed);
            }
        }

        internal override void OrderBuilder(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            for (var index = 0; index < length; ++index)
            {
                var alpha = (byte)((colors[colorOffset + index] >> 24) & 0xff); // A
                var red = (byte)((colors[colorOffset + index] >> 16) & 0xff); // R
                var green = (byte)((colors[colorOffset + index] >> 8) & 0xff); // G
                var blue = (byte)(colors[colorOffset + index] & 0xff); // B
                var gray = (byte)((red + green + blue) / 3);
                this.spanBuffer[(index << 1)] = gray;
                this.spanBuffer[(index << 1) + 1] = alpha;
            }

            this.currentNames.RegisterOutline(
                this.surface.Bitmap,
                (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1),
                length,
                this.spanBuffer,
                colorOffset << 1,
                covers,
                coverOffset);
        }

        internal override void DeleteProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskX)
        {
            var sourcePixels = ((source as PdfByteRenderingSurface)).Bitmap;
            var maskOffset = sourceX;
            var maskStride = source.Width;
            var maskPixels = default(byte[]);
            if (mask == null)
            {
                maskOffset = 0;
                maskStride = 0;

                maskPixels = new byte[source.Width];
                for (var i = 0; i < source.Width; ++i)
                {
                    maskPixels[i] = 255;
                }
            }
            else
            {
                maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (var row = 0; row < height; ++row)
            {
                this.currentNames.RegisterOutline(
                    this.surface.Bitmap,
                    (row + destinationY - this.surface.Bounds.Y1) * this.surface.Width + (destinationX - this.surface.Bounds.X1),
                    width,
                    sourcePixels,
                    ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) << 1,
                    maskPixels,
                    row * maskStride + maskOffset);
            }
        }

        #endregion
    }
    #endregion

    #region Component Scope Methods
    /// <summary>
    /// Flat-array counterpart of ProjectEditor: destination offsets are the flat pixel index times
    /// three, and the colour buffer and source use four bytes per pixel.
    /// </summary>
    internal class ComponentScope : VectorDesigner
    {
        #region Variables

        private const int MaxSpanLength = 16384;

        private PdfByteRenderingSurface surface;
        private byte[] spanBuffer;

        #endregion

        internal ComponentScope(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.spanBuffer = new byte[MaxSpanLength << 2];
        }

        #region Methods

        internal override void ReplaceDockingPane(SolutionDictionary scanline)
        {
            var y = scanline.PublishVector;
            var spanCount = scanline.ListTeltanex();
            var spanIndex = 1;
            for (; spanIndex <= spanCount; ++spanIndex)
            {
                var span = scanline.lineToken[spanIndex];
                this.currentNames.OpenDrive(
                    this.surface.Bitmap,
                    ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.firstGenerator - this.surface.Bounds.X1)) * 3,
                    span.childData,
                    scanline.parentOutput,
                    scanline.captionID,
                    span.addressDisposed);
            }
        }

        internal override void OrderBuilder(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            for (var index = 0; index < length; ++index)
            {
                this.spanBuffer[(index << 2) + 3] = (byte)((colors[colorOffset + index] >> 24) & 0xff); // A
                this.spanBuffer[(index << 2)] = (byte)((colors[colorOffset + index] >> 16) & 0xff); // R
                this.spanBuffer[(index << 2) + 1] = (byte)((colors[colorOffset + index] >> 8) & 0xff); // G
                this.spanBuffer[(index << 2) + 2] = (byte)(colors[colorOffset + index] & 0xff); // B
            }

            this.currentNames.OpenDrive(
                this.surface.Bitmap,
                ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 3,
                length,
                this.spanBuffer,
                colorOffset << 2,
                covers,
                coverOffset);
        }

        internal override void DeleteProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskX)
        {
            var sourcePixels = ((source as PdfByteRenderingSurface)).Bitmap;
            var maskOffset = sourceX;
            var maskStride = source.Width;
            var maskPixels = default(byte[]);
            if (mask == null)
            {
                maskOffset = 0;
                maskStride = 0;

                maskPixels = new byte[source.Width];
                for (var i = 0; i < source.Width; ++i)
                {
                    maskPixels[i] = 255;
                }
            }
            else
            {
                maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (var row = 0; row < height; ++row)
            {
                // Source rows start at (row + sourceY - source.Bounds.Y1) * source.Width +
                // sourceX, times four bytes; the mask index stays in pixels.
                this.currentNames.OpenDrive(
                    this.surface.Bitmap,
                    ((row + destinationY - this.surface.Bounds.Y1) * this.surface.Width + (destinationX - this.surface.Bounds.X1)) * 3,
                    width,
                    sourcePixels,
                    ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) << 2,
                    maskPixels,
                    row * maskStride + maskOffset);
            }
        }

        #endregion
    }
    #endregion

    #region Window Settings Methods
    /// <summary>
    /// Pool of DialogSettings cells chained through currentNames after a sentinel. OpenDrive hands
    /// out the next cell in the chain, PrintBookmark rewinds to the sentinel so later calls reuse
    /// cells, and RebuildRegistry drops the whole chain.
    /// </summary>
    internal class WindowSettings
    {
        #region Variables

        private DialogSettings firstCell;
        private DialogSettings currentCell;

        #endregion

        internal WindowSettings()
        {
            this.RebuildRegistry();
        }

        #region Methods

        /// <summary>
        /// A reused cell gets its coordinates, cover, area and both list links reset but keeps its
        /// currentNames link, so the rest of the chain stays available; the sentinel itself is
        /// never returned.
        /// </summary>
        internal DialogSettings OpenDrive(int x, int y, int cover, int area)
        {
            var cell = this.currentCell.currentNames;
            if (cell == null)
            {
                cell = new DialogSettings(x, y, cover, area);
                this.currentCell.currentNames = cell;
            }
            else
            {
                cell.firstGenerator = x;
                cell.childData = y;
                cell.addressDisposed = cover;
                cell.sessionList = area;
                // AddinAttribute needs both links null on a fresh cell: its cell list ends at a
                // null childManager, and a cell placed first in an empty row bucket keeps its
                // nextOptions.
                cell.nextOptions = null;
                cell.childManager = null;
            }

            this.currentCell = this.currentCell.currentNames;
            return cell;
        }

        internal void PrintBookmark()
        {
            this.currentCell = this.firstCell;
        }

        /// <summary>
        /// Replaces the sentinel with a new one at (32767, 32767) with zero cover and area, so the
        /// old chain is no longer reachable from this pool.
        /// </summary>
        internal void RebuildRegistry()
        {
            this.firstCell = (this.currentCell = new DialogSettings(32767, 32767, 0, 0));
        }

        #endregion
    }
    #endregion

    #region Dialog Settings Methods
    /// <summary>
    /// One pixel cell: firstGenerator and childData are its cell x and y, addressDisposed the
    /// accumulated cover and sessionList the accumulated area; the three links serve separate
    /// chains.
    /// </summary>
    internal class DialogSettings
    {
        internal int firstGenerator;
        internal int childData;

        internal int addressDisposed;
        internal int sessionList;

        /// <summary>
        /// Next cell in the same row in ascending x, set by AddinAttribute.PrintMemory.
        /// </summary>
        internal DialogSettings nextOptions;
        /// <summary>
        /// Next cell in the WindowSettings pool chain.
        /// </summary>
        internal DialogSettings currentNames;
        /// <summary>
        /// Next cell in AddinAttribute's list of cells with nonzero cover or area.
        /// </summary>
        internal DialogSettings childManager;

        internal DialogSettings(int x, int y, int cover, int area)
        {
            this.firstGenerator = x;
            this.childData = y;
            this.sessionList = area;
            this.addressDisposed = cover;
        }

        internal void OrderBuilder(int x, int y, int cover, int area)
        {
            this.firstGenerator = x;
            this.childData = y;
            this.sessionList = area;
            this.addressDisposed = cover;
        }

        internal void DeleteProcess(int x, int y)
        {
            this.firstGenerator = x;
            this.childData = y;
        }

        /// <summary>
        /// Overwrites cover and area, unlike QuoteBookmark, which adds to them.
        /// </summary>
        internal void ToggleNode(int cover, int area)
        {
            this.sessionList = area;
            this.addressDisposed = cover;
        }

        /// <summary>
        /// Each segment piece crossing the cell adds its share here.
        /// </summary>
        internal void QuoteBookmark(int cover, int area)
        {
            this.sessionList += area;
            this.addressDisposed += cover;
        }
    }
    #endregion

    #region Process Set Methods
    /// <summary>
    /// Copies scanline bytes straight into a flat gray surface and returns that surface as a mask
    /// through QuoteBookmark.
    /// </summary>
    internal class ProcessSet : VectorDesigner
    {
        #region Variables

        private PdfGray8RenderingSurface surface;

        #endregion

        internal ProcessSet(PdfGray8RenderingSurface surface)
        {
            this.surface = surface;
        }

        #region Methods

        internal override IMaskRenderingSurface QuoteBookmark()
        {
            return surface;
        }

        internal override void ReplaceDockingPane(SolutionDictionary scanline)
        {
            var y = scanline.PublishVector;
            var spanCount = scanline.ListTeltanex();
            var spanIndex = 1;
            for (; spanIndex <= spanCount; ++spanIndex)
            {
                var span = scanline.lineToken[spanIndex];
                // Buffer.BlockCopy counts in bytes: span.childData bytes go from captionID at
                // span.addressDisposed to the flat pixel index, which relies on one byte per pixel
                // in the destination.
                Buffer.BlockCopy(scanline.captionID,
                    span.addressDisposed,
                    surface.Bitmap,
                    (y - surface.Bounds.Y1) * surface.Width + (span.firstGenerator - surface.Bounds.X1),
                    span.childData);
            }
        }
        #endregion
    }
    #endregion

    #region Addin Attribute Methods
    /// <summary>
    /// Turns line segments in 1/256-pixel fixed point into cells holding signed cover and area,
    /// tracks the cell bounding box, and sorts the touched cells into per-row lists. A coordinate's
    /// cell is x &gt;&gt; 8 and its fraction x &amp; 0xff, so x 600 is cell 2 at fraction 88.
    /// </summary>
    internal class AddinAttribute
    {
        #region Variables

        /// <summary>
        /// Cell receiving cover and area; PublishVector writes into it before moving on, so it must
        /// already be the cell holding the piece's start.
        /// </summary>
        private DialogSettings currentCell;
        private WindowSettings cellPool;
        /// <summary>
        /// Last point given to BatchBuildDatabase or TestCondition, in 1/256-pixel units.
        /// </summary>
        private int currentX;
        private int currentY;

        /// <summary>
        /// Cell bounds: nextOptions is min x, currentNames min y, childManager max x and
        /// rootMessage max y, in whole cells; DisableMethod sets them to the opposite extremes so
        /// the first new cell sets all four.
        /// </summary>
        internal int nextOptions;
        internal int currentNames;
        internal int childManager;
        internal int rootMessage;

        /// <summary>
        /// True after PrintMemory has bucketed the cells; TestCondition clears it, and
        /// BatchBuildDatabase resets everything when it is set.
        /// </summary>
        private bool sorted;

        /// <summary>
        /// Tail of the cell list, so ListTemplate appends without walking the list.
        /// </summary>
        private DialogSettings lastCell;
        /// <summary>
        /// Sentinel head of the cell list; its childManager is the first real cell.
        /// </summary>
        private DialogSettings cellList;
        /// <summary>
        /// Row buckets indexed by cell y minus min y; the array grows but never shrinks.
        /// </summary>
        private DialogSettings[] sortedRows;

        #endregion Variables

        #region Constructors

        internal AddinAttribute(WindowSettings cellPool)
        {
            this.cellList = new DialogSettings(32767, 32767, 0, 0);
            this.cellPool = cellPool;
            this.sortedRows = new DialogSettings[0];
            this.DisableMethod();
        }

        #endregion Constructors

        #region Properties

        internal bool LoadDevice
        {
            get { return sorted; }
        }

        internal bool OrderView
        {
            // True once SortToolbar has created a cell after a reset, since only it lowers min x
            // from Int32.MaxValue.
            get { return nextOptions != Int32.MaxValue; }
        }

        internal DialogSettings DeleteFile
        {
            get { return this.cellList.childManager; }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// If (x, y) differs from the current cell, files that cell through ListTemplate, takes a
        /// zeroed cell from the pool and widens the bounds. Same coordinates do nothing, so
        /// repeated hits keep accumulating in one cell.
        /// </summary>
        private void SortToolbar(int x, int y)
        {
            if (!(this.currentCell.firstGenerator == x && this.currentCell.childData == y))
            {
                this.ListTemplate();
                this.currentCell = this.cellPool.OpenDrive(x, y, 0, 0);

                if (x < nextOptions)
                {
                    nextOptions = x;
                }
                if (x > childManager)
                {
                    childManager = x;
                }
                if (y < currentNames)
                {
                    currentNames = y;
                }
                if (y > rootMessage)
                {
                    rootMessage = y;
                }
            }
        }

        /// <summary>
        /// Appends the current cell only if it has nonzero cover or area; empty cells are dropped,
        /// and their pool slots come back only after the pool rewinds.
        /// </summary>
        private void ListTemplate()
        {
            if (this.currentCell.sessionList != 0 || this.currentCell.addressDisposed != 0)
            {
                this.lastCell.childManager = this.currentCell;
                this.lastCell = this.currentCell;
            }
        }

        /// <summary>
        /// Spreads one piece over the cells of row ey: x1 and x2 are full 1/256-pixel x values, y1
        /// and y2 fractions 0..256 within the row. Each cell gets the signed y change as cover, and
        /// as area that change times the sum of the x fractions where the piece enters and leaves
        /// it.
        /// </summary>
        private void PublishVector(int ey, int x1, int y1, int x2, int y2)
        {
            var ex1 = x1 >> 8;
            var ex2 = x2 >> 8;
            var fx1 = x1 & 0xff;
            var fx2 = x2 & 0xff;
            // A flat piece adds no cover or area; only the current cell moves to the end column.
            if (y1 == y2)
            {
                this.SortToolbar(ex2, ey);
                return;
            }

            int delta;
            // Start and end in one cell: e.g. fx1 100, fx2 44 and y 0 to 64 add cover 64 and area
            // (100 + 44) * 64 = 9216.
            if (ex1 == ex2)
            {
                delta = y2 - y1;
                this.currentCell.QuoteBookmark(delta, (fx1 + fx2) * delta);
                return;
            }

            // p is the y change scaled by the x distance to the first cell edge, so p / dx is the
            // y change inside the first cell; leftward the edge is at fraction 0 and the distance
            // is fx1.
            var p = (256 - fx1) * (y2 - y1);
            var first = 256;

            var increment = 1;
            var dx = x2 - x1;
            if (dx < 0)
            {
                p = fx1 * (y2 - y1);
                first = 0;
                increment = -1;
                dx = -dx;
            }

            // C# division truncates toward zero, so a negative remainder is moved into [0, dx) and
            // delta lowered by one, giving floor division: p -7, dx 4 becomes delta -2, mod 1.
            delta = p / dx;
            var mod = p % dx;
            if (mod < 0)
            {
                delta--;
                mod += dx;
            }

            // Worked case: x1 100, x2 300, y 0 to 64 gives dx 200, p 156 * 64 = 9984, delta 49 and
            // mod 184; the first cell gets cover 49 and area 356 * 49, and the last cell the
            // remaining 15 with area 44 * 15.
            this.currentCell.QuoteBookmark(delta, (fx1 + first) * delta);

            ex1 += increment;
            this.SortToolbar(ex1, ey);
            y1 += delta;

            if (ex1 != ex2)
            {
                // y1 has already advanced by delta, so y2 - y1 + delta is the whole y change; lift
                // is the floor of its per-cell share 256 * dy / dx and rem the remainder.
                p = 256 * (y2 - y1 + delta);
                var lift = p / dx;
                var rem = p % dx;
                if (rem < 0)
                {
                    lift--;
                    rem += dx;
                }

                // Starting mod one dx lower lets the mod >= 0 test fire exactly when the
                // accumulated remainders reach dx, and that step gets one extra unit, so no
                // rounding drift builds up.
                mod -= dx;

                while (ex1 != ex2)
                {
                    delta = lift;
                    mod += rem;
                    if (mod >= 0)
                    {
                        mod -= dx;
                        delta++;
                    }

                    // A full cell is crossed edge to edge, so its x fractions sum to 256.
                    this.currentCell.QuoteBookmark(delta, 256 * delta);
                    y1 += delta;

                    ex1 += increment;
                    this.SortToolbar(ex1, ey);
                }
            }

            // The last cell takes whatever y change is left, so the cover added along the row
            // totals exactly y2 - y1.
            delta = y2 - y1;
            this.currentCell.QuoteBookmark(delta, (fx2 + 256 - first) * delta);
        }

        /// <summary>
        /// Walks a segment in 1/256-pixel units row by row, cutting it into per-row pieces for
        /// PublishVector and moving the current cell to each row's starting cell first.
        /// </summary>
        private void ListTeltanex(int x1, int y1, int x2, int y2)
        {
            // 4194304 is 16384 pixels in 1/256 units; wider segments are halved recursively, which
            // keeps products such as 256 * dx below 2^30.
            var dxLimit = 4194304;

            var dx = x2 - x1;
            if (dx >= dxLimit || dx <= -dxLimit)
            {
                var centerX = (x1 + x2) >> 1;
                var centerY = (y1 + y2) >> 1;
                this.ListTeltanex(x1, y1, centerX, centerY);
                this.ListTeltanex(centerX, centerY, x2, y2);
                return;
            }

            var dy = y2 - y1;
            var ey1 = y1 >> 8;
            var ey2 = y2 >> 8;
            var fy1 = y1 & 0xff;
            var fy2 = y2 & 0xff;

            // Whole segment inside one pixel row: a single PublishVector call with the y
            // fractions.
            if (ey1 == ey2)
            {
                this.PublishVector(ey1, x1, fy1, x2, fy2);
                return;
            }

            var increment = 1;
            // Vertical segment: every cell is in column ex, and each cell's area is its cover
            // times twice the x fraction.
            if (dx == 0)
            {
                var ex = x1 >> 8;

                var twoFx = (x1 - (ex << 8)) << 1;

                var first = 256;
                if (dy < 0)
                {
                    first = 0;
                    increment = -1;
                }

                // Worked case going down at x 384 (cell 1, twoFx 256) from y 64 to 600: the first
                // row gets 256 - 64 = 192, each middle row 256 and the last row 88, totalling 536.
                var delta = first - fy1;
                this.currentCell.QuoteBookmark(delta, twoFx * delta);

                ey1 += increment;
                this.SortToolbar(ex, ey1);
                // first + first - 256 is +256 going down and -256 going up, the cover of one full
                // row.
                delta = first + first - 256;
                var area = twoFx * delta;
                while (ey1 != ey2)
                {
                    // Each middle-row cell comes fresh from SortToolbar with zero cover and area,
                    // so setting them equals adding.
                    this.currentCell.ToggleNode(delta, area);

                    ey1 += increment;
                    this.SortToolbar(ex, ey1);
                }

                delta = fy2 - 256 + first;
                this.currentCell.QuoteBookmark(delta, twoFx * delta);
                return;
            }

            // p / dy is the x distance travelled before the first row boundary; upward the
            // boundary is at fraction 0 and the y distance is fy1.
            var p = (256 - fy1) * dx;
            var boundary = 256;
            if (dy < 0)
            {
                p = fy1 * dx;
                boundary = 0;
                increment = -1;
                dy = -dy;
            }

            var step = p / dy;
            var mod = p % dy;

            if (mod < 0)
            {
                step--;
                mod += dy;
            }

            var xFrom = x1 + step;
            // The first piece runs from the start point to the row edge; the current cell then
            // moves to the next row at the column where the segment crosses.
            this.PublishVector(ey1, x1, fy1, xFrom, boundary);

            ey1 += increment;
            this.SortToolbar(xFrom >> 8, ey1);

            if (ey1 != ey2)
            {
                // Each full row advances x by 256 * dx / dy, split into lift and rem and
                // accumulated through mod as in PublishVector.
                p = 256 * dx;
                var lift = p / dy;
                var rem = p % dy;

                if (rem < 0)
                {
                    lift--;
                    rem += dy;
                }

                mod -= dy;

                while (ey1 != ey2)
                {
                    step = lift;
                    mod += rem;

                    if (mod >= 0)
                    {
                        mod -= dy;
                        step++;
                    }

                    var xTo = xFrom + step;

                    // Middle rows are crossed from one edge to the other, from 256 - boundary to
                    // boundary.
                    this.PublishVector(ey1, xFrom, 256 - boundary, xTo, boundary);

                    xFrom = xTo;

                    ey1 += increment;
                    this.SortToolbar(xFrom >> 8, ey1);
                }
            }

            // The final piece ends exactly at x2, so rounding in the stepped x values never
            // carries past the endpoint.
            this.PublishVector(ey1, xFrom, 256 - boundary, x2, fy2);
        }

        /// <summary>
        /// Empties the cell list and row buckets and resets the bounds to extremes. It takes a new
        /// current cell at (32767, 32767) with zero cover and area, which ListTemplate therefore
        /// never files.
        /// </summary>
        internal void DisableMethod()
        {
            this.cellList.childManager = null;
            this.lastCell = this.cellList;
            Array.Clear(this.sortedRows, 0, this.sortedRows.Length);
            this.currentCell = this.cellPool.OpenDrive(32767, 32767, 0, 0);
            this.currentX = 0;
            this.currentY = 0;
            this.nextOptions = Int32.MaxValue;
            this.currentNames = Int32.MaxValue;
            this.childManager = Int32.MinValue;
            this.rootMessage = Int32.MinValue;
            this.sorted = false;
        }

        /// <summary>
        /// Starts a new segment chain at (x, y) without drawing; after a sort it first clears all
        /// cells, so a new shape begins empty.
        /// </summary>
        internal void BatchBuildDatabase(int x, int y)
        {
            if (sorted)
            {
                this.DisableMethod();
            }

            this.SortToolbar(x >> 8, y >> 8);
            this.currentX = x;
            this.currentY = y;
        }

        /// <summary>
        /// Draws from the last point to (x, y) and makes it the new last point; clearing sorted
        /// makes PrintMemory run again.
        /// </summary>
        internal void TestCondition(int x, int y)
        {
            this.ListTeltanex(this.currentX, this.currentY, x, y);
            this.currentX = x;
            this.currentY = y;
            this.sorted = false;
        }

        /// <summary>
        /// Files the current cell, then inserts each listed cell into its row bucket, keeping every
        /// bucket in ascending x.
        /// </summary>
        internal void PrintMemory()
        {
            if (this.sorted)
            {
                return;
            }

            this.ListTemplate();

            if (this.cellList.childManager == null)
            {
                return;
            }

            // Returns without sorting when the rows reach from negative to positive y; sorted
            // stays false then.
            if (this.rootMessage > 0 && this.currentNames < 0)
            {
                return;
            }

            // Example: min y 5 and max y 9 give 5 rows, and a cell on row 7 goes to slot 2.
            var rowCount = this.rootMessage - this.currentNames + 1;
            if (this.sortedRows.Length < rowCount)
            {
                this.sortedRows = new DialogSettings[rowCount];
            }

            var cell = this.cellList.childManager;
            // The walk stops at a null childManager, which pool cells have cleared when handed
            // out.
            while (cell != null)
            {
                var nextCell = cell.childManager;
                if (this.sortedRows[cell.childData - this.currentNames] == null)
                {
                    this.sortedRows[cell.childData - this.currentNames] = cell;
                }
                else
                {
                    DialogSettings previous = null;
                    var current = this.sortedRows[cell.childData - this.currentNames];
                    // Walks past cells with smaller x, so a cell whose x equals an existing one is
                    // placed before it.
                    while (current != null && current.firstGenerator < cell.firstGenerator)
                    {
                        previous = current;
                        current = current.nextOptions;
                    }

                    if (previous == null)
                    {
                        cell.nextOptions = current;
                        this.sortedRows[cell.childData - this.currentNames] = cell;
                    }
                    else
                    {
                        previous.nextOptions = cell;
                        cell.nextOptions = current;
                    }
                }

                cell = nextCell;
            }

            this.sorted = true;
        }

        /// <summary>
        /// Returns the first cell of row y, lowest x first, with the rest reached through
        /// nextOptions, or null for a row without cells; y is offset by the min y in currentNames,
        /// so it must lie within the sorted bounds.
        /// </summary>
        internal DialogSettings ReduceMemory(uint y)
        {
            return this.sortedRows[y - this.currentNames];
        }

        #endregion Methods
    }
    #endregion
}
