/*
 * Blends a run of source pixels, or one solid colour, into a destination run under a per-pixel
 * coverage mask, using a multiply-style formula on premultiplied channels. Each channel becomes
 * the source-times-backdrop product, plus the part of each colour that the other's alpha leaves
 * uncovered. The overrides differ only in pixel layout: packed ARGB ints, RGBA bytes, opaque RGB
 * bytes, opaque one-byte gray, and gray-plus-alpha bytes. Every method walks count pixels, scales
 * the source alpha by the mask byte, skips pixels left with zero coverage, blends, and, where the
 * layout has alpha, un-premultiplies before storing. The methods share no state and rewrite
 * destination in place.
 */
#nullable disable
namespace MivaFen.Render.Xamarin.Android;
/// <summary>
/// Has no fields, so calls do not depend on each other or on call order; all work is in the
/// overrides below.
/// </summary>
internal class ContextList : OptionsTree
{
    public ContextList()
    {
    }
    /// <summary>
    /// Packed-int overload. Source and destination are ARGB ints with alpha in bits 24–31, red in
    /// 16–23, green in 8–15 and blue in 0–7. Offsets count whole pixels, and mask byte
    /// maskOffset+index governs destination pixel destinationOffset+index. A count of zero or less
    /// leaves destination untouched.
    /// </summary>
    internal override void JoinDrive(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        byte destAlpha, destRed, destGreen, destBlue, destRedPremul, destGreenPremul, destBluePremul, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPremul, srcGreenPremul, srcBluePremul;
        for (var index = 0; index < count; index++)
        {
            // A zero mask byte leaves the destination pixel exactly as it was, without reading the
            // source.
            if (mask[maskOffset + index] != 0)
            {
                srcAlpha = (byte)(source[sourceOffset + index] >> 24 & 255);
                srcRed = (byte)(source[sourceOffset + index] >> 16 & 255);
                srcGreen = (byte)(source[sourceOffset + index] >> 8 & 255);
                srcBlue = (byte)(source[sourceOffset + index] & 255);
                // A partial mask scales the source alpha. The (a*m+255)>>8 form approximates
                // a*m/255 and keeps a zero alpha at zero; alpha 200 under mask 128 gives
                // (25600+255)>>8 = 100. A mask of 255 skips the multiply, so full coverage keeps
                // the exact source alpha.
                if (mask[maskOffset + index] < 255)
                {
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                }

                // Once scaled, a fully transparent source pixel would change nothing, so it is
                // skipped, which also keeps the later divide away from a zero alpha.
                if (srcAlpha != 0)
                {
                    // Premultiplies each source channel with the same rounding, e.g. red 200 at
                    // alpha 128 becomes 100. The result never exceeds the alpha, so the blend sums
                    // below stay within 65280 and fit a byte after the shift.
                    srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                    srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                    srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                    destAlpha = (byte)(destination[destinationOffset + index] >> 24 & 255);
                    destRed = (byte)(destination[destinationOffset + index] >> 16 & 255);
                    destGreen = (byte)(destination[destinationOffset + index] >> 8 & 255);
                    destBlue = (byte)(destination[destinationOffset + index] & 255);
                    // A transparent destination has nothing to multiply against, so the else
                    // branch takes the source colour as is.
                    if (destAlpha != 0)
                    {
                        destRedPremul = (byte)(destRed * destAlpha + 255 >> 8);
                        destGreenPremul = (byte)(destGreen * destAlpha + 255 >> 8);
                        destBluePremul = (byte)(destBlue * destAlpha + 255 >> 8);
                        byte srcAlphaInverse = (byte)(255 - srcAlpha);
                        byte destAlphaInverse = (byte)(255 - destAlpha);
                        // Premultiplied multiply blend: srcP*dstP + srcP*(255-dstA) +
                        // dstP*(255-srcA). Example: black at alpha 128 over opaque red 200 gives
                        // (0 + 0 + 200*127 + 255)>>8 = 100, so the red is roughly halved. An
                        // opaque white source returns the backdrop unchanged: 255 over 128 gives
                        // 128.
                        destRed = (byte)(srcRedPremul * destRedPremul + srcRedPremul * destAlphaInverse + destRedPremul * srcAlphaInverse + 255 >> 8);
                        destGreen = (byte)(srcGreenPremul * destGreenPremul + srcGreenPremul * destAlphaInverse + destGreenPremul * srcAlphaInverse + 255 >> 8);
                        destBlue = (byte)(srcBluePremul * destBluePremul + srcBluePremul * destAlphaInverse + destBluePremul * srcAlphaInverse + 255 >> 8);
                        // Combined alpha is srcA + dstA - srcA*dstA/255. With both alphas non-zero
                        // it is at least 1, e.g. 1 and 1 give 2 - 1 = 1, so the divisions below
                        // cannot hit zero. Two alphas of 255 stay 255, and 128 over 255 gives 255.
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        // Un-premultiplies by the new alpha. Min caps at 255 because the rounding
                        // above can push channel*255/alpha a little past 255.
                        destRed = (byte)System.Math.Min(255, destRed * 255 / destAlpha);
                        destGreen = (byte)System.Math.Min(255, destGreen * 255 / destAlpha);
                        destBlue = (byte)System.Math.Min(255, destBlue * 255 / destAlpha);
                    }
                    else
                    {
                        // The source's own unpremultiplied channels and mask-scaled alpha are
                        // copied directly, so this path loses no precision to rounding.
                        destRed = srcRed;
                        destGreen = srcGreen;
                        destBlue = srcBlue;
                        destAlpha = srcAlpha;
                    }

                    // Repacks in the same ARGB layout. Each byte occupies its own bits, so the
                    // additions never carry into a neighbour, and an alpha of 128 or more sets the
                    // int's sign bit.
                    destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                }
            }
        }
    }

