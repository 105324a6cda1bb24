/*
 * Composites runs of masked pixels using a second conditional per-channel blend, over four
 * layouts: packed ARGB ints, four-byte RGBA, three-byte opaque RGB, and two-byte gray plus alpha
 * onto one-byte opaque gray. Each channel takes either a saturating branch, which adds Sa·Da to
 * the uncovered terms, or a division branch, which divides D·Sa by 255 minus the source-to-alpha
 * ratio. The per-pixel flow is the same in every method: a zero mask skips the pixel, the source
 * alpha is scaled by the mask, and a zero result skips. Then the channels are written, plus alpha
 * for layouts that store it. No state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// The class has no fields and its constructor does nothing, so every override works only from
    /// its arguments.
    /// </summary>
    internal class RegistryProvider : ProcessLayout
    {
        public RegistryProvider()
        {
        }

        /// <summary>
        /// Packed ARGB int pixels from source blended into destination at the same index, with mask
        /// holding one byte per pixel at maskOffset + i.
        /// </summary>
        internal override void SortStub(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Masking with 255 after each shift is needed because >> on a negative int,
                    // alpha 128 and up, fills with one bits.
                    srcAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
                    srcRed = (byte)(source[sourceOffset + i] >> 16 & 255);
                    srcGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
                    srcBlue = (byte)(source[sourceOffset + i] & 255);
                    // Mask scaling: 255 leaves alpha alone, and a lower nonzero mask gives
                    // (alpha·mask + 255) >> 8, which stays at least 1 while both are nonzero. For
                    // example, alpha 255 with mask 254 gives 65025 >> 8 = 254.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    // This check also protects the second branch below, which divides by srcAlpha.
                    if (srcAlpha != 0)
                    {
                        // Destination channels are unpacked with the same masks and shifts as the
                        // source.
                        destAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        destRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        destGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        destBlue = (byte)(destination[destinationOffset + i] & 255);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // The first branch, taken when S·Da + D·Sa ≥ Sa·Da, is (Sa·Da + S·(255 −
                        // Da) + D·(255 − Sa) + 255) >> 8, because >> binds looser than +. Example
                        // with an opaque destination: S 200, D 100 and Sa 255 give 76500 ≥ 65025
                        // and (65025 + 0 + 0 + 255) >> 8 = 255.
                        destRed = (byte)(srcRedTerm + destRedTerm >= alphaProduct ? alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8 : destRedTerm / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8));
                        destGreen = (byte)(srcGreenTerm + destGreenTerm >= alphaProduct ? alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8 : destGreenTerm / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8));
                        destBlue = (byte)(srcBlueTerm + destBlueTerm >= alphaProduct ? alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8 : destBlueTerm / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8));
                        // Combined alpha example: Sa 64 and Da 200 give 64 + 200 − ((12800 + 255)
                        // >> 8) = 264 − 50 = 214.
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // Packs alpha into the top byte again, matching the unpacking above.
                        destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Constant ARGB color version of the int blend. All four color channels are unpacked again
        /// inside the loop, so no unscaled alpha has to be kept across pixels.
        /// </summary>
        internal override void SortStub(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Re-extracted each pixel, which also undoes the previous pixel's mask
                    // scaling.
                    srcAlpha = (byte)(color >> 24 & 255);
                    srcRed = (byte)(color >> 16 & 255);
                    srcGreen = (byte)(color >> 8 & 255);
                    srcBlue = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination pixel keeps its own alpha, which weights the source
                        // terms and enters the combined alpha.
                        destAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        destRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        destGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        destBlue = (byte)(destination[destinationOffset + i] & 255);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // The second branch is D·Sa / (255 − (S·256)/Sa), plus the uncovered terms
                        // rounded separately. Example with an opaque destination: S 100, D 100 and
                        // Sa 255 give 51000 < 65025. The divisor is 255 − 25600/255 = 155, so
                        // 25500/155 = 164, plus (0 + 0 + 255) >> 8 = 0, for 164.
                        destRed = (byte)(srcRedTerm + destRedTerm >= alphaProduct ? alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8 : destRedTerm / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8));
                        destGreen = (byte)(srcGreenTerm + destGreenTerm >= alphaProduct ? alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8 : destGreenTerm / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8));
                        destBlue = (byte)(srcBlueTerm + destBlueTerm >= alphaProduct ? alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8 : destBlueTerm / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8));
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte RGBA pixels for both source and destination, with pixel i at offset + 4·i and
        /// alpha in the fourth byte.
        /// </summary>
        internal override void SortStub(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Channels are read in R, G, B, A order, not the ARGB bit order of the int
                    // form.
                    srcRed = source[sourceOffset + 4 * i];
                    srcGreen = source[sourceOffset + 4 * i + 1];
                    srcBlue = source[sourceOffset + 4 * i + 2];
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // Destination alpha is read per pixel from its fourth byte.
                        destRed = destination[destinationOffset + 4 * i];
                        destGreen = destination[destinationOffset + 4 * i + 1];
                        destBlue = destination[destinationOffset + 4 * i + 2];
                        destAlpha = destination[destinationOffset + 4 * i + 3];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // The divisor never reaches zero. The second branch needs S·Da + D·Sa <
                        // Sa·Da, which rules out Da 0 and forces S < Sa, so (S << 8)/Sa is at most
                        // 254 and the divisor is at least 1. For example, S 254 and Sa 255 give
                        // 65024/255 = 254 and a divisor of 1.
                        destRed = (byte)(srcRedTerm + destRedTerm >= alphaProduct ? alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8 : destRedTerm / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8));
                        destGreen = (byte)(srcGreenTerm + destGreenTerm >= alphaProduct ? alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8 : destGreenTerm / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8));
                        destBlue = (byte)(srcBlueTerm + destBlueTerm >= alphaProduct ? alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8 : destBlueTerm / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8));
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // Results are stored straight into the four byte slots, with the combined
                        // alpha last.
                        destination[destinationOffset + 4 * i] = destRed;
                        destination[destinationOffset + 4 * i + 1] = destGreen;
                        destination[destinationOffset + 4 * i + 2] = destBlue;
                        destination[destinationOffset + 4 * i + 3] = destAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Constant ARGB color onto RGBA bytes. The color is unpacked from its int bit positions,
        /// and results are written in byte order.
        /// </summary>
        internal override void SortStub(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // All four channels come from color again on each pixel, so alpha starts
                    // unscaled every time.
                    srcAlpha = (byte)(color >> 24 & 255);
                    srcRed = (byte)(color >> 16 & 255);
                    srcGreen = (byte)(color >> 8 & 255);
                    srcBlue = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // Four bytes per pixel, with the destination's own alpha in the last one.
                        destRed = destination[destinationOffset + 4 * i];
                        destGreen = destination[destinationOffset + 4 * i + 1];
                        destBlue = destination[destinationOffset + 4 * i + 2];
                        destAlpha = destination[destinationOffset + 4 * i + 3];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        destRed = (byte)(srcRedTerm + destRedTerm >= alphaProduct ? alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8 : destRedTerm / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8));
                        destGreen = (byte)(srcGreenTerm + destGreenTerm >= alphaProduct ? alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8 : destGreenTerm / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8));
                        destBlue = (byte)(srcBlueTerm + destBlueTerm >= alphaProduct ? alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8 : destBlueTerm / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8));
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + 4 * i] = destRed;
                        destination[destinationOffset + 4 * i + 1] = destGreen;
                        destination[destinationOffset + 4 * i + 2] = destBlue;
                        destination[destinationOffset + 4 * i + 3] = destAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA source onto a three-byte RGB destination that stores no alpha and is treated as
        /// opaque.
        /// </summary>
        internal override void TestSolution(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // With Da fixed at 255, the first branch reduces to (255·Sa + D·(255 − Sa) + 255) >>
            // 8, and the second branch is reached only when S < Sa.
            byte destAlpha = 255;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcRed = source[sourceOffset + 4 * i];
                    srcGreen = source[sourceOffset + 4 * i + 1];
                    srcBlue = source[sourceOffset + 4 * i + 2];
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination steps three bytes per pixel while the source steps four.
                        destRed = destination[destinationOffset + 3 * i];
                        destGreen = destination[destinationOffset + 3 * i + 1];
                        destBlue = destination[destinationOffset + 3 * i + 2];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // Example: S 0, D 0 and Sa 255 give 0 < 65025, so the divisor is 255 − 0 =
                        // 255 and the result is 0/255 + ((0 + 0 + 255) >> 8) = 0. A black
                        // destination stays black under an opaque black source.
                        destRed = (byte)(srcRedTerm + destRedTerm >= alphaProduct ? alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8 : destRedTerm / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8));
                        destGreen = (byte)(srcGreenTerm + destGreenTerm >= alphaProduct ? alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8 : destGreenTerm / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8));
                        destBlue = (byte)(srcBlueTerm + destBlueTerm >= alphaProduct ? alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8 : destBlueTerm / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8));
                        // Only the three color bytes are written, since this layout keeps no
                        // alpha.
                        destination[destinationOffset + 3 * i] = destRed;
                        destination[destinationOffset + 3 * i + 1] = destGreen;
                        destination[destinationOffset + 3 * i + 2] = destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Constant ARGB color onto opaque three-byte RGB pixels.
        /// </summary>
        internal override void TestSolution(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The color is unpacked per pixel, so the mask scaling of one pixel never
                    // leaks into the next.
                    srcAlpha = (byte)(color >> 24 & 255);
                    srcRed = (byte)(color >> 16 & 255);
                    srcGreen = (byte)(color >> 8 & 255);
                    srcBlue = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // RGB destination at 3·i with no alpha byte; destAlpha stays 255.
                        destRed = destination[destinationOffset + 3 * i];
                        destGreen = destination[destinationOffset + 3 * i + 1];
                        destBlue = destination[destinationOffset + 3 * i + 2];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedTerm = destRed * srcAlpha;
                        int destGreenTerm = destGreen * srcAlpha;
                        int destBlueTerm = destBlue * srcAlpha;
                        int srcRedTerm = srcRed * destAlpha;
                        int srcGreenTerm = srcGreen * destAlpha;
                        int srcBlueTerm = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // First-branch example with partial source alpha: S 200, D 100 and Sa 128
                        // give 51000 + 12800 ≥ 32640. The result is (32640 + 0 + 100·127 + 255) >>
                        // 8 = 45595 >> 8 = 178.
                        destRed = (byte)(srcRedTerm + destRedTerm >= alphaProduct ? alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8 : destRedTerm / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8));
                        destGreen = (byte)(srcGreenTerm + destGreenTerm >= alphaProduct ? alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8 : destGreenTerm / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8));
                        destBlue = (byte)(srcBlueTerm + destBlueTerm >= alphaProduct ? alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8 : destBlueTerm / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8));
                        // No alpha is written back, so the destination stays three bytes per
                        // pixel.
                        destination[destinationOffset + 3 * i] = destRed;
                        destination[destinationOffset + 3 * i + 1] = destGreen;
                        destination[destinationOffset + 3 * i + 2] = destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte gray-plus-alpha source onto an opaque one-byte gray destination. The source
        /// steps by 2·i and the destination by i.
        /// </summary>
        internal override void UpdateDisk(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destGray;
            byte srcAlpha;
            byte srcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Gray first, then alpha, in each source pair.
                    srcGray = source[sourceOffset + 2 * i];
                    srcAlpha = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination holds only gray; its alpha is the fixed 255 declared
                        // above.
                        destGray = destination[destinationOffset + i];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destGrayTerm = destGray * srcAlpha;
                        int srcGrayTerm = srcGray * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // Gray example: S 64, D 128 and Sa 255 give 16320 + 32640 < 65025. The
                        // divisor is 255 − 16384/255 = 191, so 32640/191 = 170, plus (0 + 0 + 255)
                        // >> 8 = 0, for 170.
                        destGray = (byte)(srcGrayTerm + destGrayTerm >= alphaProduct ? alphaProduct + srcGray * invDestAlpha + destGray * invSrcAlpha + 255 >> 8 : destGrayTerm / (255 - (srcGray << 8) / srcAlpha) + (srcGray * invDestAlpha + destGray * invSrcAlpha + 255 >> 8));
                        destination[destinationOffset + i] = destGray;
                    }
                }
            }
        }

        /// <summary>
        /// Constant gray color onto opaque one-byte gray pixels. Color holds alpha in bits 8–15 and
        /// gray in bits 0–7.
        /// </summary>
        internal override void UpdateDisk(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destGray;
            byte srcAlpha;
            byte srcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Both bytes are re-extracted every pixel, which resets alpha before the mask
                    // scales it.
                    srcAlpha = (byte)(color >> 8 & 255);
                    srcGray = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // One byte per destination pixel at destinationOffset + i.
                        destGray = destination[destinationOffset + i];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destGrayTerm = destGray * srcAlpha;
                        int srcGrayTerm = srcGray * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // Same single-channel formula as the pair-source gray method, with srcGray
                        // fixed for the whole run.
                        destGray = (byte)(srcGrayTerm + destGrayTerm >= alphaProduct ? alphaProduct + srcGray * invDestAlpha + destGray * invSrcAlpha + 255 >> 8 : destGrayTerm / (255 - (srcGray << 8) / srcAlpha) + (srcGray * invDestAlpha + destGray * invSrcAlpha + 255 >> 8));
                        destination[destinationOffset + i] = destGray;
                    }
                }
            }
        }
    }
}
