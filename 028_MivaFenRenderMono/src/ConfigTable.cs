/*
 * Composites a source into a destination scan run through an 8-bit mask, with one method pair per
 * destination layout: packed ints, 4-byte, 3-byte, 2-byte and 1-byte pixels. In each pair, one
 * overload takes a per-pixel source array and the other a single packed color. Every method walks
 * reasonDisposed pixels, reads each array from its own start offset, and overwrites destination
 * pixels in place. The packed, 4-byte and 2-byte methods keep a destination alpha: for a
 * translucent destination they first form the union alpha, then weight the color by the source's
 * share of it. Pixels with zero coverage are left untouched, and no state is kept between calls.
 */
namespace MivaFen.Render.Mono
{
    using System;

    // Formula with precise alpha handling
    // Binary operation with division by 255 - uses approximation (a * b + 255) >> 8

    internal class ConfigTable : SolutionService //source over mask
    {
        public ConfigTable():base(){ }

        /// <summary>
        /// Packed-int destination and source with a separate byte mask; each int holds A in bits
        /// 24-31, R in 16-23, G in 8-15 and B in 0-7. Pixel x is read at filterAvailable+x,
        /// lockDisposed+x and sessionHandle+x respectively, so all three arrays must cover
        /// reasonDisposed entries past their offsets.
        /// </summary>
        internal override void NavigateCondition(Int32[] nameDisposed, int filterAvailable, int reasonDisposed, Int32[] rootFont, int lockDisposed, Byte[] parentOutput, int sessionHandle)//nameDisposed-destinationPixels;rootFont-sourcePixels;parentOutput-mask
        {
            Byte dstA, dstR, dstG, dstB;
            Byte srcR, srcG, srcB;
            Byte maskC;

			// A zero or negative reasonDisposed runs no iterations and leaves the destination as
			// it was.
			for (int x = 0; x < reasonDisposed; x++)
			{
                // Coverage is source alpha times mask, brought back to 0..255 by the shift.
                // Traced: alpha 255 and mask 255 give (65025+255)>>8 = 255, so full coverage stays
                // exact; alpha 0 gives 255>>8 = 0; alpha 128 and mask 255 give 32895>>8 = 128.
                maskC = (byte)((((rootFont[lockDisposed + x] >> 24)&255) * parentOutput[sessionHandle + x] + 255) >> 8);
                if (maskC != 0)
                {
                    // At full coverage the whole source int, its own alpha byte included, replaces
                    // the destination with no arithmetic.
                    if (maskC == 255)
                    {
                        nameDisposed[filterAvailable + x] = rootFont[lockDisposed + x];
                    }
                    else
                    {
                        srcR = (Byte)((rootFont[lockDisposed + x] >> 16) & 0xff);
                        srcG = (Byte)((rootFont[lockDisposed + x] >> 8) & 0xff);
                        srcB = (Byte)((rootFont[lockDisposed + x] >> 0) & 0xff);
                        dstA = (Byte)((nameDisposed[filterAvailable + x] >> 24) & 0xff);
                        dstR = (Byte)((nameDisposed[filterAvailable + x] >> 16) & 0xff);
                        dstG = (Byte)((nameDisposed[filterAvailable + x] >> 8) & 0xff);
                        dstB = (Byte)((nameDisposed[filterAvailable + x] >> 0) & 0xff);
                        // Blend weight as a fraction; with an opaque destination it is used as is
                        // and the alpha stays 255.
                        Double tempD = maskC / 255.0;
                        // For a translucent destination the new alpha is the union a+b-ab,
                        // truncated into dstA, and the weight becomes coverage divided by that
                        // union. The union is at least maskC/255, which is above zero in this
                        // branch, so the division cannot hit zero. Traced: dstA 0 gives union =
                        // maskC/255 and weight 1, so the color is replaced outright and the alpha
                        // takes the coverage.
                        if (dstA != 0xff)
                        {
                            Double tempDstA = dstA / 255d;
                            tempD = (tempDstA + tempD) - (tempDstA * tempD);
                            dstA = (byte)(tempD * 255d);
                            tempD = maskC / (255 * tempD);
                        }
                        // The two weights sum to 1 and the source weight never exceeds 1, so each
                        // mixed channel stays between its two inputs and fits a byte.
                        Double tempInvD = 1 - tempD;

                        // Linear mix per channel, truncated by the Byte cast. Traced with an
                        // opaque destination and maskC 51: the weight is 0.2, so dst 100 and src
                        // 200 give about 100*0.8 + 200*0.2 = 120.
                        dstB = (Byte)(dstB * tempInvD + srcB * tempD);
                        dstG = (Byte)(dstG * tempInvD + srcG * tempD);
                        dstR = (Byte)(dstR * tempInvD + srcR * tempD);
                        // Repacks in the same A,R,G,B bit layout that was read.
                        nameDisposed[filterAvailable + x] = ((Int32)(dstA << 24)) | ((Int32)(dstR << 16)) | ((Int32)(dstG << 8)) | ((Int32)(dstB << 0));
                    }
                }
			}
        }
        /// <summary>
        /// Same blend, but the source is the single packed color rootFont, the mask array is
        /// lockDisposed and its start offset is parentOutput. The color channels are unpacked once
        /// before the loop because they do not change per pixel.
        /// </summary>
        internal override void NavigateCondition(Int32[] nameDisposed, int filterAvailable, int reasonDisposed, Int32 rootFont, Byte[] lockDisposed, int parentOutput)
        //source over mask usefull
        {

            Byte dstA, dstR, dstG, dstB;
			Byte srcR, srcG, srcB, maskC;
            Byte maskA2 = (Byte)((rootFont >> 24) & 0xff);
			srcR = (Byte)((rootFont >> 16) & 0xff);
			srcG = (Byte)((rootFont >> 8) & 0xff);
			srcB = (Byte)((rootFont >> 0) & 0xff);
			for (int x = 0; x < reasonDisposed; x++)
			{
				// Coverage is the color's alpha times this pixel's mask, with the same shift
				// scaling; a color with zero alpha therefore leaves every pixel unchanged.
				maskC = (byte)((maskA2 * lockDisposed[parentOutput + x] + 255) >> 8);

				if (maskC != 0)
				{
					if (maskC == 255)
					{
						// Full coverage writes the packed color itself, alpha byte included.
						nameDisposed[filterAvailable + x] = rootFont;
					}
					else
					{
						dstA = (Byte)((nameDisposed[filterAvailable + x] >> 24) & 0xff);

						dstR = (Byte)((nameDisposed[filterAvailable + x] >> 16) & 0xff);
						dstG = (Byte)((nameDisposed[filterAvailable + x] >> 8) & 0xff);
						dstB = (Byte)((nameDisposed[filterAvailable + x] >> 0) & 0xff);

                        Double tempD = maskC / 255.0;
                        if (dstA != 0xff)
                        {

                            Double tempDstA = dstA / 255d;
                            tempD = (tempDstA + tempD) - (tempDstA * tempD);
                            dstA = (byte)(tempD * 255d);
                            tempD = maskC / (255 * tempD);
                        }
                        Double tempInvD = 1 - tempD;

						dstB = (Byte)(dstB * tempInvD + srcB * tempD);
						dstG = (Byte)(dstG * tempInvD + srcG * tempD);
						dstR = (Byte)(dstR * tempInvD + srcR * tempD);
                        nameDisposed[filterAvailable + x] = ((Int32)(dstA << 24)) | ((Int32)(dstR << 16)) | ((Int32)(dstG << 8)) | ((Int32)(dstB << 0));
					}
				}
			}
        }


