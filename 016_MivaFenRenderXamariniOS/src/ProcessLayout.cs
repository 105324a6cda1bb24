/*
 * Blends rows of pixels in place with source-over compositing at half the source's alpha. Every
 * overload halves source alpha by integer division, so an opaque source covers at most 127/255,
 * and combines it with the mask into a double opacity. Each channel is then mixed as
 * destination*(1-opacity) plus source*opacity and truncated to a byte. Where the destination
 * carries a non-opaque alpha byte, the new alpha is the union of both coverages and opacity is
 * divided by it, so channels are mixed as straight, not premultiplied, color. Overloads differ in
 * pixel layout and in taking a source array or one packed color.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    // Blends source pixels over destination pixels at half of their opacity.
    internal class ProcessLayout : ResourceStack
    {
        // Initializes a new instance of the ProcessLayout class.
        public ProcessLayout()
        {
        }

        // Blends a row of ARGB source pixels over ARGB destination pixels through a mask.
        internal override void OrderServer(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset,
            byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;

            double opacity;
            double combined;
            double inverse;

            for (int index = 0; index < count; ++index)
            {
                // The mask scales alpha before halving: alpha 255 under mask 255 gives
                // (65025+255)>>8 = 255, then 127. A mask of 0 gives (0+255)>>8 = 0, so this
                // overload needs no separate mask test.
                sa = (byte)(((((source[sourceOffset + index] >> 24) & 0xff) * mask[maskOffset + index]) + 0xff) >> 8);
                // Integer halving rounds down, so 255 becomes 127, and a scaled alpha of 1 becomes
                // 0 and leaves the pixel untouched.
                sa /= 2;

                if (sa != 0)
                {
                    if (sa == 255)
                        destination[destinationOffset + index] = source[sourceOffset + index];
                    else
                    {
                        // Color channels are unpacked only once alpha shows that the pixel
                        // contributes.
                        sr = (byte)((source[sourceOffset + index] >> 16) & 0xff);
                        sg = (byte)((source[sourceOffset + index] >> 8) & 0xff);
                        sb = (byte)((source[sourceOffset + index]) & 0xff);

                        da = (byte)((destination[destinationOffset + index] >> 24) & 0xff);
                        dr = (byte)((destination[destinationOffset + index] >> 16) & 0xff);
                        dg = (byte)((destination[destinationOffset + index] >> 8) & 0xff);
                        db = (byte)((destination[destinationOffset + index]) & 0xff);

                        // Since sa is between 1 and 127 here, opacity lies between 1/255 and
                        // 127/255.
                        opacity = sa / 255.0d;
                        // An opaque destination stays opaque, since 1 + op - 1*op is 1, so neither
                        // its alpha nor the opacity needs adjusting.
                        if (da != 255)
                        {
                            combined = da / 255.0d;
                            // This is the union of the two coverages: destination alpha 128 (about
                            // 0.502) under opacity 127/255 (about 0.498) gives about 0.502 + 0.498
                            // - 0.250 = 0.750.
                            combined = combined + opacity - combined * opacity;
                            // The cast truncates, so about 0.750 * 255, roughly 191.25, becomes
                            // 191.
                            da = (byte)(combined * 255.0d);
                            // Dividing by the new coverage weights the source relative to what the
                            // result covers. Over a clear destination, combined equals opacity, so
                            // opacity becomes 1 and the source color replaces the destination
                            // color. combined is never below opacity, so it is non-zero here.
                            opacity = opacity / combined;
                        }

                        // inverse is the weight left for the destination color; the two weights
                        // sum to 1.
                        inverse = 1 - opacity;
                        // Over an opaque destination at opacity 127/255, blue 0 under source blue
                        // 255 gives about 127, and the cast drops any fraction.
                        db = (byte)(db * inverse + sb * opacity);
                        dg = (byte)(dg * inverse + sg * opacity);
                        dr = (byte)(dr * inverse + sr * opacity);
                        // The result is packed in the same ARGB layout it was read from; an alpha
                        // of 128 or more gives a negative int.
                        destination[destinationOffset + index] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        // Blends a single ARGB color over a row of ARGB destination pixels through a mask.
        internal override void OrderServer(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da, dr, dg, db;

            // Alpha and the color channels come from color once, since nothing in the loop changes
            // them; only sa varies with the mask.
            byte alpha = (byte)((color >> 24) & 0xff);
            byte sa;
            byte sr = (byte)((color >> 16) & 0xff);
            byte sg = (byte)((color >> 8) & 0xff);
            byte sb = (byte)((color) & 0xff);

            double opacity;
            double combined;
            double inverse;

            for (int index = 0; index < count; ++index)
            {
                // Per-pixel mask scaling and halving work as in the array overload, and a zero
                // mask yields 0, which skips the pixel.
                sa = (byte)((alpha * mask[maskOffset + index] + 0xff) >> 8);
                sa /= 2;

                if (sa != 0)
                {
                    if (sa == 255)
                    {
                        destination[destinationOffset + index] = color;
                    }
                    else
                    {
                        da = (byte)((destination[destinationOffset + index] >> 24) & 0xff);
                        dr = (byte)((destination[destinationOffset + index] >> 16) & 0xff);
                        dg = (byte)((destination[destinationOffset + index] >> 8) & 0xff);
                        db = (byte)((destination[destinationOffset + index]) & 0xff);

                        // The opacity, union and rescale steps match the array overload.
                        opacity = sa / 255.0;
                        if (da != 255)
                        {
                            combined = da / 255.0;
                            combined = combined + opacity - combined * opacity;
                            da = (byte)(combined * 255.0);
                            opacity = opacity / combined;
                        }

                        inverse = 1 - opacity;
                        db = (byte)(db * inverse + sb * opacity);
                        dg = (byte)(dg * inverse + sg * opacity);
                        dr = (byte)(dr * inverse + sr * opacity);
                        destination[destinationOffset + index] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        // Blends a row of RGBA source pixels over RGBA destination pixels through a mask.
        internal override void OrderServer(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset,
            byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;

            double opacity;
            double combined;
            double inverse;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Here alpha is halved before the mask is applied, and the mask enters the
                    // double opacity below rather than an integer scale.
                    sa = source[sourceOffset + 4 * index + 3];
                    sa /= 2;

                    if (sa != 0)
                    {
                        sr = source[sourceOffset + 4 * index];
                        sg = source[sourceOffset + 4 * index + 1];
                        sb = source[sourceOffset + 4 * index + 2];

                        // The destination uses four-byte RGBA order at offset plus 4*i, the same
                        // as the source.
                        dr = destination[destinationOffset + 4 * index];
                        dg = destination[destinationOffset + 4 * index + 1];
                        db = destination[destinationOffset + 4 * index + 2];
                        da = destination[destinationOffset + 4 * index + 3];

                        // mask*sa is an int product of at most 255*127, divided by 255 twice; mask
                        // 255 and alpha 200 give sa 100 and an opacity of 100/255, about 0.392.
                        opacity = mask[maskOffset + index] * sa / 255.0 / 255.0;
                        if (da != 255)
                        {
                            combined = da / 255.0;
                            combined = combined + opacity - combined * opacity;
                            // The new alpha truncates, as in the packed overloads.
                            da = (byte)(combined * 255.0);
                            opacity = opacity / combined;
                        }

                        inverse = 1 - opacity;
                        db = (byte)(db * inverse + sb * opacity);
                        dg = (byte)(dg * inverse + sg * opacity);
                        dr = (byte)(dr * inverse + sr * opacity);
                        destination[destinationOffset + 4 * index] = dr;
                        destination[destinationOffset + 4 * index + 1] = dg;
                        destination[destinationOffset + 4 * index + 2] = db;
                        destination[destinationOffset + 4 * index + 3] = da;
                    }
                }
            }
        }

        // Blends a single ARGB color over a row of RGBA destination pixels through a mask.
        internal override void OrderServer(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da, dr, dg, db;

            // The color channels stay fixed for the whole row.
            byte sr = (byte)((color >> 16) & 0xff);
            byte sg = (byte)((color >> 8) & 0xff);
            byte sb = (byte)((color) & 0xff);

            byte sa;

            double opacity;
            double combined;
            double inverse;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // sa is taken from color again for each pixel because the mask scaling below
                    // overwrites it.
                    sa = (byte)((color >> 24) & 0xff);
                    sa /= 2;

                    if (sa != 0)
                    {
                        // The mask is applied after halving, with the integer rounding; alpha 255
                        // under mask 128 gives 127, then (16256+255)>>8 = 64.
                        sa = (byte)((sa * mask[maskOffset + index] + 0xff) >> 8);
                        if (sa == 255)
                        {
                            destination[destinationOffset + 4 * index] = sr;
                            destination[destinationOffset + 4 * index + 1] = sg;
                            destination[destinationOffset + 4 * index + 2] = sb;
                            destination[destinationOffset + 4 * index + 3] = sa;
                        }
                        else
                        {
                            dr = destination[destinationOffset + 4 * index];
                            dg = destination[destinationOffset + 4 * index + 1];
                            db = destination[destinationOffset + 4 * index + 2];
                            da = destination[destinationOffset + 4 * index + 3];

                            // Opacity comes from the already mask-scaled sa, whereas the array
                            // overload folds the mask in here.
                            opacity = sa / 255.0;
                            if (da != 255)
                            {
                                combined = da / 255.0;
                                combined = combined + opacity - combined * opacity;
                                da = (byte)(combined * 255.0);
                                opacity = opacity / combined;
                            }

                            inverse = 1 - opacity;
                            db = (byte)(db * inverse + sb * opacity);
                            dg = (byte)(dg * inverse + sg * opacity);
                            dr = (byte)(dr * inverse + sr * opacity);
                            destination[destinationOffset + 4 * index] = dr;
                            destination[destinationOffset + 4 * index + 1] = dg;
                            destination[destinationOffset + 4 * index + 2] = db;
                            destination[destinationOffset + 4 * index + 3] = da;
                        }
                    }
                }
            }
        }

        // Blends a row of gray and alpha source pixels over gray destination pixels through a mask.
        internal override void UnregisterClient(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset,
            byte[] mask, int maskOffset)
        {
            // The destination is one gray byte per pixel with no alpha, so no union or rescale
            // step runs.
            byte dg, sg;

            byte sa;

            double opacity;

            double inverse;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Source pixel i holds gray at 2*i and alpha at 2*i+1, while the destination
                    // advances one byte per pixel.
                    sa = source[sourceOffset + 2 * index + 1];
                    sa /= 2;

                    if (sa != 0)
                    {
                        sg = source[sourceOffset + 2 * index];
                        dg = destination[destinationOffset + index];

                        // Mask 255 and source alpha 255 give sa 127 and an opacity of 127/255.
                        opacity = mask[maskOffset + index] * sa / 255.0 / 255.0;

                        inverse = 1 - opacity;
                        // The gray value mixes like a single color channel and is truncated by the
                        // cast.
                        dg = (byte)(dg * inverse + sg * opacity);
                        destination[destinationOffset + index] = dg;
                    }
                }
            }
        }

        // Blends a single gray and alpha color over a row of gray destination pixels through a mask.
        internal override void UnregisterClient(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dg;

            // A gray color holds alpha in bits 8 to 15 and gray in bits 0 to 7; the & 0xff
            // discards any higher bits.
            byte sa = (byte)((color >> 8) & 0xff);
            byte sg = (byte)((color) & 0xff);

            double opacity;

            double inverse;

            // Halving happens once before the loop because it does not depend on the pixel; a
            // color alpha of 0 or 1 becomes 0, and the loop then writes nothing.
            sa /= 2;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    if (sa != 0)
                    {
                        dg = destination[destinationOffset + index];

                        // Only the mask changes from pixel to pixel, so opacity is the one value
                        // recomputed here.
                        opacity = mask[maskOffset + index] * sa / 255.0 / 255.0;

                        inverse = 1 - opacity;
                        dg = (byte)(dg * inverse + sg * opacity);
                        destination[destinationOffset + index] = dg;
                    }
                }
            }
        }

        // Blends a row of gray and alpha source pixels over gray and alpha destination pixels through a mask.
        internal override void ViewStream(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset,
            byte[] mask, int maskOffset)
        {
            // Source and destination are both two bytes per pixel, gray then alpha, so the
            // destination alpha goes through the same union and rescale as the four-channel
            // layouts.
            byte da, dg;

            byte sa, sg;

            double opacity;
            double combined;

            double inverse;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    sa = source[sourceOffset + 2 * index + 1];
                    sa /= 2;

                    if (sa != 0)
                    {
                        sg = source[sourceOffset + 2 * index];

                        // Destination pixel i holds gray at 2*i and alpha at 2*i+1.
                        dg = destination[destinationOffset + 2 * index];
                        da = destination[destinationOffset + 2 * index + 1];

                        opacity = mask[maskOffset + index] * sa / 255.0 / 255.0;
                        if (da != 255)
                        {
                            combined = da / 255.0;
                            combined = combined + opacity - combined * opacity;
                            // The new alpha truncates; over a clear destination it equals the
                            // source's effective opacity times 255.
                            da = (byte)(combined * 255.0);
                            opacity = opacity / combined;
                        }

                        inverse = 1 - opacity;
                        dg = (byte)(dg * inverse + sg * opacity);
                        destination[destinationOffset + 2 * index] = dg;
                        // Alpha is written after gray, matching the order in which it was read.
                        destination[destinationOffset + 2 * index + 1] = da;
                    }
                }
            }
        }

        // Blends a single gray and alpha color over a row of gray and alpha destination pixels through a mask.
        internal override void ViewStream(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da, dg;

            // The gray color is unpacked once, with alpha in bits 8 to 15 and gray in bits 0 to 7.
            byte sa = (byte)((color >> 8) & 0xff);
            byte sg = (byte)((color) & 0xff);

            double opacity;
            double combined;

            double inverse;

            // The halved alpha is shared by every pixel; only the mask varies inside the loop.
            sa /= 2;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    if (sa != 0)
                    {
                        dg = destination[destinationOffset + 2 * index];
                        da = destination[destinationOffset + 2 * index + 1];

                        // Opacity then goes through the same union and rescale as in the array
                        // overload.
                        opacity = mask[maskOffset + index] * sa / 255.0 / 255.0;
                        if (da != 255)
                        {
                            combined = da / 255.0;
                            combined = combined + opacity - combined * opacity;
                            da = (byte)(combined * 255.0);
                            opacity = opacity / combined;
                        }

                        inverse = 1 - opacity;
                        dg = (byte)(dg * inverse + sg * opacity);
                        destination[destinationOffset + 2 * index] = dg;
                        destination[destinationOffset + 2 * index + 1] = da;
                    }
                }
            }
        }

        // Blends a row of RGBA source pixels over opaque RGB destination pixels through a mask.
        internal override void RebuildSolution(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset,
            byte[] mask, int maskOffset)
        {
            // The RGB destination has no alpha byte, so it is treated as opaque and no union or
            // rescale runs.
            byte dr, dg, db;

            byte sa, sr, sg, sb;

            double opacity;

            double inverse;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    sa = source[sourceOffset + 4 * index + 3];
                    sa /= 2;

                    if (sa != 0)
                    {
                        sr = source[sourceOffset + 4 * index];
                        sg = source[sourceOffset + 4 * index + 1];
                        sb = source[sourceOffset + 4 * index + 2];

                        // Destination pixels are three bytes at offset plus 3*i, while source
                        // pixels are four.
                        dr = destination[destinationOffset + 3 * index];
                        dg = destination[destinationOffset + 3 * index + 1];
                        db = destination[destinationOffset + 3 * index + 2];

                        // Mask 255 and source alpha 200 give sa 100 and an opacity of about 0.392,
                        // leaving about 0.608 of each destination channel.
                        opacity = mask[maskOffset + index] * sa / 255.0 / 255.0;

                        inverse = 1 - opacity;
                        db = (byte)(db * inverse + sb * opacity);
                        dg = (byte)(dg * inverse + sg * opacity);
                        dr = (byte)(dr * inverse + sr * opacity);
                        destination[destinationOffset + 3 * index] = dr;
                        destination[destinationOffset + 3 * index + 1] = dg;
                        destination[destinationOffset + 3 * index + 2] = db;
                    }
                }
            }
        }

        // Blends a single ARGB color over a row of opaque RGB destination pixels through a mask.
        internal override void RebuildSolution(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dr, dg, db;

            // color is a packed ARGB int, and its channels are fixed for the whole row.
            byte sa = (byte)((color >> 24) & 0xff);
            byte sr = (byte)((color >> 16) & 0xff);
            byte sg = (byte)((color >> 8) & 0xff);
            byte sb = (byte)((color) & 0xff);

            double opacity;

            double inverse;

            // Halving happens once, so a color alpha of 0 or 1 becomes 0, and every pixel is left
            // unchanged.
            sa /= 2;

            for (int index = 0; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0)
                {
                    if (sa != 0)
                    {
                        dr = destination[destinationOffset + 3 * index];
                        dg = destination[destinationOffset + 3 * index + 1];
                        db = destination[destinationOffset + 3 * index + 2];

                        // Only the mask differs per pixel, so opacity is recomputed from it
                        // against the shared halved alpha.
                        opacity = mask[maskOffset + index] * sa / 255.0 / 255.0;

                        inverse = 1 - opacity;
                        db = (byte)(db * inverse + sb * opacity);
                        dg = (byte)(dg * inverse + sg * opacity);
                        dr = (byte)(dr * inverse + sr * opacity);
                        destination[destinationOffset + 3 * index] = dr;
                        destination[destinationOffset + 3 * index + 1] = dg;
                        destination[destinationOffset + 3 * index + 2] = db;
                    }
                }
            }
        }
    }
}