    /// <summary>
    /// Solid-colour overload of the packed-int blend. The colour uses the same ARGB layout and is
    /// applied to count destination pixels under the mask.
    /// </summary>
    internal override void JoinDrive(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte destAlpha, destRed, destGreen, destBlue, destRedPremul, destGreenPremul, destBluePremul, srcAlpha;
        // Colour channels do not change per pixel, so they are unpacked once before the loop.
        byte srcRed = (byte)(color >> 16 & 255);
        byte srcGreen = (byte)(color >> 8 & 255);
        byte srcBlue = (byte)(color & 255);
        for (var index = 0; index < count; index++)
        {
            if (mask[maskOffset + index] != 0)
            {
                // The alpha is reread from the colour on every pixel because the mask scaling
                // below overwrites srcAlpha, and the next pixel needs the unscaled value.
                srcAlpha = (byte)(color >> 24 & 255);
                if (mask[maskOffset + index] < 255)
                {
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                }

                if (srcAlpha != 0)
                {
                    byte srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                    byte srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                    byte srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                    destAlpha = (byte)(destination[destinationOffset + index] >> 24 & 255);
                    destRed = (byte)(destination[destinationOffset + index] >> 16 & 255);
                    destGreen = (byte)(destination[destinationOffset + index] >> 8 & 255);
                    destBlue = (byte)(destination[destinationOffset + index] & 255);
                    if (destAlpha != 0)
                    {
                        destRedPremul = (byte)(destRed * destAlpha + 255 >> 8);
                        destGreenPremul = (byte)(destGreen * destAlpha + 255 >> 8);
                        destBluePremul = (byte)(destBlue * destAlpha + 255 >> 8);
                        byte srcAlphaInverse = (byte)(255 - srcAlpha);
                        byte destAlphaInverse = (byte)(255 - destAlpha);
                        destRed = (byte)(srcRedPremul * destRedPremul + srcRedPremul * destAlphaInverse + destRedPremul * srcAlphaInverse + 255 >> 8);
                        destGreen = (byte)(srcGreenPremul * destGreenPremul + srcGreenPremul * destAlphaInverse + destGreenPremul * srcAlphaInverse + 255 >> 8);
                        destBlue = (byte)(srcBluePremul * destBluePremul + srcBluePremul * destAlphaInverse + destBluePremul * srcAlphaInverse + 255 >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destRed = (byte)System.Math.Min(255, destRed * 255 / destAlpha);
                        destGreen = (byte)System.Math.Min(255, destGreen * 255 / destAlpha);
                        destBlue = (byte)System.Math.Min(255, destBlue * 255 / destAlpha);
                    }
                    else
                    {
                        destRed = srcRed;
                        destGreen = srcGreen;
                        destBlue = srcBlue;
                        destAlpha = srcAlpha;
                    }

                    destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                }
            }
        }
    }

    /// <summary>
    /// Byte-array overload with four bytes per pixel in R, G, B, A order. Offsets are byte
    /// positions and pixel i starts at offset + 4*i, while mask bytes are one per pixel. The blend
    /// steps match the packed-int version.
    /// </summary>
    internal override void JoinDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        byte destAlpha, destRed, destGreen, destBlue, destRedPremul, destGreenPremul, destBluePremul, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPremul, srcGreenPremul, srcBluePremul;
        for (var index = 0; index < count; index++)
        {
            if (mask[maskOffset + index] != 0)
            {
                // Channel order here is red, green, blue, alpha, unlike the alpha-first packed
                // ints.
                srcRed = source[sourceOffset + 4 * index];
                srcGreen = source[sourceOffset + 4 * index + 1];
                srcBlue = source[sourceOffset + 4 * index + 2];
                srcAlpha = source[sourceOffset + 4 * index + 3];
                if (mask[maskOffset + index] < 255)
                {
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                }

                if (srcAlpha != 0)
                {
                    srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                    srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                    srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                    destRed = destination[destinationOffset + 4 * index];
                    destGreen = destination[destinationOffset + 4 * index + 1];
                    destBlue = destination[destinationOffset + 4 * index + 2];
                    destAlpha = destination[destinationOffset + 4 * index + 3];
                    // Same transparent-destination rule as the packed versions: a destination
                    // alpha of zero takes the source colour unblended.
                    if (destAlpha != 0)
                    {
                        destRedPremul = (byte)(destRed * destAlpha + 255 >> 8);
                        destGreenPremul = (byte)(destGreen * destAlpha + 255 >> 8);
                        destBluePremul = (byte)(destBlue * destAlpha + 255 >> 8);
                        byte srcAlphaInverse = (byte)(255 - srcAlpha);
                        byte destAlphaInverse = (byte)(255 - destAlpha);
                        destRed = (byte)(srcRedPremul * destRedPremul + srcRedPremul * destAlphaInverse + destRedPremul * srcAlphaInverse + 255 >> 8);
                        destGreen = (byte)(srcGreenPremul * destGreenPremul + srcGreenPremul * destAlphaInverse + destGreenPremul * srcAlphaInverse + 255 >> 8);
                        destBlue = (byte)(srcBluePremul * destBluePremul + srcBluePremul * destAlphaInverse + destBluePremul * srcAlphaInverse + 255 >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destRed = (byte)System.Math.Min(255, destRed * 255 / destAlpha);
                        destGreen = (byte)System.Math.Min(255, destGreen * 255 / destAlpha);
                        destBlue = (byte)System.Math.Min(255, destBlue * 255 / destAlpha);
                    }
                    else
                    {
                        destRed = srcRed;
                        destGreen = srcGreen;
                        destBlue = srcBlue;
                        destAlpha = srcAlpha;
                    }

                    // Writes all four bytes back in the same RGBA order. Skipped pixels keep their
                    // old bytes.
                    destination[destinationOffset + 4 * index] = destRed;
                    destination[destinationOffset + 4 * index + 1] = destGreen;
                    destination[destinationOffset + 4 * index + 2] = destBlue;
                    destination[destinationOffset + 4 * index + 3] = destAlpha;
                }
            }
        }
    }

    /// <summary>
    /// Solid-colour overload for RGBA byte destinations. The colour int is still ARGB packed, but
    /// results are written as four bytes in R, G, B, A order.
    /// </summary>
    internal override void JoinDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte destAlpha, destRed, destGreen, destBlue, destRedPremul, destGreenPremul, destBluePremul, srcAlpha;
        byte srcRed = (byte)(color >> 16 & 255);
        byte srcGreen = (byte)(color >> 8 & 255);
        byte srcBlue = (byte)(color & 255);
        for (var index = 0; index < count; index++)
        {
            if (mask[maskOffset + index] != 0)
            {
                // Reread from the colour for each pixel, for the same reason as in the packed-int
                // colour overload.
                srcAlpha = (byte)(color >> 24 & 255);
                if (mask[maskOffset + index] < 255)
                {
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                }

                if (srcAlpha != 0)
                {
                    byte srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                    byte srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                    byte srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                    destRed = destination[destinationOffset + 4 * index];
                    destGreen = destination[destinationOffset + 4 * index + 1];
                    destBlue = destination[destinationOffset + 4 * index + 2];
                    destAlpha = destination[destinationOffset + 4 * index + 3];
                    if (destAlpha != 0)
                    {
                        destRedPremul = (byte)(destRed * destAlpha + 255 >> 8);
                        destGreenPremul = (byte)(destGreen * destAlpha + 255 >> 8);
                        destBluePremul = (byte)(destBlue * destAlpha + 255 >> 8);
                        byte srcAlphaInverse = (byte)(255 - srcAlpha);
                        byte destAlphaInverse = (byte)(255 - destAlpha);
                        destRed = (byte)(srcRedPremul * destRedPremul + srcRedPremul * destAlphaInverse + destRedPremul * srcAlphaInverse + 255 >> 8);
                        destGreen = (byte)(srcGreenPremul * destGreenPremul + srcGreenPremul * destAlphaInverse + destGreenPremul * srcAlphaInverse + 255 >> 8);
                        destBlue = (byte)(srcBluePremul * destBluePremul + srcBluePremul * destAlphaInverse + destBluePremul * srcAlphaInverse + 255 >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destRed = (byte)System.Math.Min(255, destRed * 255 / destAlpha);
                        destGreen = (byte)System.Math.Min(255, destGreen * 255 / destAlpha);
                        destBlue = (byte)System.Math.Min(255, destBlue * 255 / destAlpha);
                    }
                    else
                    {
                        destRed = srcRed;
                        destGreen = srcGreen;
                        destBlue = srcBlue;
                        destAlpha = srcAlpha;
                    }

                    destination[destinationOffset + 4 * index] = destRed;
                    destination[destinationOffset + 4 * index + 1] = destGreen;
                    destination[destinationOffset + 4 * index + 2] = destBlue;
                    destination[destinationOffset + 4 * index + 3] = destAlpha;
                }
            }
        }
    }

    /// <summary>
    /// Blends RGBA source bytes into a destination with three bytes per pixel (R, G, B) and no
    /// alpha channel, so destination pixel i sits at destinationOffset + 3*i while source pixel i
    /// sits at sourceOffset + 4*i.
    /// </summary>
    internal override void UncheckOptions(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        // The destination is treated as fully opaque. Its channels already equal their
        // premultiplied form, the destAlphaInverse term is always zero, and the result alpha stays
        // 255, so no un-premultiply step is needed.
        byte destAlpha = 255;
        byte destRed, destGreen, destBlue, backdropRed, backdropGreen, backdropBlue, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPremul, srcGreenPremul, srcBluePremul;
        for (var index = 0; index < count; index++)
        {
            if (mask[maskOffset + index] != 0)
            {
                srcRed = source[sourceOffset + 4 * index];
                srcGreen = source[sourceOffset + 4 * index + 1];
                srcBlue = source[sourceOffset + 4 * index + 2];
                srcAlpha = source[sourceOffset + 4 * index + 3];
                if (mask[maskOffset + index] < 255)
                {
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                }

                if (srcAlpha != 0)
                {
                    srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                    srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                    srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                    destRed = destination[destinationOffset + 3 * index];
                    destGreen = destination[destinationOffset + 3 * index + 1];
                    destBlue = destination[destinationOffset + 3 * index + 2];
                    backdropRed = destRed;
                    backdropGreen = destGreen;
                    backdropBlue = destBlue;
                    byte srcAlphaInverse = (byte)(255 - srcAlpha);
                    byte destAlphaInverse = (byte)(255 - destAlpha);
                    // With destAlphaInverse zero this reduces to srcP*backdrop +
                    // backdrop*(255-srcA). Example: backdrop red 200 under opaque red 128 gives
                    // (128*200 + 255)>>8 = 100.
                    destRed = (byte)(srcRedPremul * backdropRed + srcRedPremul * destAlphaInverse + backdropRed * srcAlphaInverse + 255 >> 8);
                    destGreen = (byte)(srcGreenPremul * backdropGreen + srcGreenPremul * destAlphaInverse + backdropGreen * srcAlphaInverse + 255 >> 8);
                    destBlue = (byte)(srcBluePremul * backdropBlue + srcBluePremul * destAlphaInverse + backdropBlue * srcAlphaInverse + 255 >> 8);
                    // Only the three colour bytes are written; there is no alpha to store.
                    destination[destinationOffset + 3 * index] = destRed;
                    destination[destinationOffset + 3 * index + 1] = destGreen;
                    destination[destinationOffset + 3 * index + 2] = destBlue;
                }
            }
        }
    }

    /// <summary>
    /// Solid-colour overload for three-byte opaque destinations. The ARGB colour is split once and
    /// its alpha is mask-scaled for each pixel.
    /// </summary>
    internal override void UncheckOptions(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte destAlpha = 255;
        byte destRed, destGreen, destBlue, backdropRed, backdropGreen, backdropBlue, srcAlpha;
        byte srcRed = (byte)(color >> 16 & 255);
        byte srcGreen = (byte)(color >> 8 & 255);
        byte srcBlue = (byte)(color & 255);
        for (var index = 0; index < count; index++)
        {
            if (mask[maskOffset + index] != 0)
            {
                srcAlpha = (byte)(color >> 24 & 255);
                if (mask[maskOffset + index] < 255)
                {
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                }

                if (srcAlpha != 0)
                {
                    byte srcRedPremul = (byte)(srcRed * srcAlpha + 255 >> 8);
                    byte srcGreenPremul = (byte)(srcGreen * srcAlpha + 255 >> 8);
                    byte srcBluePremul = (byte)(srcBlue * srcAlpha + 255 >> 8);
                    destRed = destination[destinationOffset + 3 * index];
                    destGreen = destination[destinationOffset + 3 * index + 1];
                    destBlue = destination[destinationOffset + 3 * index + 2];
                    backdropRed = destRed;
                    backdropGreen = destGreen;
                    backdropBlue = destBlue;
                    byte srcAlphaInverse = (byte)(255 - srcAlpha);
                    byte destAlphaInverse = (byte)(255 - destAlpha);
                    destRed = (byte)(srcRedPremul * backdropRed + srcRedPremul * destAlphaInverse + backdropRed * srcAlphaInverse + 255 >> 8);
                    destGreen = (byte)(srcGreenPremul * backdropGreen + srcGreenPremul * destAlphaInverse + backdropGreen * srcAlphaInverse + 255 >> 8);
                    destBlue = (byte)(srcBluePremul * backdropBlue + srcBluePremul * destAlphaInverse + backdropBlue * srcAlphaInverse + 255 >> 8);
                    destination[destinationOffset + 3 * index] = destRed;
                    destination[destinationOffset + 3 * index + 1] = destGreen;
                    destination[destinationOffset + 3 * index + 2] = destBlue;
                }
            }
        }
    }

    /// <summary>
    /// Gray overload: the source has two bytes per pixel (gray, then alpha), and the destination
    /// has one opaque gray byte per pixel at destinationOffset + index.
    /// </summary>
    internal override void ListMemory(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        // Fixed at 255 for the same reason as in the RGB overloads: the destination has no alpha,
        // so the result needs neither alpha nor un-premultiplying.
        byte destAlpha = 255;
        byte destGray, backdropGray, srcAlpha, srcGray, srcGrayPremul;
        for (var index = 0; index < count; index++)
        {
            if (mask[maskOffset + index] != 0)
            {
                srcGray = source[sourceOffset + 2 * index];
                srcAlpha = source[sourceOffset + 2 * index + 1];
                if (mask[maskOffset + index] < 255)
                {
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                }

                if (srcAlpha != 0)
                {
                    srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
                    destGray = destination[destinationOffset + index];
                    backdropGray = destGray;
                    byte srcAlphaInverse = (byte)(255 - srcAlpha);
                    byte destAlphaInverse = (byte)(255 - destAlpha);
                    // The single-channel form of the opaque multiply blend. Gray 0 at alpha 255
                    // turns any backdrop to 0, and gray 255 at alpha 255 keeps the backdrop value.
                    destGray = (byte)(srcGrayPremul * backdropGray + srcGrayPremul * destAlphaInverse + backdropGray * srcAlphaInverse + 255 >> 8);
                    destination[destinationOffset + index] = destGray;
                }
            }
        }
    }

    /// <summary>
    /// Solid-gray overload for one-byte opaque destinations. The colour int carries gray in bits
    /// 0–7 and alpha in bits 8–15.
    /// </summary>
    internal override void ListMemory(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte destAlpha = 255;
        byte destGray, backdropGray, srcAlpha;
        byte srcGray = (byte)(color & 255);
        for (var index = 0; index < count; index++)
        {
            if (mask[maskOffset + index] != 0)
            {
                // Reread for each pixel because the mask scaling below overwrites srcAlpha.
                srcAlpha = (byte)(color >> 8 & 255);
                if (mask[maskOffset + index] < 255)
                {
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                }

                if (srcAlpha != 0)
                {
                    byte srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
                    destGray = destination[destinationOffset + index];
                    backdropGray = destGray;
                    byte srcAlphaInverse = (byte)(255 - srcAlpha);
                    byte destAlphaInverse = (byte)(255 - destAlpha);
                    destGray = (byte)(srcGrayPremul * backdropGray + srcGrayPremul * destAlphaInverse + backdropGray * srcAlphaInverse + 255 >> 8);
                    destination[destinationOffset + index] = destGray;
                }
            }
        }
    }

    /// <summary>
    /// Gray-with-alpha overload: source and destination both use two bytes per pixel (gray, then
    /// alpha), and the blended alpha is stored back with the gray. This overload has no separate
    /// branch for a transparent destination.
    /// </summary>
    internal override void CheckAddin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        byte destAlpha, destGray, backdropGray, srcAlpha, srcGray, srcGrayPremul;
        for (var index = 0; index < count; index++)
        {
            if (mask[maskOffset + index] != 0)
            {
                srcGray = source[sourceOffset + 2 * index];
                srcAlpha = source[sourceOffset + 2 * index + 1];
                if (mask[maskOffset + index] < 255)
                {
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                }

                if (srcAlpha != 0)
                {
                    srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
                    destGray = destination[destinationOffset + 2 * index];
                    destAlpha = destination[destinationOffset + 2 * index + 1];
                    backdropGray = (byte)(destGray * destAlpha + 255 >> 8);
                    byte srcAlphaInverse = (byte)(255 - srcAlpha);
                    byte destAlphaInverse = (byte)(255 - destAlpha);
                    // The destination gray is premultiplied by the destination alpha before it
                    // serves as the backdrop. Its alpha also takes part, through the inverse
                    // term.
                    destGray = (byte)(srcGrayPremul * backdropGray + srcGrayPremul * destAlphaInverse + backdropGray * srcAlphaInverse + 255 >> 8);
                    // A destination alpha of zero needs no special case. The backdrop is then 0,
                    // and the result is about srcP*255/256 with alpha srcA. Gray 200 at alpha 128
                    // over a transparent pixel gives premultiplied 100, a stored alpha of 128 and
                    // gray 100*255/128 = 199, so it loses one step to rounding.
                    destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                    // Un-premultiplies by the new alpha. Alpha is at least 1 here because srcAlpha
                    // is non-zero, and Min caps rounding overshoot at 255.
                    destGray = (byte)System.Math.Min(255, destGray * 255 / destAlpha);
                    destination[destinationOffset + 2 * index] = destGray;
                    destination[destinationOffset + 2 * index + 1] = destAlpha;
                }
            }
        }
    }

