/*
 * Composites source pixels onto destination buffers through a coverage mask using an overlay-style
 * blend. Where a destination channel is dark (2·Dc below Da), it takes a doubled multiply;
 * otherwise it takes a screen-like term, so the destination picks the branch for each channel.
 * Destinations that store alpha follow these steps: scale alpha by coverage, premultiply, blend,
 * form the union alpha, then divide colour back out. The opaque three-byte and one-byte
 * destinations instead premultiply the source first, scale colour and alpha by coverage, and use a
 * factored form of the same expression.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields; each override depends only on its arguments and writes into the destination
    /// array in place.
    /// </summary>
    internal class Teltanex : ProcessScope
    {
        public Teltanex() { }

        /// <summary>
        /// Same argument roles as the other packed-int form: destination and offset, pixel count,
        /// source and offset, then coverage bytes and their offset.
        /// </summary>
        internal override void JoinStream(int[] wrapperMap, int rootLog, int nextPath, int[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
        {
            byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA, srcR, srcG, srcB, srcPr, srcPg, srcPb;

            for (int index = 0; index < nextPath; index++)
            {
                if (nextCaption[containerToken + index] != 0)
                {
                    // Packed layout, with alpha in the top byte and blue in the bottom byte.
                    srcA = (byte)((windowPosition[managerPosition + index] >> 24) & 0xFF);
                    srcR = (byte)((windowPosition[managerPosition + index] >> 16) & 0xFF);
                    srcG = (byte)((windowPosition[managerPosition + index] >> 8) & 0xFF);
                    srcB = (byte)((windowPosition[managerPosition + index]) & 0xFF);

                    // Coverage 255 skips scaling, which gives the same value: (x·255+255)>>8
                    // equals x.
                    if (nextCaption[containerToken + index] < 255)
                    {
                        srcA = (byte)((srcA * nextCaption[containerToken + index] + 255) >> 8);
                    }

                    // A zero scaled alpha leaves the pixel untouched and keeps the later union
                    // alpha nonzero for the division.
                    if (srcA != 0)
                    {
                        srcPr = (byte)((srcR * srcA + 255) >> 8);
                        srcPg = (byte)((srcG * srcA + 255) >> 8);
                        srcPb = (byte)((srcB * srcA + 255) >> 8);

                        // The destination is read and premultiplied. The block below then blends
                        // each channel: if 2·Dp < Da, 2·Sp·Dp + Sp·(255−Da) + Dp·(255−Sa);
                        // otherwise Sp·(255+Da) + Dp·(255+Sa) − 2·Dp·Sp − Da·Sa, which expands
                        // Sa·Da − 2(Da−Dp)(Sa−Sp) plus the same two outer terms. Each result is
                        // then shifted right by 8.
                        dstA = (byte)((wrapperMap[rootLog + index] >> 24) & 0xFF);
                        dstR = (byte)((wrapperMap[rootLog + index] >> 16) & 0xFF);
                        dstG = (byte)((wrapperMap[rootLog + index] >> 8) & 0xFF);
                        dstB = (byte)((wrapperMap[rootLog + index]) & 0xFF);
                        dstPr = (byte)((dstR * dstA + 255) >> 8);
                        dstPg = (byte)((dstG * dstA + 255) >> 8);
                        dstPb = (byte)((dstB * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstR = (byte)((2 * dstPr < dstA ? 2 * srcPr * dstPr + srcPr * invDstA + dstPr * invSrcA : srcPr * (255 + dstA) + dstPr * (255 + srcA) - 2 * dstPr * srcPr - dstA * srcA + 255) >> 8); dstG = (byte)((2 * dstPg < dstA ? 2 * srcPg * dstPg + srcPg * invDstA + dstPg * invSrcA : srcPg * (255 + dstA) + dstPg * (255 + srcA) - 2 * dstPg * srcPg - dstA * srcA + 255) >> 8); dstB = (byte)((2 * dstPb < dstA ? 2 * srcPb * dstPb + srcPb * invDstA + dstPb * invSrcA : srcPb * (255 + dstA) + dstPb * (255 + srcA) - 2 * dstPb * srcPb - dstA * srcA + 255) >> 8); dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8)); dstR = (byte)System.Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA); dstG = (byte)System.Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA); dstB = (byte)System.Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA); }

                        // For opaque source 200 over opaque destination 100, 200 < 255 picks the
                        // first branch: 40000>>8 = 156. Over destination 200, the second branch
                        // gives 58975+255 = 59230, and >>8 gives 231. The union alpha and the
                        // division back to straight colour work as in the other blend, and the
                        // result is repacked as ARGB.
                        wrapperMap[rootLog + index] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form. Here all four channels are unpacked from windowPosition inside the
        /// loop, on every pixel.
        /// </summary>
        internal override void JoinStream(int[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
        {
            byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA, srcR, srcG, srcB, srcPr, srcPg, srcPb;

            for (int index = 0; index < nextPath; index++)
            {
                if (managerPosition[nextCaption + index] != 0)
                {
                    // Unpacking per pixel also resets srcA, which the coverage step below
                    // overwrites.
                    srcA = (byte)((windowPosition >> 24) & 0xFF);
                    srcR = (byte)((windowPosition >> 16) & 0xFF);
                    srcG = (byte)((windowPosition >> 8) & 0xFF);
                    srcB = (byte)((windowPosition) & 0xFF);

                    if (managerPosition[nextCaption + index] < 255)
                    {
                        srcA = (byte)((srcA * managerPosition[nextCaption + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcPr = (byte)((srcR * srcA + 255) >> 8);
                        srcPg = (byte)((srcG * srcA + 255) >> 8);
                        srcPb = (byte)((srcB * srcA + 255) >> 8);

                        dstA = (byte)((wrapperMap[rootLog + index] >> 24) & 0xFF);
                        dstR = (byte)((wrapperMap[rootLog + index] >> 16) & 0xFF);
                        dstG = (byte)((wrapperMap[rootLog + index] >> 8) & 0xFF);
                        dstB = (byte)((wrapperMap[rootLog + index]) & 0xFF);
                        dstPr = (byte)((dstR * dstA + 255) >> 8);
                        dstPg = (byte)((dstG * dstA + 255) >> 8);
                        dstPb = (byte)((dstB * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstR = (byte)((2 * dstPr < dstA ? 2 * srcPr * dstPr + srcPr * invDstA + dstPr * invSrcA : srcPr * (255 + dstA) + dstPr * (255 + srcA) - 2 * dstPr * srcPr - dstA * srcA + 255) >> 8); dstG = (byte)((2 * dstPg < dstA ? 2 * srcPg * dstPg + srcPg * invDstA + dstPg * invSrcA : srcPg * (255 + dstA) + dstPg * (255 + srcA) - 2 * dstPg * srcPg - dstA * srcA + 255) >> 8); dstB = (byte)((2 * dstPb < dstA ? 2 * srcPb * dstPb + srcPb * invDstA + dstPb * invSrcA : srcPb * (255 + dstA) + dstPb * (255 + srcA) - 2 * dstPb * srcPb - dstA * srcA + 255) >> 8); dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8)); dstR = (byte)System.Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA); dstG = (byte)System.Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA); dstB = (byte)System.Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA); }

                        wrapperMap[rootLog + index] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }


        /// <summary>
        /// Four-byte R,G,B,A buffers; pixel i starts at offset + 4·i, while coverage is one byte
        /// per pixel.
        /// </summary>
        internal override void JoinStream(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
        {
            byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA, srcR, srcG, srcB, srcPr, srcPg, srcPb;

            for (int index = 0; index < nextPath; index++)
            {
                if (nextCaption[containerToken + index] != 0)
                {
                    // Alpha is the fourth byte of each source pixel.
                    srcR = windowPosition[managerPosition + 4 * index];
                    srcG = windowPosition[managerPosition + 4 * index + 1];
                    srcB = windowPosition[managerPosition + 4 * index + 2];
                    srcA = windowPosition[managerPosition + 4 * index + 3];

                    if (nextCaption[containerToken + index] < 255)
                    {
                        srcA = (byte)((srcA * nextCaption[containerToken + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcPr = (byte)((srcR * srcA + 255) >> 8);
                        srcPg = (byte)((srcG * srcA + 255) >> 8);
                        srcPb = (byte)((srcB * srcA + 255) >> 8);

                        // Destination channels are in R, G, B, A order; the alpha byte feeds both
                        // the branch test and the union alpha.
                        dstR = wrapperMap[rootLog + 4 * index];
                        dstG = wrapperMap[rootLog + 4 * index + 1];
                        dstB = wrapperMap[rootLog + 4 * index + 2];
                        dstA = wrapperMap[rootLog + 4 * index + 3];
                        dstPr = (byte)((dstR * dstA + 255) >> 8);
                        dstPg = (byte)((dstG * dstA + 255) >> 8);
                        dstPb = (byte)((dstB * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstR = (byte)((2 * dstPr < dstA ? 2 * srcPr * dstPr + srcPr * invDstA + dstPr * invSrcA : srcPr * (255 + dstA) + dstPr * (255 + srcA) - 2 * dstPr * srcPr - dstA * srcA + 255) >> 8); dstG = (byte)((2 * dstPg < dstA ? 2 * srcPg * dstPg + srcPg * invDstA + dstPg * invSrcA : srcPg * (255 + dstA) + dstPg * (255 + srcA) - 2 * dstPg * srcPg - dstA * srcA + 255) >> 8); dstB = (byte)((2 * dstPb < dstA ? 2 * srcPb * dstPb + srcPb * invDstA + dstPb * invSrcA : srcPb * (255 + dstA) + dstPb * (255 + srcA) - 2 * dstPb * srcPb - dstA * srcA + 255) >> 8); dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8)); dstR = (byte)System.Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA); dstG = (byte)System.Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA); dstB = (byte)System.Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA); }

                        // Stored in the same order, with the union alpha last.
                        wrapperMap[rootLog + 4 * index] = dstR;
                        wrapperMap[rootLog + 4 * index + 1] = dstG;
                        wrapperMap[rootLog + 4 * index + 2] = dstB;
                        wrapperMap[rootLog + 4 * index + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// A solid packed-ARGB colour over a four-byte R,G,B,A destination, so the channel order
        /// differs between source and destination.
        /// </summary>
        internal override void JoinStream(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
        {
            byte dstA, dstR, dstG, dstB, dstPr, dstPg, dstPb, srcA, srcR, srcG, srcB, srcPr, srcPg, srcPb;

            for (int index = 0; index < nextPath; index++)
            {
                if (managerPosition[nextCaption + index] != 0)
                {
                    // Re-extracted per pixel, which also resets the coverage-scaled alpha.
                    srcA = (byte)((windowPosition >> 24) & 0xFF);
                    srcR = (byte)((windowPosition >> 16) & 0xFF);
                    srcG = (byte)((windowPosition >> 8) & 0xFF);
                    srcB = (byte)((windowPosition) & 0xFF);

                    if (managerPosition[nextCaption + index] < 255)
                    {
                        srcA = (byte)((srcA * managerPosition[nextCaption + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcPr = (byte)((srcR * srcA + 255) >> 8);
                        srcPg = (byte)((srcG * srcA + 255) >> 8);
                        srcPb = (byte)((srcB * srcA + 255) >> 8);

                        // Destination pixel i starts at rootLog + 4·i.
                        dstR = wrapperMap[rootLog + 4 * index];
                        dstG = wrapperMap[rootLog + 4 * index + 1];
                        dstB = wrapperMap[rootLog + 4 * index + 2];
                        dstA = wrapperMap[rootLog + 4 * index + 3];
                        dstPr = (byte)((dstR * dstA + 255) >> 8);
                        dstPg = (byte)((dstG * dstA + 255) >> 8);
                        dstPb = (byte)((dstB * dstA + 255) >> 8);

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); dstR = (byte)((2 * dstPr < dstA ? 2 * srcPr * dstPr + srcPr * invDstA + dstPr * invSrcA : srcPr * (255 + dstA) + dstPr * (255 + srcA) - 2 * dstPr * srcPr - dstA * srcA + 255) >> 8); dstG = (byte)((2 * dstPg < dstA ? 2 * srcPg * dstPg + srcPg * invDstA + dstPg * invSrcA : srcPg * (255 + dstA) + dstPg * (255 + srcA) - 2 * dstPg * srcPg - dstA * srcA + 255) >> 8); dstB = (byte)((2 * dstPb < dstA ? 2 * srcPb * dstPb + srcPb * invDstA + dstPb * invSrcA : srcPb * (255 + dstA) + dstPb * (255 + srcA) - 2 * dstPb * srcPb - dstA * srcA + 255) >> 8); dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8)); dstR = (byte)System.Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA); dstG = (byte)System.Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA); dstB = (byte)System.Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA); }

                        // The straight colour and union alpha are stored back in R, G, B, A order.
                        wrapperMap[rootLog + 4 * index] = dstR;
                        wrapperMap[rootLog + 4 * index + 1] = dstG;
                        wrapperMap[rootLog + 4 * index + 2] = dstB;
                        wrapperMap[rootLog + 4 * index + 3] = dstA;
                    }
                }
            }
        }


        /// <summary>
        /// Opaque three-byte destination. The colour is premultiplied by its alpha, and partial
        /// coverage scales R, G and B as well as alpha, so the colour stays premultiplied.
        /// </summary>
        internal override void PrintServer(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
        {
            // The source is read at 4·i and the destination at 3·i. The destination bytes serve
            // directly as premultiplied values, since dstA is 255, and no alpha is written. For
            // example, source R 200 with alpha 255 at coverage 128 becomes R 100 and alpha 128.
            // Over destination 100, the first branch gives 20000 + 100·127 = 32700, and >>8 gives
            // 127.
            byte dstA = 255; byte dstR, dstG, dstB, srcA, srcR, srcG, srcB; for (int index = 0; index < nextPath; index++) { if (nextCaption[containerToken + index] != 0) { srcR = windowPosition[managerPosition + 4 * index]; srcG = windowPosition[managerPosition + 4 * index + 1]; srcB = windowPosition[managerPosition + 4 * index + 2]; srcA = windowPosition[managerPosition + 4 * index + 3]; srcR = (byte)((srcR * srcA + 255) >> 8); srcG = (byte)((srcG * srcA + 255) >> 8); srcB = (byte)((srcB * srcA + 255) >> 8); if (nextCaption[containerToken + index] < 255) { srcR = (byte)((srcR * nextCaption[containerToken + index] + 255) >> 8); srcG = (byte)((srcG * nextCaption[containerToken + index] + 255) >> 8); srcB = (byte)((srcB * nextCaption[containerToken + index] + 255) >> 8); srcA = (byte)((srcA * nextCaption[containerToken + index] + 255) >> 8); } if (srcA != 0) { dstR = wrapperMap[rootLog + 3 * index]; dstG = wrapperMap[rootLog + 3 * index + 1]; dstB = wrapperMap[rootLog + 3 * index + 2]; { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); var alphaProduct = (srcA * dstA); dstR = (byte)((2 * dstR < dstA ? 2 * srcR * dstR + srcR * invDstA + dstR * invSrcA : alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255) >> 8); dstG = (byte)((2 * dstG < dstA ? 2 * srcG * dstG + srcG * invDstA + dstG * invSrcA : alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255) >> 8); dstB = (byte)((2 * dstB < dstA ? 2 * srcB * dstB + srcB * invDstA + dstB * invSrcA : alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255) >> 8); } wrapperMap[rootLog + 3 * index] = dstR; wrapperMap[rootLog + 3 * index + 1] = dstG; wrapperMap[rootLog + 3 * index + 2] = dstB; } } }
        }

        /// <summary>
        /// Solid-colour form of the opaque three-byte overlay. The colour is unpacked and
        /// premultiplied on every pixel inside the loop.
        /// </summary>
        internal override void PrintServer(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
        {
            byte dstA = 255;
            byte dstR, dstG, dstB, srcA, srcR, srcG, srcB;

            for (int index = 0; index < nextPath; index++)
            {
                if (managerPosition[nextCaption + index] != 0)
                {
                    srcA = (byte)((windowPosition >> 24) & 0xFF);
                    srcR = (byte)((windowPosition >> 16) & 0xFF);
                    srcG = (byte)((windowPosition >> 8) & 0xFF);
                    srcB = (byte)((windowPosition) & 0xFF);
                    // The source is premultiplied by its own alpha before coverage is applied.
                    srcR = (byte)((srcR * srcA + 255) >> 8);
                    srcG = (byte)((srcG * srcA + 255) >> 8);
                    srcB = (byte)((srcB * srcA + 255) >> 8);

                    // Coverage then scales colour and alpha by the same factor, so the colour
                    // stays premultiplied.
                    if (managerPosition[nextCaption + index] < 255)
                    {
                        srcR = (byte)((srcR * managerPosition[nextCaption + index] + 255) >> 8);
                        srcG = (byte)((srcG * managerPosition[nextCaption + index] + 255) >> 8);
                        srcB = (byte)((srcB * managerPosition[nextCaption + index] + 255) >> 8);
                        srcA = (byte)((srcA * managerPosition[nextCaption + index] + 255) >> 8);
                    }

                    // A source faded to zero alpha leaves the destination bytes as they were.
                    if (srcA != 0)
                    {
                        // Opaque destination bytes are used directly in the factored overlay, with
                        // alphaProduct equal to srcA·255.
                        dstR = wrapperMap[rootLog + 3 * index];
                        dstG = wrapperMap[rootLog + 3 * index + 1];
                        dstB = wrapperMap[rootLog + 3 * index + 2];

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); var alphaProduct = (srcA * dstA); dstR = (byte)((2 * dstR < dstA ? 2 * srcR * dstR + srcR * invDstA + dstR * invSrcA : alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255) >> 8); dstG = (byte)((2 * dstG < dstA ? 2 * srcG * dstG + srcG * invDstA + dstG * invSrcA : alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255) >> 8); dstB = (byte)((2 * dstB < dstA ? 2 * srcB * dstB + srcB * invDstA + dstB * invSrcA : alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255) >> 8); }

                        // Only the three colour bytes are written back; the destination stays
                        // opaque.
                        wrapperMap[rootLog + 3 * index] = dstR;
                        wrapperMap[rootLog + 3 * index + 1] = dstG;
                        wrapperMap[rootLog + 3 * index + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Opaque grey destination fed from a 2-byte grey-alpha source. Grey is premultiplied by
        /// alpha and scaled with coverage, just like alpha.
        /// </summary>
        internal override void DisableDevice(byte[] wrapperMap, int rootLog, int nextPath, byte[] windowPosition, int managerPosition, byte[] nextCaption, int containerToken)
        {
            // The fixed opaque alpha makes invDstA zero, so the Sc·(255−Da) term drops out of both
            // branches.
            byte dstA = 255;

            byte dstGray, srcA, srcGray;

            for (int index = 0; index < nextPath; index++)
            {
                if (nextCaption[containerToken + index] != 0)
                {
                    // Source pixel i is grey at managerPosition + 2·i, followed by alpha.
                    srcGray = windowPosition[managerPosition + 2 * index];
                    srcA = windowPosition[managerPosition + 2 * index + 1];
                    srcGray = (byte)((srcGray * srcA + 255) >> 8);

                    if (nextCaption[containerToken + index] < 255)
                    {
                        srcGray = (byte)((srcGray * nextCaption[containerToken + index] + 255) >> 8);
                        srcA = (byte)((srcA * nextCaption[containerToken + index] + 255) >> 8);
                    }

                    // Zero alpha after coverage skips the pixel.
                    if (srcA != 0)
                    {
                        // Destination grey is one byte per pixel and is used as already
                        // premultiplied, since its alpha is 255.
                        dstGray = wrapperMap[rootLog + index];

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); var alphaProduct = (srcA * dstA); dstGray = (byte)((2 * dstGray < dstA ? 2 * srcGray * dstGray + srcGray * invDstA + dstGray * invSrcA : alphaProduct - 2 * (dstA - dstGray) * (srcA - srcGray) + srcGray * invDstA + dstGray * invSrcA + 255) >> 8); }

                        // Only grey is stored; there is no alpha byte.
                        wrapperMap[rootLog + index] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey form: grey is the low byte and alpha bits 8 to 15 of windowPosition, both
        /// reread on every pixel.
        /// </summary>
        internal override void DisableDevice(byte[] wrapperMap, int rootLog, int nextPath, int windowPosition, byte[] managerPosition, int nextCaption)
        {
            byte dstA = 255;
            byte dstGray, srcA, srcGray;

            for (int index = 0; index < nextPath; index++)
            {
                if (managerPosition[nextCaption + index] != 0)
                {
                    srcA = (byte)((windowPosition >> 8) & 0xFF);
                    srcGray = (byte)((windowPosition) & 0xFF);
                    // Premultiplied before coverage, in the same order as the byte-source form.
                    srcGray = (byte)((srcGray * srcA + 255) >> 8);

                    // Coverage scales grey and alpha alike, keeping grey premultiplied.
                    if (managerPosition[nextCaption + index] < 255)
                    {
                        srcGray = (byte)((srcGray * managerPosition[nextCaption + index] + 255) >> 8);
                        srcA = (byte)((srcA * managerPosition[nextCaption + index] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // Destination grey is at rootLog + index, one byte per pixel.
                        dstGray = wrapperMap[rootLog + index];

                        { var invDstA = (byte)(255 - dstA); var invSrcA = (byte)(255 - srcA); var alphaProduct = (srcA * dstA); dstGray = (byte)((2 * dstGray < dstA ? 2 * srcGray * dstGray + srcGray * invDstA + dstGray * invSrcA : alphaProduct - 2 * (dstA - dstGray) * (srcA - srcGray) + srcGray * invDstA + dstGray * invSrcA + 255) >> 8); }

                        // The blended grey replaces the destination byte in place.
                        wrapperMap[rootLog + index] = dstGray;
                    }
                }
            }
        }
    }
}
