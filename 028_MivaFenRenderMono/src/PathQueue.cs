/*
 * Blends source pixels onto a destination in place, using all-integer arithmetic. For each channel
 * it takes a multiply-style term when twice the source channel is below the source alpha, and a
 * screen-style term otherwise. It then adds the part of each side the other leaves uncovered.
 * Coverage scales the source alpha and colour channels together, as premultiplied values are
 * scaled, and the result alpha is the union a + b - a*b/255. Divisions by 255 are approximated
 * with + 0xff and >> 8. The overloads handle packed ARGB integer, four-byte R,G,B,A, three-byte
 * opaque and one-byte destinations, each fed either per pixel or by one packed colour.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Has no fields, so nothing is shared between calls.
    /// </summary>
    internal class PathQueue : ConfigSerializer
    {
        public PathQueue()
            : base()
        {
        }

        /// <summary>
        /// Per-pixel packed ARGB source over a packed ARGB destination, with coverage read from a
        /// byte array.
        /// </summary>
        internal override void ReduceTreeNode(Int32[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32[] wrapperList, Int32 address, Byte[] previousOutput, Int32 variableID)
        {
            Byte srcA, srcR, srcG, srcB, colA, colR, colG, colB;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                // Zero coverage leaves the pixel untouched and skips all unpacking.
                if (previousOutput[variableID + i] == 0) continue;
                colA = (Byte)((wrapperList[address + i] >> 24) & 0xff);
                colR = (Byte)((wrapperList[address + i] >> 16) & 0xff);
                colG = (Byte)((wrapperList[address + i] >> 8) & 0xff);
                colB = (Byte)((wrapperList[address + i] >> 0) & 0xff);
                // At coverage 255, (x*255+255)>>8 equals x for every byte x, so this guard only
                // saves work. At lower coverage every channel is scaled. For example, channel 200
                // at coverage 128 gives (25600+255)>>8 = 100.
                if (previousOutput[variableID + i] < 0xff)
                {
                    colA = (Byte)((colA * previousOutput[variableID + i] + 0xff) >> 8);
                    colR = (Byte)((colR * previousOutput[variableID + i] + 0xff) >> 8);
                    colG = (Byte)((colG * previousOutput[variableID + i] + 0xff) >> 8);
                    colB = (Byte)((colB * previousOutput[variableID + i] + 0xff) >> 8);
                }
                // Coverage is nonzero at this point, so the scaled alpha is 0 only when the source
                // alpha itself is 0.
                if (colA == 0) continue;
                srcA = (Byte)((dataEnabled[wrapperDisposed + i] >> 24) & 0xff);
                srcR = (Byte)((dataEnabled[wrapperDisposed + i] >> 16) & 0xff);
                srcG = (Byte)((dataEnabled[wrapperDisposed + i] >> 8) & 0xff);
                srcB = (Byte)((dataEnabled[wrapperDisposed + i] >> 0) & 0xff);
                // preRem is the part of the destination its alpha leaves uncovered, and colRem the
                // same for the source. colormix is the product of the two alphas, which the
                // screen-style branch starts from.
                Byte preRem = (Byte)(0xff - srcA);
                Byte colRem = (Byte)(0xff - colA);
                int colormix = colA * srcA;
                // When 2*Sc < Sa the channel is 2*Sc*Dc + Sc*(255-Da) + Dc*(255-Sa). Otherwise it
                // is Sa*Da - 2*(Da-Dc)*(Sa-Sc) plus the same two terms. The >> 8 brings the
                // 255²-scale sum back to a byte. For example, opaque source 100 over opaque
                // destination 200 takes the first branch: 40000 >> 8 = 156.
                srcR = (Byte)(((2 * colR < colA ? 2 * colR * srcR + colR * preRem + srcR * colRem :
                   colormix - 2 * (srcA - srcR) * (colA - colR) + colR * preRem + srcR * colRem
                   + 0xff) >> 8));
                srcG = (Byte)(((2 * colG < colA ? 2 * colG * srcG + colG * preRem + srcG * colRem :
                   colormix - 2 * (srcA - srcG) * (colA - colG) + colG * preRem + srcG * colRem
                   + 0xff) >> 8));
                srcB = (Byte)(((2 * colB < colA ? 2 * colB * srcB + colB * preRem + srcB * colRem :
                   colormix - 2 * (srcA - srcB) * (colA - colB) + colB * preRem + srcB * colRem
                   + 0xff) >> 8));
                // Alpha union: 128 over 128 gives 128 + 128 - ((16384+255)>>8) = 192.
                srcA = (Byte)(colA + srcA - ((colA * srcA + 0xff) >> 8));
                dataEnabled[wrapperDisposed + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
            }
        }

        /// <summary>
        /// Solid-colour overload. One packed ARGB colour is applied under the mask. Its alpha is
        /// unpacked once, outside the loop; its colour is scaled by coverage on every pixel.
        /// </summary>
        internal override void ReduceTreeNode(Int32[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32 wrapperList, Byte[] address, Int32 previousOutput)
        {
            // The colour channels are extracted and scaled by coverage on each pixel, together
            // with the alpha, so that they stay in proportion to it.
            Byte srcA, srcR, srcG, srcB;
            Byte colA = (Byte)((wrapperList >> 24) & 0xff), colR, colG, colB, a1;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (address[previousOutput + i] == 0) continue;
                a1 = (Byte)((colA * address[previousOutput + i] + 0xff) >> 8);
                colR = (Byte)((((wrapperList >> 16) & 0xff) * address[previousOutput + i] + 0xff) >> 8);
                colG = (Byte)((((wrapperList >> 8) & 0xff) * address[previousOutput + i] + 0xff) >> 8);
                colB = (Byte)((((wrapperList >> 0) & 0xff) * address[previousOutput + i] + 0xff) >> 8);
                // This zero test comes after the colour scaling, but with coverage nonzero, a1 is
                // 0 only when the packed alpha is 0.
                if (a1 == 0) continue;
                srcA = (Byte)((dataEnabled[wrapperDisposed + i] >> 24) & 0xff);
                srcR = (Byte)((dataEnabled[wrapperDisposed + i] >> 16) & 0xff);
                srcG = (Byte)((dataEnabled[wrapperDisposed + i] >> 8) & 0xff);
                srcB = (Byte)((dataEnabled[wrapperDisposed + i] >> 0) & 0xff);
                Byte preRem = (Byte)(0xff - srcA);
                Byte colRem = (Byte)(0xff - a1);
                int colormix = a1 * srcA;
                srcR = (Byte)(((2 * colR < a1 ? 2 * colR * srcR + colR * preRem + srcR * colRem :
                   colormix - 2 * (srcA - srcR) * (a1 - colR) + colR * preRem + srcR * colRem
                   + 0xff) >> 8));
                srcG = (Byte)(((2 * colG < a1 ? 2 * colG * srcG + colG * preRem + srcG * colRem :
                   colormix - 2 * (srcA - srcG) * (a1 - colG) + colG * preRem + srcG * colRem
                   + 0xff) >> 8));
                srcB = (Byte)(((2 * colB < a1 ? 2 * colB * srcB + colB * preRem + srcB * colRem :
                   colormix - 2 * (srcA - srcB) * (a1 - colB) + colB * preRem + srcB * colRem
                   + 0xff) >> 8));
                srcA = (Byte)(a1 + srcA - ((a1 * srcA + 0xff) >> 8));
                dataEnabled[wrapperDisposed + i] = ((srcA) << 24) + ((srcR) << 16) + ((srcG) << 8) + (srcB);
            }
        }


        /// <summary>
        /// Four-byte R,G,B,A destination, with a per-pixel source in the same order at stride 4.
        /// Alpha is read from the fourth byte instead of bits 24–31.
        /// </summary>
        internal override void ReduceTreeNode(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Byte[] wrapperList, Int32 address, Byte[] previousOutput, Int32 variableID)
        {
            Byte srcA, srcR, srcG, srcB, colA, colR, colG, colB;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (previousOutput[variableID + i] == 0) continue;
                colR = wrapperList[address + 4 * i + 0];
                colG = wrapperList[address + 4 * i + 1];
                colB = wrapperList[address + 4 * i + 2];
                colA = wrapperList[address + 4 * i + 3];
                if (previousOutput[variableID + i] < 0xff)
                {
                    colA = (Byte)((colA * previousOutput[variableID + i] + 0xff) >> 8);
                    colR = (Byte)((colR * previousOutput[variableID + i] + 0xff) >> 8);
                    colG = (Byte)((colG * previousOutput[variableID + i] + 0xff) >> 8);
                    colB = (Byte)((colB * previousOutput[variableID + i] + 0xff) >> 8);
                }
                if (colA == 0) continue;
                srcR = dataEnabled[wrapperDisposed + 4 * i + 0];
                srcG = dataEnabled[wrapperDisposed + 4 * i + 1];
                srcB = dataEnabled[wrapperDisposed + 4 * i + 2];
                srcA = dataEnabled[wrapperDisposed + 4 * i + 3];
                Byte preRem = (Byte)(0xff - srcA);
                Byte colRem = (Byte)(0xff - colA);
                int colormix = colA * srcA;
                srcR = (Byte)(((2 * colR < colA ? 2 * colR * srcR + colR * preRem + srcR * colRem :
                   colormix - 2 * (srcA - srcR) * (colA - colR) + colR * preRem + srcR * colRem
                   + 0xff) >> 8));
                srcG = (Byte)(((2 * colG < colA ? 2 * colG * srcG + colG * preRem + srcG * colRem :
                   colormix - 2 * (srcA - srcG) * (colA - colG) + colG * preRem + srcG * colRem
                   + 0xff) >> 8));
                srcB = (Byte)(((2 * colB < colA ? 2 * colB * srcB + colB * preRem + srcB * colRem :
                   colormix - 2 * (srcA - srcB) * (colA - colB) + colB * preRem + srcB * colRem
                   + 0xff) >> 8));
                // The new alpha goes back to the fourth byte of the pixel, after the three colour
                // bytes.
                srcA = (Byte)(colA + srcA - ((colA * srcA + 0xff) >> 8));
                dataEnabled[wrapperDisposed + 4 * i + 0] = srcR;
                dataEnabled[wrapperDisposed + 4 * i + 1] = srcG;
                dataEnabled[wrapperDisposed + 4 * i + 2] = srcB;
                dataEnabled[wrapperDisposed + 4 * i + 3] = srcA;
            }
        }

        /// <summary>
        /// Single packed ARGB colour over four-byte R,G,B,A. Alpha comes from bits 24–31 and R, G,
        /// B from the lower bytes. Each is scaled by the pixel's coverage on every iteration.
        /// </summary>
        internal override void ReduceTreeNode(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32 wrapperList, Byte[] address, Int32 previousOutput)
        {
            Byte srcA, srcR, srcG, srcB;
            Byte colA = (Byte)((wrapperList >> 24) & 0xff), colR, colG, colB, a1;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (address[previousOutput + i] == 0) continue;
                a1 = (Byte)((colA * address[previousOutput + i] + 0xff) >> 8);
                colR = (Byte)((((wrapperList >> 16) & 0xff) * address[previousOutput + i] + 0xff) >> 8);
                colG = (Byte)((((wrapperList >> 8) & 0xff) * address[previousOutput + i] + 0xff) >> 8);
                colB = (Byte)((((wrapperList >> 0) & 0xff) * address[previousOutput + i] + 0xff) >> 8);
                if (a1 == 0) continue;
                srcR = dataEnabled[wrapperDisposed + 4 * i + 0];
                srcG = dataEnabled[wrapperDisposed + 4 * i + 1];
                srcB = dataEnabled[wrapperDisposed + 4 * i + 2];
                srcA = dataEnabled[wrapperDisposed + 4 * i + 3];
                Byte preRem = (Byte)(0xff - srcA);
                Byte colRem = (Byte)(0xff - a1);
                int colormix = a1 * srcA;
                srcR = (Byte)(((2 * colR < a1 ? 2 * colR * srcR + colR * preRem + srcR * colRem :
                   colormix - 2 * (srcA - srcR) * (a1 - colR) + colR * preRem + srcR * colRem
                   + 0xff) >> 8));
                srcG = (Byte)(((2 * colG < a1 ? 2 * colG * srcG + colG * preRem + srcG * colRem :
                   colormix - 2 * (srcA - srcG) * (a1 - colG) + colG * preRem + srcG * colRem
                   + 0xff) >> 8));
                srcB = (Byte)(((2 * colB < a1 ? 2 * colB * srcB + colB * preRem + srcB * colRem :
                   colormix - 2 * (srcA - srcB) * (a1 - colB) + colB * preRem + srcB * colRem
                   + 0xff) >> 8));
                srcA = (Byte)(a1 + srcA - ((a1 * srcA + 0xff) >> 8));
                dataEnabled[wrapperDisposed + 4 * i + 0] = srcR;
                dataEnabled[wrapperDisposed + 4 * i + 1] = srcG;
                dataEnabled[wrapperDisposed + 4 * i + 2] = srcB;
                dataEnabled[wrapperDisposed + 4 * i + 3] = srcA;
            }
        }

        /// <summary>
        /// Three-byte destination taken as opaque. alpha is fixed at 0xff, so preRem is 0 and the
        /// destination's uncovered term drops out. The source is four-byte R,G,B,A at stride 4. No
        /// alpha is written.
        /// </summary>
        internal override void BatchBuildStub(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Byte[] wrapperList, Int32 address, Byte[] previousOutput, Int32 variableID)
        {
            Byte alpha = 0xff;
            Byte red, green, blue, alpha2, redm, greenm, bluem;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (previousOutput[variableID + i] == 0) continue;
                redm = wrapperList[address + 4 * i + 0];
                greenm = wrapperList[address + 4 * i + 1];
                bluem = wrapperList[address + 4 * i + 2];
                alpha2 = wrapperList[address + 4 * i + 3];
                if (previousOutput[variableID + i] < 0xff)
                {
                    alpha2 = (Byte)((alpha2 * previousOutput[variableID + i] + 0xff) >> 8);
                    redm = (Byte)((redm * previousOutput[variableID + i] + 0xff) >> 8);
                    greenm = (Byte)((greenm * previousOutput[variableID + i] + 0xff) >> 8);
                    bluem = (Byte)((bluem * previousOutput[variableID + i] + 0xff) >> 8);
                }
                // An alpha of 0 after scaling skips the pixel. With coverage nonzero, that happens
                // only for a source alpha of 0.
                if (alpha2 == 0) continue;
                red = dataEnabled[wrapperDisposed + 3 * i + 0];
                green = dataEnabled[wrapperDisposed + 3 * i + 1];
                blue = dataEnabled[wrapperDisposed + 3 * i + 2];
                Byte preRem = (Byte)(0xff - alpha);
                Byte colRem = (Byte)(0xff - alpha2);
                // With the destination alpha fixed at 255, colormix is just the scaled source
                // alpha times 255. For example, source 100 at full alpha over destination 200
                // still gives 156.
                int colormix = alpha2 * alpha;
                red = (Byte)(((2 * redm < alpha2 ? 2 * redm * red + redm * preRem + red * colRem :
                   colormix - 2 * (alpha - red) * (alpha2 - redm) + redm * preRem + red * colRem
                   + 0xff) >> 8));
                green = (Byte)(((2 * greenm < alpha2 ? 2 * greenm * green + greenm * preRem + green * colRem :
                   colormix - 2 * (alpha - green) * (alpha2 - greenm) + greenm * preRem + green * colRem
                   + 0xff) >> 8));
                blue = (Byte)(((2 * bluem < alpha2 ? 2 * bluem * blue + bluem * preRem + blue * colRem :
                   colormix - 2 * (alpha - blue) * (alpha2 - bluem) + bluem * preRem + blue * colRem
                   + 0xff) >> 8));
                dataEnabled[wrapperDisposed + 3 * i + 0] = red;
                dataEnabled[wrapperDisposed + 3 * i + 1] = green;
                dataEnabled[wrapperDisposed + 3 * i + 2] = blue;
            }
        }

        /// <summary>
        /// Three-byte opaque destination with a single packed colour. The unpacked bytes are used
        /// in the roles the code gives them below, each scaled by the pixel's coverage.
        /// </summary>
        internal override void BatchBuildStub(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32 wrapperList, Byte[] address, Int32 previousOutput)
        {
            Byte alpha = 0xff;
            Byte red, green, blue;
            Byte redm = (Byte)((wrapperList >> 24) & 0xff), greenm, bluem, alphan, a1;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (address[previousOutput + i] == 0) continue;
                // a1, from bits 24–31, is the coverage-scaled alpha. greenm, bluem and alphan take
                // bits 16–23, 8–15 and 0–7 and are blended into red, green and blue in that order.
                a1 = (Byte)((redm * address[previousOutput + i] + 0xff) >> 8);
                greenm = (Byte)((((wrapperList >> 16) & 0xff) * address[previousOutput + i] + 0xff) >> 8);
                bluem = (Byte)((((wrapperList >> 8) & 0xff) * address[previousOutput + i] + 0xff) >> 8);
                alphan = (Byte)((((wrapperList >> 0) & 0xff) * address[previousOutput + i] + 0xff) >> 8);
                if (a1 == 0) continue;
                red = dataEnabled[wrapperDisposed + 3 * i + 0];
                green = dataEnabled[wrapperDisposed + 3 * i + 1];
                blue = dataEnabled[wrapperDisposed + 3 * i + 2];
                // preRem is always 0 here, because the destination alpha is fixed at 255.
                Byte preRem = (Byte)(0xff - alpha);
                Byte colRem = (Byte)(0xff - a1);
                int colormix = a1 * alpha;
                red = (Byte)(((2 * greenm < a1 ? 2 * greenm * red + greenm * preRem + red * colRem :
                   colormix - 2 * (alpha - red) * (a1 - greenm) + greenm * preRem + red * colRem
                   + 0xff) >> 8));
                green = (Byte)(((2 * bluem < a1 ? 2 * bluem * green + bluem * preRem + green * colRem :
                   colormix - 2 * (alpha - green) * (a1 - bluem) + bluem * preRem + green * colRem
                   + 0xff) >> 8));
                blue = (Byte)(((2 * alphan < a1 ? 2 * alphan * blue + alphan * preRem + blue * colRem :
                   colormix - 2 * (alpha - blue) * (a1 - alphan) + alphan * preRem + blue * colRem
                   + 0xff) >> 8));
                dataEnabled[wrapperDisposed + 3 * i + 0] = red;
                dataEnabled[wrapperDisposed + 3 * i + 1] = green;
                dataEnabled[wrapperDisposed + 3 * i + 2] = blue;
            }
        }

        /// <summary>
        /// One-byte destination taken as opaque. The source is two-byte pairs, with the value at
        /// the even index and its alpha at the odd one. Both are scaled by coverage only when
        /// coverage is below 0xff.
        /// </summary>
        internal override void FreeRegistry(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Byte[] wrapperList, Int32 address, Byte[] previousOutput, Int32 variableID)
        {
            Byte alpha = 0xff;
            Byte red, alpha2, redm;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (previousOutput[variableID + i] == 0) continue;
                redm = wrapperList[address + 2 * i + 0];
                alpha2 = wrapperList[address + 2 * i + 1];
                if (previousOutput[variableID + i] < 0xff)
                {
                    alpha2 = (Byte)((alpha2 * previousOutput[variableID + i] + 0xff) >> 8);
                    redm = (Byte)((redm * previousOutput[variableID + i] + 0xff) >> 8);
                }
                if (alpha2 == 0) continue;
                red = dataEnabled[wrapperDisposed + i];
                Byte preRem = (Byte)(0xff - alpha);
                Byte colRem = (Byte)(0xff - alpha2);
                int colormix = alpha2 * alpha;
                // For example, value 100 at alpha 255 over destination 50 takes the first branch:
                // 2*100*50 = 10000, and 10000 >> 8 = 39. Both uncovered terms are 0.
                red = (Byte)(((2 * redm < alpha2 ? 2 * redm * red + redm * preRem + red * colRem :
                   colormix - 2 * (alpha - red) * (alpha2 - redm) + redm * preRem + red * colRem
                   + 0xff) >> 8));
                dataEnabled[wrapperDisposed + i] = red;
            }
        }

        /// <summary>
        /// Single packed colour for a one-byte destination. redm, from bits 8–15, acts as the
        /// alpha. alphan, from bits 0–7, is the value blended in. Both are scaled by coverage when
        /// it is below 0xff.
        /// </summary>
        internal override void FreeRegistry(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32 wrapperList, Byte[] address, Int32 previousOutput)
        {
            Byte alpha = 0xff;
            Byte red;
            Byte redm, alphan;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (address[previousOutput + i] == 0) continue;
                redm = (Byte)((wrapperList >> 8) & 0xff);
                alphan = (Byte)((wrapperList >> 0) & 0xff);
                if (address[previousOutput + i] < 0xff)
                {
                    redm = (Byte)((redm * address[previousOutput + i] + 0xff) >> 8);
                    alphan = (Byte)((alphan * address[previousOutput + i] + 0xff) >> 8);
                }
                // redm is the alpha in this overload, so a value of 0 means nothing is drawn for
                // this pixel.
                if (redm == 0) continue;
                red = dataEnabled[wrapperDisposed + i];
                Byte preRem = (Byte)(0xff - alpha);
                Byte colRem = (Byte)(0xff - redm);
                int colormix = redm * alpha;
                // This is the same two-branch formula, with the destination alpha fixed at 255.
                // The branch is chosen by comparing twice the value byte against the scaled alpha.
                red = (Byte)(((2 * alphan < redm ? 2 * alphan * red + alphan * preRem + red * colRem :
                   colormix - 2 * (alpha - red) * (redm - alphan) + alphan * preRem + red * colRem
                   + 0xff) >> 8));
                dataEnabled[wrapperDisposed + i] = red;
            }
        }
    }
}