        /// <summary>
        /// Byte-array form with 4 bytes per pixel in B,G,R,A order for both destination and source.
        /// Pixel x starts at offset + 4*x, while the mask has one byte per pixel at sessionHandle +
        /// x.
        /// </summary>
        internal override void NavigateCondition(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Byte[] rootFont, int lockDisposed, Byte[] parentOutput, int sessionHandle)//sse-sourcePixels;mask-mask
        {
            Byte dstA, dstR, dstG, dstB;
            Byte srcR, srcG, srcB;
            Byte mask;

			for (int x = 0; x < reasonDisposed; x++)
			{
                // A zero mask skips the pixel before any source byte is read.
                if (parentOutput[sessionHandle + x] != 0)
                {
                	// The local mask holds the source pixel's alpha byte, which is combined with
                	// the mask byte below.
                	mask = rootFont[lockDisposed + 4 * x + 3];

                    if (mask != 0)
                    {

                        srcB = rootFont[lockDisposed + 4 * x];
                        srcG = rootFont[lockDisposed + 4 * x + 1];
                        srcR = rootFont[lockDisposed + 4 * x + 2];


                        dstB = nameDisposed[filterAvailable + 4 * x];
                        dstG = nameDisposed[filterAvailable + 4 * x + 1];
                        dstR = nameDisposed[filterAvailable + 4 * x + 2];
                        dstA = nameDisposed[filterAvailable + 4 * x + 3];
                        // Coverage is computed in floating point as mask*alpha/65025 rather than
                        // by the shift, and there is no full-coverage shortcut. At mask 255 and
                        // alpha 255 the weight is exactly 1, so the source color is copied and
                        // dstA is or becomes 255.
                        Double tempD = (parentOutput[sessionHandle + x] * mask) / 255.0 / 255.0;
                        if (dstA != 0xff)
                        {
                            Double tempDstA = dstA / 255d;
                            tempD = (tempDstA + tempD) - (tempDstA * tempD);
                            dstA = (byte)(tempD * 255d);
                            // The weight is recomputed from the integer product over the union
                            // alpha; the divisor is nonzero because mask and alpha both passed
                            // their zero checks.
                            tempD = (parentOutput[sessionHandle + x] * mask) / (255.0 * 255.0 * tempD);
                        }

                        Double tempInvD = 1 - tempD;
                        dstB = (Byte)(dstB * tempInvD + srcB * tempD);
                        dstG = (Byte)(dstG * tempInvD + srcG * tempD);
                        dstR = (Byte)(dstR * tempInvD + srcR * tempD);

                        // Written back in the same B,G,R,A order as read.
                        nameDisposed[filterAvailable + 4 * x] = dstB;
                        nameDisposed[filterAvailable + 4 * x + 1] = dstG;
                        nameDisposed[filterAvailable + 4 * x + 2] = dstR;
                        nameDisposed[filterAvailable + 4 * x + 3] = dstA;
                    }
                }
			}
        }


