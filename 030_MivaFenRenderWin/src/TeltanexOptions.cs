/*
 * Resamples a four-bytes-per-pixel image through a weight table to give one packed color per
 * output pixel. For each pixel, the timerCache interpolator supplies a 24.8 fixed-point position,
 * which is moved back to the corner of the filter window. Nested loops then step over source rows
 * and columns, walking windowDisposed.UncheckPane from an offset set by the position's fraction.
 * Each channel is summed times the product of a row weight and a column weight. The sums are
 * divided by the total weight, clamped, and packed, with alpha scaled by childNode and optionally
 * taken from a mask.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class TeltanexOptions : XmlFileSite
    {
        StreamAttribute alphaMask;

        protected byte[] parentCancel;
        /// <summary>
        /// parentTimer and rootReason are the image width and height; reason is the shift applied
        /// to each product of two weights.
        /// </summary>
        protected int parentTimer, rootReason,
                      reason = 14;

        internal TeltanexOptions(Content.PdfVisualImage image, MethodOptions interpolator, ActivityDesigner filter, byte alpha, StreamAttribute mask)
            :
            base(image, interpolator, filter, alpha)
        {
            variableInstance = 4;
            parentTimer = image.Width;
            rootReason = image.Height;
            alphaMask = mask;
            parentCancel = (image.ImageStream as Core.PdfImageStream).Strips[0];
        }

        internal override void FormatProcess(int[] buffer, int offset, int x, int y, int count)
        {
            timerCache.DetachProcess(x + cancelLength, y + nextFont, count);
            int[] bgra = new int[4];
            uint radius = windowDisposed.UncheckFunction;
            int index = 0,
            position = offset,
            halfWidth = (int)radius << 8,
            halfWindow = ((int)radius * categoryToken) >> 1,
            halfHeight = ((int)radius * uriLength) >> 1;
            short[] chunkNode = windowDisposed.UncheckPane;
            // The mask is sampled before the loop, because the loop overwrites x and y; position
            // keeps the start, since offset advances.
            int[] maskStrip = new int[count];

            if(alphaMask != null)
            {
                alphaMask.FormatProcess(maskStrip, 0, x, y, count);
            }

            do
            {
                timerCache.ReduceProcess(ref x, ref y);
                x += firstLock - halfWindow;
                y += captionToken - halfHeight;
                bgra[0] = bgra[1] = bgra[2] = bgra[3] = 8192;
                // The fraction picks the first table entry: y & 255 = 64 with lastOutput 256 gives
                // (191 * 256) >> 8 = 191. Each further row adds lastOutput until the entry reaches
                // halfWidth; columns step by namesLength.
                int init1Top = y >> 8,
                    init1Bottom = ((255 - (y & 255)) * lastOutput) >> 8,
                    totalBottom = 0,
                    init2Top = x >> 8,
                    init2Bottom = ((255 - (x & 255)) * namesLength) >> 8,
                    idxLeft = init2Bottom,
                    column = init2Top,
                    KeyTop = init1Top,
                    idxTop = column,
                    keyRight = KeyTop;

                do
                {
                    keyRight = KeyTop;
                    // Taps outside the image are clamped, repeating the edge pixels.
                    if(keyRight < 0)
                    {
                        keyRight = 0;
                    }
                    else if(keyRight >= rootReason)
                    {
                        keyRight = rootReason - 1;
                    }

                    short initRight = chunkNode[init1Bottom];
                    idxLeft = init2Bottom;

                    do
                    {
                        idxTop = column;
                        if(idxTop < 0)
                        {
                            idxTop = 0;
                        }
                        else if(idxTop >= parentTimer)
                        {
                            idxTop = parentTimer - 1;
                        }

                        // Rows are flipped and pixels are four bytes, so in a 10 × 5 image, row 0
                        // column 3 starts at ((5 - 0 - 1) * 10 + 3) * 4 = 172.
                        index = (((rootReason - keyRight - 1) * parentTimer) + idxTop) * variableInstance;
                        int factor = (initRight * chunkNode[idxLeft] + 8192) >> reason;
                        bgra[0] += parentCancel[index] * factor;
                        bgra[1] += parentCancel[index + 1] * factor;
                        bgra[2] += parentCancel[index + 2] * factor;
                        bgra[3] += parentCancel[index + 3] * factor;
                        totalBottom += factor;
                        idxLeft += namesLength;
                        if(idxLeft >= halfWidth)
                        {
                            break;
                        }
                        column++;
                    }
                    while(true);

                    init1Bottom += lastOutput;
                    if(init1Bottom >= halfWidth)
                    {
                        break;
                    }
                    column = init2Top;
                    KeyTop++;
                }
                while(true);

                // Dividing by totalBottom normalizes by the sum of the weights actually used.
                bgra[0] /= totalBottom;
                bgra[1] /= totalBottom;
                bgra[2] /= totalBottom;
                bgra[3] /= totalBottom;

                if(bgra[0] < 0)
                {
                    bgra[0] = 0;
                }

                if(bgra[1] < 0)
                {
                    bgra[1] = 0;
                }

                if(bgra[2] < 0)
                {
                    bgra[2] = 0;
                }

                if(bgra[3] < 0)
                {
                    bgra[3] = 0;
                }

                if(bgra[3] > 255)
                {
                    bgra[3] = 255;
                }

                if(bgra[0] > 255)
                {
                    bgra[0] = 255;
                }

                if(bgra[1] > 255)
                {
                    bgra[1] = 255;
                }

                if(bgra[2] > 255)
                {
                    bgra[2] = 255;
                }

                // Alpha is scaled by childNode: 255 with childNode 128 gives (32640 + 255) >> 8 =
                // 128.
                buffer[offset] = (((((bgra[3] * childNode) + 255) >> 8) << 24)
                    + (bgra[0] << 16) + (bgra[1] << 8) + bgra[2]);
                offset++;
                timerCache = MethodOptions.CleanActivator(timerCache);
                count--;
            }
            while(count > 0);

            if(alphaMask != null)
            {
                // Each pixel's alpha is replaced by the mask's low byte, scaled the same way,
                // while the color bits are kept.
                for(int i = 0; i < maskStrip.Length; i++)
                {
                    buffer[position + i] = (buffer[position + i] & 0xFFFFFF) + ((((((maskStrip[i] & 0xFF) * childNode) + 255) >> 8) << 24));
                }
            }
        }
    }
}
