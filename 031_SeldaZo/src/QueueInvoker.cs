/*
 * Image sampler that fills a span of packed ARGB ints from a four-byte-per-pixel image strip. For
 * each output pixel, FormatMenu gets a subpixel source position from lastOutput and blends a
 * clamped grid of neighbouring source pixels using weights from a lookup table. It then clamps the
 * result to bytes and packs it. An optional second sampler can overwrite the alpha of the whole
 * span afterwards.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
    internal class QueueInvoker : WindowSite
    {
        private VectorConverter maskSampler;

        /// <summary>
        /// First strip of the image stream, read as bottom-up rows of four bytes per pixel;
        /// handlerToken and dataCount hold the image width and height.
        /// </summary>
        protected byte[] optionsHandle;
        protected int handlerToken;
        protected int dataCount;

        protected int managerDisposed = 14;

        internal QueueInvoker(PdfVisualImage image, MethodEventArgs mapping, ClientEditor context, byte opacity, VectorConverter maskSampler)
            : base(image, mapping, context, opacity)
        {
            this.wrapperAvailable = 4; //always rgba
            this.handlerToken = image.Width;
            this.dataCount = image.Height;

            this.maskSampler = maskSampler;

            // Only strip zero is kept, and the sampler indexes the whole image inside it.
            this.optionsHandle = (image.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void FormatMenu(int[] destination, int offset, int x, int y, int count)
        {
            lastOutput.PrintResource(x + currentHandler, y + fontLength, count);

            int[] components = new int[4];
            int offsetIndex = 0;
            int start = offset;

            uint scale = propStoreHandle.JoinNode;
            int wholeDivisor = (int)scale << 8;
            int halfDivisor = (int)scale * childUserData >> 1;
            int reminderDivisor = (int)scale * childId >> 1;
            short[] weights = propStoreHandle.ChangeActivity;
            int[] maskValues = new int[count];

            // The mask is sampled from the original x and y before the loop updates them by
            // reference, so this call must stay ahead of the loop.
            if (this.maskSampler != null)
                this.maskSampler.FormatMenu(maskValues, 0, x, y, count);

            do
            {
                lastOutput.FormatResource(ref x, ref y);//coordinate will be in subpixel postion
                x += messageCount - halfDivisor;
                y += lastReason - reminderDivisor;

                // Each channel sum starts at 8192 before the weighted samples are added, and is
                // later divided by the total weight.
                components[0] = components[1] = components[2] = components[3] = 8192;

                int yIndex = y >> 8;
                // The low eight bits of a coordinate are its subpixel fraction. Both weight
                // indexes start from its complement, scaled by rootPath or colorMap, and step by
                // that amount per row or column until they reach wholeDivisor.
                int yWeightIndex = (255 - (y & 255)) * rootPath >> 8;
                int totalPercentage = 0;
                int xIndex = x >> 8;
                int xWeightStart = (255 - (x & 255)) * colorMap >> 8;
                int xu = xIndex;
                int yu = yIndex;

                while (true)
                {
                    int yv = yu;
                    // Rows and columns outside the image are clamped to the nearest edge,
                    // repeating the border pixels.
                    if (yv < 0)
                    {
                        yv = 0;
                    }
                    else if (yv >= this.dataCount)
                    {
                        yv = this.dataCount - 1;
                    }

                    int yWeight = weights[yWeightIndex];
                    int xWeightIndex = xWeightStart;

                    while (true)
                    {
                        int xv = xu;
                        if (xv < 0)
                        {
                            xv = 0;
                        }
                        else if (xv >= this.handlerToken)
                        {
                            xv = this.handlerToken - 1;
                        }

                        // Row order is flipped: with height 100, source row 0 reads buffer row 99.
                        offsetIndex = ((this.dataCount - yv - 1) * this.handlerToken + xv) * wrapperAvailable;

                        // For example, two weights of 4096 give (16777216 + 8192) >> 14 = 1024.
                        int percent = (yWeight * weights[xWeightIndex] + 8192) >> this.managerDisposed;
                        components[0] += this.optionsHandle[offsetIndex] * percent;
                        components[1] += this.optionsHandle[offsetIndex + 1] * percent;
                        components[2] += this.optionsHandle[offsetIndex + 2] * percent;
                        components[3] += this.optionsHandle[offsetIndex + 3] * percent;
                        totalPercentage += percent;

                        xWeightIndex += colorMap;
                        if (xWeightIndex >= wholeDivisor)
                            break;
                        xu++;
                    }

                    yWeightIndex += rootPath;
                    if (yWeightIndex >= wholeDivisor)
                        break;
                    xu = xIndex;
                    yu++;
                }

                components[0] /= totalPercentage;
                components[1] /= totalPercentage;
                components[2] /= totalPercentage;
                components[3] /= totalPercentage;

                // Weights are signed shorts, so averages can leave 0..255; clamping keeps each
                // channel a byte.
                if (components[0] < 0)
                    components[0] = 0;
                if (components[1] < 0)
                    components[1] = 0;
                if (components[2] < 0)
                    components[2] = 0;
                if (components[3] < 0)
                    components[3] = 0;

                if (components[3] > 255)
                    components[3] = 255;
                if (components[0] > 255)
                    components[0] = 255;
                if (components[1] > 255)
                    components[1] = 255;
                if (components[2] > 255)
                    components[2] = 255;

                // Bytes 0, 1 and 2 land in bits 16, 8 and 0, and byte 3 becomes alpha after
                // scaling by generatorInstance with a +255 bias.
                destination[offset] = ((components[3] * generatorInstance + 255) >> 8 << 24) + (components[0] << 16) + (components[1] << 8) + (components[2]);

                offset++;

                lastOutput = MethodEventArgs.LoadView(lastOutput);

                count--;
            } while (count > 0);

            if (this.maskSampler != null)
            {
                for (var i = 0; i < maskValues.Length; i++)
                {
                    // Keeps the sampled colour bits and swaps in the mask's low byte, scaled the
                    // same way, as alpha.
                    destination[start + i] = (destination[start + i] & 0xFFFFFF) + (((maskValues[i] & 255) * generatorInstance + 255) >> 8 << 24);
                }
            }
        }
    }
}
