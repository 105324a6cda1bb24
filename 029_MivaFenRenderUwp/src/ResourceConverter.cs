/*
 * Blends spans of pixels into a destination with the premultiplied soft-light formula, working per
 * channel in double precision on values scaled to 0..1. For each pixel, the source channels are
 * multiplied by the mask byte and the destination channels are read as they are stored. Each
 * colour channel independently picks one of three branches, depending on how the source compares
 * with its alpha and how dark the destination is. The new alpha is formed by the integer union a +
 * b − a·b/255, and the channels are rounded back to bytes. Packed ARGB ints, R,G,B,A byte quads
 * and three-byte opaque destinations are handled. No fields are shared, so calls are independent.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// A class that represents objects of type <c>ResourceConverter</c>.
    /// </summary>
    internal class ResourceConverter : RegistryLayout
    {
        /// <summary>
        /// No state is kept; every override works only on the arrays and offsets it receives.
        /// </summary>
        public ResourceConverter()
        {
        }
        /// <summary>
        /// Soft-light blend of packed ARGB source pixels into packed ARGB destination pixels. Pixel
        /// i of both arrays is at offset + i, and the mask byte is at maskOffset + i.
        /// </summary>
        internal override void ChangeGroup(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte originPixelAlpha;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // Alpha is taken from bits 24–31 and red, green and blue from the lower three
                // bytes.
                glyphAlpha = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                originPixelRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                originPixelGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                originPixelBlue = (byte)((source[sourceOffset + i]) & 0xff);

                // Each channel is multiplied by the mask and divided by 255·255, which gives
                // channel/255 at full mask. For example, red 255 at mask 255 gives 1.0, and at
                // mask 128 it gives about 0.502. The source colour is not multiplied by its own
                // alpha at this step.
                double premultipliedRed = (1.0 * originPixelRed * mask[maskOffset + i]) / (255 * 255);
                double premultipliedGreen = (1.0 * originPixelGreen * mask[maskOffset + i]) / (255 * 255);
                double premultipliedBlue = (1.0 * originPixelBlue * mask[maskOffset + i]) / (255 * 255);
                double premultipliedAlpha = (1.0 * glyphAlpha * mask[maskOffset + i]) / (255 * 255);

                // The mask is already known to be nonzero, so this value is zero only when the
                // source alpha is zero. Those pixels are left untouched.
                if (premultipliedAlpha > 0)
                {
                    originPixelAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                    originPixelRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                    originPixelGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                    originPixelBlue = (byte)((destination[destinationOffset + i]) & 0xff);

                    // Despite its name, destinationAlpha holds the destination red channel scaled
                    // to 0..1. It goes into the formulas as stored and, after the red branch,
                    // holds the red result.
                    double destinationAlpha = (1.0 * originPixelRed) / 0xFF;
                    double destinationGreen = (1.0 * originPixelGreen) / 0xFF;
                    double destinationBlue = (1.0 * originPixelBlue) / 0xFF;
                    int denominator;

                    // A zero destination alpha is replaced by 1, so originBackdropAlpha becomes
                    // 1/255 ≈ 0.0039 instead of 0. This gives the Dc/Da divisions below a nonzero
                    // divisor.
                    if (originPixelAlpha == 0)
                    {
                        denominator = 1;
                    }
                    else
                    {
                        denominator = originPixelAlpha;
                    }

                    double originBackdropAlpha = (1.0 * denominator) / 0xFF;

                    // The mask-scaled byte alpha is used only for the alpha union at the end. The
                    // channel formulas use premultipliedAlpha, which was scaled in double
                    // precision.
                    if (mask[maskOffset + i] < 0xff)
                    {
                        glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    // Red
                    if (2 * premultipliedRed < premultipliedAlpha)
                    {
                        // This branch applies when the source is below half its alpha, with the
                        // result D·(Sa + (1 − D/Da)·(2S − Sa)) + S·(1 − Da) + D·(1 − Sa). Example:
                        // source red 0 with alpha 1 over opaque red 128 gives D·D ≈ 0.252, which
                        // rounds to 64.
                        destinationAlpha = destinationAlpha * (premultipliedAlpha + (1 - destinationAlpha / originBackdropAlpha) * (2 * premultipliedRed - premultipliedAlpha)) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationAlpha) <= originBackdropAlpha)
                    {
                        // This branch applies when the source is at least half its alpha and the
                        // destination is dark, at most one eighth of its alpha. It uses the same
                        // form with an extra factor (3 − 8·D/Da).
                        destinationAlpha = destinationAlpha * (premultipliedAlpha + (1 - destinationAlpha / originBackdropAlpha) * (2 * premultipliedRed - premultipliedAlpha) * (3 - 8 * destinationAlpha / originBackdropAlpha)) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        // This branch covers the remaining cases, using the square root of D/Da.
                        // Example: opaque source red 255 over opaque red 128 gives 0.502 + (0.7085
                        // − 0.502) ≈ 0.7085, and 0.7085·255 + 0.5 truncates to 181.
                        destinationAlpha = destinationAlpha * premultipliedAlpha + (Math.Sqrt(destinationAlpha / originBackdropAlpha) * originBackdropAlpha - destinationAlpha) * (2 * premultipliedRed - premultipliedAlpha) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }

                    // Green
                    if (2 * premultipliedGreen < premultipliedAlpha)
                    {
                        // Green goes through the same three-way choice on its own, so one pixel
                        // can take a different branch for each channel.
                        destinationGreen = destinationGreen * (premultipliedAlpha + (1 - destinationGreen / originBackdropAlpha) * (2 * premultipliedGreen - premultipliedAlpha)) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationGreen) <= originBackdropAlpha)
                    {
                        // This is the dark-destination branch for green, chosen by comparing
                        // 8·green with the destination alpha.
                        destinationGreen = destinationGreen * (premultipliedAlpha + (1 - destinationGreen / originBackdropAlpha) * (2 * premultipliedGreen - premultipliedAlpha) * (3 - 8 * destinationGreen / originBackdropAlpha)) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        // This is the square-root branch for green. The square root needs green/Da
                        // to be non-negative, which holds for stored byte values.
                        destinationGreen = destinationGreen * premultipliedAlpha + (Math.Sqrt(destinationGreen / originBackdropAlpha) * originBackdropAlpha - destinationGreen) * (2 * premultipliedGreen - premultipliedAlpha) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }

                    // Blue
                    if (2 * premultipliedBlue < premultipliedAlpha)
                    {
                        // Blue follows the same piecewise rule, independently of red and green.
                        destinationBlue = destinationBlue * (premultipliedAlpha + (1 - destinationBlue / originBackdropAlpha) * (2 * premultipliedBlue - premultipliedAlpha)) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationBlue) <= originBackdropAlpha)
                    {
                        destinationBlue = destinationBlue * (premultipliedAlpha + (1 - destinationBlue / originBackdropAlpha) * (2 * premultipliedBlue - premultipliedAlpha) * (3 - 8 * destinationBlue / originBackdropAlpha)) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        // This is the square-root branch for blue. It is reached when 2·blue is at
                        // least the source alpha and 8·blue exceeds the destination alpha.
                        destinationBlue = destinationBlue * premultipliedAlpha + (Math.Sqrt(destinationBlue / originBackdropAlpha) * originBackdropAlpha - destinationBlue) * (2 * premultipliedBlue - premultipliedAlpha) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }

                    // Adding 0.5 before the byte cast rounds to the nearest value instead of
                    // truncating. For example, 0.7085·255 = 180.67 becomes 181.
                    originPixelRed = (byte)(destinationAlpha * 0xFF + 0.5);
                    originPixelGreen = (byte)(destinationGreen * 0xFF + 0.5);
                    originPixelBlue = (byte)(destinationBlue * 0xFF + 0.5);
                    // The alpha is the integer union of the mask-scaled source alpha and the
                    // destination alpha, using the same (x·y + 255) >> 8 approximation as
                    // elsewhere.
                    originPixelAlpha = (byte)(glyphAlpha + originPixelAlpha - ((glyphAlpha * originPixelAlpha + 0xff) >> 8));
                    // The blended channels are repacked with alpha in the top byte and the colours
                    // below it.
                    destination[destinationOffset + i] = (originPixelAlpha << 24) + (originPixelRed << 16) + (originPixelGreen << 8) + originPixelBlue;
                }
            }
        }
        /// <summary>
        /// Soft-light blend of one ARGB colour into packed ARGB pixels. The colour is unpacked once
        /// before the loop, so these locals must not be overwritten per pixel; maskedAlpha carries
        /// the per-pixel mask scaling instead.
        /// </summary>
        internal override void ChangeGroup(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte originPixelAlpha, destinationPixelRed, destinationPixelGreen, destinationPixelBlue;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha, maskedAlpha;

            // These four values stay fixed for the whole span, because nothing inside the loop
            // assigns to them.
            glyphAlpha = (byte)((color >> 24) & 0xff);
            originPixelRed = (byte)((color >> 16) & 0xff);
            originPixelGreen = (byte)((color >> 8) & 0xff);
            originPixelBlue = (byte)((color) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // Only the mask changes between pixels, so the scaled source values differ only
                // through the mask byte.
                double premultipliedRed = (1.0 * originPixelRed * mask[maskOffset + i]) / (255 * 255);
                double premultipliedGreen = (1.0 * originPixelGreen * mask[maskOffset + i]) / (255 * 255);
                double premultipliedBlue = (1.0 * originPixelBlue * mask[maskOffset + i]) / (255 * 255);
                double premultipliedAlpha = (1.0 * glyphAlpha * mask[maskOffset + i]) / (255 * 255);

                // The mask is nonzero here, so this test is false only when the colour's alpha is
                // zero, and in that case the whole span is left unchanged.
                if (premultipliedAlpha > 0)
                {
                    originPixelAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                    destinationPixelRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                    destinationPixelGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                    destinationPixelBlue = (byte)((destination[destinationOffset + i]) & 0xff);

                    // The destination red channel is scaled to 0..1 and stored in
                    // destinationAlpha. It is then blended in place and holds the red result
                    // afterwards.
                    double destinationAlpha = (1.0 * destinationPixelRed) / 0xFF;
                    double destinationGreen = (1.0 * destinationPixelGreen) / 0xFF;
                    double destinationBlue = (1.0 * destinationPixelBlue) / 0xFF;
                    int denominator;

                    // The zero-alpha guard keeps the Dc/Da ratios in the formulas finite.
                    if (originPixelAlpha == 0)
                    {
                        denominator = 1;
                    }
                    else
                    {
                        denominator = originPixelAlpha;
                    }

                    double originBackdropAlpha = (1.0 * denominator) / 0xFF;

                    // maskedAlpha is reset from the unscaled colour alpha on every pixel, so one
                    // pixel's mask scaling never reaches the next pixel.
                    maskedAlpha = glyphAlpha;
                    if (mask[maskOffset + i] < 0xff)
                    {
                        maskedAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    //Red
                    if (2 * premultipliedRed < premultipliedAlpha)
                    {
                        // This is the first soft-light branch for red, identical to the
                        // packed-source overload apart from where the source values come from.
                        destinationAlpha = destinationAlpha * (premultipliedAlpha + (1 - destinationAlpha / originBackdropAlpha) * (2 * premultipliedRed - premultipliedAlpha)) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationAlpha) <= originBackdropAlpha)
                    {
                        destinationAlpha = destinationAlpha * (premultipliedAlpha + (1 - destinationAlpha / originBackdropAlpha) * (2 * premultipliedRed - premultipliedAlpha) * (3 - 8 * destinationAlpha / originBackdropAlpha)) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        // This is the square-root branch for red. For opaque red 255 over opaque
                        // red 128, it yields about 0.7085, which rounds to 181.
                        destinationAlpha = destinationAlpha * premultipliedAlpha + (Math.Sqrt(destinationAlpha / originBackdropAlpha) * originBackdropAlpha - destinationAlpha) * (2 * premultipliedRed - premultipliedAlpha) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }

                    //Green
                    if (2 * premultipliedGreen < premultipliedAlpha)
                    {
                        destinationGreen = destinationGreen * (premultipliedAlpha + (1 - destinationGreen / originBackdropAlpha) * (2 * premultipliedGreen - premultipliedAlpha)) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationGreen) <= originBackdropAlpha)
                    {
                        destinationGreen = destinationGreen * (premultipliedAlpha + (1 - destinationGreen / originBackdropAlpha) * (2 * premultipliedGreen - premultipliedAlpha) * (3 - 8 * destinationGreen / originBackdropAlpha)) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationGreen = destinationGreen * premultipliedAlpha + (Math.Sqrt(destinationGreen / originBackdropAlpha) * originBackdropAlpha - destinationGreen) * (2 * premultipliedGreen - premultipliedAlpha) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }

                    //Blue
                    if (2 * premultipliedBlue < premultipliedAlpha)
                    {
                        destinationBlue = destinationBlue * (premultipliedAlpha + (1 - destinationBlue / originBackdropAlpha) * (2 * premultipliedBlue - premultipliedAlpha)) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationBlue) <= originBackdropAlpha)
                    {
                        destinationBlue = destinationBlue * (premultipliedAlpha + (1 - destinationBlue / originBackdropAlpha) * (2 * premultipliedBlue - premultipliedAlpha) * (3 - 8 * destinationBlue / originBackdropAlpha)) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationBlue = destinationBlue * premultipliedAlpha + (Math.Sqrt(destinationBlue / originBackdropAlpha) * originBackdropAlpha - destinationBlue) * (2 * premultipliedBlue - premultipliedAlpha) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }

                    // The channels are rounded to the nearest byte by adding 0.5 before
                    // truncating.
                    destinationPixelRed = (byte)(destinationAlpha * 0xFF + 0.5);
                    destinationPixelGreen = (byte)(destinationGreen * 0xFF + 0.5);
                    destinationPixelBlue = (byte)(destinationBlue * 0xFF + 0.5);
                    // The union of the per-pixel masked alpha and the destination alpha becomes
                    // the stored alpha.
                    originPixelAlpha = (byte)(maskedAlpha + originPixelAlpha - ((maskedAlpha * originPixelAlpha + 0xff) >> 8));
                    // The whole destination pixel is replaced with the repacked ARGB value.
                    destination[destinationOffset + i] = (originPixelAlpha << 24) + (destinationPixelRed << 16) + (destinationPixelGreen << 8) + destinationPixelBlue;
                }
            }
        }
        /// <summary>
        /// Soft-light blend with R,G,B,A byte quads in both source and destination, four bytes per
        /// pixel at offset + 4·i, and one mask byte per pixel.
        /// </summary>
        internal override void ChangeGroup(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte originPixelAlpha;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // The bytes are read in R,G,B,A order, so the alpha is the fourth byte rather than
                // the top byte of an int.
                originPixelRed = source[sourceOffset + 4 * i];
                originPixelGreen = source[sourceOffset + 4 * i + 1];
                originPixelBlue = source[sourceOffset + 4 * i + 2];
                glyphAlpha = source[sourceOffset + 4 * i + 3];

                double premultipliedRed = (1.0 * originPixelRed * mask[maskOffset + i]) / (255 * 255);
                double premultipliedGreen = (1.0 * originPixelGreen * mask[maskOffset + i]) / (255 * 255);
                double premultipliedBlue = (1.0 * originPixelBlue * mask[maskOffset + i]) / (255 * 255);
                double premultipliedAlpha = (1.0 * glyphAlpha * mask[maskOffset + i]) / (255 * 255);

                if (premultipliedAlpha > 0)
                {
                    // The destination colour bytes go into the originPixel* locals, replacing the
                    // source values, which are no longer needed after the scaled doubles above
                    // were computed.
                    originPixelRed = destination[destinationOffset + 4 * i];
                    originPixelGreen = destination[destinationOffset + 4 * i + 1];
                    originPixelBlue = destination[destinationOffset + 4 * i + 2];
                    originPixelAlpha = destination[destinationOffset + 4 * i + 3];

                    double destinationAlpha = (1.0 * originPixelRed) / 0xFF;
                    double destinationGreen = (1.0 * originPixelGreen) / 0xFF;
                    double destinationBlue = (1.0 * originPixelBlue) / 0xFF;

                    // A zero destination alpha becomes 1, so the later Dc/Da ratios divide by
                    // 1/255 instead of 0.
                    int denominator;
                    if (originPixelAlpha == 0)
                    {
                        denominator = 1;
                    }
                    else
                    {
                        denominator = originPixelAlpha;
                    }

                    double originBackdropAlpha = (1.0 * denominator) / 0xFF;

                    // Overwriting glyphAlpha here is harmless because it is reloaded from the
                    // source on the next pixel.
                    if (mask[maskOffset + i] < 0xff)
                    {
                        glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    // The branch is chosen from the scaled source red against the scaled source
                    // alpha. Example: red 0 with alpha 255 at full mask satisfies 0 < 1, so the
                    // result is the destination value squared.
                    if (2 * premultipliedRed < premultipliedAlpha)
                    {
                        destinationAlpha = destinationAlpha * (premultipliedAlpha + (1 - destinationAlpha / originBackdropAlpha) * (2 * premultipliedRed - premultipliedAlpha)) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationAlpha) <= originBackdropAlpha)
                    {
                        destinationAlpha = destinationAlpha * (premultipliedAlpha + (1 - destinationAlpha / originBackdropAlpha) * (2 * premultipliedRed - premultipliedAlpha) * (3 - 8 * destinationAlpha / originBackdropAlpha)) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationAlpha = destinationAlpha * premultipliedAlpha + (Math.Sqrt(destinationAlpha / originBackdropAlpha) * originBackdropAlpha - destinationAlpha) * (2 * premultipliedRed - premultipliedAlpha) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }

                    if (2 * premultipliedGreen < premultipliedAlpha)
                    {
                        destinationGreen = destinationGreen * (premultipliedAlpha + (1 - destinationGreen / originBackdropAlpha) * (2 * premultipliedGreen - premultipliedAlpha)) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationGreen) <= originBackdropAlpha)
                    {
                        destinationGreen = destinationGreen * (premultipliedAlpha + (1 - destinationGreen / originBackdropAlpha) * (2 * premultipliedGreen - premultipliedAlpha) * (3 - 8 * destinationGreen / originBackdropAlpha)) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationGreen = destinationGreen * premultipliedAlpha + (Math.Sqrt(destinationGreen / originBackdropAlpha) * originBackdropAlpha - destinationGreen) * (2 * premultipliedGreen - premultipliedAlpha) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }

                    if (2 * premultipliedBlue < premultipliedAlpha)
                    {
                        destinationBlue = destinationBlue * (premultipliedAlpha + (1 - destinationBlue / originBackdropAlpha) * (2 * premultipliedBlue - premultipliedAlpha)) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationBlue) <= originBackdropAlpha)
                    {
                        destinationBlue = destinationBlue * (premultipliedAlpha + (1 - destinationBlue / originBackdropAlpha) * (2 * premultipliedBlue - premultipliedAlpha) * (3 - 8 * destinationBlue / originBackdropAlpha)) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationBlue = destinationBlue * premultipliedAlpha + (Math.Sqrt(destinationBlue / originBackdropAlpha) * originBackdropAlpha - destinationBlue) * (2 * premultipliedBlue - premultipliedAlpha) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }

                    // These are rounded to the nearest byte; the same rounding is applied to each
                    // channel.
                    originPixelRed = (byte)(destinationAlpha * 0xFF + 0.5);
                    originPixelGreen = (byte)(destinationGreen * 0xFF + 0.5);
                    originPixelBlue = (byte)(destinationBlue * 0xFF + 0.5);
                    // The alpha union uses the mask-scaled glyphAlpha together with the stored
                    // destination alpha.
                    originPixelAlpha = (byte)(glyphAlpha + originPixelAlpha - ((glyphAlpha * originPixelAlpha + 0xff) >> 8));
                    // The pixel is written back as four bytes in R,G,B,A order.
                    destination[destinationOffset + 4 * i] = originPixelRed;
                    destination[destinationOffset + 4 * i + 1] = originPixelGreen;
                    destination[destinationOffset + 4 * i + 2] = originPixelBlue;
                    destination[destinationOffset + 4 * i + 3] = originPixelAlpha;
                }
            }
        }
        /// <summary>
        /// Soft-light blend of one colour into R,G,B,A byte quads. The colour is decoded as a
        /// packed ARGB int, while the destination bytes are in R,G,B,A order.
        /// </summary>
        internal override void ChangeGroup(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte originPixelAlpha, destinationPixelRed, destinationPixelGreen, destinationPixelBlue;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha, maskedAlpha;

            // The colour is decoded once before the loop. The per-pixel alpha scaling goes to
            // maskedAlpha so these values stay unchanged across pixels.
            glyphAlpha = (byte)((color >> 24) & 0xff);
            originPixelRed = (byte)((color >> 16) & 0xff);
            originPixelGreen = (byte)((color >> 8) & 0xff);
            originPixelBlue = (byte)((color) & 0xff);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                double premultipliedRed = (1.0 * originPixelRed * mask[maskOffset + i]) / (255 * 255);
                double premultipliedGreen = (1.0 * originPixelGreen * mask[maskOffset + i]) / (255 * 255);
                double premultipliedBlue = (1.0 * originPixelBlue * mask[maskOffset + i]) / (255 * 255);
                double premultipliedAlpha = (1.0 * glyphAlpha * mask[maskOffset + i]) / (255 * 255);

                if (premultipliedAlpha > 0)
                {
                    // Destination bytes are read from offset + 4·i, with the alpha in the fourth
                    // byte.
                    destinationPixelRed = destination[destinationOffset + 4 * i];
                    destinationPixelGreen = destination[destinationOffset + 4 * i + 1];
                    destinationPixelBlue = destination[destinationOffset + 4 * i + 2];
                    originPixelAlpha = destination[destinationOffset + 4 * i + 3];

                    double destinationAlpha = (1.0 * destinationPixelRed) / 0xFF;
                    double destinationGreen = (1.0 * destinationPixelGreen) / 0xFF;
                    double destinationBlue = (1.0 * destinationPixelBlue) / 0xFF;

                    int denominator;
                    // This guard keeps the destination alpha used in Dc/Da from being zero.
                    if (originPixelAlpha == 0)
                    {
                        denominator = 1;
                    }
                    else
                    {
                        denominator = originPixelAlpha;
                    }

                    double originBackdropAlpha = (1.0 * denominator) / 0xFF;

                    // maskedAlpha starts from the unscaled colour alpha on each pixel and is
                    // reduced only when the mask is partial.
                    maskedAlpha = glyphAlpha;
                    if (mask[maskOffset + i] < 0xff)
                    {
                        maskedAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    // The first soft-light branch is taken when the source red is less than half
                    // the source alpha.
                    if (2 * premultipliedRed < premultipliedAlpha)
                    {
                        destinationAlpha = destinationAlpha * (premultipliedAlpha + (1 - destinationAlpha / originBackdropAlpha) * (2 * premultipliedRed - premultipliedAlpha)) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationAlpha) <= originBackdropAlpha)
                    {
                        destinationAlpha = destinationAlpha * (premultipliedAlpha + (1 - destinationAlpha / originBackdropAlpha) * (2 * premultipliedRed - premultipliedAlpha) * (3 - 8 * destinationAlpha / originBackdropAlpha)) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationAlpha = destinationAlpha * premultipliedAlpha + (Math.Sqrt(destinationAlpha / originBackdropAlpha) * originBackdropAlpha - destinationAlpha) * (2 * premultipliedRed - premultipliedAlpha) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }

                    if (2 * premultipliedGreen < premultipliedAlpha)
                    {
                        destinationGreen = destinationGreen * (premultipliedAlpha + (1 - destinationGreen / originBackdropAlpha) * (2 * premultipliedGreen - premultipliedAlpha)) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationGreen) <= originBackdropAlpha)
                    {
                        destinationGreen = destinationGreen * (premultipliedAlpha + (1 - destinationGreen / originBackdropAlpha) * (2 * premultipliedGreen - premultipliedAlpha) * (3 - 8 * destinationGreen / originBackdropAlpha)) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationGreen = destinationGreen * premultipliedAlpha + (Math.Sqrt(destinationGreen / originBackdropAlpha) * originBackdropAlpha - destinationGreen) * (2 * premultipliedGreen - premultipliedAlpha) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }

                    if (2 * premultipliedBlue < premultipliedAlpha)
                    {
                        destinationBlue = destinationBlue * (premultipliedAlpha + (1 - destinationBlue / originBackdropAlpha) * (2 * premultipliedBlue - premultipliedAlpha)) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationBlue) <= originBackdropAlpha)
                    {
                        destinationBlue = destinationBlue * (premultipliedAlpha + (1 - destinationBlue / originBackdropAlpha) * (2 * premultipliedBlue - premultipliedAlpha) * (3 - 8 * destinationBlue / originBackdropAlpha)) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationBlue = destinationBlue * premultipliedAlpha + (Math.Sqrt(destinationBlue / originBackdropAlpha) * originBackdropAlpha - destinationBlue) * (2 * premultipliedBlue - premultipliedAlpha) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }

                    // The results are rounded to the nearest byte by adding 0.5 before the cast.
                    destinationPixelRed = (byte)(destinationAlpha * 0xFF + 0.5);
                    destinationPixelGreen = (byte)(destinationGreen * 0xFF + 0.5);
                    destinationPixelBlue = (byte)(destinationBlue * 0xFF + 0.5);
                    // The union alpha is computed with the same integer approximation used in the
                    // int overloads.
                    originPixelAlpha = (byte)(maskedAlpha + originPixelAlpha - ((maskedAlpha * originPixelAlpha + 0xff) >> 8));
                    // The pixel is written back as four bytes in R,G,B,A order.
                    destination[destinationOffset + 4 * i] = destinationPixelRed;
                    destination[destinationOffset + 4 * i + 1] = destinationPixelGreen;
                    destination[destinationOffset + 4 * i + 2] = destinationPixelBlue;
                    destination[destinationOffset + 4 * i + 3] = originPixelAlpha;
                }
            }
        }
        /// <summary>
        /// Soft-light blend of R,G,B,A source pixels into a destination with three bytes per pixel
        /// and no alpha, which is treated as fully opaque.
        /// </summary>
        internal override void QuotePlugin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte originPixelAlpha;
            byte originPixelRed, originPixelGreen, originPixelBlue, glyphAlpha;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // The source uses a stride of four bytes while the destination uses three, so the
                // two offsets advance differently.
                originPixelRed = source[sourceOffset + 4 * i];
                originPixelGreen = source[sourceOffset + 4 * i + 1];
                originPixelBlue = source[sourceOffset + 4 * i + 2];
                glyphAlpha = source[sourceOffset + 4 * i + 3];

                double premultipliedRed = (1.0 * originPixelRed * mask[maskOffset + i]) / (255 * 255);
                double premultipliedGreen = (1.0 * originPixelGreen * mask[maskOffset + i]) / (255 * 255);
                double premultipliedBlue = (1.0 * originPixelBlue * mask[maskOffset + i]) / (255 * 255);
                double premultipliedAlpha = (1.0 * glyphAlpha * mask[maskOffset + i]) / (255 * 255);

                if (premultipliedAlpha > 0)
                {
                    // Destination pixel i starts at offset + 3·i and holds only red, green and
                    // blue.
                    originPixelRed = destination[destinationOffset + 3 * i];
                    originPixelGreen = destination[destinationOffset + 3 * i + 1];
                    originPixelBlue = destination[destinationOffset + 3 * i + 2];
                    // With alpha fixed at 255, originBackdropAlpha is exactly 1.0. The S·(1 − Da)
                    // terms then vanish and D/Da equals D in every branch.
                    originPixelAlpha = 255;

                    double destinationAlpha = (1.0 * originPixelRed) / 0xFF;
                    double destinationGreen = (1.0 * originPixelGreen) / 0xFF;
                    double destinationBlue = (1.0 * originPixelBlue) / 0xFF;

                    int denominator;
                    if (originPixelAlpha == 0)
                    {
                        denominator = 1;
                    }
                    else
                    {
                        denominator = originPixelAlpha;
                    }

                    double originBackdropAlpha = (1.0 * denominator) / 0xFF;

                    if (mask[maskOffset + i] < 0xff)
                    {
                        glyphAlpha = (byte)((glyphAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    // The branch choice works as in the four-channel overloads, with Da fixed at
                    // 1.
                    if (2 * premultipliedRed < premultipliedAlpha)
                    {
                        destinationAlpha = destinationAlpha * (premultipliedAlpha + (1 - destinationAlpha / originBackdropAlpha) * (2 * premultipliedRed - premultipliedAlpha)) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationAlpha) <= originBackdropAlpha)
                    {
                        destinationAlpha = destinationAlpha * (premultipliedAlpha + (1 - destinationAlpha / originBackdropAlpha) * (2 * premultipliedRed - premultipliedAlpha) * (3 - 8 * destinationAlpha / originBackdropAlpha)) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationAlpha = destinationAlpha * premultipliedAlpha + (Math.Sqrt(destinationAlpha / originBackdropAlpha) * originBackdropAlpha - destinationAlpha) * (2 * premultipliedRed - premultipliedAlpha) + premultipliedRed * (1 - originBackdropAlpha) + destinationAlpha * (1 - premultipliedAlpha);
                    }

                    if (2 * premultipliedGreen < premultipliedAlpha)
                    {
                        destinationGreen = destinationGreen * (premultipliedAlpha + (1 - destinationGreen / originBackdropAlpha) * (2 * premultipliedGreen - premultipliedAlpha)) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationGreen) <= originBackdropAlpha)
                    {
                        destinationGreen = destinationGreen * (premultipliedAlpha + (1 - destinationGreen / originBackdropAlpha) * (2 * premultipliedGreen - premultipliedAlpha) * (3 - 8 * destinationGreen / originBackdropAlpha)) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationGreen = destinationGreen * premultipliedAlpha + (Math.Sqrt(destinationGreen / originBackdropAlpha) * originBackdropAlpha - destinationGreen) * (2 * premultipliedGreen - premultipliedAlpha) + premultipliedGreen * (1 - originBackdropAlpha) + destinationGreen * (1 - premultipliedAlpha);
                    }

                    if (2 * premultipliedBlue < premultipliedAlpha)
                    {
                        destinationBlue = destinationBlue * (premultipliedAlpha + (1 - destinationBlue / originBackdropAlpha) * (2 * premultipliedBlue - premultipliedAlpha)) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }
                    else if ((8 * destinationBlue) <= originBackdropAlpha)
                    {
                        destinationBlue = destinationBlue * (premultipliedAlpha + (1 - destinationBlue / originBackdropAlpha) * (2 * premultipliedBlue - premultipliedAlpha) * (3 - 8 * destinationBlue / originBackdropAlpha)) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }
                    else
                    {
                        destinationBlue = destinationBlue * premultipliedAlpha + (Math.Sqrt(destinationBlue / originBackdropAlpha) * originBackdropAlpha - destinationBlue) * (2 * premultipliedBlue - premultipliedAlpha) + premultipliedBlue * (1 - originBackdropAlpha) + destinationBlue * (1 - premultipliedAlpha);
                    }

                    // The results are rounded to the nearest byte by adding 0.5 before the cast.
                    originPixelRed = (byte)(destinationAlpha * 0xFF + 0.5);
                    originPixelGreen = (byte)(destinationGreen * 0xFF + 0.5);
                    originPixelBlue = (byte)(destinationBlue * 0xFF + 0.5);
                    // Only the three colour bytes are written. Because the destination is opaque,
                    // there is no alpha to store.
                    destination[destinationOffset + 3 * i] = originPixelRed;
                    destination[destinationOffset + 3 * i + 1] = originPixelGreen;
                    destination[destinationOffset + 3 * i + 2] = originPixelBlue;
                }
            }
        }
    }
}
