/*
 * Fills spans of packed 32-bit ARGB integers by sampling PDF image data. Every UpdateTextFile
 * shown first calls ViewImage on the shared DatabaseContext (firstPath) for the span. It then
 * loops once per output pixel: read the current 8-bit fixed-point source position with
 * DisableAddin, sample, write one int, and advance with DatabaseContext.ToggleGroup. The samplers
 * differ by source layout (palette indices packed in bits or one per byte, 3-byte RGB, 4-byte with
 * alpha) and by filter (nearest neighbour, bilinear, or a weighted footprint). The remaining
 * classes keep point lists that drop coincident points, a reusable linked node chain, and a
 * bounded lookup table.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Area-averaging sampler for palette images: each output pixel is a weighted sum of palette
    /// colours over a footprint of source pixels, with weights taken from the table
    /// pathMap.LoadActivity.
    /// </summary>
    internal class AssistantEditor : IconResolver
    {
        /// <summary>
        /// First strip of the image stream, taken from the PdfImageStream cast in the constructor.
        /// </summary>
        protected byte[] parentMessage;
        protected int idPosition;
        protected int versionToken;
        /// <summary>
        /// Palette with four bytes per entry; PaletteIndex keeps every lookup inside it.
        /// </summary>
        protected byte[] versionPosition;
        /// <summary>
        /// Shift applied to the product of two filter weights; the 8192 added before it is half of
        /// 1 &lt;&lt; 14, so the product is rounded to nearest rather than truncated.
        /// </summary>
        protected int idInstance = 14;

        /// <summary>
        /// The cast of image.ImageStream throws InvalidCastException if the stream is not a
        /// PdfImageStream, so construction fails before any rendering.
        /// </summary>
        internal AssistantEditor(MivaFen.Content.PdfVisualImage image, DatabaseContext mapper, FormAttribute filter, byte[] palette, byte alpha)
            : base(image, mapper, filter, alpha)
        {
            // windowLength is the per-pixel multiplier the byte-based samplers use for offsets;
            // palette samplers set it to 1.
            this.windowLength = 1;

            this.versionPosition = palette;
            this.idPosition = image.Width;
            this.versionToken = image.Height;
            this.parentMessage = ((MivaFen.Core.PdfImageStream)image.ImageStream).Strips[0];
        }

        /// <summary>
        /// Returns 0 for every position here, so unless a subclass overrides it, every sample reads
        /// palette entry 0.
        /// </summary>
        internal virtual int EditMethod(int x, int y)
        {
            return 0;
        }

        internal virtual void DisconnectLine(int x, int y, int width, int height, byte[] data)
        {
        }

        /// <summary>
        /// Wraps EditMethod so that a negative index, or one whose four bytes would run past the
        /// palette end, falls back to entry 0 instead of throwing. For example, a 16-byte palette
        /// holds entries 0 to 3, and index 4 becomes 0.
        /// </summary>
        private int PaletteIndex(int x, int y)
        {
            int index = this.EditMethod(x, y);
            if (index < 0 || index * 4 + 3 >= this.versionPosition.Length)
            {
                return 0;
            }
            return index;
        }

        /// <summary>
        /// One output pixel is written per pass of the do/while, so at least one pixel is written
        /// even when count is 0. Offset advances and count falls by one each pass.
        /// </summary>
        internal override void UpdateTextFile(int[] destination, int offset, int posX, int posY, int count)
        {
            // The posX and posY arguments only seed the interpolators here; the loop overwrites
            // both with fixed-point source positions.
            this.firstPath.ViewImage(posX + lockAvailable, posY + cancelHeader, count);

            #region for rectangular maps
            int[] outPixels = new int[4];

            int index = 0;

            // hincFull is the weight-table end, uw in 8-bit fixed point. The two Inc values are
            // half of uw times the per-axis factors and are subtracted below, moving the footprint
            // start back by half its extent.
            uint uw = pathMap.AttachPage;
            int hincFull = ((int)uw) << 8;
            int wIncFull = (int)uw * propStoreSet >> 1;
            int hIncFull = (int)uw * cancelToken >> 1;
            // Filter weight table; hp1 and wp index into it, and a pass stops once the index
            // reaches hincFull.
            short[] hp = pathMap.LoadActivity;
            do
            {
                // get next filtered pixel
                firstPath.DisableAddin(ref posX, ref posY);

                posX += parentVersion - wIncFull;
                posY += parentData - hIncFull;

                // compute input and output indices
                outPixels[0] = outPixels[1] = outPixels[2] = outPixels[3] = 8192;

                int vStart = posY >> 8;
                // Start offset into the weight table for the first row, from the inverted
                // fraction. Example: fraction 64 with a step of 256 gives 191 * 256 >> 8 = 191. If
                // uw is 2 (hincFull 512), the taps are 191 and 447, and 703 ends the pass, so two
                // rows are read.
                int hp1 = (255 - (posY & 255)) * keywordsPosition >> 8;
                int d = 0;

                int hStart = posX >> 8;
                int wp1 = (255 - (posX & 255)) * generatorInstance >> 8;
                int wp = wp1;

                // weighted average of pixels in source image footprint
                index = this.PaletteIndex(hStart, this.versionToken - vStart - 1);

                int xStart = hStart;
                int yStart = vStart;

                while (true)
                {
                    short hf = hp[hp1];

                    wp = wp1;
                    while (true)
                    {
                        short wf = hp[wp];
                        // Combined weight of this row and column, scaled back by idInstance bits
                        // with rounding. d collects the sum so the result can be normalised.
                        int fComb = (hf * wf + 8192) >> idInstance;

                        outPixels[0] += this.versionPosition[index * 4 + 0] * fComb;
                        outPixels[1] += this.versionPosition[index * 4 + 1] * fComb;
                        outPixels[2] += this.versionPosition[index * 4 + 2] * fComb;
                        outPixels[3] += this.versionPosition[index * 4 + 3] * fComb;
                        d += fComb;

                        wp += generatorInstance;

                        // The column pass ends when the table index passes the footprint end, so
                        // the number of columns depends on the starting fraction and the step.
                        if (wp >= hincFull)
                        {
                            break;
                        }

                        xStart++;
                        // Moves one source column right and re-reads the index; the index is only
                        // fetched when another tap follows.
                        index = this.PaletteIndex(xStart, this.versionToken - yStart - 1);
                    }

                    hp1 += keywordsPosition;
                    // Same stop rule for rows. After a row, the column is reset to hStart and the
                    // next row up in footprint order is read.
                    if (hp1 >= hincFull)
                    {
                        break;
                    }
                    xStart = hStart;
                    yStart++;
                    index = this.PaletteIndex(xStart, this.versionToken - yStart - 1);
                }

                // Normalises by the total weight, so the output is a weighted mean of palette
                // colours whatever the footprint size.
                outPixels[0] /= d;
                outPixels[1] /= d;
                outPixels[2] /= d;
                outPixels[3] /= d;

                // Weights are signed shorts, so sums can fall below 0 or rise above 255; each
                // channel is clamped to 0..255 before packing.
                if (outPixels[0] < 0)
                {
                    outPixels[0] = 0;
                }
                if (outPixels[1] < 0)
                {
                    outPixels[1] = 0;
                }
                if (outPixels[2] < 0)
                {
                    outPixels[2] = 0;
                }
                if (outPixels[3] < 0)
                {
                    outPixels[3] = 0;
                }
                if (outPixels[3] > 255)
                {
                    outPixels[3] = 255;
                }

                // Scales alpha by logCollection with upward rounding. Example: alpha 255 and
                // logCollection 128 give (32640 + 255) >> 8 = 128.
                outPixels[3] = outPixels[3] * logCollection + 255 >> 8;

                if (outPixels[0] > 255)
                {
                    outPixels[0] = 255;
                }
                if (outPixels[1] > 255)
                {
                    outPixels[1] = 255;
                }
                if (outPixels[2] > 255)
                {
                    outPixels[2] = 255;
                }

                // Palette byte 3 goes to bits 24–31 and bytes 0, 1 and 2 go to bits 16, 8 and 0,
                // matching ARGB int order.
                destination[offset] =
                    (outPixels[3] << 24) |
                    (outPixels[0] << 16) |
                    (outPixels[1] << 8) |
                    outPixels[2];

                ++offset;

                // Advances both interpolators to the next output pixel's source position;
                // ToggleGroup returns the same instance.
                firstPath = DatabaseContext.ToggleGroup(firstPath);
                --count;
            }
            while (count > 0);

            #endregion
        }
    }

    /// <summary>
    /// Palette sampler whose indices are packed 1, 2 or 4 bits per pixel; other depths use a full
    /// byte mask.
    /// </summary>
    internal class MenuItemScope : DockingPaneEventArgs
    {
        private int pixelMask;     // mask of the bits of one pixel
        private int pixelsPerByte; // pixels packed in one byte
        private int stride;        // image stride
        private int bitsPerPixel;  // bits per pixel index

        /// <summary>
        /// Each row is padded to a whole number of bytes, so the stride is the width rounded up to
        /// full bytes at this depth.
        /// </summary>
        internal MenuItemScope(MivaFen.Content.PdfVisualImage image, DatabaseContext mapper, byte[] palette, byte alpha)
            : base(image, mapper, palette, alpha)
        {
            this.windowLength = 1;
            // compute pixel masks and rounded image stride
            this.bitsPerPixel = image.BitsPerComponent;
            // Integer division: 1, 2 and 4 bits give 8, 4 and 2 pixels per byte.
            this.pixelsPerByte = 8 / this.bitsPerPixel;
            switch (this.bitsPerPixel)
            {
                case 1:
                    this.pixelMask = 1;
                    // Example: width 10 at 1 bit needs (10 + 7) >> 3 = 2 bytes per row.
                    this.stride = (image.Width + 7) >> 3;
                    break;
                case 2:
                    this.pixelMask = 3;
                    this.stride = (image.Width + 3) >> 2;
                    break;
                case 4:
                    this.pixelMask = 15;
                    this.stride = (image.Width + 1) >> 1;
                    break;
                default:
                    this.pixelMask = 255;
                    break;
            }
        }

        /// <summary>
        /// Reads the index at (x, y) from the first strip, taking the leftmost pixel of each byte
        /// from its high bits. A byte offset outside the strip yields 0.
        /// </summary>
        internal override int EditMethod(int x, int y)
        {
            byte[] indexedPixels = ((MivaFen.Core.PdfImageStream)this.lastOptions.ImageStream).Strips[0];

            // compute index and bit offset of the pixel
            int offset = y * this.stride + x / this.pixelsPerByte;
            int offset2 = (x % this.pixelsPerByte);
            // Example at 2 bits: x = 5 gives byte 1 of the row, slot 1, shift (3 - 1) * 2 = 4, so
            // bits 5..4 are masked out.
            int shift = ((this.pixelsPerByte - 1) - offset2) * this.bitsPerPixel;

            if (offset < 0 || offset >= indexedPixels.Length)
            {
                return 0;
            }

            return (indexedPixels[offset] >> shift) & this.pixelMask;
        }
    }

    /// <summary>
    /// Palette sampler with one index byte per pixel and rows exactly Width bytes long; the palette
    /// comes from image.Palette.
    /// </summary>
    internal class ActionInfo : DockingPaneEventArgs
    {
        internal ActionInfo(MivaFen.Content.PdfVisualImage image, DatabaseContext mapper, byte alpha)
            : base(image, mapper, image.Palette, alpha)
        {
            this.windowLength = 1;
        }

        internal override int EditMethod(int x, int y)
        {
            byte[] indexedPixels = ((MivaFen.Core.PdfImageStream)this.lastOptions.ImageStream).Strips[0];
            // Row-major offset with no padding; an offset outside the strip returns index 0.
            int offset = y * this.lastOptions.Width + x;
            if (offset < 0 || offset >= indexedPixels.Length)
            {
                return 0;
            }
            return indexedPixels[offset];
        }
    }

    /// <summary>
    /// Bilinear sampler for palette images. It blends the palette colours of the four source pixels
    /// around each sample point, and EditMethod supplies the indices.
    /// </summary>
    internal class DockingPaneEventArgs : TemplateContext
    {
        private byte[] versionPosition;

        internal DockingPaneEventArgs(MivaFen.Content.PdfVisualImage image, DatabaseContext mapper, byte[] palette, byte alpha)
            : base(image, mapper, alpha)
        {
            this.windowLength = 1;
            this.versionPosition = palette;
        }

        internal virtual int EditMethod(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Keeps each index inside the four-byte-per-entry palette; an out-of-range index reads
        /// entry 0.
        /// </summary>
        private int PaletteIndex(int x, int y)
        {
            int index = EditMethod(x, y);
            if (index < 0 || 4 * index + 3 >= this.versionPosition.Length)
            {
                return 0;
            }
            return index;
        }

        /// <summary>
        /// Same per-pixel loop as the other samplers: ViewImage once, then one interpolated
        /// position, four taps and one written int per pass, at least once.
        /// </summary>
        internal override void UpdateTextFile(int[] destination, int offset, int posX, int posY, int count)
        {
            this.firstPath.ViewImage(posX + lockAvailable, posY + cancelHeader, count);

            int width = this.lastOptions.Width;
            int height = this.lastOptions.Height;

            int[] ag = new int[4];

            do
            {
                int index = 0;

                // get next filter location
                int xi = 0;
                int yi = 0;
                // xi and yi start at 0 only to satisfy ref; DisableAddin replaces them with the
                // fixed-point position.
                this.firstPath.DisableAddin(ref xi, ref yi);

                // Shifts the position by parentVersion and parentData before splitting it into
                // integer pixel and fraction.
                xi -= parentVersion;
                yi -= parentData;

                // The arithmetic shift floors, so negative positions stay consistent with the mask
                // below. Example: xi = -64 gives xStart -1 and xFraction 192.
                int xStart = xi >> 8;
                int yStart = yi >> 8;

                // Starts each channel at half of 1 << 16, so the final >> 16 rounds to nearest.
                ag[0] = ag[1] = ag[2] = ag[3] = (1 << 15);

                int xFraction = xi & 0xff;
                int yFraction = yi & 0xff;

                int x = xStart;

                // Each tap is clamped into the image, so samples past an edge repeat the edge
                // pixel rather than reading outside the data.
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                int y = yStart;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }

                // Rows are flipped: source row y is read from Height - y - 1.
                index = PaletteIndex(x, this.lastOptions.Height - y - 1);

                // Bilinear weights. Example with lineID 256, xFraction 64 and yFraction 128: the
                // four taps get 192*128 = 24576, 64*128 = 8192, 192*128 = 24576 and 64*128 = 8192.
                // Together they make 65536, which the >> 16 below divides out.
                int f = (lineID - xFraction) * (lineID - yFraction);

                ag[0] += f * versionPosition[4 * index];
                ag[1] += f * versionPosition[4 * index + 1];
                ag[2] += f * versionPosition[4 * index + 2];
                ag[3] += f * versionPosition[4 * index + 3];

                x = xStart + 1;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                y = yStart;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                index = PaletteIndex(x, this.lastOptions.Height - y - 1);
                f = xFraction * (lineID - yFraction);

                ag[0] += f * versionPosition[4 * index];
                ag[1] += f * versionPosition[4 * index + 1];
                ag[2] += f * versionPosition[4 * index + 2];
                ag[3] += f * versionPosition[4 * index + 3];

                x = xStart;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                y = yStart + 1;

                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                index = PaletteIndex(x, this.lastOptions.Height - y - 1);
                f = (lineID - xFraction) * yFraction;

                ag[0] += f * versionPosition[4 * index];
                ag[1] += f * versionPosition[4 * index + 1];
                ag[2] += f * versionPosition[4 * index + 2];
                ag[3] += f * versionPosition[4 * index + 3];

                x = xStart + 1;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                y = yStart + 1;

                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                index = PaletteIndex(x, this.lastOptions.Height - y - 1);
                f = xFraction * yFraction;

                ag[0] += f * versionPosition[4 * index];
                ag[1] += f * versionPosition[4 * index + 1];
                ag[2] += f * versionPosition[4 * index + 2];
                ag[3] += f * versionPosition[4 * index + 3];

                // Alpha is reduced to 8 bits, then scaled by logCollection with upward rounding.
                // The colour channels are shifted down and placed at bits 16, 8 and 0.
                destination[offset] =
                      (((((ag[3] >> 16) * logCollection) + 255) >> 8) << 24) |
                      (ag[0] >> 16 << 16) |
                      (ag[1] >> 16 << 8) |
                      ag[2] >> 16;

                ++offset;

                firstPath = DatabaseContext.ToggleGroup(firstPath);

                --count;
            }
            while (count > 0);
        }
    }

    /// <summary>
    /// Bilinear sampler for 4-byte-per-pixel data. Pixels with a zero alpha byte blend as white
    /// with no alpha, and an optional second context can replace the alpha channel.
    /// </summary>
    internal class PathTable : TemplateContext
    {
        /// <summary>
        /// Optional mask renderer; when set, its output replaces the alpha of every pixel this call
        /// writes.
        /// </summary>
        private TemplateContext filterSet;
        internal PathTable(MivaFen.Content.PdfVisualImage image, DatabaseContext mapper, byte alpha, TemplateContext maskContext)
            : base(image, mapper, alpha)
        {
            this.windowLength = 4;

            this.filterSet = maskContext;
        }

        /// <summary>
        /// The mask is rendered into its own buffer before the main loop, because the loop consumes
        /// count and advances offset; start keeps the first written slot.
        /// </summary>
        internal override void UpdateTextFile(int[] destination, int offset, int posX, int posY, int count)
        {
            this.firstPath.ViewImage(posX + lockAvailable, posY + cancelHeader, count);

            byte[] argbPixels = ((MivaFen.Core.PdfImageStream)this.lastOptions.ImageStream).Strips[0];

            int width = this.lastOptions.Width;
            int height = this.lastOptions.Height;

            int[] ag = new int[4];

            int[] maskArray = new int[count];

            int index;

            int start = offset;

            if (this.filterSet != null)
            {
                // Renders the mask with the same span arguments, so maskArray[i] lines up with
                // destination[start + i].
                this.filterSet.UpdateTextFile(maskArray, 0, posX, posY, count);
            }

            do
            {
                // get next filter location
                int xi = 0;
                int yi = 0;
                this.firstPath.DisableAddin(ref xi, ref yi);

                xi -= parentVersion;
                yi -= parentData;

                int xStart = xi >> 8;
                int yStart = yi >> 8;

                ag[0] = ag[1] = ag[2] = ag[3] = (1 << 15);

                int xFraction = xi & 0xff;
                int yFraction = yi & 0xff;

                int x = xStart;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                int y = yStart;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }

                // Byte offset of the tap: flipped row times width plus column, times 4 bytes per
                // pixel.
                index = ((this.lastOptions.Height - y - 1) * width + x) * this.windowLength;
                int num = (lineID - xFraction) * (lineID - yFraction);

                // A fully transparent source pixel adds white to the colour sums and nothing to
                // alpha. Transparent neighbours therefore lighten the colour and lower the blended
                // alpha in proportion to their weight.
                if (argbPixels[index + 3] == 0)
                {
                    ag[0] += num * 255;
                    ag[1] += num * 255;
                    ag[2] += num * 255;
                }
                else
                {
                    ag[0] += num * argbPixels[index++];
                    ag[1] += num * argbPixels[index++];
                    ag[2] += num * argbPixels[index++];
                    ag[3] += num * argbPixels[index];
                }

                x = xStart + 1;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                y = yStart;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                index = ((this.lastOptions.Height - y - 1) * width + x) * this.windowLength;
                num = xFraction * (lineID - yFraction);

                if (argbPixels[index + 3] == 0)
                {
                    ag[0] += num * 255;
                    ag[1] += num * 255;
                    ag[2] += num * 255;
                }
                else
                {
                    ag[0] += num * argbPixels[index++];
                    ag[1] += num * argbPixels[index++];
                    ag[2] += num * argbPixels[index++];
                    ag[3] += num * argbPixels[index];
                }

                x = xStart;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                y = yStart + 1;

                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                index = ((this.lastOptions.Height - y - 1) * width + x) * this.windowLength;
                num = (lineID - xFraction) * yFraction;

                if (argbPixels[index + 3] == 0)
                {
                    ag[0] += num * 255;
                    ag[1] += num * 255;
                    ag[2] += num * 255;
                }
                else
                {
                    ag[0] += num * argbPixels[index++];
                    ag[1] += num * argbPixels[index++];
                    ag[2] += num * argbPixels[index++];
                    ag[3] += num * argbPixels[index];
                }

                x = xStart + 1;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                y = yStart + 1;

                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                index = ((this.lastOptions.Height - y - 1) * width + x) * this.windowLength;
                num = xFraction * yFraction;

                if (argbPixels[index + 3] == 0)
                {
                    ag[0] += num * 255;
                    ag[1] += num * 255;
                    ag[2] += num * 255;
                }
                else
                {
                    ag[0] += num * argbPixels[index++];
                    ag[1] += num * argbPixels[index++];
                    ag[2] += num * argbPixels[index++];
                    ag[3] += num * argbPixels[index];
                }

                // Here the alpha is scaled by logCollection and divided by 255, unlike the + 255
                // >> 8 used elsewhere in this file.
                destination[offset] =
                      (((((ag[3] >> 16) * logCollection) / 255) << 24) |
                      (ag[0] >> 16 << 16) |
                      (ag[1] >> 16 << 8) |
                      ag[2] >> 16);

                ++offset;

                firstPath = DatabaseContext.ToggleGroup(firstPath);

                --count;
            }
            while (count > 0);

            if (this.filterSet != null)
            {
                for (int i = 0; i < maskArray.Length; i++)
                {
                    // 16777215 keeps the low 24 colour bits. The mask pixel's lowest byte, scaled
                    // by logCollection with rounding, becomes the new alpha.
                    destination[start + i] = (destination[start + i] & 16777215) + (((maskArray[i] & 255) * logCollection + 255 >> 8) << 24);
                }
            }
        }
    }

    /// <summary>
    /// Bilinear sampler for 3-byte RGB data; every output pixel gets logCollection as its alpha.
    /// </summary>
    internal class AspectContext : TemplateContext
    {
        internal AspectContext(MivaFen.Content.PdfVisualImage image, DatabaseContext mapper, byte alpha)
            : base(image, mapper, alpha)
        {
            this.windowLength = 3;
        }

        internal override void UpdateTextFile(int[] destination, int offset, int posX, int posY, int count)
        {
            this.firstPath.ViewImage(posX + lockAvailable, posY + cancelHeader, count);

            byte[] rgbPixels = ((MivaFen.Core.PdfImageStream)this.lastOptions.ImageStream).Strips[0];
            int width = this.lastOptions.Width;
            int height = this.lastOptions.Height;
            int[] ag = new int[3];

            do
            {
                int index;
                int xi = 0;
                int yi = 0;
                this.firstPath.DisableAddin(ref xi, ref yi);

                xi -= parentVersion;
                yi -= parentData;

                int xStart = xi >> 8;
                int yStart = yi >> 8;

                ag[0] = ag[1] = ag[2] = (1 << 15);

                int xFraction = xi & 0xff;
                int yFraction = yi & 0xff;
                int x = xStart;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                int y = yStart;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                index = ((this.lastOptions.Height - y - 1) * width + x) * this.windowLength;
                int num = (lineID - xFraction) * (lineID - yFraction);
                ag[0] += num * rgbPixels[index++];
                ag[1] += num * rgbPixels[index++];
                ag[2] += num * rgbPixels[index];
                x = xStart + 1;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                y = yStart;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                index = ((this.lastOptions.Height - y - 1) * width + x) * this.windowLength;
                num = xFraction * (lineID - yFraction);
                ag[0] += num * rgbPixels[index++];
                ag[1] += num * rgbPixels[index++];
                ag[2] += num * rgbPixels[index];
                x = xStart;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                y = yStart + 1;

                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                index = ((this.lastOptions.Height - y - 1) * width + x) * this.windowLength;
                num = (lineID - xFraction) * yFraction;
                ag[0] += num * rgbPixels[index++];
                ag[1] += num * rgbPixels[index++];
                ag[2] += num * rgbPixels[index];
                x = xStart + 1;

                if (x < 0)
                {
                    x = 0;
                }
                if (x >= width)
                {
                    x = width - 1;
                }
                y = yStart + 1;

                if (y < 0)
                {
                    y = 0;
                }
                if (y >= height)
                {
                    y = height - 1;
                }
                index = ((this.lastOptions.Height - y - 1) * width + x) * this.windowLength;
                num = xFraction * yFraction;
                ag[0] += num * rgbPixels[index++];
                ag[1] += num * rgbPixels[index++];
                ag[2] += num * rgbPixels[index];

                // RGB has no alpha of its own, so the constant logCollection fills bits 24–31.
                destination[offset] =
                    (logCollection << 24) |
                    (ag[0] >> 16 << 16) |
                    (ag[1] >> 16 << 8) |
                    ag[2] >> 16;

                ++offset;

                firstPath = DatabaseContext.ToggleGroup(firstPath);
                --count;
            }
            while (count > 0);
        }
    }

    /// <summary>
    /// Maps a horizontal span of device pixels into image space. It transforms both ends of the
    /// span with the matrix and interpolates between them in 8-bit fixed point, one step per output
    /// pixel.
    /// </summary>
    internal class DatabaseContext
    {
        /// <summary>
        /// 8 fractional bits, one unit being 256; this matches the * 256 scaling in ViewImage and
        /// the &gt;&gt; 8 and &amp; 0xff in the samplers.
        /// </summary>
        private const int FractionBits = 8;
        private const int FixedPointOne = 256;

        private MivaFen.Graphics.PdfMatrix matrix;
        private GroupLayout xInterpolator;
        private GroupLayout yInterpolator;

        internal DatabaseContext(MivaFen.Graphics.PdfMatrix matrix)
        {
            this.matrix = matrix;
        }

        /// <summary>
        /// Builds a mapper and sets its span in one step; the public constructor leaves the
        /// interpolators unset until ViewImage is called.
        /// </summary>
        private DatabaseContext(MivaFen.Graphics.PdfMatrix matrix, double originX, double originY, int count)
            : this(matrix)
        {
            this.ViewImage(originX, originY, count);
        }

        internal MivaFen.Graphics.PdfMatrix UncheckAssistant
        {
            get { return this.matrix; }
        }

        /// <summary>
        /// Must run before DisableAddin or ToggleGroup, since those read the interpolators it
        /// creates.
        /// </summary>
        internal void ViewImage(double originX, double originY, int count)
        {
            double x = originX;
            double y = originY;
            this.matrix.TransformPoint(ref x, ref y);
            // Converts to fixed point with + 0.5 before truncation. Example with an identity
            // matrix, origin (10, 5) and count 4: the start is (2560, 1280) and the end, count
            // pixels further along x, is (3584, 1280).
            int xi = (int)(x * 256 + 0.5),
                yi = (int)(y * 256 + 0.5);
            x = originX + count;
            y = originY;
            this.matrix.TransformPoint(ref x, ref y);

            int xiPrime = (int)(x * 256 + 0.5),
                yiPrime = (int)(y * 256 + 0.5);
            // Separate interpolators for x and y, both spanning count steps from the transformed
            // start to the transformed end.
            this.xInterpolator = new GroupLayout(xi, xiPrime, count);
            this.yInterpolator = new GroupLayout(yi, yiPrime, count);
        }

        /// <summary>
        /// Restarts both interpolators from their current values toward a new end point, so a span
        /// can continue without going back to its origin.
        /// </summary>
        internal void CloneDirectory(double endX, double endY, int count)
        {
            this.matrix.TransformPoint(ref endX, ref endY);
            this.xInterpolator = new GroupLayout(this.xInterpolator.ToggleGroup, (int)(endX * 256 + 0.5), count);
            this.yInterpolator = new GroupLayout(this.yInterpolator.ToggleGroup, (int)(endY * 256 + 0.5), count);
        }

        /// <summary>
        /// Steps both interpolators and returns the same instance; callers reassign firstPath to it
        /// once per output pixel.
        /// </summary>
        public static DatabaseContext ToggleGroup(DatabaseContext context)
        {
            context.xInterpolator = GroupLayout.DisableAddin(context.xInterpolator);
            context.yInterpolator = GroupLayout.DisableAddin(context.yInterpolator);
            return context;
        }

        /// <summary>
        /// Outputs the current fixed-point position: integer pixel in the high bits and fraction in
        /// the low 8.
        /// </summary>
        internal void DisableAddin(ref int x, ref int y)
        {
            x = this.xInterpolator.ToggleGroup;
            y = this.yInterpolator.ToggleGroup;
        }
    }

    /// <summary>
    /// Nearest-neighbour palette sampler; EditMethod returns 0 here, so without an override every
    /// pixel takes palette entry 0.
    /// </summary>
    internal class PathType : TemplateContext
    {
        private byte[] versionPosition;

        internal PathType(MivaFen.Content.PdfVisualImage image, DatabaseContext mapper, byte[] palette, byte alpha)
            : base(image, mapper, alpha)
        {
            this.windowLength = 1;
            this.versionPosition = palette;
        }

        internal virtual int EditMethod(int x, int y)
        {
            return 0;
        }

        internal override void UpdateTextFile(int[] destination, int offset, int posX, int posY, int count)
        {
            this.firstPath.ViewImage(posX + lockAvailable, posY + cancelHeader, count);

            int width = this.lastOptions.Width;
            int height = this.lastOptions.Height;

            do
            {
                int index = 0;

                // get next filter location
                int xi = 0;
                int yi = 0;
                this.firstPath.DisableAddin(ref xi, ref yi);

                // Unlike the bilinear samplers, no parentVersion or parentData offset is applied.
                // The shift floors the position to the containing pixel, which is then clamped
                // into the image.
                int xStart = xi >> 8;
                int yStart = yi >> 8;

                if (xStart < 0)
                {
                    xStart = 0;
                }
                if (xStart >= width)
                {
                    xStart = width - 1;
                }
                if (yStart < 0)
                {
                    yStart = 0;
                }
                if (yStart >= height)
                {
                    yStart = height - 1;
                }

                index = this.EditMethod(xStart, this.lastOptions.Height - yStart - 1);
                // An index that is negative or past the last four-byte entry falls back to entry
                // 0.
                if (index < 0 || 4 * index + 3 >= versionPosition.Length)
                {
                    index = 0;
                }

                // Copies the palette entry straight into ARGB order with no alpha scaling.
                destination[offset] =
                    (versionPosition[4 * index + 3] << 24) |
                    (versionPosition[4 * index + 0] << 16) |
                    (versionPosition[4 * index + 1] << 8) |
                     versionPosition[4 * index + 2];

                ++offset;

                firstPath = DatabaseContext.ToggleGroup(firstPath);

                --count;
            }
            while (count > 0);
        }
    }

    /// <summary>
    /// Nearest-neighbour sampler for 4-byte pixels; source byte 3 becomes alpha unchanged and is
    /// not scaled by logCollection.
    /// </summary>
    internal class ComponentContext : TemplateContext
    {
        internal ComponentContext(MivaFen.Content.PdfVisualImage image, DatabaseContext mapper, byte alpha)
            : base(image, mapper, alpha)
        {
            this.windowLength = 4;
        }

        internal override void UpdateTextFile(int[] destination, int offset, int posX, int posY, int count)
        {
            this.firstPath.ViewImage(posX + lockAvailable, posY + cancelHeader, count);

            byte[] argbPixels = ((MivaFen.Core.PdfImageStream)this.lastOptions.ImageStream).Strips[0];
            int width = this.lastOptions.Width;
            int height = this.lastOptions.Height;

            do
            {
                int index;

                // get next filter location
                int xi = 0;
                int yi = 0;
                this.firstPath.DisableAddin(ref xi, ref yi);

                int xStart = xi >> 8;
                int yStart = yi >> 8;

                if (xStart < 0)
                {
                    xStart = 0;
                }
                if (xStart >= width)
                {
                    xStart = width - 1;
                }
                if (yStart < 0)
                {
                    yStart = 0;
                }
                if (yStart >= height)
                {
                    yStart = height - 1;
                }

                // Flipped row, clamped column, 4 bytes per pixel.
                index = ((this.lastOptions.Height - yStart - 1) * width + xStart) * this.windowLength;

                destination[offset] =
                    (argbPixels[index + 3] << 24) |
                    (argbPixels[index + 0] << 16) |
                    (argbPixels[index + 1] << 8) |
                    argbPixels[index + 2];

                ++offset;

                firstPath = DatabaseContext.ToggleGroup(firstPath);

                --count;
            }
            while (count > 0);
        }
    }

    /// <summary>
    /// Nearest-neighbour sampler for 3-byte RGB data with constant alpha logCollection.
    /// </summary>
    internal class ProjectAttribute : TemplateContext
    {
        internal ProjectAttribute(MivaFen.Content.PdfVisualImage image, DatabaseContext mapper, byte alpha)
            : base(image, mapper, alpha)
        {
            this.windowLength = 3;
        }

        internal override void UpdateTextFile(int[] destination, int offset, int posX, int posY, int count)
        {
            this.firstPath.ViewImage(posX + lockAvailable, posY + cancelHeader, count);

            byte[] rgbPixels = ((MivaFen.Core.PdfImageStream)this.lastOptions.ImageStream).Strips[0];
            int width = this.lastOptions.Width;
            int height = this.lastOptions.Height;

            do
            {
                int index;
                // get next filter location
                int xi = 0;
                int yi = 0;
                this.firstPath.DisableAddin(ref xi, ref yi);

                int xStart = xi >> 8;
                int yStart = yi >> 8;

                if (xStart < 0)
                {
                    xStart = 0;
                }
                if (xStart >= width)
                {
                    xStart = width - 1;
                }
                if (yStart < 0)
                {
                    yStart = 0;
                }
                if (yStart >= height)
                {
                    yStart = height - 1;
                }

                index = ((this.lastOptions.Height - yStart - 1) * width + xStart) * this.windowLength;

                destination[offset] =
                  (logCollection << 24) |
                  (rgbPixels[index + 0] << 16) |
                  (rgbPixels[index + 1] << 8) |
                   rgbPixels[index + 2];

                ++offset;
                firstPath = DatabaseContext.ToggleGroup(firstPath);
                --count;
            }
            while (count > 0);
        }
    }

    /// <summary>
    /// Point with a cached distance to a following point, used by DeploymentList to detect
    /// coincident points.
    /// </summary>
    internal class FileFactory
    {
        /// <summary>
        /// Distance threshold: points this close or closer count as the same point.
        /// </summary>
        internal const double parentUserData = 9.9999998245167e-15;

        internal double urlEnabled;
        internal double categoryHeader;

        /// <summary>
        /// Distance to the point last passed to ViewImage; it stays 0.0 until then.
        /// </summary>
        internal double propStoreHeader;

        internal FileFactory(double x, double y)
        {
            this.urlEnabled = x;
            this.categoryHeader = y;
            this.propStoreHeader = 0.0;
        }

        /// <summary>
        /// Stores the Euclidean distance to other and reports whether the two points are distinct.
        /// Example: (0, 0) to (3, 4) stores 5 and returns true.
        /// </summary>
        internal bool ViewImage(FileFactory other)
        {
            double x = other.urlEnabled - this.urlEnabled;
            double y = other.categoryHeader - this.categoryHeader;
            this.propStoreHeader = System.Math.Sqrt(x * x + y * y);
            return this.propStoreHeader > FileFactory.parentUserData;
        }
    }

    /// <summary>
    /// Chain of PathManager nodes behind a sentinel head. After RegisterAspect rewinds the chain,
    /// SplitEmulator overwrites existing nodes in place and only allocates when the chain runs out.
    /// </summary>
    internal class ControlSet
    {
        private PathManager head;
        private PathManager current;

        internal ControlSet()
        {
            this.CheckToolbox();
        }

        /// <summary>
        /// Fills the node after current, creating it if absent, then advances current to it. The
        /// first call after a rewind writes into the node after head, never head itself.
        /// </summary>
        internal PathManager SplitEmulator(double x, double y, int type)
        {
            PathManager t = this.current.pathMap;

            if (null == t)
            {
                t = new PathManager(x, y, type);
                this.current.pathMap = t;
            }
            else
            {
                t.urlEnabled = x;
                t.categoryHeader = y;
                t.childSyncObject = type;
            }

            // current ends on the node just filled, so the next call continues the chain.
            this.current = this.current.pathMap;

            return t;
        }

        internal void RegisterAspect()
        {
            this.current = this.head;
        }

        /// <summary>
        /// Replaces the whole chain with a fresh sentinel at (0, 0) with type 0; earlier nodes are
        /// no longer reachable from here.
        /// </summary>
        internal void CheckToolbox()
        {
            this.head = this.current = new PathManager(0.0, 0.0, 0);
        }
    }

    /// <summary>
    /// Ordered point list that drops a point when it coincides with its neighbour; ViewImage also
    /// leaves each kept point's distance to its successor.
    /// </summary>
    internal class DeploymentList
    {
        internal System.Collections.Generic.List<FileFactory> parentUserData;

        internal DeploymentList()
        {
            this.parentUserData = new System.Collections.Generic.List<FileFactory>();
        }

        /// <summary>
        /// Before appending, it checks the previous two points. If they coincide, the older last
        /// point is dropped. The new point itself is only checked on a later call or in
        /// RegisterAspect.
        /// </summary>
        internal void PrintGroup(FileFactory point)
        {
            int c = this.parentUserData.Count;
            if (c > 1)
            {
                if (!this.parentUserData[c - 2].ViewImage(this.parentUserData[c - 1]))
                {
                    this.parentUserData.RemoveAt(c - 1);
                }
            }
            this.parentUserData.Add(point);
        }

        /// <summary>
        /// Replaces the last point, or adds one when the list is empty, so a moving end point does
        /// not grow the list.
        /// </summary>
        internal void SplitEmulator(FileFactory point)
        {
            if (this.parentUserData.Count > 0)
            {
                this.parentUserData[this.parentUserData.Count - 1] = point;
            }
            else
            {
                this.parentUserData.Add(point);
            }
        }

        /// <summary>
        /// Removes trailing coincident points, keeping the newest object in the last slot. Example:
        /// A, B, B' with B' on B becomes A, B'.
        /// </summary>
        internal void RegisterAspect(bool closed)
        {
            int c = this.parentUserData.Count;
            while (c > 1)
            {
                if (this.parentUserData[c - 2].ViewImage(this.parentUserData[c - 1]))
                {
                    break;
                }
                FileFactory t = this.parentUserData[c - 1];
                this.parentUserData.RemoveAt(c - 1);
                c = this.parentUserData.Count;
                this.parentUserData[c - 1] = t;
            }
            // For a closed path, trailing points on top of the first point are removed. Example:
            // A, B, A' with A' on A becomes A, B, and B's distance is set to the closing segment
            // back to A.
            if (closed)
            {
                while (c > 1)
                {
                    if (this.parentUserData[c - 1].ViewImage(this.parentUserData[0]))
                    {
                        break;
                    }
                    this.parentUserData.RemoveAt(c - 1);
                    c = this.parentUserData.Count;
                }
            }
        }
    }

    /// <summary>
    /// Lookup table read through CheckToolbox, with propStoreHeader as its inclusive upper code.
    /// </summary>
    internal class SelectionTree
    {
        internal uint parentUserData;
        internal ushort[] urlEnabled;
        internal ushort[] categoryHeader;
        internal uint propStoreHeader;

        public SelectionTree()
        {
        }

        /// <summary>
        /// Returns categoryHeader[code] for code up to propStoreHeader, otherwise 0. Example: with
        /// propStoreHeader 255, code 255 is looked up and code 256 returns 0.
        /// </summary>
        internal ushort CheckToolbox(ushort code)
        {
            ushort w = 0;
            if (code <= this.propStoreHeader)
            {
                w = this.categoryHeader[code];
            }
            return w;
        }
    }
}
