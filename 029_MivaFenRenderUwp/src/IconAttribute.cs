/*
 * Blends a source color into a destination buffer in place using the premultiplied difference
 * form. Each color channel becomes S + D - 2*min(S*Da, D*Sa)/255, and alpha becomes the union Sa +
 * Da - Sa*Da/255. Four overloads cover packed-int or four-byte destinations, each with either a
 * per-pixel source buffer or one packed color, plus a per-pixel coverage byte. Coverage scales
 * every source channel and not only alpha, and channels are combined as stored with no premultiply
 * or unpremultiply step, so the buffers are read as premultiplied values.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds no fields; each override reads and writes only the arrays passed in.
    /// </summary>
    class IconAttribute : AspectTable
    {
        /// <summary>
        /// Packed-int form. The source is read from windowEnabled starting at activeTimer, coverage
        /// from activeGenerator starting at optionsList, and the destination is childSession
        /// starting at firstId, one element per pixel each. A pixel is skipped when its coverage or
        /// scaled alpha is zero.
        /// </summary>
        internal override void PublishDatabase(int[] childSession, int firstId, int query, int[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte charA, charB, charG, charR, maskA, maskB, maskG, maskR;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeGenerator[optionsList + channelY] == 0) continue;
                maskA = (byte)((windowEnabled[activeTimer + channelY] >> 24) & 0xff);
                maskB = (byte)((windowEnabled[activeTimer + channelY] >> 16) & 0xff);
                maskG = (byte)((windowEnabled[activeTimer + channelY] >> 8) & 0xff);
                maskR = (byte)(windowEnabled[activeTimer + channelY] & 0xff);

                // Scales all four source channels by coverage, keeping them in proportion to
                // alpha. Example: a channel of 200 at coverage 128 becomes (25600+255)>>8 = 100.
                if (activeGenerator[optionsList + channelY] < 255)
                {
                    maskB = (byte)((maskB * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                    maskG = (byte)((maskG * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                    maskR = (byte)((maskR * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                    maskA = (byte)((maskA * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                }
                if (maskA == 0) continue;

                charA = (byte)((childSession[firstId + channelY] >> 24) & 0xff);
                charB = (byte)((childSession[firstId + channelY] >> 16) & 0xff);
                charG = (byte)((childSession[firstId + channelY] >> 8) & 0xff);
                charR = (byte)(childSession[firstId + channelY] & 0xff);

                // Takes the difference of the two channels, each first weighted by the other
                // side's alpha. Example with both alphas 255: a source of 200 and a destination of
                // 50 give 250 - ((2*12750+255)>>8) = 250 - 100 = 150, which is |200-50|. A
                // destination whose alpha and channels are zero makes the min zero, so the source
                // passes through unchanged.
                charB = (byte)(maskB + charB - (((Math.Min((maskB * charA), (charB * maskA)) << 1) + 0xff) >> 8));
                charG = (byte)(maskG + charG - (((Math.Min((maskG * charA), (charG * maskA)) << 1) + 0xff) >> 8));
                charR = (byte)(maskR + charR - (((Math.Min((maskR * charA), (charR * maskA)) << 1) + 0xff) >> 8));
                // Union alpha, never below the source alpha. Example: 128 and 128 give 192.
                charA = (byte)(maskA + charA - ((maskA * charA + 0xff) >> 8));

                // Repacks in the bit positions read. An alpha of 128 or more sets the sign bit of
                // the stored int.
                childSession[firstId + channelY] = ((charA << 24) + (charB << 16) + (charG << 8) + (charR));
            }
        }

        /// <summary>
        /// Same difference blend with one packed color for every pixel. All four channels are
        /// reloaded each pixel because coverage scaling overwrites them, so scaling never compounds
        /// between pixels.
        /// </summary>
        internal override void PublishDatabase(int[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte charA, charB, charG, charR, maskA, maskB, maskG, maskR;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeTimer[activeGenerator + channelY] == 0) continue;
                maskA = (byte)((windowEnabled >> 24) & 0xff); // color.A
                maskB = (byte)((windowEnabled >> 16) & 0xff); // color.R
                maskG = (byte)((windowEnabled >> 8) & 0xff); // color.G
                maskR = (byte)(windowEnabled & 0xff); // color.B

                if (activeTimer[activeGenerator + channelY] < 255)
                {
                    maskB = (byte)((maskB * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                    maskG = (byte)((maskG * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                    maskR = (byte)((maskR * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                    maskA = (byte)((maskA * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                }
                if (maskA == 0) continue;

                charA = (byte)((childSession[firstId + channelY] >> 24) & 0xff);
                charB = (byte)((childSession[firstId + channelY] >> 16) & 0xff);
                charG = (byte)((childSession[firstId + channelY] >> 8) & 0xff);
                charR = (byte)(childSession[firstId + channelY] & 0xff);

                charB = (byte)(maskB + charB - (((Math.Min((maskB * charA), (charB * maskA)) << 1) + 0xff) >> 8));
                charG = (byte)(maskG + charG - (((Math.Min((maskG * charA), (charG * maskA)) << 1) + 0xff) >> 8));
                charR = (byte)(maskR + charR - (((Math.Min((maskR * charA), (charR * maskA)) << 1) + 0xff) >> 8));
                charA = (byte)(maskA + charA - ((maskA * charA + 0xff) >> 8));

                childSession[firstId + channelY] = ((charA << 24) + (charB << 16) + (charG << 8) + (charR));
            }
        }

        /// <summary>
        /// Four-byte form: source and destination pixel i start at their offsets plus i*4, with
        /// alpha in the last byte. Coverage stays one byte per pixel.
        /// </summary>
        internal override void PublishDatabase(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte charA, charB, charG, charR, maskA, maskB, maskG, maskR;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeGenerator[optionsList + channelY] == 0) continue;
                // Byte 0 pairs with bits 16–23 of the packed layout and byte 2 with bits 0–7,
                // matching the write order below.
                maskB = windowEnabled[activeTimer + channelY * 4]; // color.R;
                maskG = windowEnabled[activeTimer + channelY * 4 + 1]; // color.G;
                maskR = windowEnabled[activeTimer + channelY * 4 + 2]; // color.B;
                maskA = windowEnabled[activeTimer + channelY * 4 + 3]; // color.A;

                if (activeGenerator[optionsList + channelY] < 255)
                {
                    maskB = (byte)((maskB * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                    maskG = (byte)((maskG * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                    maskR = (byte)((maskR * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                    maskA = (byte)((maskA * activeGenerator[optionsList + channelY] + 0xff) >> 8);
                }
                if (maskA == 0) continue;

                charB = childSession[firstId + channelY * 4];
                charG = childSession[firstId + channelY * 4 + 1];
                charR = childSession[firstId + channelY * 4 + 2];
                charA = childSession[firstId + channelY * 4 + 3];

                charB = (byte)(maskB + charB - (((Math.Min((maskB * charA), (charB * maskA)) << 1) + 0xff) >> 8));
                charG = (byte)(maskG + charG - (((Math.Min((maskG * charA), (charG * maskA)) << 1) + 0xff) >> 8));
                charR = (byte)(maskR + charR - (((Math.Min((maskR * charA), (charR * maskA)) << 1) + 0xff) >> 8));
                charA = (byte)(maskA + charA - ((maskA * charA + 0xff) >> 8));
                childSession[firstId + channelY * 4] = charB;
                childSession[firstId + channelY * 4 + 1] = charG;
                childSession[firstId + channelY * 4 + 2] = charR;
                childSession[firstId + channelY * 4 + 3] = charA;
            }
        }

        /// <summary>
        /// Four-byte destination with one packed color: bits 16–23 go to byte 0, bits 8–15 to byte
        /// 1, bits 0–7 to byte 2 and alpha to byte 3. Channels are reloaded per pixel because
        /// coverage scaling overwrites them.
        /// </summary>
        internal override void PublishDatabase(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte charA, charB, charG, charR, maskA, maskB, maskG, maskR;
            for (int channelY = 0; channelY < query; channelY++)
            {
                if (activeTimer[activeGenerator + channelY] == 0) continue;
                maskA = (byte)((windowEnabled >> 24) & 0xff); // color.A
                maskB = (byte)((windowEnabled >> 16) & 0xff); // color.R
                maskG = (byte)((windowEnabled >> 8) & 0xff); // color.G
                maskR = (byte)(windowEnabled & 0xff); // color.B

                if (activeTimer[activeGenerator + channelY] < 255)
                {
                    maskB = (byte)((maskB * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                    maskG = (byte)((maskG * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                    maskR = (byte)((maskR * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                    maskA = (byte)((maskA * activeTimer[activeGenerator + channelY] + 0xff) >> 8);
                }
                if (maskA == 0) continue;

                charB = childSession[firstId + channelY * 4];
                charG = childSession[firstId + channelY * 4 + 1];
                charR = childSession[firstId + channelY * 4 + 2];
                charA = childSession[firstId + channelY * 4 + 3];

                charB = (byte)(maskB + charB - (((Math.Min((maskB * charA), (charB * maskA)) << 1) + 0xff) >> 8));
                charG = (byte)(maskG + charG - (((Math.Min((maskG * charA), (charG * maskA)) << 1) + 0xff) >> 8));
                charR = (byte)(maskR + charR - (((Math.Min((maskR * charA), (charR * maskA)) << 1) + 0xff) >> 8));
                charA = (byte)(maskA + charA - ((maskA * charA + 0xff) >> 8));
                childSession[firstId + channelY * 4] = charB;
                childSession[firstId + channelY * 4 + 1] = charG;
                childSession[firstId + channelY * 4 + 2] = charR;
                childSession[firstId + channelY * 4 + 3] = charA;
            }
        }
    }
}
