/*
 * Fills a span of 32-bit ARGB pixels by sampling a source image through a transform. Each
 * ExtractToolbar call starts the transform with DetachVector at the centre of the first pixel. For
 * each pixel it reads source coordinates with 8 fractional bits through ClearLine, then replaces
 * the transform with IconSet.RemoveVector's result. Activity blends the four nearest
 * palette-indexed pixels bilinearly and takes each index from EnableComponent, which
 * StoreSerializer implements by unpacking 1-, 2- or 4-bit samples or whole bytes. AssistantContext
 * instead copies a window of a one-bit image into a byte buffer with CloseEditor, convolves it
 * with a weight table and writes opaque grey.
 */
using System;
using System.Windows;

using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Base state shared by the samplers: the source image, the current transform, a constant
    /// alpha, the half-pixel offsets, and a span method that does nothing until a subclass
    /// overrides it.
    /// </summary>
    internal class DeploymentType
    {
        /// <summary>
        /// 256 is one whole pixel at 8 fractional bits, so the bilinear weights on each axis are
        /// frac and 256 minus frac.
        /// </summary>
        protected const int nodeList = 0x100;
        protected const int firstHandler = 8;
        protected const int syncObjectSet = 0xff;

        protected IconSet activeOutput;
        protected PdfVisualImage queryList;
        protected int wrapperInitialized;
        protected int userDataCache;
        protected double keywordsCollection;
        protected double childVersion;
        protected int messageEnabled;
        protected byte lastValues;
        internal DeploymentType( PdfVisualImage image, IconSet transform, byte alpha )
        {
            queryList = image;
            activeOutput = transform;
            lastValues = alpha;

            // Adding 0.5 to the integer pixel position makes the transform sample at pixel
            // centres.
            keywordsCollection = childVersion = 0.5;
            // 128 is half a pixel at 8 fractional bits. Activity subtracts it from transformed
            // coordinates, and AssistantContext adds it before applying its kernel offset.
            wrapperInitialized = userDataCache = 128;
        }

        internal IconSet SearchIcon
        {
            get
            {
                return activeOutput;
            }
            set
            {
                activeOutput = value;
            }
        }

        internal PdfVisualImage IncreaseTemplate
        {
            get
            {
                return queryList;
            }
        }

        internal virtual void SaveTreeNode()
        {
        }

        internal virtual void ExtractToolbar(int[] pixels, int offset, int x, int y, int count)
        {
        }
	}

    internal class Activity : DeploymentType
    {
        /// <summary>
        /// Four bytes per colour index. Bytes 0, 1 and 2 become bits 16, 8 and 0 of the output
        /// pixel, and byte 3 is that entry's alpha.
        /// </summary>
        private byte[] palette;
        internal Activity(PdfVisualImage image, IconSet transform, byte[] palette, byte alpha)
            : base(image, transform, alpha)
        {
            messageEnabled = 1;
            this.palette = palette;
        }
        /// <summary>
        /// Returns the colour index of source pixel (x, y). This version always answers 0, so
        /// without an override every sample uses palette entry 0.
        /// </summary>
        internal virtual int EnableComponent(int x, int y)
        {
            return 0;
        }
        internal override void ExtractToolbar(int[] pixels, int offset, int x, int y, int count)
        {
            // count pixels are written starting at pixels[offset], one per step of the transform.
            activeOutput.DetachVector((double)x + keywordsCollection, (double)y + childVersion, count);

            int width = queryList.Width;
            int height = queryList.Height;
            int[] sums = new int[4];
            // The do/while writes a pixel before it tests count, so a count of zero still writes
            // pixels[offset] once.
            do
            {
                int index;
                int fracX = 0;
                int fracY = 0;
                activeOutput.ClearLine(ref fracX, ref fracY);

                // Example: fracX 6720 (26.25 pixels) minus 128 gives 6592, so baseX is 25 and the
                // fraction is 192. The left column then weighs 64 and the right one 192, out of
                // 256.
                fracX -= wrapperInitialized;
                fracY -= userDataCache;
                int baseX = fracX >> 8;
                int baseY = fracY >> 8;
                // The four weights always add up to 65536. Starting each channel at 0x8000, half
                // of that, makes the final >> 16 round to nearest instead of truncating.
                sums[0] = sums[1] = sums[2] = sums[3] = 0x8000;

                fracX &= 0xff;
                fracY &= 0xff;

                int weight;
                // Neighbours outside the image are clamped to the nearest edge column or row, so
                // border pixels repeat instead of reading out of range.
                int sampleX = baseX;
                if (sampleX < 0)
                {
                    sampleX = 0;
                }
                if (sampleX >= width)
                {
                    sampleX = width - 1;
                }
                int sampleY = baseY;
                if (sampleY < 0)
                {
                    sampleY = 0;
                }
                if (sampleY >= height)
                {
                    sampleY = height - 1;
                }
                // The row is mirrored as Height - 1 - y, so sampleY 0 reads the last stored row.
                index = EnableComponent(sampleX, queryList.Height - sampleY - 1);
                weight = (nodeList - fracX) * (nodeList - fracY);
                sums[0] += weight * palette[4 * index];
                sums[1] += weight * palette[4 * index + 1];
                sums[2] += weight * palette[4 * index + 2];
                sums[3] += weight * palette[4 * index + 3];

                sampleX = baseX + 1;
                if (sampleX < 0)
                {
                    sampleX = 0;
                }
                if (sampleX >= width)
                {
                    sampleX = width - 1;
                }
                index = EnableComponent(sampleX, queryList.Height - sampleY - 1);
                weight = fracX * (nodeList - fracY);
                sums[0] += weight * palette[4 * index];
                sums[1] += weight * palette[4 * index + 1];
                sums[2] += weight * palette[4 * index + 2];
                sums[3] += weight * palette[4 * index + 3];

                sampleX = baseX;
                if (sampleX < 0)
                {
                    sampleX = 0;
                }
                if (sampleX >= width)
                {
                    sampleX = width - 1;
                }
                sampleY = baseY + 1;
                if (sampleY < 0)
                {
                    sampleY = 0;
                }
                if (sampleY >= height)
                {
                    sampleY = height - 1;
                }
                index = EnableComponent(sampleX, queryList.Height - sampleY - 1);
                weight = (nodeList - fracX) * fracY;
                sums[0] += weight * palette[4 * index];
                sums[1] += weight * palette[4 * index + 1];
                sums[2] += weight * palette[4 * index + 2];
                sums[3] += weight * palette[4 * index + 3];

                sampleX = baseX + 1;
                if (sampleX < 0)
                {
                    sampleX = 0;
                }
                if (sampleX >= width)
                {
                    sampleX = width - 1;
                }
                index = EnableComponent(sampleX, queryList.Height - sampleY - 1);
                weight = fracX * fracY;
                sums[0] += weight * palette[4 * index];
                sums[1] += weight * palette[4 * index + 1];
                sums[2] += weight * palette[4 * index + 2];
                sums[3] += weight * palette[4 * index + 3];

                // Alpha is the blended palette alpha times the constant alpha, divided by 256 with
                // a bias of 255. For example, 255 and 255 give (65025 + 255) >> 8 = 255, so fully
                // opaque stays opaque.
                pixels[offset] = ((255 + (sums[3] >> 16) * lastValues) >> 8 << 24) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + (sums[2] >> 16);

                offset++;
                activeOutput = IconSet.RemoveVector(activeOutput);
                count--;
            } while (count > 0);
        }
    }

    /// <summary>
    /// Filtered sampler for one-bit images. Here firstCancel holds the packed bits, logLength
    /// serves as the row width and timerCount as the row count.
    /// </summary>
    internal class AssistantContext : EditorList
    {
        private int mask;
        private int pixelsPerByte;
        private int stride;
        private byte[] buffer;
        internal AssistantContext(PdfVisualImage image, IconSet transform, ToolboxLoader filter, byte[] data, byte alpha)
            : base(image, transform, filter, data, alpha)
        {
            messageEnabled = 1;
            pixelsPerByte = 8;
            mask = 1;
            // One bit per pixel, with rows padded to whole bytes: a 20-pixel row takes (20 + 7) /
            // 8 = 3 bytes.
            stride = (this.logLength + 7) / 8;
            // Scratch space for CloseEditor's window at one byte per source pixel, so columns
            // times rows must stay within 65536.
            buffer = new byte[65536];
        }
        internal override int EnableComponent(int x, int y)
        {
            return 0;
        }
        /// <summary>
        /// Copies a width-by-height window starting at source (x, y) into output, one byte (0 or 1)
        /// per pixel, row after row with a stride of width. Rows above or below the image are
        /// clamped to the first or last row.
        /// </summary>
        internal override void CloseEditor(int x, int y, int width, int height, byte[] output)
        {
            int sourceX;
            int sourceY;
            int byteIndex;
            int bit;
            int shift;
            byte value = 0;
            for (int row = 0; row < height; row++)
            {
                sourceY = y + row;
                if (sourceY < 0)
                {
                    sourceY = 0;
                }
                else if (sourceY >= this.timerCount)
                {
                    sourceY = this.timerCount - 1;
                }
                int rowStart = sourceY * stride;

                int column = 0;
                sourceX = x + column;
                // Columns left of the image repeat the top bit of the row's first byte, which is
                // pixel 0.
                if (sourceX < 0)
                {
                    byteIndex = rowStart;
                    shift = 7;
                    value = (byte)(this.firstCancel[byteIndex] >> shift);
                    output[row * width + column] = value;
                    column++;
                    while (x + column < 0)
                    {
                        output[row * width + column] = value;
                        column++;
                    }
                }

                for (int end = System.Math.Min(width, this.logLength - x - column); column < end; column++)
                {
                    sourceX = x + column;
                    // Bits are packed most significant first: sourceX 10 falls in byte 1 of the
                    // row, bit 2, read with shift 5.
                    byteIndex = sourceY * stride + sourceX / pixelsPerByte;
                    bit = sourceX % pixelsPerByte;
                    shift = 7 - bit;
                    value = (byte)((int)(this.firstCancel[byteIndex] >> shift) & mask);
                    output[row * width + column] = value;
                }
                // Columns past the right edge repeat the last value written.
                while (column < width)
                {
                    output[row * width + column] = value;
                    column++;
                }
            }
        }

        internal override void ExtractToolbar(int[] pixels, int offset, int x, int y, int count)
        {
            activeOutput.DetachVector((double)x + keywordsCollection, (double)y + childVersion, count);
            int sum = 0;
            int value = 0;
            // limit is the kernel width of size source pixels at 8 fractional bits. Both
            // weight-table walks below stop when their index reaches it.
            uint size = rootFont.OrderOutline;
            int limit = (int)size << 8;
            int offsetX = (int)size * messageToken >> 1;
            int offsetY = (int)size * activeCancel >> 1;
            short[] weights = rootFont.AllocateAssistant;
            do
            {
                int columns;
                int weightY;
                int left;
                int startWeightX;
                int rows;
                int top;
                int weightX;
                int row;
                // ClearLine overwrites x and y with the pixel's transformed coordinates, so the
                // span's start values are no longer needed after DetachVector.
                activeOutput.ClearLine(ref x, ref y);
                x += wrapperInitialized - offsetX;
                y += userDataCache - offsetY;
                sum = 8192;
                int baseY = y >> 8;
                // Table indices start at the inverted fraction scaled by firstId (outputID for x)
                // and advance by that step for each source pixel.
                weightY = (0xff - (y & 0xff)) * firstId >> 8;
                int weightSum = 0;
                int baseX = x >> 8;
                weightX = (0xff - (x & 0xff)) * outputID >> 8;
                startWeightX = weightX;
                left = baseX;
                top = baseY;
                // columns is the number of steps that fit before limit, which equals the inner
                // loop's count. Example: limit 1024, outputID 256 and fraction 64 give weightX 191
                // and columns (1024 - 191 + 255) / 256 = 4, visiting 191, 447, 703 and 959.
                columns = (limit - weightX + outputID - 1) / outputID;
                rows = (limit - weightY + firstId - 1) / firstId;
                // The window's starting row is measured from the bottom as timerCount - top -
                // rows, which matches the bottom-up row order used in Activity.
                CloseEditor(left, this.timerCount - top - rows, columns, rows, buffer);
                row = 0;
                do
                {
                    int rowWeight = weights[weightY];
                    weightX = startWeightX;
                    int column = 0;
                    do
                    {
                        // A set bit counts as 255 and a clear one as 0.
                        value = 255 * buffer[row * columns + column];
                        // The two-dimensional weight is the row entry times the column entry, plus
                        // 8192 for rounding, shifted down by wrapperInstance. weightSum collects
                        // these weights for normalising.
                        int weight = weights[weightX] * rowWeight + 8192 >> this.wrapperInstance;
                        sum += value * weight;
                        weightSum += weight;

                        weightX += outputID;
                        if (weightX >= limit)
                            break;
                        column++;
                    }
                    while (true);
                    weightY += firstId;
                    if (weightY >= limit)
                        break;
                    row++;
                }
                while (true);

                // Dividing by the summed weights normalises the kernel. The short table entries
                // can be negative, so the result is clamped to 0..255.
                sum /= weightSum;
                if (sum < 0)
                    sum = 0;
                else if (sum > 0xff)
                    sum = 0xff;
                // -16777216 is 0xFF000000: opaque alpha, with the grey level copied into red,
                // green and blue.
                pixels[offset] = -16777216 + (sum << 16) + (sum << 8) + sum;

                offset++;
                activeOutput = IconSet.RemoveVector(activeOutput);
                count--;
            } while (count > 0);
        }
    }

    internal class StoreSerializer : Activity
	{
		private int mask;
		private int pixelsPerByte;
		private int stride;
		private int bitsPerComponent;
        internal StoreSerializer(PdfVisualImage image, IconSet transform, byte[] palette, byte alpha)
            : base(image, transform, palette, alpha)
		{
			messageEnabled = 1;
			bitsPerComponent = image.BitsPerComponent;
			// pixelsPerByte is 8, 4, 2 or 1 for 1-, 2-, 4- or 8-bit samples. Stride rounds each
			// row up to whole bytes; for example, width 10 at 2 bits needs (10 + 3) / 4 = 3 bytes.
			pixelsPerByte = 8 / bitsPerComponent;
			switch (bitsPerComponent)
			{
				case 1:
					mask = 1;
                    stride = (image.Width + 7) / 8;
					return;
				case 2:
					mask = 3;
                    stride = (image.Width + 3) / 4;
					return;
				case 4:
					mask = 15;
                    stride = (image.Width + 1) / 2;
					return;
				default:
					mask = 255;
					break;
			}
		}
		/// <summary>
		/// Reads pixel (x, y)'s packed index from the image stream's first strip, most significant
		/// bits first. At 2 bits, x = 5 is in byte y * stride + 1 at position 1, so shift is (4 - 1
		/// - 1) * 2 = 4 and the index is (byte &gt;&gt; 4) &amp; 3.
		/// </summary>
		internal override int EnableComponent(int x, int y)
		{
            byte[] data = ((PdfImageStream)queryList.ImageStream).Strips[0];
			int index = y * stride + x / pixelsPerByte;
			int position = x % pixelsPerByte;
			int shift = (pixelsPerByte - 1 - position) * bitsPerComponent;
			return data[index] >> shift & mask;
		}
	}
}
