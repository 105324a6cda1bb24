/*
 * Writes pixels into rendering surfaces of several byte layouts: row-strip surfaces (one byte[]
 * per row) and contiguous surfaces (one byte[] with rows Width pixels apart), with one, two, three
 * or four bytes per pixel. Each ToolbarLayout subclass turns a scanline's segments, a run of
 * packed ARGB ints, or a block of a same-typed source surface into byte offsets relative to the
 * surface Bounds, then passes them to a namesPosition routine or, for the gray layouts, to
 * Buffer.BlockCopy. The gray layouts also expose their surface through CleanDisk as a mask, and
 * that is the type the other layouts' SortProject casts its mask to. TextFileProvider keeps a
 * reusable chain of ActionDictionary rectangles: BuildPlugin hands out the next node,
 * CloseTemplate rewinds to the root so later passes recycle nodes, and Reset drops the chain.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Row-strip surface stored two bytes per pixel as gray then alpha; a row is chosen by y minus
    /// Bounds.Y1.
    /// </summary>
    internal class TeltanexLayout : ToolbarLayout
    {
        private DomainSettings surface;
        /// <summary>
        /// Sized 128K bytes, which is maxPixelCount pixels at two bytes each, so a DeleteDirectory
        /// count above maxPixelCount makes the fill loop throw IndexOutOfRangeException.
        /// </summary>
        private byte[] pixelBuffer;

        private const int maxPixelCount = 64 * 1024;

        internal TeltanexLayout(DomainSettings surface)
        {
            this.surface = surface;
            this.pixelBuffer = new byte[128 * 1024];
        }

        /// <summary>
        /// Folds an ARGB int into one gray/alpha value; e.g. 0x80FF0000 gives alpha 0x80 and gray
        /// 255/3 = 85 (0x55), so the result is 0x8055.
        /// </summary>
        internal override int ProcessSelection(int color)
        {
            // Masking with 0xFF after each shift drops the sign bits that an arithmetic shift
            // brings in when the alpha byte has its top bit set.
            byte alpha = (byte)((color >> 24) & 0xFF);
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)((color) & 0xFF);

            // Gray is the truncated integer mean of the three channels; the sum is at most 765, so
            // the quotient always fits a byte (e.g. 255,128,0 gives 383/3 = 127).
            byte gray = (byte)(((red) + (green) + (blue)) / 3);

            return (alpha << 8) | gray;
        }

        internal override void SearchBookmark(AddinFactory scanline)
        {
            int y = scanline.UnregisterDeployment;
            int segmentCount = scanline.ExitProcess();
            // Segments are read at indices 1 through segmentCount inclusive, so index 0 of
            // previousManager is not read by this loop.
            int index = 1;

            while (index <= segmentCount)
            {
                PaneSet segment = scanline.previousManager[index];
                // The start byte is the segment's firstFilter relative to Bounds.X1 times two
                // bytes per pixel; e.g. firstFilter 10 with X1 4 starts at byte 12 of the row.
                namesPosition.BuildPlugin(surface.Bitmap[y - surface.Bounds.Y1], (segment.firstFilter - surface.Bounds.X1) * 2, segment.activeUrl, scanline.firstVariable, scanline.userDataInitialized, segment.variableSet);
                ++index;
            }
        }

        /// <summary>
        /// Unpacks count ARGB ints into pixelBuffer from index 0 as gray/alpha pairs, then passes
        /// the run with the mask to namesPosition.BuildPlugin.
        /// </summary>
        internal override void DeleteDirectory(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                byte alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                byte red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                byte green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                byte blue = (byte)((colors[colorOffset + i]) & 0xFF);

                // Same mean-of-channels gray as ProcessSelection; alpha follows it in the next
                // byte.
                this.pixelBuffer[2 * i] = (byte)(((red) + (green) + (blue)) / 3);
                this.pixelBuffer[2 * i + 1] = alpha;
            }

            byte[][] targetRows = surface.Bitmap;

            // Target row and start byte are derived from x and y relative to Bounds, at two bytes
            // per pixel.
            namesPosition.BuildPlugin(targetRows[y - surface.Bounds.Y1], ((x - surface.Bounds.X1) * 2),
                count, this.pixelBuffer, colorOffset * 2, mask, maskOffset);
        }

        /// <summary>
        /// Copies a block of rows×count pixels from source onto this surface through a mask; source
        /// must be a DomainSettings and a non-null mask a PdfGray8StripRenderingSurface, because a
        /// failed as cast yields null and the Bitmap access then throws NullReferenceException.
        /// </summary>
        internal override void SortProject(PdfRenderingSurface source, int sourceX, int sourceY, int count, int rows, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] sourceRows = (source as DomainSettings).Bitmap;

            int maskX = sourceX;
            int maskRowStep = 0;


            byte[][] maskRows;

            // Without a mask, one row of source.Width bytes all set to 255 is built and
            // maskRowStep stays 0, so every copied row reuses that fully opaque row from column 0.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;

                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];

                for (int i = 0; i < maskRows[0].Length; i++)
                    maskRows[0][i] = 255;
            }
            else
            {
                // With a mask, maskRowStep 1 makes copy row r read mask row r, starting at column
                // sourceX.
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] targetRows = this.surface.Bitmap;

            for (int row = 0; row < rows; ++row)
            {
                // The source row is sourceY relative to source.Bounds.Y1, while sourceX is doubled
                // as given, so it must already be a column within the row.
                namesPosition.BuildPlugin(targetRows[row + targetY - this.surface.Bounds.Y1], ((targetX - this.surface.Bounds.X1) * 2),
                    count, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[row * maskRowStep], maskX);
            }
        }
    }

    /// <summary>
    /// Row-strip surface written three bytes per pixel, while unpacked colors and source rows are
    /// handled four bytes per pixel.
    /// </summary>
    internal class BitmapList : ToolbarLayout
    {
        private PdfStripRenderingSurface<byte> surface;
        /// <summary>
        /// 256K bytes holds maxPixelCount pixels at four bytes each; a larger count overruns the
        /// buffer.
        /// </summary>
        private byte[] pixelBuffer;

        private const int maxPixelCount = 64 * 1024;

        internal BitmapList(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            this.pixelBuffer = new byte[256 * 1024];
        }

        internal override void SearchBookmark(AddinFactory scanline)
        {
            int y = scanline.UnregisterDeployment;
            int segmentCount = scanline.ExitProcess();

            for (int index = 1; index <= segmentCount; ++index)
            {
                PaneSet segment = scanline.previousManager[index];

                // Row start byte is (firstFilter − Bounds.X1) × 3 for the three-byte target
                // pixels.
                namesPosition.CloseTemplate(this.surface.Bitmap[y - this.surface.Bounds.Y1], ((segment.firstFilter - this.surface.Bounds.X1) * 3), segment.activeUrl, scanline.firstVariable, scanline.userDataInitialized, segment.variableSet);
            }
        }

        /// <summary>
        /// Unpacks each color into four bytes ordered red, green, blue, alpha; e.g. 0x11223344
        /// becomes 22 33 44 11.
        /// </summary>
        internal override void DeleteDirectory(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                this.pixelBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                this.pixelBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                this.pixelBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                this.pixelBuffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xFF);
            }

            // Target offset uses three bytes per pixel and the buffer offset four, matching the
            // two layouts.
            namesPosition.CloseTemplate(this.surface.Bitmap[y - this.surface.Bounds.Y1], ((x - this.surface.Bounds.X1) * 3),
                count, this.pixelBuffer, colorOffset * 4, mask, maskOffset);
        }

        /// <summary>
        /// Same block copy as the strip gray/alpha layout, but the source row is addressed four
        /// bytes per pixel and the target three.
        /// </summary>
        internal override void SortProject(PdfRenderingSurface source, int sourceX, int sourceY, int count, int rows, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;

            int maskX = sourceX;
            int maskRowStep = 0;

            byte[][] maskRows;

            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;

                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];

                for (int i = 0; i < maskRows[0].Length; i++)
                    maskRows[0][i] = 255;
            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int row = 0; row < rows; ++row)
            {
                // Each copy row selects target and source rows by their own Bounds.Y1 and mask row
                // row × maskRowStep.
                namesPosition.CloseTemplate(this.surface.Bitmap[row + targetY - this.surface.Bounds.Y1], ((targetX - this.surface.Bounds.X1) * 3),
                    count, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[row * maskRowStep], maskX);
            }
        }
    }


    // 8 bit G layout
    internal class PageType : ToolbarLayout
    {
        private PdfGray8StripRenderingSurface surface;

        internal PageType(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        /// <summary>
        /// Exposes the surface as a mask; the strip layouts' SortProject casts masks to this same
        /// type.
        /// </summary>
        internal override IMaskRenderingSurface CleanDisk()
        {
            return surface;
        }

        internal override void SearchBookmark(AddinFactory scanline)
        {
            int y = scanline.UnregisterDeployment;
            int segmentCount = scanline.ExitProcess();

            for (int index = 1; index <= segmentCount; ++index)
            {
                PaneSet segment = scanline.previousManager[index];

                // Copies segment.activeUrl bytes from userDataInitialized at segment.variableSet
                // straight into the row at column firstFilter − X1; Buffer.BlockCopy throws
                // ArgumentException if the span runs past either array.
                Buffer.BlockCopy(scanline.userDataInitialized, segment.variableSet, surface.Bitmap[y - surface.Bounds.Y1], segment.firstFilter - surface.Bounds.X1, segment.activeUrl);
            }
        }
    }


    // 8 bit BGRA layout 
    internal class BitmapService : ToolbarLayout
    {
        private PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;

        /// <summary>
        /// 128K bytes of pixelBuffer holds maxPixelCount (32K) four-byte pixels.
        /// </summary>
        private const int maxPixelCount = 32 * 1024;


        internal BitmapService(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.pixelBuffer = new byte[128 * 1024];
        }

        internal override void SearchBookmark(AddinFactory scanline)
        {
            int y = scanline.UnregisterDeployment;
            int segmentCount = scanline.ExitProcess();

            for (int index = 1; index <= segmentCount; ++index)
            {
                PaneSet segment = scanline.previousManager[index];

                // Byte offset is (row × Width + column) × 4; e.g. y 5, Y1 2, Width 100,
                // firstFilter 10, X1 0 gives (300 + 10) × 4 = 1240.
                namesPosition.SplitToolbox(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (segment.firstFilter - this.surface.Bounds.X1)) * 4,
                    segment.activeUrl, scanline.firstVariable, scanline.userDataInitialized, segment.variableSet);

            }
        }

        internal override void DeleteDirectory(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                // Same red, green, blue, alpha byte order as BitmapList.
                this.pixelBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                this.pixelBuffer[4 * i + 0] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                this.pixelBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                this.pixelBuffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xFF);
            }

            namesPosition.SplitToolbox(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (x - this.surface.Bounds.X1)) * 4,
                count, this.pixelBuffer, colorOffset * 4, mask, maskOffset);
        }

        /// <summary>
        /// Source must be a PdfByteRenderingSurface and a non-null mask a PdfGray8RenderingSurface,
        /// or the as cast yields null and Bitmap throws.
        /// </summary>
        internal override void SortProject(PdfRenderingSurface source, int sourceX, int sourceY, int count, int rows, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            // maskStride starts at source.Width, so mask row r begins r × source.Width bytes in;
            // the mask is indexed as if it had the source's width.
            int maskStride = source.Width;

            byte[] maskPixels;

            // Without a mask, stride 0 and maskX 0 make every row index the same opaque row of
            // 255s.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;

                maskPixels = new byte[source.Width];
                for (int i = 0; i < maskPixels.Length; ++i)
                    maskPixels[i] = 255;
            }
            else
            {
                maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < rows; ++row)
            {
                // Target and source offsets use their own widths and Bounds.Y1; sourceX is not
                // shifted by source.Bounds.X1.
                namesPosition.SplitToolbox(this.surface.Bitmap, (((row + targetY - this.surface.Bounds.Y1) * this.surface.Width) + (targetX - this.surface.Bounds.X1)) * 4,
                    count, sourcePixels, (((row + sourceY - source.Bounds.Y1) * source.Width) + sourceX) * 4, maskPixels, (row * maskStride) + maskX);
            }
        }
    }

    // 8 bit GA layout 
    internal class EmulatorCollection : ToolbarLayout
    {
        private PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;

        /// <summary>
        /// 32K bytes of pixelBuffer is maxPixelCount (16K) gray/alpha pairs.
        /// </summary>
        private const int maxPixelCount = 16 * 1024;

        internal EmulatorCollection(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.pixelBuffer = new byte[32 * 1024];
        }

        /// <summary>
        /// Returns (alpha &lt;&lt; 8) | gray, with gray the truncated mean of red, green and blue.
        /// </summary>
        internal override int ProcessSelection(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xFF);
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)((color) & 0xFF);

            byte gray = (byte)(((red) + (green) + (blue)) / 3);

            return (alpha << 8) | gray;
        }

        internal override void SearchBookmark(AddinFactory scanline)
        {
            int y = scanline.UnregisterDeployment;
            int segmentCount = scanline.ExitProcess();

            for (int index = 1; index <= segmentCount; ++index)
            {
                PaneSet segment = scanline.previousManager[index];

                // Byte offset is (row × Width + column) × 2 for the two-byte pixels.
                namesPosition.BuildPlugin(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (segment.firstFilter - this.surface.Bounds.X1)) * 2,
                    segment.activeUrl, scanline.firstVariable, scanline.userDataInitialized, segment.variableSet);

            }
        }

        internal override void DeleteDirectory(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                byte alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                byte red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                byte green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                byte blue = (byte)((colors[colorOffset + i]) & 0xFF);

                // Gray byte first, alpha second, per pixel.
                this.pixelBuffer[2 * i] = (byte)(((red) + (green) + (blue)) / 3);
                this.pixelBuffer[2 * i + 1] = alpha;
            }

            // Both the target offset and the buffer offset are in two-byte units.
            namesPosition.BuildPlugin(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (x - this.surface.Bounds.X1)) * 2,
                count, this.pixelBuffer, colorOffset * 2, mask, maskOffset);
        }

        internal override void SortProject(PdfRenderingSurface source, int sourceX, int sourceY, int count, int rows, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            // Source pixels are read two bytes per pixel, the same layout as this surface.
            byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;

            byte[] maskPixels;

            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;

                maskPixels = new byte[source.Width];
                for (int i = 0; i < maskPixels.Length; ++i)
                    maskPixels[i] = 255;
            }
            else
            {
                maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < rows; ++row)
            {
                // Mask index is row × maskStride + maskX, so with no mask every row starts at byte
                // 0 of the opaque row.
                namesPosition.BuildPlugin(this.surface.Bitmap, (((row + targetY - this.surface.Bounds.Y1) * this.surface.Width) + (targetX - this.surface.Bounds.X1)) * 2,
                    count, sourcePixels, (((row + sourceY - source.Bounds.Y1) * source.Width) + sourceX) * 2, maskPixels, (row * maskStride) + maskX);
            }
        }
    }

    /// <summary>
    /// Contiguous surface addressed one byte per pixel in its target offsets, fed with gray/alpha
    /// pairs.
    /// </summary>
    internal class TeltanexHelper : ToolbarLayout
    {
        private PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;

        /// <summary>
        /// 32K bytes of pixelBuffer is maxPixelCount (16K) pairs.
        /// </summary>
        private const int maxPixelCount = 16 * 1024;

        internal TeltanexHelper(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.pixelBuffer = new byte[32 * 1024];
        }

        internal override int ProcessSelection(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xFF);
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)((color) & 0xFF);

            byte gray = (byte)(((red) + (green) + (blue)) / 3);

            return (alpha << 8) | gray;
        }

        /// <summary>
        /// Each segment goes to namesPosition.AllocateStore with the target addressed one byte per
        /// pixel.
        /// </summary>
        internal override void SearchBookmark(AddinFactory scanline)
        {
            int y = scanline.UnregisterDeployment;
            int segmentCount = scanline.ExitProcess();

            for (int index = 1; index <= segmentCount; ++index)
            {
                PaneSet segment = scanline.previousManager[index];

                // Target offset is row × Width + column with no per-pixel multiplier, so it counts
                // bytes one per pixel; the segment data is passed on unchanged.
                namesPosition.AllocateStore(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width) + (segment.firstFilter - this.surface.Bounds.X1),
                    segment.activeUrl, scanline.firstVariable, scanline.userDataInitialized, segment.variableSet);

            }
        }

        internal override void DeleteDirectory(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                byte alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                byte red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                byte green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                byte blue = (byte)((colors[colorOffset + i]) & 0xFF);

                this.pixelBuffer[2 * i] = (byte)(((red) + (green) + (blue)) / 3);
                this.pixelBuffer[2 * i + 1] = alpha;
            }

            // The target offset is unscaled while the pixelBuffer offset is doubled, since the
            // buffer holds gray/alpha pairs.
            namesPosition.AllocateStore(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width) + (x - this.surface.Bounds.X1),
                count, this.pixelBuffer, colorOffset * 2, mask, maskOffset);
        }

        internal override void SortProject(PdfRenderingSurface source, int sourceX, int sourceY, int count, int rows, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;

            byte[] maskPixels;

            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;

                maskPixels = new byte[source.Width];
                for (int i = 0; i < maskPixels.Length; ++i)
                    maskPixels[i] = 255;
            }
            else
            {
                maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < rows; ++row)
            {
                // Target offset counts single bytes while the source offset is doubled for
                // two-byte source pixels.
                namesPosition.AllocateStore(this.surface.Bitmap, ((row + targetY - this.surface.Bounds.Y1) * this.surface.Width) + (targetX - this.surface.Bounds.X1),
                    count, sourcePixels, (((row + sourceY - source.Bounds.Y1) * source.Width) + sourceX) * 2, maskPixels, (row * maskStride) + maskX);
            }
        }
    }

    // 8 bit BGR layout 
    internal class ProjectLayout : ToolbarLayout
    {
        private PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;

        /// <summary>
        /// 64K bytes of pixelBuffer is maxPixelCount (16K) four-byte pixels.
        /// </summary>
        private const int maxPixelCount = 16 * 1024;

        internal ProjectLayout(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.pixelBuffer = new byte[64 * 1024];
        }

        internal override void SearchBookmark(AddinFactory scanline)
        {
            int y = scanline.UnregisterDeployment;
            int segmentCount = scanline.ExitProcess();

            for (int index = 1; index <= segmentCount; ++index)
            {
                PaneSet segment = scanline.previousManager[index];

                // Byte offset is (row × Width + column) × 3.
                namesPosition.CloseTemplate(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (segment.firstFilter - this.surface.Bounds.X1)) * 3,
                    segment.activeUrl, scanline.firstVariable, scanline.userDataInitialized, segment.variableSet);

            }
        }

        internal override void DeleteDirectory(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                // Same red, green, blue, alpha unpacking as BitmapService; the four-byte entries
                // are handed on with a three-byte target offset.
                this.pixelBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                this.pixelBuffer[4 * i + 0] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                this.pixelBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                this.pixelBuffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xFF);
            }

            namesPosition.CloseTemplate(this.surface.Bitmap, (((y - this.surface.Bounds.Y1) * this.surface.Width) + (x - this.surface.Bounds.X1)) * 3,
                count, this.pixelBuffer, colorOffset * 4, mask, maskOffset);
        }

        internal override void SortProject(PdfRenderingSurface source, int sourceX, int sourceY, int count, int rows, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourcePixels = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;

            byte[] maskPixels;

            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;

                maskPixels = new byte[source.Width];
                for (int i = 0; i < maskPixels.Length; ++i)
                    maskPixels[i] = 255;
            }
            else
            {
                maskPixels = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < rows; ++row)
            {
                // Target offset uses three bytes per pixel, source offset four.
                namesPosition.CloseTemplate(this.surface.Bitmap, (((row + targetY - this.surface.Bounds.Y1) * this.surface.Width) + (targetX - this.surface.Bounds.X1)) * 3,
                    count, sourcePixels, (((row + sourceY - source.Bounds.Y1) * source.Width) + sourceX) * 4, maskPixels, (row * maskStride) + maskX);
            }
        }
    }

    /// <summary>
    /// Pool of ActionDictionary nodes linked through Next, reused across passes so nodes are not
    /// reallocated.
    /// </summary>
    internal class TextFileProvider
    {
        private ActionDictionary root;
        /// <summary>
        /// current is the last node handed out; root is the fixed head and is not itself returned
        /// by BuildPlugin.
        /// </summary>
        private ActionDictionary current;

        internal TextFileProvider()
        {
            this.Reset();
        }

        /// <summary>
        /// Returns the node after current, reusing an existing one or appending a new one, and
        /// advances current to it; e.g. after three calls the chain is root→A→B→C, and after
        /// CloseTemplate the next call returns A with new values.
        /// </summary>
        internal ActionDictionary BuildPlugin(int width, int height, int x, int y)
        {
            ActionDictionary node = this.current.Next;

            if (node == null)
            {
                node = new ActionDictionary(width, height, x, y);
                this.current.Next = node;
            }
            else
            {
                // A reused node keeps its Next, so the rest of the chain stays available for later
                // calls.
                node.Width = width;
                node.Height = height;
                node.X = x;
                node.Y = y;

                // Clears children left from an earlier pass so stale links don't carry over.
                node.Left = null;
                node.Right = null;
            }

            this.current = this.current.Next;

            return node;
        }

        /// <summary>
        /// Rewinds to root without dropping nodes, so the next pass recycles the chain in order.
        /// </summary>
        internal void CloseTemplate()
        {
            this.current = root;
        }

        internal void Reset()
        {
            // Starts a new chain headed by a 32767×32767 node at 0,0; the earlier nodes are no
            // longer reachable from this pool.
            root = this.current = new ActionDictionary(32767, 32767, 0, 0);
        }
    }

    /// <summary>
    /// Rectangle with position and size, two child links and a Next link used by TextFileProvider's
    /// chain.
    /// </summary>
    internal class ActionDictionary
    {
        internal int Width;
        internal int Height;
        internal int X;
        internal int Y;

        internal ActionDictionary Left;
        /// <summary>
        /// Next belongs to the pool chain; Left and Right are set elsewhere and are cleared only
        /// when TextFileProvider reuses the node.
        /// </summary>
        internal ActionDictionary Next;
        internal ActionDictionary Right;

        internal ActionDictionary(int width, int height, int x, int y)
        {
            this.Width = width;
            this.Height = height;
            this.Y = y;
            this.X = x;
        }

        /// <summary>
        /// Sets size and position together; the links are left as they are.
        /// </summary>
        internal void DeleteDirectory(int width, int height, int x, int y)
        {
            this.Width = width;
            this.Height = height;
            this.Y = y;
            this.X = x;
        }

        internal void SortProject(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        internal void ProcessSelection(int x, int y)
        {
            this.Y = y;
            this.X = x;
        }

        /// <summary>
        /// Moves the rectangle by dx, dy relative to its current position.
        /// </summary>
        internal void CleanDisk(int dx, int dy)
        {
            this.Y += dy;
            this.X += dx;
        }
    }

    /// <summary>
    /// Contiguous single-byte gray surface, indexed row × Width + column.
    /// </summary>
    internal class FileSettings : ToolbarLayout
    {
        private PdfGray8RenderingSurface surface;

        internal FileSettings(PdfGray8RenderingSurface surface)
        {
            this.surface = surface;
        }

        /// <summary>
        /// Exposes the surface as a mask; the contiguous layouts' SortProject casts masks to this
        /// type.
        /// </summary>
        internal override IMaskRenderingSurface CleanDisk()
        {
            return surface;
        }

        internal override void SearchBookmark(AddinFactory scanline)
        {
            int y = scanline.UnregisterDeployment;
            int segmentCount = scanline.ExitProcess();

            for (int index = 1; index <= segmentCount; ++index)
            {
                PaneSet segment = scanline.previousManager[index];

                // Copies activeUrl bytes from userDataInitialized at variableSet to (y − Y1) ×
                // Width + (firstFilter − X1); e.g. y 3, Y1 0, Width 50, firstFilter 7, X1 2 writes
                // from byte 155.
                Buffer.BlockCopy(scanline.userDataInitialized, segment.variableSet, surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width) + (segment.firstFilter - surface.Bounds.X1), segment.activeUrl);
            }
        }
    }
}
