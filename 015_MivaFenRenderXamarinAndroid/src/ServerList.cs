/*
 * Blends source pixels into a destination in place with the soft-light rule, computed per channel
 * in floating point. Four SortOptions overloads cover packed ARGB int and RGBA byte destinations,
 * each fed by a per-pixel source array or by one packed ARGB colour. Each loop turns source
 * channels times the per-pixel mask byte into fractions of 65025 and skips pixels whose mask or
 * masked alpha is zero. It then picks one of three curve cases per channel and writes rounded
 * channels plus a combined alpha back into the same pixel.
 */
using System;

using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Overrides only the SortOptions entry points of MethodSettings and keeps no state between
    /// calls.
    /// </summary>
    internal class ServerList : MethodSettings
    {
        public ServerList()
        {
        }

        /// <summary>
        /// Packed ARGB source array at rootCaption[generatorLength + i] blended into packed ARGB
        /// lastManager[fontAvailable + i], with the mask byte at captionEnabled[previousData + i]
        /// and captionMap pixels in all.
        /// </summary>
        internal override void SortOptions(int[] lastManager, int fontAvailable, int captionMap, int[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            byte dstA, dstR, dstG, dstB;
            for (int i = 0; i < captionMap; i++)
            {
                // A zero mask byte leaves the destination pixel as it is and skips the
                // floating-point work.
                if (captionEnabled[previousData + i] == 0) continue;

                // Both pixels are read once into locals, so the destination slot can be
                // overwritten safely at the end of the step.
                int srcPixel = rootCaption[generatorLength + i],
                        dstPixel = lastManager[fontAvailable + i];

                byte srcA = (byte)(srcPixel >> 24 & 0xFF),
                                srcR = (byte)(srcPixel >> 16 & 0xFF),
                                srcG = (byte)(srcPixel >> 8 & 0xFF),
                                srcB = (byte)(srcPixel & 0xFF);

                // Dividing channel times mask by 65025 (255*255) gives a fraction from 0 to 1; red
                // 255 at full mask gives 1.0 and at mask 128 gives 128/255, about 0.502.
                double srcRf = (srcR * captionEnabled[previousData + i]) / 65025.0,
                        srcGf = (srcG * captionEnabled[previousData + i]) / 65025.0,
                        srcBf = (srcB * captionEnabled[previousData + i]) / 65025.0,
                        srcAf = (srcA * captionEnabled[previousData + i]) / 65025.0;

                // The masked alpha fraction is zero only when the source alpha is zero, since the
                // mask is at least 1 here.
                if (srcAf <= 0) continue;

                dstA = (byte)(dstPixel >> 24 & 0xFF);
                dstR = (byte)(dstPixel >> 16 & 0xFF);
                dstG = (byte)(dstPixel >> 8 & 0xFF);
                dstB = (byte)(dstPixel & 0xFF);

                // A stored alpha of 0 is read as 1/255 for dstAf so the dstRf/dstAf ratios below
                // never divide by zero; the stored dstA byte itself keeps its 0 for the alpha
                // union.
                double dstRf = dstR / 255.0,
                        dstGf = dstG / 255.0,
                        dstBf = dstB / 255.0,
                        dstAf = (dstA == 0 ? 1 : dstA) / 255.0;

                // This byte alpha takes the mask only for the combined alpha written at the end;
                // srcAf above already holds the mask in the blend.
                if (captionEnabled[previousData + i] < 255)
                {
                    srcA = (byte)((srcA * captionEnabled[previousData + i]) + 255 >> 8);
                }

                // First case, used when the source channel is below half of the source alpha: with
                // srcRf 0.2, srcAf 1, dstRf 0.5 and dstAf 1 the result is 0.5 * (1 + 0.5 * -0.6) =
                // 0.35.
                if (2 * srcRf < srcAf)
                {
                    dstRf = dstRf * (srcAf + (1 - dstRf / dstAf) * (2 * srcRf - srcAf)) + srcRf * (1 - dstAf) + dstRf * (1 - srcAf);
                }
                else if (8 * dstRf <= dstAf)
                {
                    // Second case, used when the destination channel is at most one eighth of its
                    // alpha: srcRf 0.8, srcAf 1, dstRf 0.1, dstAf 1 gives 0.1 * (1 + 0.9 * 0.6 *
                    // 2.2), about 0.219.
                    dstRf = dstRf * (srcAf + (1 - dstRf / dstAf) * (2 * srcRf - srcAf) * (3 - 8 * dstRf / dstAf)) + srcRf * (1 - dstAf) +
                                        dstRf * (1 - srcAf);
                }
                else
                {
                    // Third case, for brighter destinations, uses the square root of the channel
                    // ratio: srcRf 0.8, srcAf 1, dstRf 0.25, dstAf 1 gives 0.25 + (0.5 - 0.25) *
                    // 0.6 = 0.4.
                    dstRf = dstRf * srcAf + (System.Math.Sqrt(dstRf / dstAf) * dstAf - dstRf) * (2 * srcRf - srcAf) + srcRf * (1 - dstAf) +
                                        dstRf * (1 - srcAf);
                }

                // Green goes through the same three cases, each chosen on its own values, so
                // channels of one pixel can take different cases.
                if (2 * srcGf < srcAf)
                {
                    dstGf = dstGf * (srcAf + (1 - dstGf / dstAf) * (2 * srcGf - srcAf)) + srcGf * (1 - dstAf) + dstGf * (1 - srcAf);
                }	
                else if (8 * dstGf <= dstAf)
                {
                    dstGf = dstGf * (srcAf + (1 - dstGf / dstAf) * (2 * srcGf - srcAf) * (3 - 8 * dstGf / dstAf)) + srcGf * (1 - dstAf) +
                                        dstGf * (1 - srcAf);
                }
                else
                {
                    dstGf = dstGf * srcAf + (System.Math.Sqrt(dstGf / dstAf) * dstAf - dstGf) * (2 * srcGf - srcAf) + srcGf * (1 - dstAf) +
                                        dstGf * (1 - srcAf);
                }

                if (2 * srcBf < srcAf)
                {
                    dstBf = dstBf * (srcAf + (1 - dstBf / dstAf) * (2 * srcBf - srcAf)) + srcBf * (1 - dstAf) + dstBf * (1 - srcAf);
                }
                else if (8 * dstBf <= dstAf)
                {
                    dstBf = dstBf * (srcAf + (1 - dstBf / dstAf) * (2 * srcBf - srcAf) * (3 - 8 * dstBf / dstAf)) + srcBf * (1 - dstAf) +
                                        dstBf * (1 - srcAf);
                }
                else
                {
                    dstBf = dstBf * srcAf + (System.Math.Sqrt(dstBf / dstAf) * dstAf - dstBf) * (2 * srcBf - srcAf) + srcBf * (1 - dstAf) +
                                        dstBf * (1 - srcAf);
                }

                // Scales each fraction back to 0..255 and adds 0.5 before the truncating cast, so
                // 0.4 becomes (byte)102.5 = 102.
                dstR = (byte)(dstRf * 255 + 0.5);
                dstG = (byte)(dstGf * 255 + 0.5);
                dstB = (byte)(dstBf * 255 + 0.5);
                // Combined alpha uses the masked byte srcA; at full coverage with srcA 255 and
                // dstA 100 it is 255 + 100 - ((25500 + 255) >> 8) = 255.
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));

                // Repacks alpha into the top byte and red, green and blue below it, the same
                // layout that was read.
                lastManager[fontAvailable + i] = ((dstA << 24) +
                    (dstR << 16) +
                    (dstG << 8) +
                    (dstB));
            }
        }	

        /// <summary>
        /// Solid packed ARGB colour blended into packed ARGB destination ints; generatorLength is
        /// the mask array and captionEnabled its offset.
        /// </summary>
        internal override void SortOptions(int[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            // The colour is unpacked once before the loop because nothing in the loop overwrites
            // these bytes.
            byte srcA = (byte)(rootCaption >> 24 & 0xFF),
                            srcR = (byte)(rootCaption >> 16 & 0xFF),
                            srcG = (byte)(rootCaption >> 8 & 0xFF),
                            srcB = (byte)(rootCaption & 0xFF),
                            dstA, dstR, dstG, dstB;
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] == 0) continue;

                double srcRf = (srcR * generatorLength[captionEnabled + i]) / 65025.0,
                        srcGf = (srcG * generatorLength[captionEnabled + i]) / 65025.0,
                        srcBf = (srcB * generatorLength[captionEnabled + i]) / 65025.0,
                        srcAf = (srcA * generatorLength[captionEnabled + i]) / 65025.0;

                // When the colour's own alpha is zero every pixel ends here, so the call changes
                // nothing.
                if (srcAf <= 0) continue;

                dstA = (byte)(lastManager[fontAvailable + i] >> 24 & 0xFF);
                dstR = (byte)(lastManager[fontAvailable + i] >> 16 & 0xFF);
                dstG = (byte)(lastManager[fontAvailable + i] >> 8 & 0xFF);
                dstB = (byte)(lastManager[fontAvailable + i] & 0xFF);

                // The zero-alpha guard is the same as in the array form: a ratio of 0 over 1/255
                // instead of a division by zero.
                double dstRf = dstR / 255.0,
                        dstGf = dstG / 255.0,
                        dstBf = dstB / 255.0,
                        dstAf = (dstA == 0 ? 1 : dstA) / 255.0;

                // The masked alpha goes into its own local so srcA keeps the colour's alpha for
                // later pixels; writing into srcA would mask it again on every pixel.
                byte maskedA = srcA;
                if (generatorLength[captionEnabled + i] < 255)
                {
                    maskedA = (byte)((srcA * generatorLength[captionEnabled + i]) + 255 >> 8);
                }

                // The three cases per channel follow the same conditions and formulas as the array
                // form above.
                if (2 * srcRf < srcAf)
                {
                    dstRf = dstRf * (srcAf + (1 - dstRf / dstAf) * (2 * srcRf - srcAf)) + srcRf * (1 - dstAf) + dstRf * (1 - srcAf);
                }
                else if (8 * dstRf <= dstAf)
                {
                    dstRf = dstRf * (srcAf + (1 - dstRf / dstAf) * (2 * srcRf - srcAf) * (3 - 8 * dstRf / dstAf)) + srcRf * (1 - dstAf) +
                                        dstRf * (1 - srcAf);
                }
                else
                {
                    dstRf = dstRf * srcAf + (System.Math.Sqrt(dstRf / dstAf) * dstAf - dstRf) * (2 * srcRf - srcAf) + srcRf * (1 - dstAf) +
                                        dstRf * (1 - srcAf);
                }

                if (2 * srcGf < srcAf)
                {
                    dstGf = dstGf * (srcAf + (1 - dstGf / dstAf) * (2 * srcGf - srcAf)) + srcGf * (1 - dstAf) + dstGf * (1 - srcAf);
                }	
                else if (8 * dstGf <= dstAf)
                {
                    dstGf = dstGf * (srcAf + (1 - dstGf / dstAf) * (2 * srcGf - srcAf) * (3 - 8 * dstGf / dstAf)) + srcGf * (1 - dstAf) +
                                        dstGf * (1 - srcAf);
                }
                else
                {
                    dstGf = dstGf * srcAf + (System.Math.Sqrt(dstGf / dstAf) * dstAf - dstGf) * (2 * srcGf - srcAf) + srcGf * (1 - dstAf) +
                                        dstGf * (1 - srcAf);
                }

                if (2 * srcBf < srcAf)
                {
                    dstBf = dstBf * (srcAf + (1 - dstBf / dstAf) * (2 * srcBf - srcAf)) + srcBf * (1 - dstAf) + dstBf * (1 - srcAf);
                }
                else if (8 * dstBf <= dstAf)
                {
                    dstBf = dstBf * (srcAf + (1 - dstBf / dstAf) * (2 * srcBf - srcAf) * (3 - 8 * dstBf / dstAf)) + srcBf * (1 - dstAf) +
                                        dstBf * (1 - srcAf);
                }
                else
                {
                    dstBf = dstBf * srcAf + (System.Math.Sqrt(dstBf / dstAf) * dstAf - dstBf) * (2 * srcBf - srcAf) + srcBf * (1 - dstAf) +
                                        dstBf * (1 - srcAf);
                }

                // Same rounding back to bytes as the array form, adding 0.5 before the cast.
                dstR = (byte)(dstRf * 255 + 0.5);
                dstG = (byte)(dstGf * 255 + 0.5);
                dstB = (byte)(dstBf * 255 + 0.5);
                // Combined alpha uses this pixel's masked alpha, not the colour's unmasked srcA.
                dstA = (byte)(maskedA + dstA - (maskedA * dstA + 255 >> 8));

                lastManager[fontAvailable + i] = ((dstA << 24) +
                    (dstR << 16) +
                    (dstG << 8) +
                    (dstB));
            }
        }

        /// <summary>
        /// RGBA byte buffers for both source and destination, four bytes per pixel in R, G, B, A
        /// order, so pixel i starts at offset + 4*i; the mask stays one byte per pixel.
        /// </summary>
        internal override void SortOptions(byte[] lastManager, int fontAvailable, int captionMap, byte[] rootCaption, int generatorLength, byte[] captionEnabled, int previousData)
        {
            byte dstA, dstR, dstG, dstB,
                    srcA, srcR, srcG, srcB;
            for (int i = 0; i < captionMap; i++)
            {
                if (captionEnabled[previousData + i] == 0) continue;

                // Alpha is the fourth byte of each source pixel.
                srcR = rootCaption[generatorLength + 4 * i];
                srcG = rootCaption[generatorLength + 4 * i + 1];
                srcB = rootCaption[generatorLength + 4 * i + 2];
                srcA = rootCaption[generatorLength + 4 * i + 3];

                double srcRf = (srcR * captionEnabled[previousData + i]) / 65025.0,
                        srcGf = (srcG * captionEnabled[previousData + i]) / 65025.0,
                        srcBf = (srcB * captionEnabled[previousData + i]) / 65025.0,
                        srcAf = (srcA * captionEnabled[previousData + i]) / 65025.0;

                // Skips pixels whose source alpha byte is zero, leaving their destination bytes
                // unchanged.
                if (srcAf <= 0) continue;

                dstR = lastManager[fontAvailable + 4 * i];
                dstG = lastManager[fontAvailable + 4 * i + 1];
                dstB = lastManager[fontAvailable + 4 * i + 2];
                dstA = lastManager[fontAvailable + 4 * i + 3];

                // The destination alpha is the fourth stored byte; 0 is replaced by 1 only for
                // dstAf, the value used as a divisor.
                double dstRf = dstR / 255.0,
                        dstGf = dstG / 255.0,
                        dstBf = dstB / 255.0,
                        dstAf = (dstA == 0 ? 1 : dstA) / 255.0;

                // srcA is a local that is loaded again for every pixel, so masking it here affects
                // only this pixel's combined alpha.
                if (captionEnabled[previousData + i] < 255)
                {
                    srcA = (byte)((srcA * captionEnabled[previousData + i]) + 255 >> 8);
                }

                // Same three-case selection as the int forms, applied to byte-sourced fractions.
                if (2 * srcRf < srcAf)
                {
                    dstRf = dstRf * (srcAf + (1 - dstRf / dstAf) * (2 * srcRf - srcAf)) + srcRf * (1 - dstAf) + dstRf * (1 - srcAf);

                }
                else if (8 * dstRf <= dstAf)
                {
                    dstRf = dstRf * (srcAf + (1 - dstRf / dstAf) * (2 * srcRf - srcAf) * (3 - 8 * dstRf / dstAf)) + srcRf * (1 - dstAf) +
                                        dstRf * (1 - srcAf);
                }
                else
                {
                    dstRf = dstRf * srcAf + (System.Math.Sqrt(dstRf / dstAf) * dstAf - dstRf) * (2 * srcRf - srcAf) + srcRf * (1 - dstAf) +
                                        dstRf * (1 - srcAf);
                }

                if (2 * srcGf < srcAf)
                {
                    dstGf = dstGf * (srcAf + (1 - dstGf / dstAf) * (2 * srcGf - srcAf)) + srcGf * (1 - dstAf) + dstGf * (1 - srcAf);
                }		
                else if (8 * dstGf <= dstAf)
                {
                    dstGf = dstGf * (srcAf + (1 - dstGf / dstAf) * (2 * srcGf - srcAf) * (3 - 8 * dstGf / dstAf)) + srcGf * (1 - dstAf) +
                                        dstGf * (1 - srcAf);
                }
                else
                {
                    dstGf = dstGf * srcAf + (System.Math.Sqrt(dstGf / dstAf) * dstAf - dstGf) * (2 * srcGf - srcAf) + srcGf * (1 - dstAf) +
                                        dstGf * (1 - srcAf);
                }

                if (2 * srcBf < srcAf)
                {
                    dstBf = dstBf * (srcAf + (1 - dstBf / dstAf) * (2 * srcBf - srcAf)) + srcBf * (1 - dstAf) + dstBf * (1 - srcAf);
                }
                else if (8 * dstBf <= dstAf)
                {
                    dstBf = dstBf * (srcAf + (1 - dstBf / dstAf) * (2 * srcBf - srcAf) * (3 - 8 * dstBf / dstAf)) + srcBf * (1 - dstAf) +
                                        dstBf * (1 - srcAf);
                }
                else
                {
                    dstBf = dstBf * srcAf + (System.Math.Sqrt(dstBf / dstAf) * dstAf - dstBf) * (2 * srcBf - srcAf) + srcBf * (1 - dstAf) +
                                        dstBf * (1 - srcAf);
                }

                // Same rounding to bytes as the other overloads, adding 0.5 before the cast.
                dstR = (byte)(dstRf * 255 + 0.5);
                dstG = (byte)(dstGf * 255 + 0.5);
                dstB = (byte)(dstBf * 255 + 0.5);
                dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));

                // Written back in R, G, B, A order to the slots they were read from.
                lastManager[fontAvailable + 4 * i] = dstR;
                lastManager[fontAvailable + 4 * i + 1] = dstG;
                lastManager[fontAvailable + 4 * i + 2] = dstB;
                lastManager[fontAvailable + 4 * i + 3] = dstA;
            }
        }

        /// <summary>
        /// Solid packed ARGB colour blended into an RGBA byte buffer; the colour stays packed with
        /// alpha in the top byte even though the destination stores alpha last.
        /// </summary>
        internal override void SortOptions(byte[] lastManager, int fontAvailable, int captionMap, int rootCaption, byte[] generatorLength, int captionEnabled)
        {
            byte srcA = (byte)(rootCaption >> 24 & 0xFF),
                            srcR = (byte)(rootCaption >> 16 & 0xFF),
                            srcG = (byte)(rootCaption >> 8 & 0xFF),
                            srcB = (byte)(rootCaption & 0xFF),
                            dstA, dstR, dstG, dstB;
            for (int i = 0; i < captionMap; i++)
            {
                if (generatorLength[captionEnabled + i] == 0) continue;

                // Fractions are rebuilt for every pixel from the fixed colour bytes and that
                // pixel's own mask byte.
                double srcRf = (srcR * generatorLength[captionEnabled + i]) / 65025.0,
                        srcGf = (srcG * generatorLength[captionEnabled + i]) / 65025.0,
                        srcBf = (srcB * generatorLength[captionEnabled + i]) / 65025.0,
                        srcAf = (srcA * generatorLength[captionEnabled + i]) / 65025.0;

                if (srcAf <= 0) continue;

                // Destination pixel i occupies four bytes from fontAvailable + 4*i.
                dstR = lastManager[fontAvailable + 4 * i];
                dstG = lastManager[fontAvailable + 4 * i + 1];
                dstB = lastManager[fontAvailable + 4 * i + 2];
                dstA = lastManager[fontAvailable + 4 * i + 3];

                double dstRf = dstR / 255.0,
                        dstGf = dstG / 255.0,
                        dstBf = dstB / 255.0,
                        dstAf = (dstA == 0 ? 1 : dstA) / 255.0;

                // Kept apart from srcA for the same reason as in the int solid form: srcA is
                // declared outside the loop and must not be masked more than once.
                byte maskedA = srcA;
                if (generatorLength[captionEnabled + i] < 255)
                {
                    maskedA = (byte)((srcA * generatorLength[captionEnabled + i]) + 255 >> 8);
                }

                if (2 * srcRf < srcAf)
                {
                    dstRf = dstRf * (srcAf + (1 - dstRf / dstAf) * (2 * srcRf - srcAf)) + srcRf * (1 - dstAf) + dstRf * (1 - srcAf);
                }
                else if (8 * dstRf <= dstAf)
                {
                    dstRf = dstRf * (srcAf + (1 - dstRf / dstAf) * (2 * srcRf - srcAf) * (3 - 8 * dstRf / dstAf)) + srcRf * (1 - dstAf) +
                                        dstRf * (1 - srcAf);
                }
                else
                {
                    dstRf = dstRf * srcAf + (System.Math.Sqrt(dstRf / dstAf) * dstAf - dstRf) * (2 * srcRf - srcAf) + srcRf * (1 - dstAf) +
                                        dstRf * (1 - srcAf);
                }

                if (2 * srcGf < srcAf)
                {
                    dstGf = dstGf * (srcAf + (1 - dstGf / dstAf) * (2 * srcGf - srcAf)) + srcGf * (1 - dstAf) + dstGf * (1 - srcAf);
                }	
                else if (8 * dstGf <= dstAf)
                {
                    dstGf = dstGf * (srcAf + (1 - dstGf / dstAf) * (2 * srcGf - srcAf) * (3 - 8 * dstGf / dstAf)) + srcGf * (1 - dstAf) +
                                        dstGf * (1 - srcAf);
                }
                else
                {
                    dstGf = dstGf * srcAf + (System.Math.Sqrt(dstGf / dstAf) * dstAf - dstGf) * (2 * srcGf - srcAf) + srcGf * (1 - dstAf) +
                                        dstGf * (1 - srcAf);
                }

                if (2 * srcBf < srcAf)
                {
                    dstBf = dstBf * (srcAf + (1 - dstBf / dstAf) * (2 * srcBf - srcAf)) + srcBf * (1 - dstAf) + dstBf * (1 - srcAf);
                }
                else if (8 * dstBf <= dstAf)
                {
                    dstBf = dstBf * (srcAf + (1 - dstBf / dstAf) * (2 * srcBf - srcAf) * (3 - 8 * dstBf / dstAf)) + srcBf * (1 - dstAf) +
                                        dstBf * (1 - srcAf);
                }
                else
                {
                    dstBf = dstBf * srcAf + (System.Math.Sqrt(dstBf / dstAf) * dstAf - dstBf) * (2 * srcBf - srcAf) + srcBf * (1 - dstAf) +
                                        dstBf * (1 - srcAf);
                }

                dstR = (byte)(dstRf * 255 + 0.5);
                dstG = (byte)(dstGf * 255 + 0.5);
                dstB = (byte)(dstBf * 255 + 0.5);
                // Combined alpha from this pixel's masked alpha and the stored destination alpha,
                // written as the fourth byte below.
                dstA = (byte)(maskedA + dstA - (maskedA * dstA + 255 >> 8));

                lastManager[fontAvailable + 4 * i] = dstR;
                lastManager[fontAvailable + 4 * i + 1] = dstG;
                lastManager[fontAvailable + 4 * i + 2] = dstB;
                lastManager[fontAvailable + 4 * i + 3] = dstA;
            }
        }
    }
}
