/*
 * Turns the first strip of a PDF image's decoded bytes into packed ARGB ints, one span of
 * destination pixels at a time. Each ShowView pass asks lastCategory for a source position per
 * pixel as fixed point with 8 fractional bits. It samples the image at that position, packs the
 * colour with alpha scaled by userDataMap, and replaces lastCategory with
 * PartitionQueue.FormatDirectory(lastCategory) before the next pixel. TeltanexContext filters
 * four-byte pixels through a weight table, DomainHelper blends them bilinearly, and FileCollection
 * does nearest-pixel palette lookup through FreeNode. Source rows are read bottom-up, and an
 * optional soft mask is rendered first and then overwrites alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Resamples four-byte pixels (red, green, blue, alpha) with a separable filter whose taps come
    /// from the short weight table syncObjectAvailable.OrderContext.
    /// </summary>
    internal class TeltanexContext : DiskQueue
    {
        /// <summary>
        /// Optional mask source; when set, its output replaces the alpha of every pixel this class
        /// writes.
        /// </summary>
        private SelectionCollection softMask;
        /// <summary>
        /// First strip of the image stream, kept so ShowView can index it without casting again.
        /// </summary>
        protected byte[] outputSet;
        protected int rootLog;
        protected int managerToken;
        /// <summary>
        /// Right shift applied after two table weights are multiplied, so one tap's weight is
        /// rowWeight * columnWeight / 16384, rounded.
        /// </summary>
        protected int nextValues = 14;

        /// <summary>
        /// lastValues is the byte count per source pixel used in the index formula; the constructor
        /// fixes it at 4 and caches width and height for clamping.
        /// </summary>
        internal TeltanexContext(PdfVisualImage image, PartitionQueue transform, PartitionOptions filter, byte alpha, SelectionCollection mask) : base(image, transform, filter, alpha)
        {
            lastValues = 4;
            rootLog = image.Width;
            managerToken = image.Height;
            softMask = mask;
            outputSet = ((PdfImageStream)image.ImageStream).Strips[0];
        }

        /// <summary>
        /// Writes count pixels into pixels starting at offset, walking each filter tap over the
        /// weight table until the index reaches limit.
        /// </summary>
        internal override void ShowView(int[] pixels, int offset, int x, int y, int count)
        {
            lastCategory.UpdateMenuItem(x + previousKeywords, y + fontHandle, count);

            int[] sum = new int[4];
            int index = 0;
            int startOffset = offset;
            uint scale = syncObjectAvailable.ChangeEmulator;
            // Weight-table indices grow in steps of nodeCache or lastPath, and a row or column of
            // taps ends once the index reaches limit.
            int limit = (int)scale << 8;
            // Half of scale times syncObjectToken, subtracted from every source x so the kernel's
            // taps are spread around the sample point.
            int shiftX = (int)scale * syncObjectToken >> 1;
            int shiftY = (int)scale * uriEnabled >> 1;
            short[] weights = syncObjectAvailable.OrderContext;
            // Filled by the mask before the main loop and applied only after all colour pixels are
            // written.
            int[] maskAlpha = new int[count];
            if (softMask != null)
            {
                softMask.ShowView(maskAlpha, 0, x, y, count);
            }

            // The body runs before count is tested, so a call always writes at least one pixel.
            do
            {
                lastCategory.ConnectAspect(ref x, ref y);
                x += currentNode - shiftX;
                y += parentAddress - shiftY;
                sum[0] = sum[1] = sum[2] = sum[3] = 8192;
                int srcY = y >> 8;
                // Starting weight index for the rows, taken from the inverted fraction: with
                // fraction 64 and lastPath 128, (191 * 128) >> 8 = 95.
                int weightY = (255 - (y & 255)) * lastPath >> 8;
                int weightSum = 0;
                int srcX = x >> 8;
                int weightX = (255 - (x & 255)) * nodeCache >> 8;
                int startWeightX = weightX;
                int column = srcX;
                int row = srcY;
                int clampedX = column;
                int clampedY = row;
                // Row loop: each row is clamped to the image, so taps above or below the image
                // reuse its edge row.
                while (true)
                {
                    clampedY = row;
                    if (clampedY < 0)
                    {
                        clampedY = 0;
                    }
                    else if (clampedY >= managerToken) clampedY = managerToken - 1;
                    int rowWeight = weights[weightY];
                    weightX = startWeightX;
                    while (true)
                    {
                        clampedX = column;
                        if (clampedX < 0)
                        {
                            clampedX = 0;
                        }
                        else if (clampedX >= rootLog) clampedX = rootLog - 1;

                        // Rows are stored bottom-up: with width 10, height 5, row 0 and column 3,
                        // the index is ((5 - 0 - 1) * 10 + 3) * 4 = 172.
                        index = ((managerToken - clampedY - 1) * rootLog + clampedX) * lastValues;
                        // Adding 8192 before the shift by 14 rounds the product instead of
                        // truncating it.
                        int weight = rowWeight * weights[weightX] + 8192 >> nextValues;
                        sum[0] += outputSet[index] * weight;
                        sum[1] += outputSet[index + 1] * weight;
                        sum[2] += outputSet[index + 2] * weight;
                        sum[3] += outputSet[index + 3] * weight;
                        weightSum += weight;
                        weightX += nodeCache;
                        // Column taps stop when the weight index passes the table span, so the tap
                        // count depends on the starting fraction and on nodeCache.
                        if (weightX >= limit)
                        {
                            break;
                        }
                        column++;
                    }
                    weightY += lastPath;
                    if (weightY >= limit)
                    {
                        break;
                    }
                    column = srcX;
                    row++;

                }
                // Dividing by the total tap weight normalises the sum so that weights which don't
                // add to a fixed total still give an average.
                sum[0] /= weightSum;
                sum[1] /= weightSum;
                sum[2] /= weightSum;
                sum[3] /= weightSum;
                // Each channel is clamped to 0..255 so it cannot spill into a neighbouring 8-bit
                // field of the packed value.
                if (sum[0] < 0) sum[0] = 0;
                if (sum[1] < 0) sum[1] = 0;
                if (sum[2] < 0) sum[2] = 0;
                if (sum[3] < 0) sum[3] = 0;
                if (sum[3] > 255) sum[3] = 255;
                if (sum[0] > 255) sum[0] = 255;
                if (sum[1] > 255) sum[1] = 255;
                if (sum[2] > 255) sum[2] = 255;
                // Packs as ARGB with alpha scaled by userDataMap: alpha 200 with userDataMap 128
                // gives (25600 + 255) >> 8 = 100.
                pixels[offset] = ((sum[3] * userDataMap + 255 >> 8) << 24) + (sum[0] << 16) + (sum[1] << 8)
                    + sum[2];
                offset++;
                lastCategory = PartitionQueue.FormatDirectory(lastCategory);
                count--;
            } while (count > 0);

            // The mask's low byte becomes the new alpha, scaled the same way: mask 128 with
            // userDataMap 255 gives (32640 + 255) >> 8 = 128.
            if (softMask != null)
            {
                for (int i = 0; i < maskAlpha.Length; i++)
                {
                    pixels[startOffset + i] = (pixels[startOffset + i] & 0xFFFFFF)
                        + ((maskAlpha[i] & 255) * userDataMap + 255 >> 8 << 24);
                }
            }
        }
    }

    /// <summary>
    /// Reads palette indices packed 1, 2, 4 or 8 bits per pixel, with each row padded to a whole
    /// byte.
    /// </summary>
    internal class TeltanexResolver : XmlFileEventArgs
    {
        private int bitMask;
        private int pixelsPerByte;
        private int rowStride;
        private int bitsPerComponent;

        internal TeltanexResolver(PdfVisualImage image, PartitionQueue transform, byte[] palette, byte alpha) : base(image, transform, palette, alpha)
        {
            lastValues = 1;
            bitsPerComponent = image.BitsPerComponent;
            // Pixels per byte: 8 for 1-bit, 4 for 2-bit, 2 for 4-bit, 1 for 8-bit data.
            pixelsPerByte = 8 / bitsPerComponent;
            switch (bitsPerComponent)
            {
                case 1:
                    bitMask = 1;
                    // Width 10 at 1 bit needs (10 + 7) / 8 = 2 bytes per row; the rounding keeps a
                    // partly filled last byte.
                    rowStride = (image.Width + 7) / 8;
                    break;
                case 2:
                    bitMask = 3;
                    rowStride = (image.Width + 3) / 4;
                    break;
                case 4:
                    bitMask = 15;
                    rowStride = (image.Width + 1) / 2;
                    break;
                // For 8 bits a row takes one byte per pixel.
                default:
                    bitMask = 255;
                    rowStride = image.Width;
                    break;
            }
        }

        /// <summary>
        /// Returns the index at column x of stored row y, reading the leftmost pixel from the most
        /// significant bits.
        /// </summary>
        internal override int FreeNode(int x, int y)
        {
            byte[] data = ((PdfImageStream)currentNames.ImageStream).Strips[0];
            int byteIndex = y * rowStride + x / pixelsPerByte;
            int pixelIndex = x % pixelsPerByte;
            // For 2-bit data at x = 5: byte x / 4 = 1 of the row, pixelIndex 1, shift (4 - 1 - 1)
            // * 2 = 4, so the value is (byte >> 4) & 3.
            int shift = (pixelsPerByte - 1 - pixelIndex) * bitsPerComponent;
            return (data[byteIndex] >> shift) & bitMask;
        }
    }

    /// <summary>
    /// Reads one byte per pixel from unpadded rows, passing the image's own palette to the base.
    /// </summary>
    internal class ConfigContext : XmlFileEventArgs
    {
        internal ConfigContext(PdfVisualImage image, PartitionQueue transform, byte alpha) : base(image, transform,
             image.Palette, alpha)
        {
            lastValues = 1;
        }

        internal override int FreeNode(int x, int y)
        {
            // Row y starts at y * Width, so rows must be stored with no padding.
            return ((PdfImageStream)currentNames.ImageStream).Strips[0][y * currentNames.Width + x];
        }
    }

    /// <summary>
    /// Samples four-byte pixels (red, green, blue, alpha) bilinearly from the 2x2 block around each
    /// source position.
    /// </summary>
    internal class DomainHelper : SelectionCollection
    {
        private SelectionCollection softMask;

        internal DomainHelper(PdfVisualImage image, PartitionQueue transform, byte alpha, SelectionCollection mask) : base(image, transform, alpha)
        {
            lastValues = 4;
            softMask = mask;
        }

        /// <summary>
        /// Writes count pixels from offset, summing four weighted neighbours whose weights add up
        /// to syncObjectHandle squared.
        /// </summary>
        internal override void ShowView(int[] pixels, int offset, int x, int y, int count)
        {
            lastCategory.UpdateMenuItem(x + previousKeywords, y + fontHandle, count);
            byte[] data = ((PdfImageStream)currentNames.ImageStream).Strips[0];
            int width = currentNames.Width;
            int height = currentNames.Height;
            int[] sum = new int[4];
            int[] maskAlpha = new int[count];
            int index;
            int startOffset = offset;
            if (softMask != null)
            {
                softMask.ShowView(maskAlpha, 0, x, y, count);
            }
            do
            {
                int fracX = 0;
                int fracY = 0;
                // The position comes from lastCategory alone; x and y are only passed to
                // UpdateMenuItem and the mask.
                lastCategory.ConnectAspect(ref fracX, ref fracY);
                fracX -= currentNode;
                fracY -= parentAddress;
                int srcX = fracX >> 8;
                int srcY = fracY >> 8;
                // 32768 is half of 65536, so the later >> 16 rounds when syncObjectHandle is 256
                // and the four weights total 65536.
                sum[0] = sum[1] = sum[2] = sum[3] = 32768;
                fracX &= 255;
                fracY &= 255;
                int weight;
                int column = srcX;
                // Each neighbour is clamped on its own, so at an image edge two or four taps read
                // the same pixel.
                if (column < 0)
                {
                    column = 0;
                }
                else if (column >= width) column = width - 1;

                int row = srcY;
                if (row < 0)
                {
                    row = 0;
                }
                else if (row >= height) row = height - 1;

                index = ((currentNames.Height - row - 1) * width + column) * lastValues;
                // Top-left weight: with syncObjectHandle 256, fracX 64 and fracY 0 this is 192 *
                // 256 = 49152, and the top-right gets 64 * 256 = 16384.
                weight = (syncObjectHandle - fracX) * (syncObjectHandle - fracY);
                // A fully transparent source pixel adds white to the colour and nothing to alpha,
                // so it lightens the blend as it fades.
                if (data[index + 3] == 0)
                {
                    sum[0] += weight * 255;
                    sum[1] += weight * 255;
                    sum[2] += weight * 255;
                }
                else
                {

                    sum[0] += weight * data[index++];
                    sum[1] += weight * data[index++];
                    sum[2] += weight * data[index++];
                    sum[3] += weight * data[index];
                }

                column = srcX + 1;
                if (column < 0)
                {
                    column = 0;
                }
                else if (column >= width) column = width - 1;

                index = ((currentNames.Height - row - 1) * width + column) * lastValues;
                weight = fracX * (syncObjectHandle - fracY);
                if (data[index + 3] == 0)
                {
                    sum[0] += weight * 255;
                    sum[1] += weight * 255;
                    sum[2] += weight * 255;
                }
                else
                {

                    sum[0] += weight * data[index++];
                    sum[1] += weight * data[index++];
                    sum[2] += weight * data[index++];
                    sum[3] += weight * data[index];
                }

                column = srcX;
                if (column < 0)
                {
                    column = 0;
                }
                else if (column >= width) column = width - 1;

                row = srcY + 1;
                if (row < 0)
                {
                    row = 0;
                }
                else if (row >= height) row = height - 1;

                index = ((currentNames.Height - row - 1) * width + column) * lastValues;
                weight = (syncObjectHandle - fracX) * fracY;
                if (data[index + 3] == 0)
                {
                    sum[0] += weight * 255;
                    sum[1] += weight * 255;
                    sum[2] += weight * 255;
                }
                else
                {

                    sum[0] += weight * data[index++];
                    sum[1] += weight * data[index++];
                    sum[2] += weight * data[index++];
                    sum[3] += weight * data[index];
                }

                column = srcX + 1;
                if (column < 0)
                {
                    column = 0;
                }
                else if (column >= width) column = width - 1;

                index = ((currentNames.Height - row - 1) * width + column) * lastValues;
                weight = fracX * fracY;
                if (data[index + 3] == 0)
                {
                    sum[0] += weight * 255;
                    sum[1] += weight * 255;
                    sum[2] += weight * 255;
                }
                else
                {

                    sum[0] += weight * data[index++];
                    sum[1] += weight * data[index++];
                    sum[2] += weight * data[index++];
                    sum[3] += weight * data[index];
                }

                // Each sum is shifted down 16 bits to a byte; the alpha is then scaled by
                // userDataMap / 255.
                pixels[offset] = ((sum[3] >> 16) * userDataMap / 255 << 24) + (sum[0] >> 16 << 16) +
                    (sum[1] >> 16 << 8) + (sum[2] >> 16);
                offset++;
                lastCategory = PartitionQueue.FormatDirectory(lastCategory);
                count--;
            } while (count > 0);

            // As in TeltanexContext, the mask's low byte replaces alpha after the colour pass.
            if (softMask != null)
            {
                for (int i = 0; i < maskAlpha.Length; i++)
                {
                    pixels[startOffset + i] = (pixels[startOffset + i] & 0xFFFFFF) + ((maskAlpha[i]
                        & 255) * userDataMap + 255 >> 8 << 24);
                }
            }
        }
    }

    /// <summary>
    /// Nearest-pixel palette source for one byte per pixel in unpadded rows, using the image's
    /// palette.
    /// </summary>
    internal class SolutionSettings : FileCollection
    {
        internal SolutionSettings(PdfVisualImage image, PartitionQueue transform, byte alpha) : base(image, transform, image.Palette, alpha)
        {
            lastValues = 1;
        }

        internal override int FreeNode(int x, int y)
        {
            return ((PdfImageStream)currentNames.ImageStream).Strips[0][y * currentNames.Width + x];
        }
    }

    /// <summary>
    /// Nearest-pixel sampler that maps each destination pixel to a palette index through FreeNode
    /// and looks up its colour.
    /// </summary>
    internal class FileCollection : SelectionCollection
    {
        /// <summary>
        /// Four bytes per entry, so entry i starts at i * 4.
        /// </summary>
        private byte[] palette;

        internal FileCollection(PdfVisualImage image, PartitionQueue transform, byte[] palette, byte alpha) : base(image, transform, alpha)
        {
            lastValues = 1;
            this.palette = palette;
        }

        /// <summary>
        /// Subclasses override this to read the index at a stored row; this base version makes
        /// every pixel use palette entry 0.
        /// </summary>
        internal virtual int FreeNode(int x, int y)
        {
            return 0;
        }

        internal override void ShowView(int[] pixels, int offset, int x, int y, int count)
        {
            lastCategory.UpdateMenuItem(x + previousKeywords, y + fontHandle, count);
            int width = currentNames.Width;
            int height = currentNames.Height;
            do
            {
                int colorIndex;
                int fixedX = 0;
                int fixedY = 0;
                lastCategory.ConnectAspect(ref fixedX, ref fixedY);
                // The fraction is dropped rather than rounded, so the sample is the pixel whose
                // cell contains the position.
                int column = fixedX >> 8;
                int row = fixedY >> 8;
                if (column < 0)
                {
                    column = 0;
                }
                else if (column >= width) column = width - 1;

                if (row < 0)
                {
                    row = 0;
                }
                else if (row >= height) row = height - 1;

                // The row is flipped here, so FreeNode receives the stored (bottom-up) row, not
                // the image row.
                colorIndex = FreeNode(column, currentNames.Height - row - 1);
                // Palette entries are stored as red, green, blue, alpha and are packed here as
                // ARGB, the alpha scaled by the opacity.
                pixels[offset] = (palette[colorIndex * 4 + 3] * userDataMap / 255 << 24) + (palette[colorIndex * 4] << 16) + (palette[colorIndex * 4 + 1] << 8)
                    + palette[colorIndex * 4 + 2];
                offset++;
                lastCategory = PartitionQueue.FormatDirectory(lastCategory);
                count--;
            } while (count > 0);
        }
    }

    /// <summary>
    /// Holds two float coordinates and an integer flags value; both constructors are private, so
    /// only this class can create instances.
    /// </summary>
    internal class DomainSet
    {
        internal float queryPosition;
        internal float lastFont;
        internal int activeSyncObject;

        private DomainSet()
        {
        }

        private DomainSet(float x, float y, int flags = 0)
        {
            queryPosition = x;
            lastFont = y;
            activeSyncObject = flags;
        }
    }
}
