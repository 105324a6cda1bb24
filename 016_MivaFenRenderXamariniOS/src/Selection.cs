/*
 * Blends a source span into a destination span with the overlay formula, one pixel at a time,
 * writing the result back into the destination. Each method handles one pairing of layouts: RGBA
 * bytes or packed 0xAARRGGBB ints against either a per-pixel source array or one solid color, and
 * opaque RGB or opaque gray destinations. Every method follows the same steps: skip pixels whose
 * mask byte is 0, scale the source by the mask, premultiply, pick a branch per channel by
 * comparing twice the backdrop channel with the backdrop alpha, and divide by the result alpha
 * where the backdrop can be translucent. The methods keep no state between calls.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    // Overlay blend mode.
    internal class Selection : ResourceStack
    {
        // 'destination' holds RGBA pixels as bytes, 'source' holds RGBA pixels as bytes,
        // 'mask' holds the coverage of each pixel [0,255].
        internal override void OrderServer(byte[] destination, int destinationOffset,
                           int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Walks count pixels; pixel i sits at byte 4 * i from each array offset, and its
            // coverage is at mask[maskOffset + i]. Pixels with zero coverage keep their
            // destination bytes unchanged, and nothing outside the span is touched.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // The source bytes are straight (unpremultiplied) R, G, B, A in that order;
                    // premultiplication happens only after the alpha has been scaled by coverage.
                    byte cv_r = source[sourceOffset + 4 * i];
                    byte cv_g = source[sourceOffset + 4 * i + 1];
                    byte cv_b = source[sourceOffset + 4 * i + 2];
                    byte cv_a = source[sourceOffset + 4 * i + 3];

                    // Full coverage skips the multiply, which would change nothing anyway, because
                    // (a * 255 + 255) >> 8 equals a for every a in 0..255. For partial coverage,
                    // alpha 255 with mask 128 gives (32640 + 255) >> 8 = 128.
                    if (mask[maskOffset + i] < 255)
                    {
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    // The mask is nonzero here, so a nonzero alpha scales to at least (1 + 255) >>
                    // 8 = 1. The scaled alpha is 0 only for a fully transparent source pixel, and
                    // such a pixel leaves the destination as it was.
                    if (cv_a != 0)
                    {
                        // source color premultiplied by its alpha
                        byte hc_r = (byte)((cv_r * cv_a + 255) >> 8);
                        byte hc_g = (byte)((cv_g * cv_a + 255) >> 8);
                        byte hc_b = (byte)((cv_b * cv_a + 255) >> 8);

                        // With backdrop alpha 0, every co is 0 and 2 * co < 0 fails, so the second
                        // branch reduces to (hc * 255 + 255) >> 8, which equals hc. The result
                        // alpha then equals cv_a, and unpremultiplying brings the pixel back close
                        // to the straight source color.
                        byte existingColor_r = destination[destinationOffset + 4 * i];
                        byte existingColor_g = destination[destinationOffset + 4 * i + 1];
                        byte existingColor_b = destination[destinationOffset + 4 * i + 2];
                        byte existingColor_a = destination[destinationOffset + 4 * i + 3];

                        // backdrop color premultiplied by its alpha
                        byte co_r = (byte)((existingColor_r * existingColor_a + 255) >> 8);
                        byte co_g = (byte)((existingColor_g * existingColor_a + 255) >> 8);
                        byte co_b = (byte)((existingColor_b * existingColor_a + 255) >> 8);

                        // These hold 1 - alpha on the 0..255 scale. An opaque backdrop makes
                        // inverse_existing_a 0 and an opaque source makes inverse_cv_a 0, which
                        // removes those terms from the formulas below.
                        byte inverse_existing_a = (byte)(255 - existingColor_a);
                        byte inverse_cv_a = (byte)(255 - cv_a);

                        // compute:
                        //    2 * cb < ab  =>  2 * cs * cb + cs * (1 - ab) + cb * (1 - as)
                        //    otherwise    =>  cs * (1 + ab) + cb * (1 + as) - 2 * cs * cb - ab * as
                        byte resultColor_r = (byte)((2 * co_r < existingColor_a
                            ? 2 * hc_r * co_r + hc_r * inverse_existing_a + co_r * inverse_cv_a
                            : hc_r * (255 + existingColor_a) + co_r * (255 + cv_a) - 2 * co_r * hc_r - existingColor_a * cv_a + 255) >> 8);

                        // The branch is chosen on the premultiplied backdrop channel against its
                        // alpha, as the products use premultiplied values. The rounding 255 is
                        // added only in the second branch.
                        byte resultColor_g = (byte)((2 * co_g < existingColor_a
                            ? 2 * hc_g * co_g + hc_g * inverse_existing_a + co_g * inverse_cv_a
                            : hc_g * (255 + existingColor_a) + co_g * (255 + cv_a) - 2 * co_g * hc_g - existingColor_a * cv_a + 255) >> 8);

                        // Worked example for the first branch, with an opaque backdrop channel of
                        // 50 and an opaque source channel of 200: co = 50, hc = 200, 2 * 50 < 255
                        // holds, both inverse alphas are 0, and 2 * 200 * 50 = 20000 shifts to 78,
                        // which unpremultiplying by 255 leaves at 78.
                        byte resultColor_b = (byte)((2 * co_b < existingColor_a
                            ? 2 * hc_b * co_b + hc_b * inverse_existing_a + co_b * inverse_cv_a
                            : hc_b * (255 + existingColor_a) + co_b * (255 + cv_a) - 2 * co_b * hc_b - existingColor_a * cv_a + 255) >> 8);

                        // The result alpha is as + ab - as * ab on the 0..255 scale. The product
                        // term (cv_a * existingColor_a + 255) >> 8 never exceeds either alpha, so
                        // the result is at least cv_a, which is nonzero here, and the divisions
                        // below never divide by zero. Two alphas of 255 give 255 + 255 - 255 =
                        // 255.
                        byte resultColor_a = (byte)(cv_a + existingColor_a - ((cv_a * existingColor_a + 255) >> 8));

                        // Unpremultiplies with rounding: adding half the alpha before dividing
                        // rounds to nearest. For example, channel 64 at alpha 128 gives (16320 +
                        // 64) / 128 = 128. Min caps the quotient at 255 so that it fits in a byte
                        // when the premultiplied channel is larger than the alpha.
                        destination[destinationOffset + 4 * i] = (byte)System.Math.Min(255, (resultColor_r * 255 + resultColor_a / 2) / resultColor_a);
                        destination[destinationOffset + 4 * i + 1] = (byte)System.Math.Min(255, (resultColor_g * 255 + resultColor_a / 2) / resultColor_a);
                        destination[destinationOffset + 4 * i + 2] = (byte)System.Math.Min(255, (resultColor_b * 255 + resultColor_a / 2) / resultColor_a);
                        // The destination stays straight RGBA, so a later blend over the same span
                        // reads these bytes the same way this one read them.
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
            // Here each pixel is one int, so source, destination and mask all advance by one
            // element per pixel, with no stride of 4.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha sits in the top byte. For alpha 128 or more the int is negative and >>
                    // is arithmetic, so the & 0xFF is what keeps only the alpha bits: 0x80FF0000
                    // >> 24 is -128, and -128 & 0xFF is 128.
                    byte cv_a = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                    byte cv_r = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                    byte cv_g = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                    byte cv_b = (byte)((source[sourceOffset + i]) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        // Coverage scales only the alpha here; the straight color channels stay as
                        // read, because the premultiplication below already uses the scaled alpha.
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    // This is the same early exit as in the byte variant: only a source alpha of 0
                    // leaves the scaled alpha at 0.
                    if (cv_a != 0)
                    {
                        // source color premultiplied by its alpha
                        byte hc_r = (byte)((cv_r * cv_a + 255) >> 8);
                        byte hc_g = (byte)((cv_g * cv_a + 255) >> 8);
                        byte hc_b = (byte)((cv_b * cv_a + 255) >> 8);

                        // The backdrop is unpacked the same way as the source. Its alpha decides
                        // both the premultiplication below and which branch each channel takes.
                        byte existingColor_a = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        byte existingColor_r = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        byte existingColor_g = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        byte existingColor_b = (byte)((destination[destinationOffset + i]) & 0xFF);

                        // backdrop color premultiplied by its alpha
                        byte co_r = (byte)((existingColor_r * existingColor_a + 255) >> 8);
                        byte co_g = (byte)((existingColor_g * existingColor_a + 255) >> 8);
                        byte co_b = (byte)((existingColor_b * existingColor_a + 255) >> 8);

                        byte inverse_existing_a = (byte)(255 - existingColor_a);
                        byte inverse_cv_a = (byte)(255 - cv_a);

                        // compute:
                        //    2 * cb < ab  =>  2 * cs * cb + cs * (1 - ab) + cb * (1 - as)
                        //    otherwise    =>  cs * (1 + ab) + cb * (1 + as) - 2 * cs * cb - ab * as
                        byte resultColor_r = (byte)((2 * co_r < existingColor_a
                            ? 2 * hc_r * co_r + hc_r * inverse_existing_a + co_r * inverse_cv_a
                            : hc_r * (255 + existingColor_a) + co_r * (255 + cv_a) - 2 * co_r * hc_r - existingColor_a * cv_a + 255) >> 8);

                        // Worked example for the second branch, with an opaque backdrop channel of
                        // 200 and an opaque source channel of 100: 2 * 200 >= 255, so 100 * 510 +
                        // 200 * 510 - 2 * 200 * 100 - 255 * 255 + 255 = 48230, which shifts to
                        // 188. Unpremultiplying by alpha 255 keeps 188.
                        byte resultColor_g = (byte)((2 * co_g < existingColor_a
                            ? 2 * hc_g * co_g + hc_g * inverse_existing_a + co_g * inverse_cv_a
                            : hc_g * (255 + existingColor_a) + co_g * (255 + cv_a) - 2 * co_g * hc_g - existingColor_a * cv_a + 255) >> 8);

                        byte resultColor_b = (byte)((2 * co_b < existingColor_a
                            ? 2 * hc_b * co_b + hc_b * inverse_existing_a + co_b * inverse_cv_a
                            : hc_b * (255 + existingColor_a) + co_b * (255 + cv_a) - 2 * co_b * hc_b - existingColor_a * cv_a + 255) >> 8);

                        byte resultColor_a = (byte)(cv_a + existingColor_a - ((cv_a * existingColor_a + 255) >> 8));
                        // The channels are overwritten in place with straight values, so the
                        // packing below stores unpremultiplied color, as the byte variant does.
                        resultColor_r = (byte)System.Math.Min(255, (resultColor_r * 255 + resultColor_a / 2) / resultColor_a);
                        resultColor_g = (byte)System.Math.Min(255, (resultColor_g * 255 + resultColor_a / 2) / resultColor_a);
                        resultColor_b = (byte)System.Math.Min(255, (resultColor_b * 255 + resultColor_a / 2) / resultColor_a);

                        // Packs the pixel back as 0xAARRGGBB. The four fields do not overlap, so +
                        // acts as a bitwise or. An alpha of 128 or more lands in the sign bit,
                        // which gives the negative ints that the unpacking above handles.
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
            // One solid color is blended into every covered pixel, so only the mask and the
            // backdrop vary across the span.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // The color is unpacked again for every pixel because cv_a is overwritten by
                    // the coverage scaling below. Reading it once before the loop would carry one
                    // pixel's scaled alpha into the next.
                    byte cv_a = (byte)((color >> 24) & 0xFF);
                    byte cv_r = (byte)((color >> 16) & 0xFF);
                    byte cv_g = (byte)((color >> 8) & 0xFF);
                    byte cv_b = (byte)((color) & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    // A color with alpha 0 fails this test for every pixel, so such a call leaves
                    // the destination untouched.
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

                        // backdrop color premultiplied by its alpha
                        byte co_r = (byte)((existingColor_r * existingColor_a + 255) >> 8);
                        byte co_g = (byte)((existingColor_g * existingColor_a + 255) >> 8);
                        byte co_b = (byte)((existingColor_b * existingColor_a + 255) >> 8);

                        byte inverse_existing_a = (byte)(255 - existingColor_a);
                        byte inverse_cv_a = (byte)(255 - cv_a);

                        // compute:
                        //    2 * cb < ab  =>  2 * cs * cb + cs * (1 - ab) + cb * (1 - as)
                        //    otherwise    =>  cs * (1 + ab) + cb * (1 + as) - 2 * cs * cb - ab * as
                        byte resultColor_r = (byte)((2 * co_r < existingColor_a
                            ? 2 * hc_r * co_r + hc_r * inverse_existing_a + co_r * inverse_cv_a
                            : hc_r * (255 + existingColor_a) + co_r * (255 + cv_a) - 2 * co_r * hc_r - existingColor_a * cv_a + 255) >> 8);

                        byte resultColor_g = (byte)((2 * co_g < existingColor_a
                            ? 2 * hc_g * co_g + hc_g * inverse_existing_a + co_g * inverse_cv_a
                            : hc_g * (255 + existingColor_a) + co_g * (255 + cv_a) - 2 * co_g * hc_g - existingColor_a * cv_a + 255) >> 8);

                        byte resultColor_b = (byte)((2 * co_b < existingColor_a
                            ? 2 * hc_b * co_b + hc_b * inverse_existing_a + co_b * inverse_cv_a
                            : hc_b * (255 + existingColor_a) + co_b * (255 + cv_a) - 2 * co_b * hc_b - existingColor_a * cv_a + 255) >> 8);

                        // This depends on the per-pixel scaled cv_a, so the result alpha varies
                        // along the span even for a single color. For example, color alpha 255
                        // over backdrop alpha 0 with mask 128 gives 128 + 0 - 0 = 128.
                        byte resultColor_a = (byte)(cv_a + existingColor_a - ((cv_a * existingColor_a + 255) >> 8));
                        resultColor_r = (byte)System.Math.Min(255, (resultColor_r * 255 + resultColor_a / 2) / resultColor_a);
                        resultColor_g = (byte)System.Math.Min(255, (resultColor_g * 255 + resultColor_a / 2) / resultColor_a);
                        resultColor_b = (byte)System.Math.Min(255, (resultColor_b * 255 + resultColor_a / 2) / resultColor_a);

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
            // Mixes layouts: the color comes packed as 0xAARRGGBB while the destination is RGBA
            // bytes at a stride of 4, so the channel order differs between the unpacking and the
            // reads below.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    byte cv_a = (byte)((color >> 24) & 0xFF);
                    byte cv_r = (byte)((color >> 16) & 0xFF);
                    byte cv_g = (byte)((color >> 8) & 0xFF);
                    byte cv_b = (byte)((color) & 0xFF);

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

                        // Destination bytes are read in R, G, B, A order, unlike the A, R, G, B
                        // order of the packed color above.
                        byte existingColor_r = destination[destinationOffset + 4 * i];
                        byte existingColor_g = destination[destinationOffset + 4 * i + 1];
                        byte existingColor_b = destination[destinationOffset + 4 * i + 2];
                        byte existingColor_a = destination[destinationOffset + 4 * i + 3];

                        // backdrop color premultiplied by its alpha
                        byte co_r = (byte)((existingColor_r * existingColor_a + 255) >> 8);
                        byte co_g = (byte)((existingColor_g * existingColor_a + 255) >> 8);
                        byte co_b = (byte)((existingColor_b * existingColor_a + 255) >> 8);

                        byte inverse_existing_a = (byte)(255 - existingColor_a);
                        byte inverse_cv_a = (byte)(255 - cv_a);

                        // compute:
                        //    2 * cb < ab  =>  2 * cs * cb + cs * (1 - ab) + cb * (1 - as)
                        //    otherwise    =>  cs * (1 + ab) + cb * (1 + as) - 2 * cs * cb - ab * as
                        byte resultColor_r = (byte)((2 * co_r < existingColor_a
                            ? 2 * hc_r * co_r + hc_r * inverse_existing_a + co_r * inverse_cv_a
                            : hc_r * (255 + existingColor_a) + co_r * (255 + cv_a) - 2 * co_r * hc_r - existingColor_a * cv_a + 255) >> 8);

                        byte resultColor_g = (byte)((2 * co_g < existingColor_a
                            ? 2 * hc_g * co_g + hc_g * inverse_existing_a + co_g * inverse_cv_a
                            : hc_g * (255 + existingColor_a) + co_g * (255 + cv_a) - 2 * co_g * hc_g - existingColor_a * cv_a + 255) >> 8);

                        byte resultColor_b = (byte)((2 * co_b < existingColor_a
                            ? 2 * hc_b * co_b + hc_b * inverse_existing_a + co_b * inverse_cv_a
                            : hc_b * (255 + existingColor_a) + co_b * (255 + cv_a) - 2 * co_b * hc_b - existingColor_a * cv_a + 255) >> 8);

                        // This is the same union alpha as in the other RGBA paths; it is at least
                        // cv_a, so the three divisions below never divide by zero.
                        byte resultColor_a = (byte)(cv_a + existingColor_a - ((cv_a * existingColor_a + 255) >> 8));

                        destination[destinationOffset + 4 * i] = (byte)System.Math.Min(255, (resultColor_r * 255 + resultColor_a / 2) / resultColor_a);
                        destination[destinationOffset + 4 * i + 1] = (byte)System.Math.Min(255, (resultColor_g * 255 + resultColor_a / 2) / resultColor_a);
                        destination[destinationOffset + 4 * i + 2] = (byte)System.Math.Min(255, (resultColor_b * 255 + resultColor_a / 2) / resultColor_a);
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

            // Destination pixels are 3 bytes each and source pixels 4, so the two arrays use
            // different strides for the same i; the mask is still one byte per pixel.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    byte cv_r = source[sourceOffset + 4 * i];
                    byte cv_g = source[sourceOffset + 4 * i + 1];
                    byte cv_b = source[sourceOffset + 4 * i + 2];
                    byte cv_a = source[sourceOffset + 4 * i + 3];
                    // Unlike the RGBA variants, the source is first premultiplied by its own
                    // alpha, and the mask then scales all four channels. Each premultiplied
                    // channel stays at or below cv_a, because (c * a + 255) >> 8 never exceeds a,
                    // and the mask scaling keeps that order.
                    cv_r = (byte)((cv_r * cv_a + 255) >> 8);
                    cv_g = (byte)((cv_g * cv_a + 255) >> 8);
                    cv_b = (byte)((cv_b * cv_a + 255) >> 8);

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_r = (byte)((cv_r * mask[maskOffset + i] + 255) >> 8);
                        cv_g = (byte)((cv_g * mask[maskOffset + i] + 255) >> 8);
                        cv_b = (byte)((cv_b * mask[maskOffset + i] + 255) >> 8);
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    // cv_a is 0 only for a transparent source; such pixels leave their RGB bytes
                    // as they were.
                    if (cv_a != 0)
                    {
                        // No alpha is stored for the backdrop. With composite_alpha fixed at 255,
                        // the premultiplied backdrop equals the raw byte, so the channels are used
                        // directly.
                        byte existingColor_r = destination[destinationOffset + 3 * i];
                        byte existingColor_g = destination[destinationOffset + 3 * i + 1];
                        byte existingColor_b = destination[destinationOffset + 3 * i + 2];

                        // This is always 0 here, so each cv * inverse_existing_a term below adds
                        // nothing.
                        byte inverse_existing_a = (byte)(255 - composite_alpha);
                        byte inverse_cv_a = (byte)(255 - cv_a);

                        // This is as * ab, which with ab fixed at 255 is cv_a * 255; the second
                        // branch starts from it.
                        int alpha_product = cv_a * composite_alpha;

                        // compute:
                        //    2 * cb < ab  =>  2 * cs * cb + cs * (1 - ab) + cb * (1 - as)
                        //    otherwise    =>  as * ab - 2 * (ab - cb) * (as - cs) + cs * (1 - ab) + cb * (1 - as)
                        byte resultColor_r = (byte)((2 * existingColor_r < composite_alpha
                            ? 2 * cv_r * existingColor_r + cv_r * inverse_existing_a + existingColor_r * inverse_cv_a
                            : alpha_product - 2 * (composite_alpha - existingColor_r) * (cv_a - cv_r) + cv_r * inverse_existing_a + existingColor_r * inverse_cv_a + 255) >> 8);

                        // Here the second branch is written as as * ab - 2 * (ab - cb) * (as -
                        // cs), where both differences are non-negative because cb <= 255 and cs <=
                        // cv_a. A backdrop of 200 and an opaque source of 100 give 65025 - 2 * 55
                        // * 155 + 255 = 48230, which shifts to 188.
                        byte resultColor_g = (byte)((2 * existingColor_g < composite_alpha
                            ? 2 * cv_g * existingColor_g + cv_g * inverse_existing_a + existingColor_g * inverse_cv_a
                            : alpha_product - 2 * (composite_alpha - existingColor_g) * (cv_a - cv_g) + cv_g * inverse_existing_a + existingColor_g * inverse_cv_a + 255) >> 8);

                        byte resultColor_b = (byte)((2 * existingColor_b < composite_alpha
                            ? 2 * cv_b * existingColor_b + cv_b * inverse_existing_a + existingColor_b * inverse_cv_a
                            : alpha_product - 2 * (composite_alpha - existingColor_b) * (cv_a - cv_b) + cv_b * inverse_existing_a + existingColor_b * inverse_cv_a + 255) >> 8);

                        // No division by the result alpha is needed: cv_a + 255 - ((cv_a * 255 +
                        // 255) >> 8) is 255 for every cv_a. The blended pixel therefore stays
                        // opaque, and the premultiplied result is already the final color.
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

            // This is the solid-color form of the opaque RGB blend: the same color reaches every
            // covered pixel, and the destination stride is 3.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // The color is unpacked inside the loop because the mask step below rescales
                    // cv_r, cv_g, cv_b and cv_a in place for each pixel.
                    byte cv_a = (byte)((color >> 24) & 0xFF);
                    byte cv_r = (byte)((color >> 16) & 0xFF);
                    byte cv_g = (byte)((color >> 8) & 0xFF);
                    byte cv_b = (byte)((color) & 0xFF);
                    // The color is premultiplied before the mask is applied, as in the per-pixel
                    // RGB variant, so channel and alpha are then scaled by the same coverage.
                    cv_r = (byte)((cv_r * cv_a + 255) >> 8);
                    cv_g = (byte)((cv_g * cv_a + 255) >> 8);
                    cv_b = (byte)((cv_b * cv_a + 255) >> 8);

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_r = (byte)((cv_r * mask[maskOffset + i] + 255) >> 8);
                        cv_g = (byte)((cv_g * mask[maskOffset + i] + 255) >> 8);
                        cv_b = (byte)((cv_b * mask[maskOffset + i] + 255) >> 8);
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    // A color alpha of 0 makes every pixel skip here.
                    if (cv_a != 0)
                    {
                        byte existingColor_r = destination[destinationOffset + 3 * i];
                        byte existingColor_g = destination[destinationOffset + 3 * i + 1];
                        byte existingColor_b = destination[destinationOffset + 3 * i + 2];

                        byte inverse_existing_a = (byte)(255 - composite_alpha);
                        byte inverse_cv_a = (byte)(255 - cv_a);

                        int alpha_product = cv_a * composite_alpha;

                        // compute:
                        //    2 * cb < ab  =>  2 * cs * cb + cs * (1 - ab) + cb * (1 - as)
                        //    otherwise    =>  as * ab - 2 * (ab - cb) * (as - cs) + cs * (1 - ab) + cb * (1 - as)
                        byte resultColor_r = (byte)((2 * existingColor_r < composite_alpha
                            ? 2 * cv_r * existingColor_r + cv_r * inverse_existing_a + existingColor_r * inverse_cv_a
                            : alpha_product - 2 * (composite_alpha - existingColor_r) * (cv_a - cv_r) + cv_r * inverse_existing_a + existingColor_r * inverse_cv_a + 255) >> 8);

                        byte resultColor_g = (byte)((2 * existingColor_g < composite_alpha
                            ? 2 * cv_g * existingColor_g + cv_g * inverse_existing_a + existingColor_g * inverse_cv_a
                            : alpha_product - 2 * (composite_alpha - existingColor_g) * (cv_a - cv_g) + cv_g * inverse_existing_a + existingColor_g * inverse_cv_a + 255) >> 8);

                        byte resultColor_b = (byte)((2 * existingColor_b < composite_alpha
                            ? 2 * cv_b * existingColor_b + cv_b * inverse_existing_a + existingColor_b * inverse_cv_a
                            : alpha_product - 2 * (composite_alpha - existingColor_b) * (cv_a - cv_b) + cv_b * inverse_existing_a + existingColor_b * inverse_cv_a + 255) >> 8);

                        // Only the three color bytes are written, since the destination carries no
                        // alpha to update.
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

            // Gray source pixels are 2 bytes (gray, alpha) and the gray destination is 1 byte, so
            // i indexes the source at 2 * i and the destination at i.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    byte cv_l = source[sourceOffset + 2 * i];
                    byte cv_a = source[sourceOffset + 2 * i + 1];
                    // Gray is premultiplied before the coverage step, and gray and alpha are then
                    // scaled by the same mask value. For example, gray 200 with alpha 255 and mask
                    // 128 becomes 200, then 100, with alpha 128.
                    cv_l = (byte)((cv_l * cv_a + 255) >> 8);

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_l = (byte)((cv_l * mask[maskOffset + i] + 255) >> 8);
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (cv_a != 0)
                    {
                        // Each pixel is one byte with an implied alpha of 255, so the overlay
                        // branch compares twice the gray with 255 directly: gray 127 takes the
                        // first branch and gray 128 the second.
                        byte existingColor_l = destination[destinationOffset + i];

                        byte inverse_existing_a = (byte)(255 - composite_alpha);
                        byte inverse_cv_a = (byte)(255 - cv_a);

                        int alpha_product = cv_a * composite_alpha;

                        // compute:
                        //    2 * cb < ab  =>  2 * cs * cb + cs * (1 - ab) + cb * (1 - as)
                        //    otherwise    =>  as * ab - 2 * (ab - cb) * (as - cs) + cs * (1 - ab) + cb * (1 - as)
                        byte resultColor_l = (byte)((2 * existingColor_l < composite_alpha
                            ? 2 * cv_l * existingColor_l + cv_l * inverse_existing_a + existingColor_l * inverse_cv_a
                            : alpha_product - 2 * (composite_alpha - existingColor_l) * (cv_a - cv_l) + cv_l * inverse_existing_a + existingColor_l * inverse_cv_a + 255) >> 8);

                        // The gray is stored without dividing by alpha because the result alpha
                        // stays 255 over an opaque backdrop, as in the RGB methods.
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

            // The packed color carries gray in bits 0..7 and alpha in bits 8..15; the masks ignore
            // any bits above those.
            for (int i = 0; i < count; i++)
            {
                // if source pixel is not masked out
                if (mask[maskOffset + i] != 0)
                {
                    // The alpha is read for every pixel because cv_l and cv_a are rescaled in
                    // place by the mask step below.
                    byte cv_a = (byte)((color >> 8) & 0xFF);
                    byte cv_l = (byte)((color) & 0xFF);
                    cv_l = (byte)((cv_l * cv_a + 255) >> 8);

                    if (mask[maskOffset + i] < 255)
                    {
                        cv_l = (byte)((cv_l * mask[maskOffset + i] + 255) >> 8);
                        cv_a = (byte)((cv_a * mask[maskOffset + i] + 255) >> 8);
                    }

                    // A color alpha of 0 skips the whole span, leaving every gray byte unchanged.
                    if (cv_a != 0)
                    {
                        byte existingColor_l = destination[destinationOffset + i];

                        byte inverse_existing_a = (byte)(255 - composite_alpha);
                        byte inverse_cv_a = (byte)(255 - cv_a);

                        int alpha_product = cv_a * composite_alpha;

                        // compute:
                        //    2 * cb < ab  =>  2 * cs * cb + cs * (1 - ab) + cb * (1 - as)
                        //    otherwise    =>  as * ab - 2 * (ab - cb) * (as - cs) + cs * (1 - ab) + cb * (1 - as)
                        byte resultColor_l = (byte)((2 * existingColor_l < composite_alpha
                            ? 2 * cv_l * existingColor_l + cv_l * inverse_existing_a + existingColor_l * inverse_cv_a
                            : alpha_product - 2 * (composite_alpha - existingColor_l) * (cv_a - cv_l) + cv_l * inverse_existing_a + existingColor_l * inverse_cv_a + 255) >> 8);

                        // Only covered pixels with a nonzero scaled alpha get a new gray byte; all
                        // others keep their values.
                        destination[destinationOffset + i] = resultColor_l;
                    }
                }
            }
        }
    }
}