    /// <summary>
    /// Solid-gray overload for two-byte gray-plus-alpha destinations, with gray in bits 0–7 and
    /// alpha in bits 8–15 of the colour.
    /// </summary>
    internal override void CheckAddin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte destAlpha, destGray, backdropGray, srcAlpha;
        byte srcGray = (byte)(color & 255);
        for (var index = 0; index < count; index++)
        {
            if (mask[maskOffset + index] != 0)
            {
                // Reread for each pixel because mask scaling overwrites srcAlpha.
                srcAlpha = (byte)(color >> 8 & 255);
                if (mask[maskOffset + index] < 255)
                {
                    srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                }

                if (srcAlpha != 0)
                {
                    byte srcGrayPremul = (byte)(srcGray * srcAlpha + 255 >> 8);
                    destGray = destination[destinationOffset + 2 * index];
                    destAlpha = destination[destinationOffset + 2 * index + 1];
                    backdropGray = (byte)(destGray * destAlpha + 255 >> 8);
                    byte srcAlphaInverse = (byte)(255 - srcAlpha);
                    byte destAlphaInverse = (byte)(255 - destAlpha);
                    destGray = (byte)(srcGrayPremul * backdropGray + srcGrayPremul * destAlphaInverse + backdropGray * srcAlphaInverse + 255 >> 8);
                    // The combined-alpha rule of the other overloads. With a transparent
                    // destination it reduces to srcAlpha, so the division below stays well
                    // defined.
                    destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                    destGray = (byte)System.Math.Min(255, destGray * 255 / destAlpha);
                    destination[destinationOffset + 2 * index] = destGray;
                    destination[destinationOffset + 2 * index + 1] = destAlpha;
                }
            }
        }
    }
}
