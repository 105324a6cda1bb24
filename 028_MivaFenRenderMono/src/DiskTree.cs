/*
 * Composites a source into a destination scan run with a darkening blend. Where both are present,
 * each channel takes the smaller of the source and destination colors, each cross-weighted by the
 * other's alpha; the parts not covered by the other keep their own color. Every method first
 * scales the source by the 8-bit mask, skips the pixel if the scaled alpha is zero, then applies
 * an integer formula that divides by 255 through (x+255)>>8. Methods cover packed ints, 4-byte,
 * 3-byte and 1-byte pixels, each with an array-source and a single-color overload. Destinations
 * are updated in place, and nothing is kept between calls.
 */
namespace MivaFen.Render.Mono
{
    using System;

    // Formula with precise alpha handling
    // Binary operation with division by 255 - uses approximation (a * b + 255) >> 8

    internal class DiskTree : SolutionService
    {
        public DiskTree():base(){ }

        /// <summary>
        /// Packed ints hold A,R,G,B from high byte to low; destination, source and mask are each
        /// indexed at their own start offset plus x.
        /// </summary>
        internal override void NavigateCondition(Int32[] nameDisposed, int filterAvailable, int reasonDisposed, Int32[] rootFont, int lockDisposed, Byte[] parentOutput, int sessionHandle)
        //destination-nameDisposed,source-rootFont,mask-mask
        {
            Byte dstA, dstR, dstG, dstB;
            Byte srcA, srcR, srcG, srcB;

            for (int x = 0; x < reasonDisposed; x++)
            {
                // A zero mask skips the pixel without reading the source.
                if (parentOutput[sessionHandle + x] != 0)
                {
                    srcA = (Byte)((rootFont[lockDisposed + x] >> 24) & 0xff);
                    srcR = (Byte)((rootFont[lockDisposed + x] >> 16) & 0xff);
                    srcG = (Byte)((rootFont[lockDisposed + x] >> 8) & 0xff);
                    srcB = (Byte)((rootFont[lockDisposed + x] >> 0) & 0xff);

                    #region //source
                    // Scales all four source bytes by the mask with (v*m+255)>>8. Mask 255 is
                    // skipped because this rounding maps every v to itself at m = 255: v = 200
                    // gives 51255>>8 = 200. Traced with m = 128: alpha 255 becomes 32895>>8 = 128.
                    if (parentOutput[sessionHandle + x] != 255)
                    {
                        srcA = (Byte)((srcA * parentOutput[sessionHandle + x] + 255) >> 8);
                        srcR = (Byte)((srcR * parentOutput[sessionHandle + x] + 255) >> 8);
                        srcG = (Byte)((srcG * parentOutput[sessionHandle + x] + 255) >> 8);
                        srcB = (Byte)((srcB * parentOutput[sessionHandle + x] + 255) >> 8);
                    }
                    #endregion

                    // A source that becomes fully transparent after masking changes nothing.
                    if (srcA != 0)
                    {
                        dstA = (Byte)((nameDisposed[filterAvailable + x] >> 24) & 0xff);
                        dstR = (Byte)((nameDisposed[filterAvailable + x] >> 16) & 0xff);
                        dstG = (Byte)((nameDisposed[filterAvailable + x] >> 8) & 0xff);
                        dstB = (Byte)((nameDisposed[filterAvailable + x] >> 0) & 0xff);

                        #region //math
                        // tempInvA is the part of the source not covered by the destination, and
                        // tempInvSA the part of the destination not covered by the source.
                        byte tempInvA = (Byte)(255 - dstA);
                        byte tempInvSA = (Byte)(255 - srcA);
                        // The whole sum is shifted, because + binds tighter than >>. Traced with
                        // both alphas 255: only the Min term remains, so src 200 over dst 100
                        // gives (25500+255)>>8 = 100, the darker value. With no color channel
                        // larger than its alpha, the sum stays at most 65280, which shifts to 255.
                        dstR = (Byte)(Math.Min(srcR * dstA, dstR * srcA) + srcR * tempInvA + dstR * tempInvSA + 255 >> 8);
                        dstG = (Byte)(Math.Min(srcG * dstA, dstG * srcA) + srcG * tempInvA + dstG * tempInvSA + 255 >> 8);
                        dstB = (Byte)(Math.Min(srcB * dstA, dstB * srcA) + srcB * tempInvA + dstB * tempInvSA + 255 >> 8);
                        // The result alpha is the union sA+dA-sA*dA/255. Traced: 128 and 128 give
                        // 256-(16639>>8) = 256-64 = 192. An opaque destination stays 255, since
                        // (sA*255+255)>>8 equals sA.
                        dstA = (Byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                        #endregion

                        // Packs back in the A,R,G,B layout it was read from.
                        nameDisposed[filterAvailable + x] = (Int32)(dstA << 24 | dstR << 16 | dstG << 8 | dstB);
                    }


                }
            }
        }

        /// <summary>
        /// Single packed color form of the blend above, with the mask array lockDisposed starting
        /// at parentOutput.
        /// </summary>
        internal override void NavigateCondition(Int32[] nameDisposed, int filterAvailable, int reasonDisposed, Int32 rootFont, Byte[] lockDisposed, int parentOutput)
        {

            Byte dstA, dstR, dstG, dstB;
            Byte srcA, srcR, srcG, srcB;

            for (int x = 0; x < reasonDisposed; x++)
            {
                if (lockDisposed[parentOutput + x] != 0)
                {
                    // Unpacked inside the loop because the mask scaling below overwrites these
                    // locals; unpacking once before the loop would compound one pixel's mask into
                    // the next.
                    srcA = (Byte)((rootFont >> 24) & 0xff);
                    srcR = (Byte)((rootFont >> 16) & 0xff);
                    srcG = (Byte)((rootFont >> 8) & 0xff);
                    srcB = (Byte)((rootFont >> 0) & 0xff);

                    #region //source
                    if (lockDisposed[parentOutput + x] != 255)
                    {
                        srcA = (Byte)((srcA * lockDisposed[parentOutput + x] + 255) >> 8);
                        srcR = (Byte)((srcR * lockDisposed[parentOutput + x] + 255) >> 8);
                        srcG = (Byte)((srcG * lockDisposed[parentOutput + x] + 255) >> 8);
                        srcB = (Byte)((srcB * lockDisposed[parentOutput + x] + 255) >> 8);
                    }
                    #endregion

                    if (srcA != 0)
                    {
                        dstA = (Byte)((nameDisposed[filterAvailable + x] >> 24) & 0xff);
                        dstR = (Byte)((nameDisposed[filterAvailable + x] >> 16) & 0xff);
                        dstG = (Byte)((nameDisposed[filterAvailable + x] >> 8) & 0xff);
                        dstB = (Byte)((nameDisposed[filterAvailable + x] >> 0) & 0xff);

                        #region //math
                        byte tempInvA = (Byte)(255 - dstA);
                        byte tempInvSA = (Byte)(255 - srcA);
                        dstR = (Byte)(Math.Min(srcR * dstA, dstR * srcA) + srcR * tempInvA + dstR * tempInvSA + 255 >> 8);
                        dstG = (Byte)(Math.Min(srcG * dstA, dstG * srcA) + srcG * tempInvA + dstG * tempInvSA + 255 >> 8);
                        dstB = (Byte)(Math.Min(srcB * dstA, dstB * srcA) + srcB * tempInvA + dstB * tempInvSA + 255 >> 8);
                        dstA = (Byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                        #endregion

                        nameDisposed[filterAvailable + x] = (Int32)(dstA << 24 | dstR << 16 | dstG << 8 | dstB);
                    }


                }
            }
        }

        /// <summary>
        /// Four-byte form with B,G,R,A order for both arrays. Pixel x is at offset + 4*x and its
        /// mask byte at sessionHandle + x; the math matches the packed form.
        /// </summary>
        internal override void NavigateCondition(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Byte[] rootFont, int lockDisposed, Byte[] parentOutput, int sessionHandle)
        {
            Byte dstA, dstR, dstG, dstB;
            Byte srcA, srcR, srcG, srcB;

            for (int x = 0; x < reasonDisposed; x++)
            {
                if (parentOutput[sessionHandle + x] != 0)
                {
                    srcB = rootFont[lockDisposed + 4 * x];
                    srcG = rootFont[lockDisposed + 4 * x + 1];
                    srcR = rootFont[lockDisposed + 4 * x + 2];
                    srcA = rootFont[lockDisposed + 4 * x + 3];

                    #region //source
                    if (parentOutput[sessionHandle + x] != 255)
                    {
                        srcA = (Byte)((srcA * parentOutput[sessionHandle + x] + 255) >> 8);
                        srcR = (Byte)((srcR * parentOutput[sessionHandle + x] + 255) >> 8);
                        srcG = (Byte)((srcG * parentOutput[sessionHandle + x] + 255) >> 8);
                        srcB = (Byte)((srcB * parentOutput[sessionHandle + x] + 255) >> 8);
                    }
                    #endregion

                    if (srcA != 0)
                    {
                        dstB = nameDisposed[filterAvailable + 4 * x];
                        dstG = nameDisposed[filterAvailable + 4 * x + 1];
                        dstR = nameDisposed[filterAvailable + 4 * x + 2];
                        dstA = nameDisposed[filterAvailable + 4 * x + 3];

                        #region //math
                        byte tempInvA = (Byte)(255 - dstA);
                        byte tempInvSA = (Byte)(255 - srcA);
                        dstR = (Byte)(Math.Min(srcR * dstA, dstR * srcA) + srcR * tempInvA + dstR * tempInvSA + 255 >> 8);
                        dstG = (Byte)(Math.Min(srcG * dstA, dstG * srcA) + srcG * tempInvA + dstG * tempInvSA + 255 >> 8);
                        dstB = (Byte)(Math.Min(srcB * dstA, dstB * srcA) + srcB * tempInvA + dstB * tempInvSA + 255 >> 8);
                        dstA = (Byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                        #endregion

                        // Written back in the B,G,R,A order they were read.
                        nameDisposed[filterAvailable + 4 * x] = dstB;
                        nameDisposed[filterAvailable + 4 * x + 1] = dstG;
                        nameDisposed[filterAvailable + 4 * x + 2] = dstR;
                        nameDisposed[filterAvailable + 4 * x + 3] = dstA;
                    }
                }
			}
        }

        /// <summary>
        /// Single-color 4-byte form. The destination bytes here are read and written as R,G,B,A at
        /// offsets 0 to 3, not the B,G,R,A of the array overload. The color is unpacked for each
        /// pixel for the same reason as in the packed form.
        /// </summary>
        internal override void NavigateCondition(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Int32 rootFont, Byte[] lockDisposed, int parentOutput)
        {
            Byte dstA, dstR, dstG, dstB;
            Byte srcA, srcR, srcG, srcB;

            for (int x = 0; x < reasonDisposed; x++)
            {
                if (lockDisposed[parentOutput + x] != 0)
                {
                    srcA = (Byte)((rootFont >> 24) & 0xff);
                    srcR = (Byte)((rootFont >> 16) & 0xff);
                    srcG = (Byte)((rootFont >> 8) & 0xff);
                    srcB = (Byte)((rootFont >> 0) & 0xff);

                    #region //source
                    if (lockDisposed[parentOutput + x] != 255)
                    {
                        srcA = (Byte)((srcA * lockDisposed[parentOutput + x] + 255) >> 8);
                        srcR = (Byte)((srcR * lockDisposed[parentOutput + x] + 255) >> 8);
                        srcG = (Byte)((srcG * lockDisposed[parentOutput + x] + 255) >> 8);
                        srcB = (Byte)((srcB * lockDisposed[parentOutput + x] + 255) >> 8);
                    }
                    #endregion

                    if (srcA != 0)
                    {
                        dstR = nameDisposed[filterAvailable + 4 * x];
                        dstG = nameDisposed[filterAvailable + 4 * x + 1];
                        dstB = nameDisposed[filterAvailable + 4 * x + 2];
                        dstA = nameDisposed[filterAvailable + 4 * x + 3];

                        #region //math
                        byte tempInvA = (Byte)(255 - dstA);
                        byte tempInvSA = (Byte)(255 - srcA);
                        dstR = (Byte)(Math.Min(srcR * dstA, dstR * srcA) + srcR * tempInvA + dstR * tempInvSA + 255 >> 8);
                        dstG = (Byte)(Math.Min(srcG * dstA, dstG * srcA) + srcG * tempInvA + dstG * tempInvSA + 255 >> 8);
                        dstB = (Byte)(Math.Min(srcB * dstA, dstB * srcA) + srcB * tempInvA + dstB * tempInvSA + 255 >> 8);
                        dstA = (Byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
                        #endregion

                        nameDisposed[filterAvailable + 4 * x] = dstR;
                        nameDisposed[filterAvailable + 4 * x + 1] = dstG;
                        nameDisposed[filterAvailable + 4 * x + 2] = dstB;
                        nameDisposed[filterAvailable + 4 * x + 3] = dstA;
                    }


                }
            }
        }
        /// <summary>
        /// Three-byte B,G,R destination without alpha, fed from a 4-byte B,G,R,A source. The source
        /// alpha is held in the local dstA and scaled by the mask along with the color bytes.
        /// </summary>
        internal override void ConnectActivity(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Byte[] rootFont, int lockDisposed, Byte[] parentOutput, int sessionHandle)
        {

			Byte dstB, dstG, dstR, dstA;
            Byte srcB, srcG, srcR;

            for (int x = 0; x < reasonDisposed; x++)
            {
                if (parentOutput[sessionHandle + x] != 0)
                {
                    srcB = rootFont[lockDisposed + 4 * x];
                    srcG = rootFont[lockDisposed + 4 * x + 1];
                    srcR = rootFont[lockDisposed + 4 * x + 2];
                    dstA = rootFont[lockDisposed + 4 * x + 3];


                    if (parentOutput[sessionHandle + x] != 255)
                    {
                        dstA = (Byte)((dstA * parentOutput[sessionHandle + x] + 255) >> 8);
                        srcR = (Byte)((srcR * parentOutput[sessionHandle + x] + 255) >> 8);
                        srcG = (Byte)((srcG * parentOutput[sessionHandle + x] + 255) >> 8);
                        srcB = (Byte)((srcB * parentOutput[sessionHandle + x] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        dstB = nameDisposed[filterAvailable + 3 * x];
                        dstG = nameDisposed[filterAvailable + 3 * x + 1];
                        dstR = nameDisposed[filterAvailable + 3 * x + 2];

                        // With srcA fixed at 255 the formula runs as if the destination were
                        // opaque, so tempInvA is 0 and the src*tempInvA term drops out.
                        byte srcA = 255;

                        byte tempInvA = (Byte)(255 - srcA);
                        byte tempInvSA = (Byte)(255 - dstA);
                        // This reduces to min(255*src, a*dst) + (255-a)*dst, shifted, where a is
                        // the masked source alpha. Traced: a = 255, src 200, dst 100 gives
                        // (25500+255)>>8 = 100.
                        dstR = (Byte)(Math.Min(srcR * srcA, dstR * dstA) + srcR * tempInvA + dstR * tempInvSA + 255 >> 8);
                        dstG = (Byte)(Math.Min(srcG * srcA, dstG * dstA) + srcG * tempInvA + dstG * tempInvSA + 255 >> 8);
                        dstB = (Byte)(Math.Min(srcB * srcA, dstB * dstA) + srcB * tempInvA + dstB * tempInvSA + 255 >> 8);
                        nameDisposed[filterAvailable + 3 * x] = dstB;
                        nameDisposed[filterAvailable + 3 * x + 1] = dstG;
                        nameDisposed[filterAvailable + 3 * x + 2] = dstR;
                    }


                }
			}
        }

        /// <summary>
        /// Single-color three-byte form. Destination bytes are R,G,B at offsets 0 to 2, and srcAa
        /// fixed at 255 treats them as opaque, as in the array overload.
        /// </summary>
        internal override void ConnectActivity(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Int32 rootFont, Byte[] lockDisposed, int parentOutput)
        //destination only 24bpp

        {

			Byte dstB, dstG, dstR;
            Byte srcA, srcR, srcG, srcB;

            for (int x = 0; x < reasonDisposed; x++)
            {
                if (lockDisposed[parentOutput + x] != 0)
                {
                    // Re-read for each pixel because the mask scaling below overwrites these
                    // locals.
                    srcA = (Byte)((rootFont >> 24) & 0xff);
                    srcR = (Byte)((rootFont >> 16) & 0xff);
                    srcG = (Byte)((rootFont >> 8) & 0xff);
                    srcB = (Byte)((rootFont >> 0) & 0xff);

                    #region //source
                    if (lockDisposed[parentOutput + x] != 255)
                    {
                        srcA = (Byte)((srcA * lockDisposed[parentOutput + x] + 255) >> 8);
                        srcR = (Byte)((srcR * lockDisposed[parentOutput + x] + 255) >> 8);
                        srcG = (Byte)((srcG * lockDisposed[parentOutput + x] + 255) >> 8);
                        srcB = (Byte)((srcB * lockDisposed[parentOutput + x] + 255) >> 8);
                    }
                    #endregion

                    if (srcA != 0)
                    {
                        dstR = nameDisposed[filterAvailable + 3 * x];
                        dstG = nameDisposed[filterAvailable + 3 * x + 1];
                        dstB = nameDisposed[filterAvailable + 3 * x + 2];

                        #region //math
                        byte srcAa = 255;
                        byte tempInvA = (Byte)(255 - srcAa);
                        byte tempInvSA = (Byte)(255 - srcA);
                        // Same reduced formula as the array overload, with srcAa as the
                        // destination alpha and srcA as the masked color alpha.
                        dstR = (Byte)(Math.Min(srcR * srcAa, dstR * srcA) + srcR * tempInvA + dstR * tempInvSA + 255 >> 8);
                        dstG = (Byte)(Math.Min(srcG * srcAa, dstG * srcA) + srcG * tempInvA + dstG * tempInvSA + 255 >> 8);
                        dstB = (Byte)(Math.Min(srcB * srcAa, dstB * srcA) + srcB * tempInvA + dstB * tempInvSA + 255 >> 8);
                        #endregion
                        nameDisposed[filterAvailable + 3 * x] = dstR;
                        nameDisposed[filterAvailable + 3 * x + 1] = dstG;
                        nameDisposed[filterAvailable + 3 * x + 2] = dstB;
                    }
                }
			}
        }


        /// <summary>
        /// One-byte destination and a 2-byte source laid out as value then alpha. Only the source
        /// alpha maskA is scaled by the mask; the value srcG enters unscaled. srcA fixed at 255
        /// treats the destination as opaque, giving min(255*g, a*d) + (255-a)*d, shifted.
        /// </summary>
        internal override void ListAssembly(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Byte[] rootFont, int lockDisposed, Byte[] parentOutput, int sessionHandle)
        {
            Byte dstA, srcG;
            Byte srcA = 255;
            Byte maskA;

            for (int x = 0; x < reasonDisposed; x++)
            {
                if (parentOutput[sessionHandle + x] != 0)
                {
                    srcG = rootFont[lockDisposed + 2 * x];
                    maskA = rootFont[lockDisposed + 2 * x + 1];

                    if (parentOutput[sessionHandle + x] != 255)
                    {
                        maskA = (Byte)((maskA * parentOutput[sessionHandle + x] + 255) >> 8);
                    }

                    if (maskA != 0)
                    {
                        dstA = nameDisposed[filterAvailable + x];

                        #region //math
                        byte tempInvA = (Byte)(255 - srcA);
                        byte tempInvSA = (Byte)(255 - maskA);
                        // Traced: a = 255, g 60, d 90 gives (15300+255)>>8 = 60, the smaller
                        // value; a = 0 was already skipped above.
                        dstA = (Byte)(Math.Min(srcG * srcA, dstA * maskA) + srcG * tempInvA + dstA * tempInvSA + 255 >> 8);
                        #endregion
                        nameDisposed[filterAvailable + x] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color one-byte form: bits 0-7 of rootFont are the value (dadaFormat) and bits
        /// 8-15 the alpha.
        /// </summary>
        internal override void ListAssembly(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Int32 rootFont, Byte[] lockDisposed, int parentOutput)
        {
			Byte dstA;
			Byte srcA = 255;
			Byte maskA;

			Byte dadaFormat = (Byte)((rootFont >> 0) & 0xff);

            for (int x = 0; x < reasonDisposed; x++)
            {
                if (lockDisposed[parentOutput + x] != 0)
                {
                    // Re-read for each pixel because the mask scaling below overwrites maskA.
                    maskA = (Byte)((rootFont >> 8) & 0xff);

                    if (lockDisposed[parentOutput + x] != 255)
                    {
                        maskA = (Byte)((maskA * lockDisposed[parentOutput + x] + 255) >> 8);
                    }

                    if (maskA != 0)
                    {
                        dstA = nameDisposed[filterAvailable + x];

                        #region //math
                        byte tempInvA = (Byte)(255 - srcA);
                        byte tempInvSA = (Byte)(255 - maskA);
                        // With mask 255 and alpha 255, only the Min term survives, so the byte
                        // becomes the smaller of the value and its old content.
                        dstA = (Byte)(Math.Min(dadaFormat * srcA, dstA * maskA) + dadaFormat * tempInvA + dstA * tempInvSA + 255 >> 8);
                        #endregion
                        nameDisposed[filterAvailable + x] = dstA;
                    }
                }
			}
        }
    }
}
