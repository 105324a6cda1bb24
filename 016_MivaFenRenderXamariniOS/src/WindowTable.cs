using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.iOS
{
    // Multiply blend mode.
    internal class WindowTable : ResourceStack
    {
        // 'destination' holds RGBA pixels as bytes, 'source' holds RGBA pixels as bytes,
        // 'mask' holds the coverage of each pixel [0,255].
        internal override void OrderServer(byte[] destination, int destinationOffset,
                           int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Each pixel is four bytes in R, G, B, A order, so pixel i starts at sourceOffset + 4
            // * i and destinationOffset + 4 * i; count is in pixels, not bytes.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    byte cv_r = source[sourceOffset + 4 * i];
                    byte cv_g = source[sourceOffset + 4 * i + 1];
                    byte cv_b = source[sourceOffset + 4 * i + 2];
                    byte cv_a = source[sourceOffset + 4 * i + 3];

                    // A full mask of 255 leaves the source alpha untouched, which skips the
                    // rounding of (a * 255 + 255) >> 8 for the common fully covered case.
                    if (mask[maskOffset + i] < 255)
                    {
                        // Coverage scales only the alpha; the color channels stay unpremultiplied
                        // until the next step. Example: alpha 200 at coverage 128 gives (200 * 128
                        // + 255) >> 8 = 100.
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    // Coverage can round a small alpha down to zero, and a zero alpha leaves the
                    // destination pixel untouched.
                    if (cv_a != 0)
                    {
                        // source color premultiplied by its alpha
                        byte hc_r = (byte)((cv_r * cv_a + 255) >> 8);
                        // Adding 255 before the shift by 8 approximates division by 255 with
                        // rounding up, so 255 * 255 maps back to 255 and any non-zero product
                        // stays non-zero.
                        byte hc_g = (byte)((cv_g * cv_a + 255) >> 8);
                        byte hc_b = (byte)((cv_b * cv_a + 255) >> 8);

                        // The backdrop is read only after the source alpha proves non-zero, so
                        // skipped pixels cost no destination reads.
                        byte existingColor_r = destination[destinationOffset + 4 * i];
                        byte existingColor_g = destination[destinationOffset + 4 * i + 1];
                        byte existingColor_b = destination[destinationOffset + 4 * i + 2];
                        byte existingColor_a = destination[destinationOffset + 4 * i + 3];

                        byte resultColor_r, resultColor_g, resultColor_b, resultColor_a;

                        // if backdrop color is not transparent blend source color on top of it
                        if (existingColor_a != 0)
                        {
                            // backdrop color premultiplied by its alpha
                            byte co_r = (byte)((existingColor_r * existingColor_a + 255) >> 8);
                            byte co_g = (byte)((existingColor_g * existingColor_a + 255) >> 8);
                            byte co_b = (byte)((existingColor_b * existingColor_a + 255) >> 8);

                            // These are the 1 - as and 1 - ab factors of the formula below, on the
                            // 0 to 255 scale.
                            byte inverse_cv_a = (byte)(255 - cv_a);
                            byte inverse_existing_a = (byte)(255 - existingColor_a);

                            // compute: cs * cb + cs * (1 - ab) + cb * (1 - as)
                            resultColor_r = (byte)((hc_r * co_r + hc_r * inverse_existing_a + co_r * inverse_cv_a + 255) >> 8); // 255 for rounding
                            // The three products stay within about 3 * 255 * 255, so the sum fits
                            // in an int before the shift; the cast to byte then keeps only the low
                            // 8 bits.
                            resultColor_g = (byte)((hc_g * co_g + hc_g * inverse_existing_a + co_g * inverse_cv_a + 255) >> 8); // 255 for rounding
                            resultColor_b = (byte)((hc_b * co_b + hc_b * inverse_existing_a + co_b * inverse_cv_a + 255) >> 8); // 255 for rounding

                            // Union of the two alphas, as + ab - as * ab. Example: 128 and 128
                            // give 128 + 128 - 64 = 192.
                            resultColor_a = (byte)(cv_a + existingColor_a - ((cv_a * existingColor_a + 255) >> 8));
                            resultColor_r = (byte)System.Math.Min(255, (resultColor_r * 255 + resultColor_a / 2) / resultColor_a);
                            resultColor_g = (byte)System.Math.Min(255, (resultColor_g * 255 + resultColor_a / 2) / resultColor_a);
                            resultColor_b = (byte)System.Math.Min(255, (resultColor_b * 255 + resultColor_a / 2) / resultColor_a);
                        }
                        else
                        {
                            // backdrop is transparent, source color is copied
                            resultColor_r = cv_r;
                            // With a transparent backdrop the blend reduces to the source alone,
                            // so the unpremultiplied source channels and the coverage-scaled alpha
                            // are stored as they are.
                            resultColor_g = cv_g;
                            resultColor_b = cv_b;
                            resultColor_a = cv_a;
                        }

                        // The written result channels are unpremultiplied on both paths.
                        destination[destinationOffset + 4 * i] = resultColor_r;
                        destination[destinationOffset + 4 * i + 1] = resultColor_g;
                        destination[destinationOffset + 4 * i + 2] = resultColor_b;
                        destination[destinationOffset + 4 * i + 3] = resultColor_a;
                    }
                }
            }
        }

        // 'destination' and 'source' hold pixels as integers 0xAARRGGBB,
        // 'mask' holds the coverage of each pixel [0,255].
        internal override void OrderServer(int[] destination, int destinationOffset,
                                           int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Each element is one pixel packed as 0xAARRGGBB, so pixel i is at offset + i.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // The & 0xFF after the arithmetic shift drops the sign bits that a negative
                    // int, i.e. alpha of 128 or more, would otherwise carry down.
                    byte cv_a = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                    byte cv_r = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                    byte cv_g = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                    byte cv_b = (byte)((source[sourceOffset + i]) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        // Only alpha is scaled by coverage; the color channels are premultiplied
                        // by the scaled alpha below.
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (cv_a != 0)
                    {
                        // source color premultiplied by its alpha
                        byte hc_r = (byte)((cv_r * cv_a + 255) >> 8);
                        byte hc_g = (byte)((cv_g * cv_a + 255) >> 8);
                        byte hc_b = (byte)((cv_b * cv_a + 255) >> 8);

                        byte existingColor_a = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        byte existingColor_r = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        byte existingColor_g = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        byte existingColor_b = (byte)((destination[destinationOffset + i]) & 0xFF);

                        byte resultColor_r, resultColor_g, resultColor_b, resultColor_a;

                        // if backdrop color is not transparent blend source color on top of it
                        if (existingColor_a != 0)
                        {
                            // backdrop color premultiplied by its alpha
                            byte co_r = (byte)((existingColor_r * existingColor_a + 255) >> 8);
                            byte co_g = (byte)((existingColor_g * existingColor_a + 255) >> 8);
                            byte co_b = (byte)((existingColor_b * existingColor_a + 255) >> 8);

                            byte inverse_cv_a = (byte)(255 - cv_a);
                            byte inverse_existing_a = (byte)(255 - existingColor_a);

                            // compute: cs * cb + cs * (1 - ab) + cb * (1 - as)
                            resultColor_r = (byte)((hc_r * co_r + hc_r * inverse_existing_a + co_r * inverse_cv_a + 255) >> 8); // 255 for rounding
                            resultColor_g = (byte)((hc_g * co_g + hc_g * inverse_existing_a + co_g * inverse_cv_a + 255) >> 8); // 255 for rounding
                            resultColor_b = (byte)((hc_b * co_b + hc_b * inverse_existing_a + co_b * inverse_cv_a + 255) >> 8); // 255 for rounding

                            resultColor_a = (byte)(cv_a + existingColor_a - ((cv_a * existingColor_a + 255) >> 8));
                            resultColor_r = (byte)System.Math.Min(255, (resultColor_r * 255 + resultColor_a / 2) / resultColor_a);
                            resultColor_g = (byte)System.Math.Min(255, (resultColor_g * 255 + resultColor_a / 2) / resultColor_a);
                            resultColor_b = (byte)System.Math.Min(255, (resultColor_b * 255 + resultColor_a / 2) / resultColor_a);
                        }
                        else
                        {
                            // backdrop is transparent, source color is copied
                            resultColor_r = cv_r;
                            resultColor_g = cv_g;
                            resultColor_b = cv_b;
                            resultColor_a = cv_a;
                        }

                        // Shifting alpha into the top byte can produce a negative int when alpha
                        // is 128 or more; the bit pattern still reads back as 0xAARRGGBB.
                        destination[destinationOffset + i] = (resultColor_a << 24) + (resultColor_r << 16) + (resultColor_g << 8) + resultColor_b;
                    }
                }
            }
        }

        // 'destination' holds pixels as integers 0xAARRGGBB, 'color' is the
        // source color 0xAARRGGBB, 'mask' holds the coverage of each pixel [0,255].
        internal override void OrderServer(int[] destination, int destinationOffset,
                                           int count, int color, byte[] mask, int maskOffset)
        {
            // The color channels are the same for every pixel, so they are unpacked once outside
            // the loop.
            byte cv_r = (byte)((color >> 16) & 0xFF);
            byte cv_g = (byte)((color >> 8) & 0xFF);
            byte cv_b = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is reloaded for each pixel because the coverage scaling below
                    // overwrites it.
                    byte cv_a = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (cv_a != 0)
                    {
                        // source color premultiplied by its alpha
                        byte hc_r = (byte)((cv_r * cv_a + 255) >> 8);
                        byte hc_g = (byte)((cv_g * cv_a + 255) >> 8);
                        byte hc_b = (byte)((cv_b * cv_a + 255) >> 8);

                        byte existingColor_a = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        byte existingColor_r = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        byte existingColor_g = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        byte existingColor_b = (byte)((destination[destinationOffset + i]) & 0xFF);

                        byte resultColor_r, resultColor_g, resultColor_b, resultColor_a;

                        // if backdrop color is not transparent blend source color on top of it
                        if (existingColor_a != 0)
                        {
                            // backdrop color premultiplied by its alpha
                            byte co_r = (byte)((existingColor_r * existingColor_a + 255) >> 8);
                            byte co_g = (byte)((existingColor_g * existingColor_a + 255) >> 8);
                            byte co_b = (byte)((existingColor_b * existingColor_a + 255) >> 8);

                            byte inverse_cv_a = (byte)(255 - cv_a);
                            byte inverse_existing_a = (byte)(255 - existingColor_a);

                            // compute: cs * cb + cs * (1 - ab) + cb * (1 - as)
                            resultColor_r = (byte)((hc_r * co_r + hc_r * inverse_existing_a + co_r * inverse_cv_a + 255) >> 8); // 255 for rounding
                            resultColor_g = (byte)((hc_g * co_g + hc_g * inverse_existing_a + co_g * inverse_cv_a + 255) >> 8); // 255 for rounding
                            resultColor_b = (byte)((hc_b * co_b + hc_b * inverse_existing_a + co_b * inverse_cv_a + 255) >> 8); // 255 for rounding

                            resultColor_a = (byte)(cv_a + existingColor_a - ((cv_a * existingColor_a + 255) >> 8));
                            resultColor_r = (byte)System.Math.Min(255, (resultColor_r * 255 + resultColor_a / 2) / resultColor_a);
                            resultColor_g = (byte)System.Math.Min(255, (resultColor_g * 255 + resultColor_a / 2) / resultColor_a);
                            resultColor_b = (byte)System.Math.Min(255, (resultColor_b * 255 + resultColor_a / 2) / resultColor_a);
                        }
                        else
                        {
                            // backdrop is transparent, source color is copied
                            resultColor_r = cv_r;
                            resultColor_g = cv_g;
                            resultColor_b = cv_b;
                            resultColor_a = cv_a;
                        }

                        // Packed the same way as the source, with the sign bit set whenever result
                        // alpha is 128 or more.
                        destination[destinationOffset + i] = (resultColor_a << 24) + (resultColor_r << 16) + (resultColor_g << 8) + resultColor_b;
                    }
                }
            }
        }

        // 'destination' holds RGBA pixels as bytes, 'color' is the
        // source color 0xAARRGGBB, 'mask' holds the coverage of each pixel [0,255].
        internal override void OrderServer(byte[] destination, int destinationOffset,
                                           int count, int color, byte[] mask, int maskOffset)
        {
            // The solid color is unpacked once; only its alpha depends on each pixel's coverage.
            byte cv_r = (byte)((color >> 16) & 0xFF);
            byte cv_g = (byte)((color >> 8) & 0xFF);
            byte cv_b = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // Re-read per pixel since coverage scaling replaces the value on each pass.
                    byte cv_a = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (cv_a != 0)
                    {
                        // source color premultiplied by its alpha
                        byte hc_r = (byte)((cv_r * cv_a + 255) >> 8);
                        byte hc_g = (byte)((cv_g * cv_a + 255) >> 8);
                        byte hc_b = (byte)((cv_b * cv_a + 255) >> 8);

                        byte existingColor_r = destination[destinationOffset + 4 * i];
                        byte existingColor_g = destination[destinationOffset + 4 * i + 1];
                        byte existingColor_b = destination[destinationOffset + 4 * i + 2];
                        byte existingColor_a = destination[destinationOffset + 4 * i + 3];

                        byte resultColor_r, resultColor_g, resultColor_b, resultColor_a;

                        // if backdrop color is not transparent blend source color on top of it
                        if (existingColor_a != 0)
                        {
                            // backdrop color premultiplied by its alpha
                            byte co_r = (byte)((existingColor_r * existingColor_a + 255) >> 8);
                            byte co_g = (byte)((existingColor_g * existingColor_a + 255) >> 8);
                            byte co_b = (byte)((existingColor_b * existingColor_a + 255) >> 8);

                            byte inverse_cv_a = (byte)(255 - cv_a);
                            byte inverse_existing_a = (byte)(255 - existingColor_a);

                            // compute: cs * cb + cs * (1 - ab) + cb * (1 - as)
                            resultColor_r = (byte)((hc_r * co_r + hc_r * inverse_existing_a + co_r * inverse_cv_a + 255) >> 8); // 255 for rounding
                            resultColor_g = (byte)((hc_g * co_g + hc_g * inverse_existing_a + co_g * inverse_cv_a + 255) >> 8); // 255 for rounding
                            resultColor_b = (byte)((hc_b * co_b + hc_b * inverse_existing_a + co_b * inverse_cv_a + 255) >> 8); // 255 for rounding

                            resultColor_a = (byte)(cv_a + existingColor_a - ((cv_a * existingColor_a + 255) >> 8));
                            resultColor_r = (byte)System.Math.Min(255, (resultColor_r * 255 + resultColor_a / 2) / resultColor_a);
                            resultColor_g = (byte)System.Math.Min(255, (resultColor_g * 255 + resultColor_a / 2) / resultColor_a);
                            resultColor_b = (byte)System.Math.Min(255, (resultColor_b * 255 + resultColor_a / 2) / resultColor_a);
                        }
                        else
                        {
                            // backdrop is transparent, source color is copied
                            resultColor_r = cv_r;
                            resultColor_g = cv_g;
                            resultColor_b = cv_b;
                            resultColor_a = cv_a;
                        }

                        // The destination byte order is R, G, B, A, unlike the packed source
                        // color.
                        destination[destinationOffset + 4 * i] = resultColor_r;
                        destination[destinationOffset + 4 * i + 1] = resultColor_g;
                        destination[destinationOffset + 4 * i + 2] = resultColor_b;
                        destination[destinationOffset + 4 * i + 3] = resultColor_a;
                    }
                }
            }
        }

        // 'destination' holds opaque RGB pixels as bytes, 'source' holds RGBA pixels as bytes.
        internal override void RebuildSolution(byte[] destination, int destinationOffset,
                                           int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // backdrop is opaque
            byte composite_alpha = 255;

            // Destination pixels are three bytes, so pixel i starts at destinationOffset + 3 * i
            // while the source still uses 4 * i.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    byte cv_r = source[sourceOffset + 4 * i];
                    byte cv_g = source[sourceOffset + 4 * i + 1];
                    byte cv_b = source[sourceOffset + 4 * i + 2];
                    byte cv_a = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (cv_a != 0)
                    {
                        // source color premultiplied by its alpha
                        byte hc_r = (byte)((cv_r * cv_a + 255) >> 8);
                        byte hc_g = (byte)((cv_g * cv_a + 255) >> 8);
                        byte hc_b = (byte)((cv_b * cv_a + 255) >> 8);

                        byte existingColor_r = destination[destinationOffset + 3 * i];
                        byte existingColor_g = destination[destinationOffset + 3 * i + 1];
                        byte existingColor_b = destination[destinationOffset + 3 * i + 2];

                        byte inverse_cv_a = (byte)(255 - cv_a);
                        // With the backdrop treated as fully opaque this is always 0, so the cs *
                        // (1 - ab) term vanishes and the stored RGB bytes are used directly as
                        // premultiplied backdrop color.
                        byte inverse_existing_a = (byte)(255 - composite_alpha);

                        // compute: cs * cb + cs * (1 - ab) + cb * (1 - as)
                        byte resultColor_r = (byte)((hc_r * existingColor_r + hc_r * inverse_existing_a + existingColor_r * inverse_cv_a + 255) >> 8); // 255 for rounding
                        byte resultColor_g = (byte)((hc_g * existingColor_g + hc_g * inverse_existing_a + existingColor_g * inverse_cv_a + 255) >> 8); // 255 for rounding
                        byte resultColor_b = (byte)((hc_b * existingColor_b + hc_b * inverse_existing_a + existingColor_b * inverse_cv_a + 255) >> 8); // 255 for rounding

                        // No alpha is written because the RGB backdrop has none; the result alpha
                        // would always be 255.
                        destination[destinationOffset + 3 * i] = resultColor_r;
                        destination[destinationOffset + 3 * i + 1] = resultColor_g;
                        destination[destinationOffset + 3 * i + 2] = resultColor_b;
                    }
                }
            }
        }

        // 'destination' holds opaque RGB pixels as bytes, 'color' is the source color 0xAARRGGBB.
        internal override void RebuildSolution(byte[] destination, int destinationOffset,
                                   int count, int color, byte[] mask, int maskOffset)
        {
            // backdrop is opaque
            byte composite_alpha = 255;

            // The solid source color is unpacked once; only its alpha varies with coverage.
            byte cv_r = (byte)((color >> 16) & 0xFF);
            byte cv_g = (byte)((color >> 8) & 0xFF);
            byte cv_b = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // Reloaded for each pixel because coverage scaling overwrites it.
                    byte cv_a = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (cv_a != 0)
                    {
                        // source color premultiplied by its alpha
                        byte hc_r = (byte)((cv_r * cv_a + 255) >> 8);
                        byte hc_g = (byte)((cv_g * cv_a + 255) >> 8);
                        byte hc_b = (byte)((cv_b * cv_a + 255) >> 8);

                        byte existingColor_r = destination[destinationOffset + 3 * i];
                        byte existingColor_g = destination[destinationOffset + 3 * i + 1];
                        byte existingColor_b = destination[destinationOffset + 3 * i + 2];

                        byte inverse_cv_a = (byte)(255 - cv_a);
                        // Always 0 here, since the backdrop alpha is fixed at 255.
                        byte inverse_existing_a = (byte)(255 - composite_alpha);

                        // compute: cs * cb + cs * (1 - ab) + cb * (1 - as)
                        byte resultColor_r = (byte)((hc_r * existingColor_r + hc_r * inverse_existing_a + existingColor_r * inverse_cv_a + 255) >> 8); // 255 for rounding
                        byte resultColor_g = (byte)((hc_g * existingColor_g + hc_g * inverse_existing_a + existingColor_g * inverse_cv_a + 255) >> 8); // 255 for rounding
                        byte resultColor_b = (byte)((hc_b * existingColor_b + hc_b * inverse_existing_a + existingColor_b * inverse_cv_a + 255) >> 8); // 255 for rounding

                        destination[destinationOffset + 3 * i] = resultColor_r;
                        destination[destinationOffset + 3 * i + 1] = resultColor_g;
                        destination[destinationOffset + 3 * i + 2] = resultColor_b;
                    }
                }
            }
        }

        // 'destination' holds opaque gray pixels as bytes, 'source' holds gray and alpha pairs as bytes.
        internal override void UnregisterClient(byte[] destination, int destinationOffset,
                                   int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // backdrop is opaque
            byte composite_alpha = 255;

            // Source pixels are gray then alpha, two bytes each; the destination holds one gray
            // byte per pixel.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    byte cv_l = source[sourceOffset + 2 * i];
                    byte cv_a = source[sourceOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        // Only the alpha is scaled by coverage; the gray value is premultiplied by
                        // the result below.
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (cv_a != 0)
                    {
                        // source gray premultiplied by its alpha
                        byte hc_l = (byte)((cv_l * cv_a + 255) >> 8);

                        byte existingColor_l = destination[destinationOffset + i];

                        byte inverse_cv_a = (byte)(255 - cv_a);
                        // Always 0, so only the product and the cb * (1 - as) terms contribute.
                        byte inverse_existing_a = (byte)(255 - composite_alpha);

                        // compute: cs * cb + cs * (1 - ab) + cb * (1 - as)
                        byte resultColor_l = (byte)((hc_l * existingColor_l + hc_l * inverse_existing_a + existingColor_l * inverse_cv_a + 255) >> 8); // 255 for rounding

                        destination[destinationOffset + i] = resultColor_l;
                    }
                }
            }
        }

        // 'destination' holds opaque gray pixels as bytes, 'color' holds the source gray in
        // the lowest byte and the source alpha in the next byte.
        internal override void UnregisterClient(byte[] destination, int destinationOffset,
                                   int count, int color, byte[] mask, int maskOffset)
        {
            // backdrop is opaque
            byte composite_alpha = 255;

            // In this packing gray is the lowest byte and alpha the byte above it, not the
            // 0xAARRGGBB layout used for color.
            byte cv_l = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // Taken from bits 8 to 15 and re-read per pixel because coverage scaling
                    // replaces it.
                    byte cv_a = (byte)((color >> 8) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (cv_a != 0)
                    {
                        // source gray premultiplied by its alpha
                        byte hc_l = (byte)((cv_l * cv_a + 255) >> 8);

                        byte existingColor_l = destination[destinationOffset + i];

                        byte inverse_cv_a = (byte)(255 - cv_a);
                        byte inverse_existing_a = (byte)(255 - composite_alpha);

                        // compute: cs * cb + cs * (1 - ab) + cb * (1 - as)
                        byte resultColor_l = (byte)((hc_l * existingColor_l + hc_l * inverse_existing_a + existingColor_l * inverse_cv_a + 255) >> 8); // 255 for rounding

                        destination[destinationOffset + i] = resultColor_l;
                    }
                }
            }
        }

        // 'destination' holds gray and alpha pairs as bytes, 'source' holds gray and alpha pairs as bytes.
        internal override void ViewStream(byte[] destination, int destinationOffset,
                                   int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Both buffers hold gray then alpha pairs, so pixel i starts at 2 * i on each side.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    byte cv_l = source[sourceOffset + 2 * i];
                    byte cv_a = source[sourceOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (cv_a != 0)
                    {
                        // source gray premultiplied by its alpha
                        byte hc_l = (byte)((cv_l * cv_a + 255) >> 8);

                        // As in the RGBA paths, the backdrop gray is premultiplied by its alpha, and
                        // a transparent backdrop takes the source as it is.
                        byte existingColor_l = destination[destinationOffset + 2 * i];
                        byte existingColor_a = destination[destinationOffset + 2 * i + 1];

                        byte resultColor_l, resultColor_a;

                        if (existingColor_a != 0)
                        {
                            existingColor_l = (byte)((existingColor_l * existingColor_a + 255) >> 8);

                            byte inverse_cv_a = (byte)(255 - cv_a);
                            byte inverse_existing_a = (byte)(255 - existingColor_a);

                            // compute: cs * cb + cs * (1 - ab) + cb * (1 - as)
                            resultColor_l = (byte)((hc_l * existingColor_l + hc_l * inverse_existing_a + existingColor_l * inverse_cv_a + 255) >> 8); // 255 for rounding

                            // Union of the two alphas, as + ab - as * ab, on the 0 to 255 scale.
                            resultColor_a = (byte)(cv_a + existingColor_a - ((cv_a * existingColor_a + 255) >> 8));
                            resultColor_l = (byte)System.Math.Min(255, (resultColor_l * 255 + resultColor_a / 2) / resultColor_a);
                        }
                        else
                        {
                            resultColor_l = cv_l;
                            resultColor_a = cv_a;
                        }

                        destination[destinationOffset + 2 * i] = resultColor_l;
                        destination[destinationOffset + 2 * i + 1] = resultColor_a;
                    }
                }
            }
        }

        // 'destination' holds gray and alpha pairs as bytes, 'color' holds the source gray in
        // the lowest byte and the source alpha in the next byte.
        internal override void ViewStream(byte[] destination, int destinationOffset,
                                   int count, int color, byte[] mask, int maskOffset)
        {
            // Gray sits in the lowest byte and is the same for every pixel.
            byte cv_l = (byte)((color) & 0xFF);

            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha sits in bits 8 to 15; re-read per pixel since coverage scaling
                    // overwrites it.
                    byte cv_a = (byte)((color >> 8) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (cv_a != 0)
                    {
                        // source gray premultiplied by its alpha
                        byte hc_l = (byte)((cv_l * cv_a + 255) >> 8);

                        byte existingColor_l = destination[destinationOffset + 2 * i];
                        byte existingColor_a = destination[destinationOffset + 2 * i + 1];

                        byte resultColor_l, resultColor_a;

                        if (existingColor_a != 0)
                        {
                            existingColor_l = (byte)((existingColor_l * existingColor_a + 255) >> 8);

                            byte inverse_cv_a = (byte)(255 - cv_a);
                            byte inverse_existing_a = (byte)(255 - existingColor_a);

                            // compute: cs * cb + cs * (1 - ab) + cb * (1 - as)
                            resultColor_l = (byte)((hc_l * existingColor_l + hc_l * inverse_existing_a + existingColor_l * inverse_cv_a + 255) >> 8); // 255 for rounding

                            resultColor_a = (byte)(cv_a + existingColor_a - ((cv_a * existingColor_a + 255) >> 8));
                            resultColor_l = (byte)System.Math.Min(255, (resultColor_l * 255 + resultColor_a / 2) / resultColor_a);
                        }
                        else
                        {
                            resultColor_l = cv_l;
                            resultColor_a = cv_a;
                        }

                        destination[destinationOffset + 2 * i] = resultColor_l;
                        destination[destinationOffset + 2 * i + 1] = resultColor_a;
                    }
                }
            }
        }
    }
}
