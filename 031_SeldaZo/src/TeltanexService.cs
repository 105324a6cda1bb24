/*
 * Reads a one-bit-per-pixel image and produces gray ARGB pixels by filtering it. EditOptions
 * unpacks a rectangle of bits, most significant bit first, into bytes of 0 or 1, repeating edge
 * pixels outside the image. For each output pixel, ExtractToolbar gets a fixed-point source
 * position from rootManager and unpacks the window under it into sampleBuffer. It then takes a
 * weighted average using weights from urlPosition.FormatTreeNode.
 */
namespace SeldaZo
{
    using System;
    using System.Linq;
    using MivaFen.Content;

    internal class TeltanexService : TextFileToken
    {
        private int bitMask;
        private int pixelsPerByte;
        private int stride;

        private byte[] sampleBuffer;

        internal TeltanexService(PdfVisualImage image, AssistantSerializer serializer, ConfigLoader loader, byte[] data, byte options)
            : base(image, serializer, loader, data, options)
        {
            namesInstance = (1);
            pixelsPerByte = (8);
            bitMask = (1);
            // currentData is used as the pixel width. stride is that width rounded up to whole
            // bytes; for example, 10 pixels give (10 + 7) / 8 = 2 bytes.
            stride = (this.currentData + this.pixelsPerByte - 1) / this.pixelsPerByte;
            // Fixed scratch space for one filter window, so xSteps * ySteps must stay within
            // 65536.
            sampleBuffer = new byte[65536];
        }

        internal override int DeleteDomain(int x, int y)
        {
            return 0;
        }

        internal override void EditOptions(int left, int top, int width, int height, byte[] buffer)
        {
            int sourceX, sourceY, sourceRowOffset, bitOffset;

            byte indices = 0;

            for (int y = 0; y < height; y++)
            {
                sourceY = top + y;

                // Rows above or below the image are clamped to the first or last row, with
                // parentId serving as the row count.
                if (sourceY < 0)
                {
                    sourceY = 0;
                }
                else if (sourceY >= this.parentId)
                {
                    sourceY = this.parentId - 1;
                }

                sourceRowOffset = sourceY * stride;

                int x = 0;
                sourceX = left + x;
                // For a negative left, pixel 0 of the row (bit 7 of its first byte) is repeated
                // until left + x reaches 0. The main loop then starts exactly at source column 0.
                if (sourceX < 0)
                {
                    sourceX = 0;
                    bitOffset = 7;
                    indices = (byte)(this.nextNode[sourceRowOffset] >> bitOffset);
                    buffer[y * width + x] = indices;
                    x++;

                    while (0 != left + x)
                    {
                        buffer[y * width + x] = indices;
                        x++;
                    }
                }

                // Stops at width or at the image's right edge, whichever comes first.
                for (int count = Math.Min(width, this.currentData - left); x < count; x++)
                {
                    sourceX = left + x;
                    // Bits are packed most significant first: column 10 lies in byte 1 at bit 7 -
                    // 2 = 5.
                    int byteOffset = sourceX / pixelsPerByte + sourceRowOffset;
                    bitOffset = sourceX % pixelsPerByte;
                    bitOffset = pixelsPerByte - 1 - bitOffset;

                    indices = (byte)((this.nextNode[byteOffset] >> bitOffset) & bitMask);
                    buffer[y * width + x] = indices;
                }

                // Columns past the right edge repeat the last value read. If no column of this row
                // was inside the image, that is the value left over from an earlier row, or 0 on
                // the first row.
                for (; x < width; x++)
                {
                    buffer[y * width + x] = indices;
                }
            }
        }

        internal override void ExtractToolbar(int[] pixels, int offset, int x, int y, int count)
        {
            rootManager.ConnectNode(x + handlerToken, y + lastWindow, count);

            int sum, value;
            value = 0;
            sum = 0;
            uint xStep = urlPosition.DeleteAssembly;
            // xStep << 8 puts the step in the same units as the weight indices, and it bounds both
            // weight loops below.
            int xStepFixed = (int)(xStep << 8);
            int yStep = ((int)xStep * nameHandle) >> 1;
            int k2Step = ((int)xStep * currentKeywords) >> 1;

            short[] weights = urlPosition.FormatTreeNode;

            do
            {
                rootManager.ChangeWindow(ref x, ref y);
                // After this, x and y are in 1/256 units: >> 8 below gives the source column and
                // row, and & 255 gives the fraction.
                x += nodeCount - yStep;
                y += activeWindow - k2Step;

                sum = 8192;
                int row = y >> 8;
                int yWeightIndex = ((255 - (y & 255)) * reasonID) >> 8;
                int weightSum = 0;
                int column = x >> 8;
                // Weight indices start at the inverted fraction scaled by pathList for columns
                // (reasonID for rows) and then advance by that stride.
                int xWeightStart = ((255 - (x & 255)) * pathList) >> 8;
                int xWeightIndex = xWeightStart;
                // xSteps and ySteps are ceiling divisions equal to the number of passes the inner
                // loops make. This keeps sampleBuffer index yB * xSteps + xB matched to the
                // rectangle EditOptions fills.
                int xSteps = (xStepFixed - xWeightStart + pathList - 1) / pathList;
                int ySteps = (xStepFixed - yWeightIndex + reasonID - 1) / reasonID;

                // The top row passed is parentId - row - ySteps, so row counts up from the bottom
                // of the image.
                EditOptions(column, this.parentId - row - ySteps, xSteps, ySteps, sampleBuffer);

                int yB = 0;

                do
                {
                    int yWeight = weights[yWeightIndex];
                    xWeightIndex = xWeightStart;

                    int xB = 0;

                    do
                    {
                        // Samples are 0 or 1, scaled here to 0 or 255.
                        value = 255 * sampleBuffer[yB * xSteps + xB];
                        int weight = (yWeight * weights[xWeightIndex] + 8192) >> this.syncObjectCache;
                        sum += value * weight;
                        weightSum += weight;

                        xWeightIndex += pathList;
                        if (xWeightIndex >= xStepFixed)
                            break;
                        ++xB;
                    }
                    while (true);

                    yWeightIndex += reasonID;
                    if (yWeightIndex >= xStepFixed)
                        break;

                    ++yB;
                }
                while (true);

                // Dividing by the summed weights normalizes the weighted sum.
                sum = sum / weightSum;

                // The clamp keeps the value within one byte. The pixel written next is opaque
                // (alpha 0xFF from -16777216) with the same value in red, green and blue; for
                // example, 128 gives 0xFF808080.
                if (sum < 0)
                    sum = 0;
                else if (sum > 255)
                    sum = 255;


                // write pixel
                pixels[offset] = -16777216 + (sum << 16) + (sum << 8) + sum;

                ++offset;

                // rootManager is replaced by the result of AssistantSerializer.DetachAssembly
                // before the next pixel's position is read.
                rootManager = AssistantSerializer.DetachAssembly(rootManager);
                // Because this is a do-while loop, one pixel is written even when count starts at
                // 0 or less.
                count--;
            }
            while (count > 0);
        }
    }
}
