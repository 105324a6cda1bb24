/*
 * Composites source pixels onto a destination buffer in place, and every overload halves the
 * source alpha before blending, so even an opaque source covers only about half. Each overload
 * takes a destination array and start offset, a pixel count, a coverage byte array with its
 * offset, and either a per-pixel source array with its offset or one packed colour. The overloads
 * differ by destination layout: packed 32-bit ARGB integers, four-byte R,G,B,A, two-byte
 * value/alpha, one-byte values and three-byte R,G,B. Where the destination has alpha, the result
 * alpha is the union of both alphas and the colour weight is divided by it. Where it has none, the
 * colour is a plain linear mix.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds no fields, so an instance carries nothing from one call to the next and calls can come
    /// in any order.
    /// </summary>
    internal class DialogType : ConfigSerializer
    {
        public DialogType()
            : base()
        {
        }

        /// <summary>
        /// Per-pixel source for a packed ARGB integer destination. Coverage scales the source alpha
        /// first and the result is then halved. For example, alpha 200 at coverage 128 gives
        /// (200*128+255)&gt;&gt;8 = 100, then 50. Pixels whose final alpha is 0 are skipped and
        /// stay as they were.
        /// </summary>
        internal override void ReduceTreeNode(Int32[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32[] wrapperList, Int32 address, Byte[] previousOutput, Int32 variableID)
        {
            Byte srcA, srcR, srcG, srcB, colA, colR, colG, colB;
            Double alpha, alpha1, alpha2;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                // (a*m + 0xff) >> 8 stands in for a*m/255. At m = 255 it returns a unchanged for
                // every a from 0 to 255, because 255(a+1)/256 floors to a. This means full
                // coverage keeps the source alpha exactly.
                colA = (Byte)((((wrapperList[address + i] >> 24) & 0xff) * previousOutput[variableID + i] + 0xff) >> 8);
                colA = (Byte)(colA / 2);
                if (colA == 0) continue;
                if (colA == 0xff) dataEnabled[wrapperDisposed + i] = wrapperList[address + i];
                else
                {
                    colR = (Byte)((wrapperList[address + i] >> 16) & 0xff);
                    colG = (Byte)((wrapperList[address + i] >> 8) & 0xff);
                    colB = (Byte)((wrapperList[address + i] >> 0) & 0xff);
                    // The destination is unpacked channel by channel, so its own alpha takes part
                    // in the blend.
                    srcA = (Byte)((dataEnabled[wrapperDisposed + i] >> 24) & 0xff);
                    srcR = (Byte)((dataEnabled[wrapperDisposed + i] >> 16) & 0xff);
                    srcG = (Byte)((dataEnabled[wrapperDisposed + i] >> 8) & 0xff);
                    srcB = (Byte)((dataEnabled[wrapperDisposed + i] >> 0) & 0xff);
                    alpha2 = (Double)colA / 0xff;
                    // For a translucent destination the stored alpha becomes a1 + a2 - a1*a2. The
                    // source weight is then divided by that union, so the colour stays
                    // unpremultiplied. For example, destination alpha 128 (0.502) with source 127
                    // (0.498) gives a union of about 0.75, a stored alpha of 191 (the cast
                    // truncates 191.25) and a weight of about 0.664. A destination alpha of 0
                    // gives weight 1, so the colour is replaced. The union cannot be 0 here,
                    // because colA is nonzero.
                    if (srcA != 0xff)
                    {
                        alpha1 = (Double)srcA / 0xff;
                        alpha = alpha1 + alpha2 - alpha1 * alpha2;
                        srcA = (Byte)(alpha * 0xff);
                        alpha2 /= alpha;
                    }
                    // The final mix is dst*(1-w) + src*w per channel. The cast to Byte truncates
                    // toward zero.
                    alpha = 1 - alpha2;
                    srcB = (Byte)((Double)srcB * alpha + (Double)colB * alpha2);
                    srcG = (Byte)((Double)srcG * alpha + (Double)colG * alpha2);
                    srcR = (Byte)((Double)srcR * alpha + (Double)colR * alpha2);
                    // The channels are packed back into ARGB. An alpha of 128 or more shifted by
                    // 24 lands in the sign bit of the Int32, the same bit layout the input used.
                    dataEnabled[wrapperDisposed + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour over a packed destination. The colour bytes are unpacked once,
        /// before the loop. Only the alpha is rescaled per pixel, by that pixel's coverage byte,
        /// and then halved.
        /// </summary>
        internal override void ReduceTreeNode(Int32[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32 wrapperList, Byte[] address, Int32 previousOutput)
        {
            Byte srcA, srcR, srcG, srcB;
            Byte colA, a1, colR = (Byte)((wrapperList >> 16) & 0xff), colG = (Byte)((wrapperList >> 8) & 0xff), colB = (Byte)((wrapperList >> 0) & 0xff);
            Double alpha, alpha1, alpha2;
            colA = (Byte)((wrapperList >> 24) & 0xff);
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                // This uses the same integer approximation as the per-pixel overload, so coverage
                // 255 leaves colA unchanged before the halving.
                a1 = (Byte)((colA * address[previousOutput + i] + 0xff) >> 8);
                a1 = (Byte)(a1 / 2);
                if (a1 == 0) continue;
                if (a1 == 0xff) dataEnabled[wrapperDisposed + i] = wrapperList;
                else
                {
                    srcA = (Byte)((dataEnabled[wrapperDisposed + i] >> 24) & 0xff);
                    srcR = (Byte)((dataEnabled[wrapperDisposed + i] >> 16) & 0xff);
                    srcG = (Byte)((dataEnabled[wrapperDisposed + i] >> 8) & 0xff);
                    srcB = (Byte)((dataEnabled[wrapperDisposed + i] >> 0) & 0xff);
                    alpha2 = (Double)a1 / 0xff;
                    if (srcA != 0xff)
                    {
                        alpha1 = (Double)srcA / 0xff;
                        alpha = alpha1 + alpha2 - alpha1 * alpha2;
                        srcA = (Byte)(alpha * 0xff);
                        alpha2 /= alpha;
                    }
                    alpha = 1 - alpha2;
                    srcB = (Byte)((Double)srcB * alpha + (Double)colB * alpha2);
                    srcG = (Byte)((Double)srcG * alpha + (Double)colG * alpha2);
                    srcR = (Byte)((Double)srcR * alpha + (Double)colR * alpha2);
                    dataEnabled[wrapperDisposed + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
                }
            }
        }


        /// <summary>
        /// Four-byte R,G,B,A destination, with a per-pixel source in the same byte order at stride
        /// 4. Unlike the integer overloads, here the alpha is halved first and coverage is applied
        /// in double precision.
        /// </summary>
        internal override void ReduceTreeNode(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Byte[] wrapperList, Int32 address, Byte[] previousOutput, Int32 variableID)
        {
            Byte srcA, srcR, srcG, srcB, colA, colR, colG, colB;
            Double alpha, alpha1, alpha2;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                // Zero coverage skips the pixel before any source byte is read.
                if (previousOutput[variableID + i] == 0) continue;
                colA = wrapperList[address + 4 * i + 3];
                colA = (Byte)(colA / 2);
                if (colA == 0) continue;
                colR = wrapperList[address + 4 * i + 0];
                colG = wrapperList[address + 4 * i + 1];
                colB = wrapperList[address + 4 * i + 2];
                srcR = dataEnabled[wrapperDisposed + 4 * i + 0];
                srcG = dataEnabled[wrapperDisposed + 4 * i + 1];
                srcB = dataEnabled[wrapperDisposed + 4 * i + 2];
                srcA = dataEnabled[wrapperDisposed + 4 * i + 3];
                // The weight is coverage * (alpha/2) / 255². For example, alpha 255 at coverage
                // 255 gives 127/255 ≈ 0.498. Both factors are nonzero at this point, so the
                // division below never divides by zero.
                alpha2 = (Double)previousOutput[variableID + i] * (Double)colA / 0xff / 0xff;
                if (srcA != 0xff)
                {
                    alpha1 = (Double)srcA / 0xff;
                    alpha = alpha1 + alpha2 - alpha1 * alpha2;
                    srcA = (Byte)(alpha * 0xff);
                    alpha2 /= alpha;
                }
                alpha = 1 - alpha2;
                srcB = (Byte)((Double)srcB * alpha + (Double)colB * alpha2);
                srcG = (Byte)((Double)srcG * alpha + (Double)colG * alpha2);
                srcR = (Byte)((Double)srcR * alpha + (Double)colR * alpha2);
                dataEnabled[wrapperDisposed + 4 * i + 0] = srcR;
                dataEnabled[wrapperDisposed + 4 * i + 1] = srcG;
                dataEnabled[wrapperDisposed + 4 * i + 2] = srcB;
                dataEnabled[wrapperDisposed + 4 * i + 3] = srcA;
            }
        }

        /// <summary>
        /// Single packed ARGB colour over four-byte R,G,B,A. Alpha comes from bits 24–31 and R, G,
        /// B from the lower bytes. It is halved first, then scaled by coverage with the integer
        /// approximation. For example, alpha 255 at coverage 255 gives 127, then
        /// (127*255+255)&gt;&gt;8 = 127.
        /// </summary>
        internal override void ReduceTreeNode(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32 wrapperList, Byte[] address, Int32 previousOutput)
        {
            Byte srcA, srcR, srcG, srcB, colA;
            Byte colR = (Byte)((wrapperList >> 16) & 0xff), colG = (Byte)((wrapperList >> 8) & 0xff), colB = (Byte)((wrapperList >> 0) & 0xff);
            Double alpha, alpha1, alpha2;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (address[previousOutput + i] == 0) continue;
                // colA is rebuilt from the packed colour on each pixel, because the line below
                // overwrites it with the coverage-scaled value.
                colA = (Byte)((wrapperList >> 24) & 0xff);
                colA = (Byte)(colA / 2);
                if (colA == 0) continue;
                colA = (Byte)((colA * address[previousOutput + i] + 0xff) >> 8);
                if (colA == 0xff)
                {
                    dataEnabled[wrapperDisposed + 4 * i + 0] = colR;
                    dataEnabled[wrapperDisposed + 4 * i + 1] = colG;
                    dataEnabled[wrapperDisposed + 4 * i + 2] = colB;
                    dataEnabled[wrapperDisposed + 4 * i + 3] = colA;
                }
                else
                {
                    srcR = dataEnabled[wrapperDisposed + 4 * i + 0];
                    srcG = dataEnabled[wrapperDisposed + 4 * i + 1];
                    srcB = dataEnabled[wrapperDisposed + 4 * i + 2];
                    srcA = dataEnabled[wrapperDisposed + 4 * i + 3];
                    // The weight here comes straight from the already coverage-scaled byte, not
                    // from a double product of coverage and alpha.
                    alpha2 = (Double)colA / 0xff;
                    if (srcA != 0xff)
                    {
                        alpha1 = (Double)srcA / 0xff;
                        alpha = alpha1 + alpha2 - alpha1 * alpha2;
                        srcA = (Byte)(alpha * 0xff);
                        alpha2 /= alpha;
                    }
                    alpha = 1 - alpha2;
                    srcB = (Byte)((Double)srcB * alpha + (Double)colB * alpha2);
                    srcG = (Byte)((Double)srcG * alpha + (Double)colG * alpha2);
                    srcR = (Byte)((Double)srcR * alpha + (Double)colR * alpha2);
                    dataEnabled[wrapperDisposed + 4 * i + 0] = srcR;
                    dataEnabled[wrapperDisposed + 4 * i + 1] = srcG;
                    dataEnabled[wrapperDisposed + 4 * i + 2] = srcB;
                    dataEnabled[wrapperDisposed + 4 * i + 3] = srcA;
                }
            }
        }

        /// <summary>
        /// One-byte destination with no alpha of its own. The source is stored as two-byte pairs,
        /// with the value at the even index and its alpha at the odd one. The mix is a plain lerp
        /// with weight coverage*(alpha/2)/255². For example, destination 0, value 200, alpha 255
        /// and coverage 255 give w ≈ 0.498 and a result of (Byte)99.6 = 99.
        /// </summary>
        internal override void FreeRegistry(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Byte[] wrapperList, Int32 address, Byte[] previousOutput, Int32 variableID)
        {
            Byte dstA, colA, colR;
            Double alpha, alpha2;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (previousOutput[variableID + i] == 0) continue;
                colA = wrapperList[address + 2 * i + 1];
                colA = (Byte)(colA / 2);
                if (colA == 0) continue;
                colR = wrapperList[address + 2 * i];
                dstA = dataEnabled[wrapperDisposed + i];
                alpha2 = (Double)previousOutput[variableID + i] * (Double)colA / 0xff / 0xff;
                alpha = 1 - alpha2;
                dstA = (Byte)((Double)dstA * alpha + (Double)colR * alpha2);
                dataEnabled[wrapperDisposed + i] = dstA;
            }
        }

        /// <summary>
        /// Single packed colour for the one-byte destination. Bits 8–15 act as the alpha and are
        /// halved. Bits 0–7 are the value mixed in. Bits 16–31 are not read.
        /// </summary>
        internal override void FreeRegistry(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32 wrapperList, Byte[] address, Int32 previousOutput)
        {
            Byte dstA, halfA;
            Byte colR = (Byte)((wrapperList >> 8) & 0xff), colG = (Byte)((wrapperList >> 0) & 0xff);
            Double alpha, alpha2;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (address[previousOutput + i] == 0) continue;
                // halfA depends only on the packed colour, so it has the same value on every
                // pixel. When the alpha byte is 0 or 1, every pixel is skipped.
                halfA = (Byte)(colR / 2);
                if (halfA == 0) continue;
                dstA = dataEnabled[wrapperDisposed + i];
                alpha2 = (Double)address[previousOutput + i] * (Double)halfA / 0xff / 0xff;
                alpha = 1 - alpha2;
                dstA = (Byte)((Double)dstA * alpha + (Double)colG * alpha2);
                dataEnabled[wrapperDisposed + i] = dstA;
            }
        }

        /// <summary>
        /// Two-byte destination holding value then alpha, with a source in two-byte value/alpha
        /// pairs. It follows the same union-and-renormalise steps as the four-byte path, but with
        /// one colour channel.
        /// </summary>
        internal override void SavePage(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Byte[] wrapperList, Int32 address, Byte[] previousOutput, Int32 variableID)
        {
            Byte srcA, srcR, colA, colR;
            Double alpha, alpha1, alpha2;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (previousOutput[variableID + i] == 0) continue;
                colA = wrapperList[address + 2 * i + 1];
                colA = (Byte)(colA / 2);
                if (colA == 0) continue;
                colR = wrapperList[address + 2 * i];
                srcR = dataEnabled[wrapperDisposed + 2 * i + 0];
                srcA = dataEnabled[wrapperDisposed + 2 * i + 1];
                // The weight is coverage times the halved source alpha, scaled to 0..1 by dividing
                // by 255 twice.
                alpha2 = (Double)previousOutput[variableID + i] * (Double)colA / 0xff / 0xff;
                if (srcA != 0xff)
                {
                    alpha1 = (Double)srcA / 0xff;
                    alpha = alpha1 + alpha2 - alpha1 * alpha2;
                    srcA = (Byte)(alpha * 0xff);
                    alpha2 /= alpha;
                }
                alpha = 1 - alpha2;
                srcR = (Byte)((Double)srcR * alpha + (Double)colR * alpha2);
                dataEnabled[wrapperDisposed + 2 * i + 0] = srcR;
                dataEnabled[wrapperDisposed + 2 * i + 1] = srcA;
            }
        }


        /// <summary>
        /// Single packed colour for the two-byte destination. Bits 8–15 serve as the alpha and are
        /// halved. Bits 0–7 are the value written into the destination's first byte.
        /// </summary>
        internal override void SavePage(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32 wrapperList, Byte[] address, Int32 previousOutput)
        {
            Byte srcA, srcR;
            Byte colA, colR = (Byte)((wrapperList >> 8) & 0xff), colG = (Byte)((wrapperList >> 0) & 0xff);
            Double alpha, alpha1, alpha2;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (address[previousOutput + i] == 0) continue;
                colA = (Byte)(colR / 2);
                if (colA == 0) continue;
                srcR = dataEnabled[wrapperDisposed + 2 * i + 0];
                srcA = dataEnabled[wrapperDisposed + 2 * i + 1];
                alpha2 = (Double)address[previousOutput + i] * (Double)colA / 0xff / 0xff;
                if (srcA != 0xff)
                {
                    alpha1 = (Double)srcA / 0xff;
                    alpha = alpha1 + alpha2 - alpha1 * alpha2;
                    srcA = (Byte)(alpha * 0xff);
                    alpha2 /= alpha;
                }
                alpha = 1 - alpha2;
                srcR = (Byte)((Double)srcR * alpha + (Double)colG * alpha2);
                dataEnabled[wrapperDisposed + 2 * i + 0] = srcR;
                dataEnabled[wrapperDisposed + 2 * i + 1] = srcA;
            }
        }

        /// <summary>
        /// Three-byte R,G,B destination, treated as opaque: no alpha is read or written and each
        /// channel is a straight lerp. The source is four-byte R,G,B,A read at stride 4, while the
        /// destination advances at stride 3.
        /// </summary>
        internal override void BatchBuildStub(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Byte[] wrapperList, Int32 address, Byte[] previousOutput, Int32 variableID)
        {
            Byte srcR, srcG, srcB, colA, colR, colG, colB;
            Double alpha, alpha2;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (previousOutput[variableID + i] == 0) continue;
                colA = wrapperList[address + 4 * i + 3];
                colA = (Byte)(colA / 2);
                if (colA == 0) continue;
                colR = wrapperList[address + 4 * i + 0];
                colG = wrapperList[address + 4 * i + 1];
                colB = wrapperList[address + 4 * i + 2];
                srcR = dataEnabled[wrapperDisposed + 3 * i + 0];
                srcG = dataEnabled[wrapperDisposed + 3 * i + 1];
                srcB = dataEnabled[wrapperDisposed + 3 * i + 2];
                // The weight is coverage * (alpha/2) / 255². With an opaque destination there is
                // no union step, so this weight is used as is.
                alpha2 = (Double)previousOutput[variableID + i] * (Double)colA / 0xff / 0xff;
                alpha = 1 - alpha2;
                srcB = (Byte)((Double)srcB * alpha + (Double)colB * alpha2);
                srcG = (Byte)((Double)srcG * alpha + (Double)colG * alpha2);
                srcR = (Byte)((Double)srcR * alpha + (Double)colR * alpha2);
                dataEnabled[wrapperDisposed + 3 * i + 0] = srcR;
                dataEnabled[wrapperDisposed + 3 * i + 1] = srcG;
                dataEnabled[wrapperDisposed + 3 * i + 2] = srcB;
            }
        }

        /// <summary>
        /// Single packed ARGB colour over three-byte R,G,B. Alpha comes from bits 24–31 and R, G, B
        /// from bits 16–23, 8–15 and 0–7. The destination is again treated as opaque.
        /// </summary>
        internal override void BatchBuildStub(Byte[] dataEnabled, Int32 wrapperDisposed, Int32 wrapperHandle, Int32 wrapperList, Byte[] address, Int32 previousOutput)
        {
            Byte srcR, srcG, srcB, halfA;
            Byte colA = (Byte)((wrapperList >> 24) & 0xff), colR = (Byte)((wrapperList >> 16) & 0xff), colG = (Byte)((wrapperList >> 8) & 0xff), colB = (Byte)((wrapperList >> 0) & 0xff);
            Double alpha, alpha2;
            for (Int32 i = 0; i < wrapperHandle; ++i)
            {
                if (address[previousOutput + i] == 0) continue;
                // This halved alpha is the same on every pixel. Only the coverage byte changes the
                // weight from one pixel to the next.
                halfA = (Byte)(colA / 2);
                if (halfA == 0) continue;
                srcR = dataEnabled[wrapperDisposed + 3 * i + 0];
                srcG = dataEnabled[wrapperDisposed + 3 * i + 1];
                srcB = dataEnabled[wrapperDisposed + 3 * i + 2];
                alpha2 = (Double)address[previousOutput + i] * (Double)halfA / 0xff / 0xff;
                alpha = 1 - alpha2;
                srcB = (Byte)((Double)srcB * alpha + (Double)colB * alpha2);
                srcG = (Byte)((Double)srcG * alpha + (Double)colG * alpha2);
                srcR = (Byte)((Double)srcR * alpha + (Double)colR * alpha2);
                dataEnabled[wrapperDisposed + 3 * i + 0] = srcR;
                dataEnabled[wrapperDisposed + 3 * i + 1] = srcG;
                dataEnabled[wrapperDisposed + 3 * i + 2] = srcB;
            }
        }
    }
}
