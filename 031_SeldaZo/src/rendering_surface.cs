/*
 * Blends spans, color runs and rectangles into pixel surfaces of several layouts: arrays of int
 * rows, flat bytes at four, two or three bytes per pixel, and a one-byte mask. Each writer turns
 * surface coordinates into an index by subtracting Bounds.X1 and Bounds.Y1, scales it for its
 * layout, and hands the pixels to a routine on the inherited activePath. Writers that store bytes
 * first unpack packed int colors into a pixelBuffer that is reused and overwritten on every call.
 * The mask writer copies span coverage straight into its bitmap and returns that bitmap from
 * JoinReference. ActionInvoker is a mutable rectangle whose position and size are set together or
 * apart.
 */
namespace SeldaZo
{
    /// <summary>
    /// Targets a strip surface whose Bitmap is an array of int rows, so y picks a row and x is
    /// passed as a separate column, with no bytes-per-pixel scaling.
    /// </summary>
    internal class ProjectInfo : ConfigHelper
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface;

        internal ProjectInfo(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void TestAssembly(PaneAttribute scanline)
        {
            int y;
            int spanCount;
            int i;
            y = scanline.UncheckDatabase;
            spanCount = scanline.TestContext();
            // Spans are read from wrapperSet at indices 1 through TestContext() inclusive, so slot
            // 0 is never read. Each span supplies its x (userDataAvailable), its pixel count
            // (userDataInitialized) and its offset into scanline.syncObjectID (valuesAvailable);
            // scanline.variableInstance is shared by every span on the row.
            for (i = 1; i <= spanCount; i++)
            {
                Method span = scanline.wrapperSet[i];
                // Both axes are made relative to the bounds: with Bounds.X1 = 50 and Y1 = 10, a
                // span at x = 53 on y = 12 lands in row 2 at column 3.
                this.activePath.QuoteSymbol(this.surface.Bitmap[y - this.surface.Bounds.Y1], span.userDataAvailable - this.surface.Bounds.X1, span.userDataInitialized, scanline.variableInstance, scanline.syncObjectID, span.valuesAvailable);
            }
        }

        internal override void LoadDomain(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // The rows already hold packed ints, so the caller's colors array and colorOffset go
            // through unconverted.
            this.activePath.QuoteSymbol(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, colorOffset, coverage, coverageOffset);
        }

        /// <summary>
        /// Source must be a PdfStripRenderingSurface&lt;int&gt;, and a non-null mask a
        /// PdfGray8StripRenderingSurface. For any other type the as cast yields null and the
        /// following .Bitmap access throws NullReferenceException.
        /// </summary>
        internal override void RegisterQueue(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            int[][] sourceRows;
            int maskX = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;

            sourceRows = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>).Bitmap;

            // With no mask, one row of source.Width bytes set to 255 is built and maskRowStep
            // stays 0. row * maskRowStep is then 0 on every pass, so each copied row reads that
            // same row from column 0, and width must not exceed source.Width.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                // With a mask, a step of 1 makes the mask row equal the loop counter, starting at
                // mask row 0 whatever sourceY is, while the mask column starts at sourceX.
                maskRowStep = 1;
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Target row is row + targetY - Bounds.Y1 and source row is row + sourceY -
                // source.Bounds.Y1; with targetY = 10 and Y1 = 4, row 0 writes row 6. The source
                // column is sourceX unchanged.
                this.activePath.QuoteSymbol(this.surface.Bitmap[row + targetY - this.surface.Bounds.Y1], targetX - this.surface.Bounds.X1, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX, maskRows[row * maskRowStep], maskX);
            }
        }
    }

    /// <summary>
    /// Targets a flat, row-major byte bitmap with four bytes per pixel and surface.Width pixels per
    /// row.
    /// </summary>
    internal class ActivatorStream : ConfigHelper
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;
        private const int MaxPixels = 32768;

        internal ActivatorStream(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // 131072 bytes hold 32768 four-byte pixels, so a LoadDomain call with a larger count
            // throws IndexOutOfRangeException.
            this.pixelBuffer = new byte[131072];
        }

        internal override void TestAssembly(PaneAttribute scanline)
        {
            int y;
            int spanCount;
            int i;
            y = scanline.UncheckDatabase;
            spanCount = scanline.TestContext();
            for (i = 1; i <= spanCount; i++)
            {
                Method span = scanline.wrapperSet[i];
                // Byte offset is (row index * Width + column) * 4: with X1 = 10, Y1 = 20, Width =
                // 100, y = 22 and x = 15, it is (2 * 100 + 5) * 4 = 820.
                this.activePath.QuoteSymbol(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.userDataAvailable - this.surface.Bounds.X1)) * 4, span.userDataInitialized, scanline.variableInstance, scanline.syncObjectID, span.valuesAvailable);
            }
        }

        internal override void LoadDomain(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Bits 16-23, 8-15 and 0-7 of each color go to bytes 0, 1 and 2, and the top byte goes
            // to byte 3, so 0x80FF4020 becomes FF 40 20 80. colorOffset is applied while reading,
            // so the buffer always starts at index 0, which is why 0 is passed below.
            for (int i = 0; i < count; i++)
            {
                this.pixelBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xff);
                this.pixelBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                this.pixelBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                this.pixelBuffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xff);
            }

            this.activePath.QuoteSymbol(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, count, this.pixelBuffer, 0, coverage, coverageOffset);
        }

        /// <summary>
        /// Source must be a PdfByteRenderingSurface, and a non-null mask a
        /// PdfGray8RenderingSurface; both are flat arrays, so rows are reached by multiplying by a
        /// width.
        /// </summary>
        internal override void RegisterQueue(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourcePixels;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskPixels;

            sourcePixels = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                // A stride of 0 and maskX of 0 make every row read bytes 0 to width - 1 of one row
                // filled with 255.
                maskStride = 0;
                maskPixels = new byte[source.Width];
                for (int i = 0; i < maskPixels.Length; i++)
                {
                    maskPixels[i] = 255;
                }

            }
            else
            {
                // A real mask is indexed at row * source.Width + sourceX: it is stepped with the
                // source's width as its stride and starts at mask row 0 whatever sourceY is.
                maskPixels = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Source offset example: sourceY = 5, source.Bounds.Y1 = 0, source.Width = 64 and
                // sourceX = 3 give (5 * 64 + 3) * 4 = 1292 for row 0.
                this.activePath.QuoteSymbol(this.surface.Bitmap, ((row + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1)) * 4, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskPixels, row * maskStride + maskX);
            }
        }
    }

    /// <summary>
    /// Targets a byte bitmap with two bytes per pixel, gray then alpha, and hands pixels to
    /// BatchBuild.
    /// </summary>
    internal class ComponentProvider : ConfigHelper
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;
        private const int MaxPixels = 16384;

        internal ComponentProvider(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // 32768 bytes hold 16384 two-byte pixels.
            this.pixelBuffer = new byte[32768];
        }

        /// <summary>
        /// Gray is the unweighted mean of the three lower bytes, truncated. For 0x80FF4020, (255 +
        /// 64 + 32) / 3 = 117, and the result is (128 &lt;&lt; 8) | 117 = 32885 (0x8075). The sum
        /// is at most 765, so the byte cast of gray never truncates.
        /// </summary>
        internal override int ProcessBuilder(int color)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;

            alpha = (byte)((color >> 24) & 0xff);
            red = (byte)((color >> 16) & 0xff);
            green = (byte)((color >> 8) & 0xff);
            blue = (byte)((color) & 0xff);

            byte gray = (byte)((red + green + blue) / 3);

            return ((alpha << 8) | gray);

        }

        internal override void TestAssembly(PaneAttribute scanline)
        {
            int y;
            int spanCount;
            int i;
            y = scanline.UncheckDatabase;
            spanCount = scanline.TestContext();
            for (i = 1; i <= spanCount; i++)
            {
                Method span = scanline.wrapperSet[i];
                // Offsets are scaled by 2 because each pixel takes two bytes.
                this.activePath.BatchBuild(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.userDataAvailable - this.surface.Bounds.X1)) * 2, span.userDataInitialized, scanline.variableInstance, scanline.syncObjectID, span.valuesAvailable);
            }
        }

        internal override void LoadDomain(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            byte red, green, blue, alpha;
            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 24) & 255);
                red = (byte)((colors[colorOffset + i] >> 16) & 255);
                green = (byte)((colors[colorOffset + i] >> 8) & 255);
                blue = (byte)((colors[colorOffset + i]) & 255);

                // Uses the same average as ProcessBuilder, with gray stored in the even byte and
                // alpha in the odd byte.
                this.pixelBuffer[2 * i] = (byte)((red + green + blue) / 3);
                this.pixelBuffer[2 * i + 1] = alpha;
            }

            this.activePath.BatchBuild(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2, count, this.pixelBuffer, colorOffset * 2, coverage, coverageOffset);
        }

        /// <summary>
        /// Mask handling matches the four-byte writer, but destination and source offsets are both
        /// scaled by 2.
        /// </summary>
        internal override void RegisterQueue(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourcePixels;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskPixels;

            sourcePixels = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskPixels = new byte[source.Width];
                for (int i = 0; i < maskPixels.Length; i++)
                {
                    maskPixels[i] = 255;
                }
            }
            else
            {
                maskPixels = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                this.activePath.BatchBuild(this.surface.Bitmap, ((row + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1)) * 2, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskPixels, row * maskStride + maskX);
            }
        }
    }

    /// <summary>
    /// Converts colors exactly as the two-byte writer does but calls CloneMenu. Its destination
    /// offsets are plain pixel indices with no byte scaling, while buffer and source offsets stay
    /// byte offsets at two per pixel.
    /// </summary>
    internal class TemplateProvider : ConfigHelper
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;
        private const int MaxPixels = 16384;

        internal TemplateProvider(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.pixelBuffer = new byte[32768];
        }

        internal override int ProcessBuilder(int color)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;

            alpha = (byte)((color >> 24) & 0xff);
            red = (byte)((color >> 16) & 0xff);
            green = (byte)((color >> 8) & 0xff);
            blue = (byte)((color) & 0xff);

            byte gray = (byte)((red + green + blue) / 3);

            return ((alpha << 8) | gray);
        }

        internal override void TestAssembly(PaneAttribute scanline)
        {
            int y;
            int spanCount;
            int i;
            y = scanline.UncheckDatabase;
            spanCount = scanline.TestContext();
            for (i = 1; i <= spanCount; i++)
            {
                Method span = scanline.wrapperSet[i];
                // Unscaled index: with zero bounds, Width = 100, y = 2 and x = 5, it passes 205.
                this.activePath.CloneMenu(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (span.userDataAvailable - this.surface.Bounds.X1), span.userDataInitialized, scanline.variableInstance, scanline.syncObjectID, span.valuesAvailable);
            }
        }

        internal override void LoadDomain(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            byte red, green, blue, alpha;
            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 24) & 255);
                red = (byte)((colors[colorOffset + i] >> 16) & 255);
                green = (byte)((colors[colorOffset + i] >> 8) & 255);
                blue = (byte)((colors[colorOffset + i]) & 255);

                this.pixelBuffer[2 * i] = (byte)((red + green + blue) / 3);
                this.pixelBuffer[2 * i + 1] = alpha;
            }

            this.activePath.CloneMenu(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), count, this.pixelBuffer, colorOffset * 2, coverage, coverageOffset);
        }

        internal override void RegisterQueue(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourcePixels;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskPixels;

            sourcePixels = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskPixels = new byte[source.Width];
                // Looping to source.Width is the same as looping to maskPixels.Length, since the
                // array was sized to source.Width.
                for (int i = 0; i < source.Width; i++)
                {
                    maskPixels[i] = 255;
                }
            }
            else
            {
                maskPixels = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // The destination is passed as a pixel index and the source as a byte offset
                // scaled by 2.
                this.activePath.CloneMenu(this.surface.Bitmap, (row + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1), width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskPixels, row * maskStride + maskX);
            }
        }
    }

    /// <summary>
    /// Destination offsets use three bytes per pixel, while the converted colors and the source
    /// bitmap use four bytes per pixel; SortOutline receives both.
    /// </summary>
    internal class BuilderTable : ConfigHelper
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;
        private const int MaxPixels = 16384;

        internal BuilderTable(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // 65536 bytes hold 16384 four-byte pixels.
            this.pixelBuffer = new byte[65536];
        }

        internal override void TestAssembly(PaneAttribute scanline)
        {
            int y;
            int spanCount;
            int i;
            y = scanline.UncheckDatabase;
            spanCount = scanline.TestContext();
            for (i = 1; i <= spanCount; i++)
            {
                Method span = scanline.wrapperSet[i];
                // Scaled by 3: with zero bounds, Width = 100, y = 2 and x = 5, it is (2 * 100 + 5)
                // * 3 = 615.
                this.activePath.SortOutline(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.userDataAvailable - this.surface.Bounds.X1)) * 3, span.userDataInitialized, scanline.variableInstance, scanline.syncObjectID, span.valuesAvailable);
            }
        }

        internal override void LoadDomain(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Unpacks each color in the same byte order as the four-byte writer, filling the
            // buffer from index 0.
            for (int i = 0; i < count; i++)
            {
                this.pixelBuffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xff);
                this.pixelBuffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                this.pixelBuffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                this.pixelBuffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xff);
            }

            this.activePath.SortOutline(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 3, count, this.pixelBuffer, colorOffset * 4, coverage, coverageOffset);
        }

        internal override void RegisterQueue(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourcePixels;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskPixels;

            sourcePixels = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskPixels = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
                {
                    maskPixels[i] = 255;
                }
            }
            else
            {
                maskPixels = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // The destination offset is scaled by 3 and the source offset by 4.
                this.activePath.SortOutline(this.surface.Bitmap, ((row + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1)) * 3, width, sourcePixels, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskPixels, row * maskStride + maskX);
            }
        }
    }

    /// <summary>
    /// Mutable rectangle: userDataAvailable holds x, userDataInitialized y, valuesAvailable width
    /// and colorHandle height. The three ActionInvoker link fields are not assigned in this class.
    /// </summary>
    internal class ActionInvoker
    {
        internal int userDataAvailable;
        internal int userDataInitialized;
        internal int valuesAvailable;
        internal int colorHandle;
        internal ActionInvoker timerDisposed;
        internal ActionInvoker activePath;
        internal ActionInvoker rootHandler;

        internal ActionInvoker(int x, int y, int width, int height)
        {
            this.userDataAvailable = x;
            this.userDataInitialized = y;
            this.colorHandle = height;
            this.valuesAvailable = width;
        }

        /// <summary>
        /// Overwrites all four values, the same as the constructor, so one instance can be reused.
        /// </summary>
        internal void LoadDomain(int x, int y, int width, int height)
        {
            this.userDataAvailable = x;
            this.userDataInitialized = y;
            this.colorHandle = height;
            this.valuesAvailable = width;
        }

        /// <summary>
        /// Moves the rectangle and leaves its size unchanged.
        /// </summary>
        internal void RegisterQueue(int x, int y)
        {
            this.userDataAvailable = x;
            this.userDataInitialized = y;
        }

        /// <summary>
        /// Arguments come as width then height, while the fields are assigned height first.
        /// </summary>
        internal void ProcessBuilder(int width, int height)
        {
            this.colorHandle = height;
            this.valuesAvailable = width;
        }

        /// <summary>
        /// Adds deltas with no clamping, so negative values can shrink the size below zero.
        /// </summary>
        internal void JoinReference(int width, int height)
        {
            this.colorHandle += height;
            this.valuesAvailable += width;
        }
    }

    /// <summary>
    /// Writes one byte per pixel into a gray8 mask surface. That is the type the byte writers'
    /// RegisterQueue casts a mask to.
    /// </summary>
    internal class ConnectionSerializer : ConfigHelper
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface maskSurface;

        internal ConnectionSerializer(MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface)
        {
            this.maskSurface = surface;
        }

        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface JoinReference()
        {
            // Returns the same surface the constructor received, not a copy of it.
            return this.maskSurface;
        }

        internal override void TestAssembly(PaneAttribute scanline)
        {
            int y;
            int spanCount;
            int i;
            y = scanline.UncheckDatabase;
            spanCount = scanline.TestContext();
            for (i = 1; i <= spanCount; i++)
            {
                Method span = scanline.wrapperSet[i];
                // Copies userDataInitialized coverage bytes as they are, overwriting the mask
                // instead of blending, and scanline.variableInstance is ignored. With zero bounds,
                // Width = 200, y = 3 and x = 7, the copy starts at 607. Buffer.BlockCopy throws
                // ArgumentException if either range runs past its array.
                System.Buffer.BlockCopy(scanline.syncObjectID, span.valuesAvailable, this.maskSurface.Bitmap, (y - this.maskSurface.Bounds.Y1) * this.maskSurface.Width + (span.userDataAvailable - this.maskSurface.Bounds.X1), span.userDataInitialized);
            }
        }
    }

}
