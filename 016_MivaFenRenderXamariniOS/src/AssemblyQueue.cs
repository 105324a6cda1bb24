/*
 * Blends a source over a destination pixel span under a coverage mask of one byte per pixel. Each
 * color channel goes through the three-branch soft-light equations, and the two alphas are
 * combined as a union. The four ShowClient overrides differ only in layout: the destination is
 * either packed ARGB ints or four-byte RGBA arrays, and the source is either a span in the same
 * layout or one packed ARGB color. Each call works in place: it reads a destination pixel,
 * computes in doubles on a 0..1 scale, rounds back to bytes and overwrites the pixel. Nothing is
 * stored between calls, so the overloads can be called in any order.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// In every overload, length counts pixels and the mask is indexed as maskOffset plus the pixel
    /// index. The mask, source and destination must each extend that far past their offsets, or the
    /// indexing throws.
    /// </summary>
    internal class AssemblyQueue : PageInfo
    {
        public AssemblyQueue()
        {
        }

        /// <summary>
        /// Blends a per-pixel source into the destination, both as packed ints with alpha in bits
        /// 24–31, red in 16–23, green in 8–15 and blue in 0–7. Pixel i is element offset + i in
        /// each array.
        /// </summary>
        internal override void ShowClient(int[] destination, int destinationOffset, int length, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;
            byte srcAlpha, srcRed, srcGreen;

            for (int count = 0; count < length; count++)
            {
                // A zero mask byte means no coverage, so the destination pixel is left exactly as
                // it was.
                if (mask[maskOffset + count] == 0) continue;
                srcAlpha = (byte) ((source[sourceOffset + count] >> 24) & 0xff);
                srcRed = (byte) ((source[sourceOffset + count] >> 16) & 0xff);
                srcGreen = (byte) ((source[sourceOffset + count] >> 8) & 0xff);
                byte srcBlue = (byte) (source[sourceOffset + count] & 0xff);
                // Each scaled term is channel/255 times mask/255 done as one division, since 65025
                // is 255 squared, so it lies in 0..1. For example, red 255 under mask 128 gives
                // 32640/65025 ≈ 0.502. The integer products reach at most 65025, well within int
                // range.
                double scaledRed = srcRed * mask[maskOffset + count] / 65025.0;
                double scaledGreen = srcGreen * mask[maskOffset + count] / 65025.0;
                double scaledBlue = srcBlue * mask[maskOffset + count] / 65025.0;
                double scaledAlpha = srcAlpha * mask[maskOffset + count] / 65025.0;

                // Once the mask is known to be nonzero, scaledAlpha is zero only when the source
                // alpha byte is zero. Such a pixel adds nothing, so it is skipped before the
                // destination is read.
                if (scaledAlpha > 0)
                {
                    dstAlpha = (byte) ((destination[destinationOffset + count] >> 24) & 0xff);
                    dstRed = (byte) ((destination[destinationOffset + count] >> 16) & 0xff);
                    dstGreen = (byte) ((destination[destinationOffset + count] >> 8) & 0xff);
                    dstBlue = (byte) (destination[destinationOffset + count] & 0xff);
                    // Destination channels are normalised to 0..1 as read, without
                    // unpremultiplying, and serve as the backdrop terms in the equations.
                    double backRed = dstRed / 255.0;
                    double backGreen = dstGreen / 255.0;
                    double backBlue = dstBlue / 255.0;
                    // A zero destination alpha is raised to 1 so that backAlpha is at least 1/255
                    // and the backRed/backAlpha ratios below never divide by zero. The original
                    // dstAlpha still feeds the output alpha.
                    int safeAlpha = (dstAlpha == 0) ? (1) : dstAlpha;
                    double backAlpha = safeAlpha / 255.0;

                    // Only the byte alpha used for the output union is reduced here. The scaled
                    // doubles were already taken from the unreduced value, so coverage enters each
                    // path once. A mask of 255 leaves the alpha unchanged.
                    if (mask[maskOffset + count] < 255)
                    {
                        // (a·m + 255) >> 8 approximates a·m/255 in integers: alpha 200 under mask
                        // 128 gives (25600 + 255) >> 8 = 100. Overwriting srcAlpha is harmless
                        // because it is re-read from source for the next pixel.
                        srcAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                    }

                    // Red takes one of three branches. The first runs when twice the source term
                    // is below its alpha. Otherwise the cubic form runs when the backdrop ratio
                    // backRed/backAlpha is at most 1/8, and the square-root form runs in all other
                    // cases. For example, scaledRed 0.4 with scaledAlpha 1 gives 0.8 < 1, so the
                    // first branch runs.
                    if ((2 * scaledRed) < scaledAlpha)
                    {
                        // Example with backRed 0.5, backAlpha 1, scaledRed 0.2 and scaledAlpha 1:
                        // 0.5 × (1 + 0.5 × (0.4 − 1)) + 0 + 0 = 0.35, which lowers the backdrop.
                        backRed = backRed * (scaledAlpha + (1 - backRed / backAlpha) * (2 * scaledRed - scaledAlpha)) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }
                    else if ((8 * backRed) <= backAlpha)
                    {
                        // The factor (3 − 8·ratio) is at least 2 here, because the ratio is at
                        // most 1/8. With backRed 0.1, backAlpha 1, scaledRed 0.8 and scaledAlpha 1
                        // the result is 0.1 × (1 + 0.9 × 0.6 × 2.2) ≈ 0.219.
                        backRed = backRed * (scaledAlpha + (1 - backRed / backAlpha) * (2 * scaledRed - scaledAlpha) * (3 - (8 * backRed) / backAlpha)) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }
                    else
                    {
                        // Square-root form for brighter backdrops: backRed 0.25, backAlpha 1,
                        // scaledRed 0.8 and scaledAlpha 1 give 0.25 + (0.5 − 0.25) × 0.6 = 0.4.
                        backRed = backRed * scaledAlpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * (2 * scaledRed - scaledAlpha) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }

                    // Green and blue repeat the red branch selection and equations on their own
                    // values. A change to one channel's formula must be mirrored in the other two
                    // channels and in all four overloads to keep results consistent.
                    if ((2 * scaledGreen) < scaledAlpha)
                    {
                        backGreen = backGreen * (scaledAlpha + (1 - backGreen / backAlpha) * (2 * scaledGreen - scaledAlpha)) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }
                    else if ((8 * backGreen) <= backAlpha)
                    {
                        backGreen = backGreen * (scaledAlpha + (1 - backGreen / backAlpha) * (2 * scaledGreen - scaledAlpha) * (3 - (8 * backGreen) / backAlpha)) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }
                    else
                    {
                        backGreen = backGreen * scaledAlpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * (2 * scaledGreen - scaledAlpha) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }

                    if ((2 * scaledBlue) < scaledAlpha)
                    {
                        backBlue = backBlue * (scaledAlpha + (1 - backBlue / backAlpha) * (2 * scaledBlue - scaledAlpha)) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }
                    else if ((8 * backBlue) <= backAlpha)
                    {
                        backBlue = backBlue * (scaledAlpha + (1 - backBlue / backAlpha) * (2 * scaledBlue - scaledAlpha) * (3 - (8 * backBlue) / backAlpha)) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }
                    else
                    {
                        backBlue = backBlue * scaledAlpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * (2 * scaledBlue - scaledAlpha) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }

                    // Results are scaled back to 0..255 and rounded to nearest by adding 0.5
                    // before the truncating byte cast. For example, 0.35 × 255 = 89.25, plus 0.5
                    // is 89.75, stored as 89.
                    dstRed = (byte) (backRed * 255 + 0.5);
                    dstGreen = (byte) (backGreen * 255 + 0.5);
                    dstBlue = (byte) (backBlue * 255 + 0.5);
                    // Output alpha is the union a + b − a·b/255, with the product rounded by (x +
                    // 255) >> 8. Source 128 over destination 128 gives 128 + 128 − 64 = 192. A
                    // source alpha of 255 gives 255 for any destination alpha.
                    dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));
                    // The pixel is repacked in the same bit layout it was read in. An alpha of 128
                    // or more makes the int negative, and the shift-and-mask reads already handle
                    // that.
                    destination[destinationOffset + count] = ((dstAlpha << 24) | (dstRed << 16) | (dstGreen << 8) | (dstBlue));
                }
            }
        }

        /// <summary>
        /// Blends a single packed ARGB color into a packed ARGB destination span. Only the mask
        /// varies per pixel, so the color is unpacked once before the loop.
        /// </summary>
        internal override void ShowClient(int[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;
            byte srcAlpha = (byte) ((color >> 24) & 0xff);
            byte srcRed = (byte) ((color >> 16) & 0xff);
            byte srcGreen = (byte) ((color >> 8) & 0xff);
            byte srcBlue = (byte) (color & 0xff);

            for (int count = 0; count < length; count++)
            {
                if (mask[maskOffset + count] == 0) continue;
                double scaledRed = srcRed * mask[maskOffset + count] / 65025.0;
                double scaledGreen = srcGreen * mask[maskOffset + count] / 65025.0;
                double scaledBlue = srcBlue * mask[maskOffset + count] / 65025.0;
                // With a uniform color, the scaled terms differ only by coverage: color alpha 255
                // under mask 64 gives 16320/65025 ≈ 0.251.
                double scaledAlpha = srcAlpha * mask[maskOffset + count] / 65025.0;

                // A color alpha of 0 fails this test at every pixel, so such a call leaves the
                // destination unchanged.
                if (scaledAlpha > 0)
                {
                    dstAlpha = (byte) ((destination[destinationOffset + count] >> 24) & 0xff);
                    dstRed = (byte) ((destination[destinationOffset + count] >> 16) & 0xff);
                    dstGreen = (byte) ((destination[destinationOffset + count] >> 8) & 0xff);
                    dstBlue = (byte) (destination[destinationOffset + count] & 0xff);
                    double backRed = dstRed / 255.0;
                    double backGreen = dstGreen / 255.0;
                    double backBlue = dstBlue / 255.0;
                    int safeAlpha = (dstAlpha == 0) ? (1) : dstAlpha;
                    double backAlpha = safeAlpha / 255.0;

                    // The reduced alpha needs its own local because srcAlpha is set once for the
                    // whole span. Reducing srcAlpha in place would carry each pixel's mask into
                    // every later pixel.
                    byte maskedAlpha = srcAlpha;
                    if (mask[maskOffset + count] < 255)
                    {
                        maskedAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                    }

                    // The channel branches and equations match the per-pixel overload exactly,
                    // with the color's fixed terms as the source.
                    if ((2 * scaledRed) < scaledAlpha)
                    {
                        backRed = backRed * (scaledAlpha + (1 - backRed / backAlpha) * (2 * scaledRed - scaledAlpha)) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }
                    else if ((8 * backRed) <= backAlpha)
                    {
                        backRed = backRed * (scaledAlpha + (1 - backRed / backAlpha) * (2 * scaledRed - scaledAlpha) * (3 - (8 * backRed) / backAlpha)) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }
                    else
                    {
                        backRed = backRed * scaledAlpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * (2 * scaledRed - scaledAlpha) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }

                    if ((2 * scaledGreen) < scaledAlpha)
                    {
                        backGreen = backGreen * (scaledAlpha + (1 - backGreen / backAlpha) * (2 * scaledGreen - scaledAlpha)) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }
                    else if ((8 * backGreen) <= backAlpha)
                    {
                        backGreen = backGreen * (scaledAlpha + (1 - backGreen / backAlpha) * (2 * scaledGreen - scaledAlpha) * (3 - (8 * backGreen) / backAlpha)) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }
                    else
                    {
                        backGreen = backGreen * scaledAlpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * (2 * scaledGreen - scaledAlpha) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }

                    if ((2 * scaledBlue) < scaledAlpha)
                    {
                        backBlue = backBlue * (scaledAlpha + (1 - backBlue / backAlpha) * (2 * scaledBlue - scaledAlpha)) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }
                    else if ((8 * backBlue) <= backAlpha)
                    {
                        backBlue = backBlue * (scaledAlpha + (1 - backBlue / backAlpha) * (2 * scaledBlue - scaledAlpha) * (3 - (8 * backBlue) / backAlpha)) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }
                    else
                    {
                        backBlue = backBlue * scaledAlpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * (2 * scaledBlue - scaledAlpha) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }

                    dstRed = (byte) (backRed * 255 + 0.5);
                    dstGreen = (byte) (backGreen * 255 + 0.5);
                    dstBlue = (byte) (backBlue * 255 + 0.5);
                    // The union uses the masked alpha rather than srcAlpha, so partial coverage
                    // lowers the resulting opacity.
                    dstAlpha = (byte) (maskedAlpha + dstAlpha - ((maskedAlpha * dstAlpha + 0xff) >> 8));
                    destination[destinationOffset + count] = ((dstAlpha << 24) | (dstRed << 16) | (dstGreen << 8) | (dstBlue));
                }
            }
        }

        /// <summary>
        /// Byte-array variant: each pixel is four bytes in red, green, blue, alpha order, so pixel
        /// i starts at offset + 4·i in both source and destination. The mask still advances one
        /// byte per pixel. Offsets are byte offsets, and both arrays need 4·length bytes after
        /// them.
        /// </summary>
        internal override void ShowClient(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;
            byte srcRed, srcGreen, srcBlue;

            for (int count = 0; count < length; count++)
            {
                if (mask[maskOffset + count] == 0) continue;
                // Channels are taken directly by position. Alpha is the last byte here, whereas it
                // is the high byte in the int layouts.
                srcRed = source[sourceOffset + (4 * count)];
                srcGreen = source[sourceOffset + (4 * count) + 1];
                srcBlue = source[sourceOffset + (4 * count) + 2];
                byte srcAlpha = source[sourceOffset + (4 * count) + 3];
                double scaledRed = srcRed * mask[maskOffset + count] / 65025.0;
                double scaledGreen = srcGreen * mask[maskOffset + count] / 65025.0;
                double scaledBlue = srcBlue * mask[maskOffset + count] / 65025.0;
                double scaledAlpha = srcAlpha * mask[maskOffset + count] / 65025.0;

                if (scaledAlpha > 0)
                {
                    dstRed = destination[destinationOffset + (4 * count)];
                    dstGreen = destination[destinationOffset + (4 * count) + 1];
                    dstBlue = destination[destinationOffset + (4 * count) + 2];
                    dstAlpha = destination[destinationOffset + (4 * count) + 3];
                    double backRed = dstRed / 255.0;
                    double backGreen = dstGreen / 255.0;
                    double backBlue = dstBlue / 255.0;
                    int safeAlpha = (dstAlpha == 0) ? (1) : dstAlpha;
                    double backAlpha = safeAlpha / 255.0;

                    // As in the packed overload, the alpha is reduced only after the scaled
                    // doubles were computed from the unreduced byte. srcAlpha is reloaded from
                    // source for each pixel.
                    if (mask[maskOffset + count] < 255)
                    {
                        srcAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                    }

                    if ((2 * scaledRed) < scaledAlpha)
                    {
                        backRed = backRed * (scaledAlpha + (1 - backRed / backAlpha) * (2 * scaledRed - scaledAlpha)) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }
                    else if ((8 * backRed) <= backAlpha)
                    {
                        backRed = backRed * (scaledAlpha + (1 - backRed / backAlpha) * (2 * scaledRed - scaledAlpha) * (3 - (8 * backRed) / backAlpha)) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }
                    else
                    {
                        backRed = backRed * scaledAlpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * (2 * scaledRed - scaledAlpha) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }

                    if ((2 * scaledGreen) < scaledAlpha)
                    {
                        backGreen = backGreen * (scaledAlpha + (1 - backGreen / backAlpha) * (2 * scaledGreen - scaledAlpha)) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }
                    else if ((8 * backGreen) <= backAlpha)
                    {
                        backGreen = backGreen * (scaledAlpha + (1 - backGreen / backAlpha) * (2 * scaledGreen - scaledAlpha) * (3 - (8 * backGreen) / backAlpha)) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }
                    else
                    {
                        backGreen = backGreen * scaledAlpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * (2 * scaledGreen - scaledAlpha) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }

                    if ((2 * scaledBlue) < scaledAlpha)
                    {
                        backBlue = backBlue * (scaledAlpha + (1 - backBlue / backAlpha) * (2 * scaledBlue - scaledAlpha)) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }
                    else if ((8 * backBlue) <= backAlpha)
                    {
                        backBlue = backBlue * (scaledAlpha + (1 - backBlue / backAlpha) * (2 * scaledBlue - scaledAlpha) * (3 - (8 * backBlue) / backAlpha)) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }
                    else
                    {
                        backBlue = backBlue * scaledAlpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * (2 * scaledBlue - scaledAlpha) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }

                    dstRed = (byte) (backRed * 255 + 0.5);
                    dstGreen = (byte) (backGreen * 255 + 0.5);
                    dstBlue = (byte) (backBlue * 255 + 0.5);
                    dstAlpha = (byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 0xff) >> 8));
                    // Results are written back in red, green, blue, alpha byte order, overwriting
                    // the four bytes just read.
                    destination[destinationOffset + (4 * count)] = dstRed;
                    destination[destinationOffset + (4 * count) + 1] = dstGreen;
                    destination[destinationOffset + (4 * count) + 2] = dstBlue;
                    destination[destinationOffset + (4 * count) + 3] = dstAlpha;
                }
            }
        }

        /// <summary>
        /// Blends a packed ARGB color into a four-byte RGBA destination. The color is unpacked from
        /// its int bit layout once, while the destination is addressed in bytes at offset + 4·i.
        /// Callers therefore pass the color as an ARGB int even though the array is RGBA.
        /// </summary>
        internal override void ShowClient(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;
            byte srcAlpha = (byte) ((color >> 24) & 0xff);
            byte srcRed = (byte) ((color >> 16) & 0xff);
            byte srcGreen = (byte) ((color >> 8) & 0xff);
            byte srcBlue = (byte) (color & 0xff);

            for (int count = 0; count < length; count++)
            {
                if (mask[maskOffset + count] == 0) continue;
                double scaledRed = srcRed * mask[maskOffset + count] / 65025.0;
                double scaledGreen = srcGreen * mask[maskOffset + count] / 65025.0;
                double scaledBlue = srcBlue * mask[maskOffset + count] / 65025.0;
                double scaledAlpha = srcAlpha * mask[maskOffset + count] / 65025.0;

                if (scaledAlpha > 0)
                {
                    dstRed = destination[destinationOffset + (4 * count)];
                    dstGreen = destination[destinationOffset + (4 * count) + 1];
                    dstBlue = destination[destinationOffset + (4 * count) + 2];
                    dstAlpha = destination[destinationOffset + (4 * count) + 3];
                    double backRed = dstRed / 255.0;
                    double backGreen = dstGreen / 255.0;
                    double backBlue = dstBlue / 255.0;
                    int safeAlpha = (dstAlpha == 0) ? (1) : dstAlpha;
                    double backAlpha = safeAlpha / 255.0;

                    // Kept apart from srcAlpha for the same reason as in the packed-int color
                    // overload, so the color's alpha stays unchanged for later pixels.
                    byte maskedAlpha = srcAlpha;
                    if (mask[maskOffset + count] < 255)
                    {
                        maskedAlpha = (byte) ((srcAlpha * mask[maskOffset + count] + 0xff) >> 8);
                    }

                    if ((2 * scaledRed) < scaledAlpha)
                    {
                        backRed = backRed * (scaledAlpha + (1 - backRed / backAlpha) * (2 * scaledRed - scaledAlpha)) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }
                    else if ((8 * backRed) <= backAlpha)
                    {
                        backRed = backRed * (scaledAlpha + (1 - backRed / backAlpha) * (2 * scaledRed - scaledAlpha) * (3 - (8 * backRed) / backAlpha)) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }
                    else
                    {
                        backRed = backRed * scaledAlpha + (Math.Sqrt(backRed / backAlpha) * backAlpha - backRed) * (2 * scaledRed - scaledAlpha) + scaledRed * (1 - backAlpha) + backRed * (1 - scaledAlpha);
                    }

                    if ((2 * scaledGreen) < scaledAlpha)
                    {
                        backGreen = backGreen * (scaledAlpha + (1 - backGreen / backAlpha) * (2 * scaledGreen - scaledAlpha)) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }
                    else if ((8 * backGreen) <= backAlpha)
                    {
                        backGreen = backGreen * (scaledAlpha + (1 - backGreen / backAlpha) * (2 * scaledGreen - scaledAlpha) * (3 - (8 * backGreen) / backAlpha)) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }
                    else
                    {
                        backGreen = backGreen * scaledAlpha + (Math.Sqrt(backGreen / backAlpha) * backAlpha - backGreen) * (2 * scaledGreen - scaledAlpha) + scaledGreen * (1 - backAlpha) + backGreen * (1 - scaledAlpha);
                    }

                    if ((2 * scaledBlue) < scaledAlpha)
                    {
                        backBlue = backBlue * (scaledAlpha + (1 - backBlue / backAlpha) * (2 * scaledBlue - scaledAlpha)) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }
                    else if ((8 * backBlue) <= backAlpha)
                    {
                        backBlue = backBlue * (scaledAlpha + (1 - backBlue / backAlpha) * (2 * scaledBlue - scaledAlpha) * (3 - (8 * backBlue) / backAlpha)) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }
                    else
                    {
                        backBlue = backBlue * scaledAlpha + (Math.Sqrt(backBlue / backAlpha) * backAlpha - backBlue) * (2 * scaledBlue - scaledAlpha) + scaledBlue * (1 - backAlpha) + backBlue * (1 - scaledAlpha);
                    }

                    dstRed = (byte) (backRed * 255 + 0.5);
                    dstGreen = (byte) (backGreen * 255 + 0.5);
                    dstBlue = (byte) (backBlue * 255 + 0.5);
                    // Union of the masked color alpha with the destination alpha, stored in the
                    // fourth byte.
                    dstAlpha = (byte) (maskedAlpha + dstAlpha - ((maskedAlpha * dstAlpha + 0xff) >> 8));
                    destination[destinationOffset + (4 * count)] = dstRed;
                    destination[destinationOffset + (4 * count) + 1] = dstGreen;
                    destination[destinationOffset + (4 * count) + 2] = dstBlue;
                    destination[destinationOffset + (4 * count) + 3] = dstAlpha;
                }
            }
        }
    }
}