        /// <summary>
        /// Single packed color over a 4-byte destination. Here the destination bytes are read and
        /// written as R,G,B,A at offsets 0 to 3, unlike the B,G,R,A order of the array overload, so
        /// the caller's buffer must use that layout.
        /// </summary>
        internal override void NavigateCondition(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Int32 rootFont, Byte[] lockDisposed, int parentOutput)
        //source over mask usefull
        {
            Byte dstA, dstR, dstG, dstB;
            Byte maskA2, maskC;
			Byte srcR = (Byte)((rootFont >> 16) & 0xff);
			Byte srcG = (Byte)((rootFont >> 8) & 0xff);
			Byte srcB = (Byte)((rootFont >> 0) & 0xff);

            for (int x = 0; x < reasonDisposed; x++)
            {
                if (lockDisposed[parentOutput + x] != 0)
                {
                    // The color's alpha is read for each pixel; a zero alpha skips the blend just
                    // as a zero mask does.
                    maskA2 = (Byte)((rootFont >> 24) & 0xff);
                    if (maskA2 != 0)
                    {
                        maskC = (byte)((maskA2 * lockDisposed[parentOutput + x] + 255) >> 8);

                        if (maskC == 255)
                        {
                            // Full coverage stores the color channels with alpha maskC, which is
                            // 255 in this branch.
                            nameDisposed[filterAvailable + 4 * x] = srcR;
                            nameDisposed[filterAvailable + 4 * x + 1] = srcG;
                            nameDisposed[filterAvailable + 4 * x + 2] = srcB;
                            nameDisposed[filterAvailable + 4 * x + 3] = maskC;
                        }
                        else
                        {
                            dstR = nameDisposed[filterAvailable + 4 * x];
                            dstG = nameDisposed[filterAvailable + 4 * x + 1];
                            dstB = nameDisposed[filterAvailable + 4 * x + 2];
                            dstA = nameDisposed[filterAvailable + 4 * x + 3];
                            Double tempD = maskC / 255.0;
                            if (dstA != 0xff)
                            {
                                Double tempDstA = dstA / 255d;
                                tempD = (tempDstA + tempD) - (tempDstA * tempD);
                                dstA = (byte)(tempD * 255d);
                                // The divisor is nonzero because maskC is nonzero whenever this
                                // branch is reached.
                                tempD = maskC / (255 * tempD);

                            }
                            Double tempInvD = 1 - tempD;

                            dstB = (Byte)(dstB * tempInvD + srcB * tempD);
                            dstG = (Byte)(dstG * tempInvD + srcG * tempD);
                            dstR = (Byte)(dstR * tempInvD + srcR * tempD);

                            // Stored back as R,G,B,A, matching the reads above.
                            nameDisposed[filterAvailable + 4 * x] = dstR;
                            nameDisposed[filterAvailable + 4 * x + 1] = dstG;
                            nameDisposed[filterAvailable + 4 * x + 2] = dstB;
                            nameDisposed[filterAvailable + 4 * x + 3] = dstA;
                        }
                    }
                }
            }
		}
        /// <summary>
        /// One-byte destination holding a single value with no alpha, and a 2-byte source laid out
        /// as value then alpha. The weight is mask*srcAlpha/65025, and the destination moves that
        /// fraction of the way toward the source value. Because the destination keeps no alpha,
        /// there is no union step.
        /// </summary>
        internal override void ListAssembly(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Byte[] rootFont, int lockDisposed, Byte[] parentOutput, int sessionHandle)
        {
            Byte dstA, srcA, maskC;
          
            for (int x = 0; x < reasonDisposed; x++)
            {
                if (parentOutput[sessionHandle + x] != 0)
                {
                    // Source alpha sits at offset 2*x+1; a zero alpha leaves the pixel unchanged.
                    srcA = rootFont[lockDisposed + 2 * x + 1];
                    if (srcA != 0)
                    {
                        // maskC holds the source value byte at offset 2*x here, not a coverage.
                        maskC = rootFont[lockDisposed + 2 * x];
                        dstA = nameDisposed[filterAvailable + x];

                        Double tempD = (parentOutput[sessionHandle + x] * srcA) / 255.0 / 255.0;
                        Double tempInvD = 1 - tempD;
                        // Traced: mask 255 and alpha 255 give weight 1, so the byte becomes the
                        // source value whatever it held before.
                        dstA = (Byte)(dstA * tempInvD + maskC * tempD);


                        nameDisposed[filterAvailable + x] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form of the one-byte blend. Bits 8-15 of rootFont act as the alpha (held in
        /// srcR) and bits 0-7 as the value (held in srcG); higher bits are ignored.
        /// </summary>
        internal override void ListAssembly(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Int32 rootFont, Byte[] lockDisposed, int parentOutput)
        //source over mask usefull
        {
            Byte dstA;
            Byte srcR = (Byte)((rootFont >> 8) & 0xff);
            Byte srcG = (Byte)((rootFont >> 0) & 0xff);
            for (int x = 0; x < reasonDisposed; x++)
            {
                // Skips a pixel when its mask is zero, and skips every pixel when the color's
                // alpha byte is zero.
                if (lockDisposed[parentOutput + x] != 0 && srcR != 0)
                {
                    dstA = nameDisposed[filterAvailable + x];

                    Double tempD = (lockDisposed[parentOutput + x] * srcR) / 255.0 / 255.0;
                    Double tempInvD = 1 - tempD;
                    // Traced: mask 255, alpha 255 and value 40 give weight exactly 1, so the byte
                    // becomes 40.
                    dstA = (Byte)(dstA * tempInvD + srcG * tempD);


                    nameDisposed[filterAvailable + x] = dstA;
                }
            }
        }
        /// <summary>
        /// Two-byte destination laid out as value then alpha, blended from a 2-byte source with the
        /// same layout. Unlike the one-byte form, the destination alpha is tracked: a translucent
        /// destination gets the union alpha, and the value is weighted by the source's share of it,
        /// as in the 4-byte methods.
        /// </summary>
        internal override void InsertPackage(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Byte[] rootFont, Int32 lockDisposed, Byte[] parentOutput, Int32 sessionHandle)
        {
            Byte dstG, dstA, srcA, maskC;

            for (int x = 0; x < reasonDisposed; x++)
            {
                if (parentOutput[sessionHandle + x] != 0)
                {
                    srcA = rootFont[lockDisposed + 2 * x + 1];
                    if (srcA != 0)
                    {
                        maskC = rootFont[lockDisposed + 2 * x];
                        dstG = nameDisposed[filterAvailable + 2 * x];
                        dstA = nameDisposed[filterAvailable + 2 * x + 1];


                        Double tempDstA;
                        Double tempD = (parentOutput[sessionHandle + x] * srcA) / 255.0 / 255.0;
                        if (dstA != 0xff)
                        {
                            tempDstA = dstA / 255d;
                            tempD = (tempDstA + tempD) - (tempDstA * tempD);
                            dstA = (byte)(tempD * 255d);
                            // The divisor is nonzero because mask and source alpha both passed
                            // their zero checks.
                            tempD = (parentOutput[sessionHandle + x] * srcA) / (255.0 * 255.0 * tempD);
                        }
                        Double tempInvD = 1 - tempD;
                        dstG = (Byte)(dstG * tempInvD + maskC * tempD);

                        nameDisposed[filterAvailable + 2 * x] = dstG;
                        nameDisposed[filterAvailable + 2 * x + 1] = dstA;
                    }
                }

            }
        }

        /// <summary>
        /// Solid-color two-byte form: bits 8-15 (srcG) are the alpha and bits 0-7 (srcA) the value
        /// blended in. The destination keeps its value-then-alpha layout.
        /// </summary>
        internal override void InsertPackage(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Int32 rootFont, Byte[] lockDisposed, int parentOutput)
        {
            Byte dstG, dstA;
            Byte srcG = (Byte)((rootFont >> 8) & 0xff);
            Byte srcA = (Byte)((rootFont >> 0) & 0xff);
            for (int x = 0; x < reasonDisposed; x++)
            {
                if (lockDisposed[parentOutput + x] != 0 && srcG != 0)
                {
                    dstG = nameDisposed[filterAvailable + 2 * x];
                    dstA = nameDisposed[filterAvailable + 2 * x + 1];


                    Double tempDstA;
                    // Traced: a transparent destination (alpha 0) gets union = coverage and weight
                    // 1, so it takes the value outright and its alpha becomes the coverage.
                    Double tempD = (lockDisposed[parentOutput + x] * srcG) / 255.0 / 255.0;
                    if (dstA != 0xff)
                    {
                        tempDstA = dstA / 255d;
                        tempD = (tempDstA + tempD) - (tempDstA * tempD);
                        dstA = (byte)(tempD * 255d);
                        tempD = (lockDisposed[parentOutput + x] * srcG) / (255.0 * 255.0 * tempD);
                    }
                    Double tempInvD = 1 - tempD;
                    dstG = (Byte)(dstG * tempInvD + srcA * tempD);

                    nameDisposed[filterAvailable + 2 * x] = dstG;
                    nameDisposed[filterAvailable + 2 * x + 1] = dstA;
                }

            }
		}
        /// <summary>
        /// Three-byte destination stored B,G,R with no alpha, fed from a 4-byte B,G,R,A source. The
        /// weight is mask*srcAlpha/65025 and each channel is mixed linearly. The destination is
        /// treated as opaque, so no alpha is read or written.
        /// </summary>
        internal override void ConnectActivity(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Byte[] rootFont, int lockDisposed, Byte[] parentOutput, int sessionHandle)
        {
            Byte dstB, dstG, dstR, maskC;
            Byte srcR, srcG, srcB;


            for (int x = 0; x < reasonDisposed; x++)
            {
                if (parentOutput[sessionHandle + x] != 0)
                {
                    srcB = rootFont[lockDisposed + 4 * x];
                    srcG = rootFont[lockDisposed + 4 * x + 1];
                    srcR = rootFont[lockDisposed + 4 * x + 2];
                    maskC = rootFont[lockDisposed + 4 * x + 3];

                    if (maskC != 0)
                    {
                        // The destination advances 3 bytes per pixel and the source 4, so the two
                        // offsets drift apart as x grows.
                        dstB = nameDisposed[filterAvailable + 3 * x];
                        dstG = nameDisposed[filterAvailable + 3 * x + 1];
                        dstR = nameDisposed[filterAvailable + 3 * x + 2];


                        Double tempD = (parentOutput[sessionHandle + x] * maskC) / 255.0 / 255.0;
                        Double tempInvD = 1 - tempD;
                        dstR = (Byte)(dstR * tempInvD + srcR * tempD);
                        dstG = (Byte)(dstG * tempInvD + srcG * tempD);
                        dstB = (Byte)(dstB * tempInvD + srcB * tempD);

                        nameDisposed[filterAvailable + 3 * x] = dstB;
                        nameDisposed[filterAvailable + 3 * x + 1] = dstG;
                        nameDisposed[filterAvailable + 3 * x + 2] = dstR;
                    }
                }
			}
        }

        /// <summary>
        /// Solid-color three-byte form; here the destination bytes are read and written as R,G,B at
        /// offsets 0 to 2, while the array overload uses B,G,R.
        /// </summary>
        internal override void ConnectActivity(Byte[] nameDisposed, int filterAvailable, int reasonDisposed, Int32 rootFont, Byte[] lockDisposed, int parentOutput)
        //source over mask usefull
        {
            Byte dstB, dstG, dstR;
            Byte srcR, srcG, srcB;
            Byte maskA = (Byte)((rootFont >> 24) & 0xff);

            srcR = (Byte)((rootFont >> 16) & 0xff);
            srcG = (Byte)((rootFont >> 8) & 0xff);
            srcB = (Byte)((rootFont >> 0) & 0xff);

            for (int x = 0; x < reasonDisposed; x++)
            {
                // The color's alpha maskA is checked for each pixel together with the mask; either
                // being zero leaves the pixel unchanged.
                if (lockDisposed[parentOutput + x] != 0 && maskA != 0)
                {

                    dstR = nameDisposed[filterAvailable + 3 * x];
                    dstG = nameDisposed[filterAvailable + 3 * x + 1];
                    dstB = nameDisposed[filterAvailable + 3 * x + 2];


                    // Traced: mask 128 and alpha 255 give weight 32640/65025, about 0.502, so dst
                    // 0 and src 200 give about 100.
                    Double tempD = (lockDisposed[parentOutput + x] * maskA) / 255.0 / 255.0;
                    Double tempInvD = 1 - tempD;
                    dstR = (Byte)(dstR * tempInvD + srcR * tempD);
                    dstG = (Byte)(dstG * tempInvD + srcG * tempD);
                    dstB = (Byte)(dstB * tempInvD + srcB * tempD);

                    nameDisposed[filterAvailable + 3 * x] = dstR;
                    nameDisposed[filterAvailable + 3 * x + 1] = dstG;
                    nameDisposed[filterAvailable + 3 * x + 2] = dstB;
                }
			}
		}

    }

}
