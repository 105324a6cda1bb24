/*
 * Blends pixel spans with an overlay formula, one overload per pixel layout: packed ARGB ints,
 * RGBA bytes, opaque RGB bytes and opaque single-byte grey, each fed by a source array or by one
 * packed colour. Every method walks count pixels, skips those whose mask byte is zero, scales the
 * source alpha (and in the opaque paths the colour too) by partial coverage, and leaves the pixel
 * alone when that alpha reaches zero. The paths with destination alpha premultiply both sides,
 * apply the overlay per channel, form the union alpha and divide back to straight colour. The
 * opaque paths fix destination alpha at 255 and write colour only. No state is shared, so the
 * methods may be called in any order.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using global::Android;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;

    /// <summary>
    /// Holds no fields; each override below reads only its arguments and writes only the
    /// destination span.
    /// </summary>
    class PartitionEditor : DriveOptions
    {
        public PartitionEditor()
        {
        }

        #region

        /// <summary>
        /// Overlays packed ARGB source pixels onto packed ARGB destination pixels in place.
        /// Destination, source and mask are all indexed by the same i from their own offsets, so
        /// each needs count elements past its offset; alpha is the top byte, then red, green and
        /// blue.
        /// </summary>
        internal override void RemoveDevice(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // A zero mask byte means no coverage, so the destination pixel is kept unchanged.
                if (mask[maskOffset + i] != 0)
                {
                    byte a1 = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                    byte r1 = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                    byte g1 = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                    byte b1 = (byte)(source[sourceOffset + i] & 0xff);

                    // Full coverage keeps the source alpha; anything lower scales it with a
                    // rounded shift by 8, e.g. alpha 255 under mask 128 gives (32640 + 255) >> 8 =
                    // 128.
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a1 = (byte)((a1 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    // A source that ends fully transparent changes nothing. Past this test a1 is
                    // at least 1, and the union alpha computed below is then never less than a1,
                    // so the divisions by it cannot divide by zero.
                    if (a1 != 0)
                    {
                        // Source colour is premultiplied by the coverage-scaled alpha, e.g. red
                        // 200 at alpha 128 gives (25600 + 255) >> 8 = 100.
                        byte r4 = (byte)((r1 * a1 + 0xFF) >> 8);
                        byte g4 = (byte)((g1 * a1 + 0xFF) >> 8);
                        byte b4 = (byte)((b1 * a1 + 0xFF) >> 8);
                        // copy to tmp
                        byte a2 = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        byte r2 = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        byte g2 = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        byte b2 = (byte)(destination[destinationOffset + i] & 0xff);

                        // Destination colour is premultiplied by its own alpha so both operands of
                        // the blend are on the same footing; a fully transparent destination
                        // premultiplies to 0.
                        byte r3 = (byte)((r2 * a2 + 0xFF) >> 8);
                        byte g3 = (byte)((g2 * a2 + 0xFF) >> 8);
                        byte b3 = (byte)((b2 * a2 + 0xFF) >> 8);
                        // The complements stand for 1 − ad and 1 − as on the 0–255 scale, where
                        // 255 plays the part of 1 and >> 8 the division.
                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);

                        // Low branch: 2*s*d + s*(1-ad) + d*(1-as). High branch: s*(1+ad) +
                        // d*(1+as) - 2*s*d - as*ad. The +255 rounding appears only in the high
                        // branch. The test uses the premultiplied destination channel against its
                        // alpha.
                        r2 = (byte)(((2 * r3 < a2) ? (2 * r4 * r3 + r4 * _a2 + r3 * _a1) : (r4 * (0xff + a2) + r3 * (0xff + a1) - 2 * r3 * r4 - a2 * a1 + 255)) >> 8);
                        // Worked red case with both pixels opaque: destination 64 gives 2·64 <
                        // 255, so source 200 takes the low branch, (2·200·64) >> 8 = 100;
                        // destination 192 takes the high branch, 199920 − 76800 − 65025 + 255 =
                        // 58350, and 58350 >> 8 = 227.
                        g2 = (byte)(((2 * g3 < a2) ? (2 * g4 * g3 + g4 * _a2 + g3 * _a1) : (g4 * (0xff + a2) + g3 * (0xff + a1) - 2 * g3 * g4 - a2 * a1 + 255)) >> 8);
                        b2 = (byte)(((2 * b3 < a2) ? (2 * b4 * b3 + b4 * _a2 + b3 * _a1) : (b4 * (0xff + a2) + b3 * (0xff + a1) - 2 * b3 * b4 - a2 * a1 + 255)) >> 8);
                        // Union alpha as + ad − as·ad: 128 over 128 gives 256 − ((16384 + 255) >>
                        // 8) = 256 − 64 = 192, and two opaque pixels stay at 510 − 255 = 255.
                        a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));
                        // The premultiplied result is divided by the union alpha, as the target
                        // is read as straight colour.
                        r2 = (byte)System.Math.Min(0xff, r2 * 0xff / a2);
                        // Math.Min caps the unpremultiplied value at 255 where rounding lifts it
                        // past the byte range; e.g. a premultiplied 64 under union alpha 192
                        // becomes 16320 / 192 = 85.
                        g2 = (byte)System.Math.Min(0xff, g2 * 0xff / a2);
                        b2 = (byte)System.Math.Min(0xff, b2 * 0xff / a2);
                        // Repacks as ARGB; with alpha 128 or more the shifted alpha sets the sign
                        // bit, so the stored int is negative but carries the same bits.
                        destination[destinationOffset + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Same overlay as the array overload, with the one packed ARGB colour as the source of
        /// every covered pixel. The colour is unpacked inside the loop because a1 is rescaled by
        /// each pixel's own mask byte.
        /// </summary>
        internal override void RemoveDevice(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte a1 = (byte)((color >> 24) & 0xff);
                    byte r1 = (byte)((color >> 16) & 0xff);
                    byte g1 = (byte)((color >> 8) & 0xff);
                    byte b1 = (byte)(color & 0xff);

                    // Coverage scales only the colour's alpha; the colour channels are
                    // premultiplied afterwards by that scaled alpha.
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a1 = (byte)((a1 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a1 != 0)
                    {
                        byte r4 = (byte)((r1 * a1 + 0xFF) >> 8);
                        byte g4 = (byte)((g1 * a1 + 0xFF) >> 8);
                        byte b4 = (byte)((b1 * a1 + 0xFF) >> 8);

                        // copy to tmp
                        byte a2 = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        byte r2 = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        byte g2 = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        byte b2 = (byte)(destination[destinationOffset + i] & 0xff);

                        byte r3 = (byte)((r2 * a2 + 0xFF) >> 8);
                        byte g3 = (byte)((g2 * a2 + 0xFF) >> 8);
                        byte b3 = (byte)((b2 * a2 + 0xFF) >> 8);

                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);

                        r2 = (byte)(((2 * r3 < a2) ? (2 * r4 * r3 + r4 * _a2 + r3 * _a1) : (r4 * (0xff + a2) + r3 * (0xff + a1) - 2 * r3 * r4 - a2 * a1 + 255)) >> 8);
                        g2 = (byte)(((2 * g3 < a2) ? (2 * g4 * g3 + g4 * _a2 + g3 * _a1) : (g4 * (0xff + a2) + g3 * (0xff + a1) - 2 * g3 * g4 - a2 * a1 + 255)) >> 8);
                        b2 = (byte)(((2 * b3 < a2) ? (2 * b4 * b3 + b4 * _a2 + b3 * _a1) : (b4 * (0xff + a2) + b3 * (0xff + a1) - 2 * b3 * b4 - a2 * a1 + 255)) >> 8);
                        a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));
                        r2 = (byte)System.Math.Min(0xff, r2 * 0xff / a2);
                        g2 = (byte)System.Math.Min(0xff, g2 * 0xff / a2);
                        b2 = (byte)System.Math.Min(0xff, b2 * 0xff / a2);
                        // Writes the union alpha and straight colour with the same packing as the
                        // array overload.
                        destination[destinationOffset + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte variant: four bytes per pixel in red, green, blue, alpha order, so pixel i
        /// sits at offset + 4·i while its mask byte stays at maskOffset + i; destination and source
        /// need 4·count bytes past their offsets.
        /// </summary>
        internal override void RemoveDevice(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is the fourth byte here, not the top byte as in the packed int
                    // overloads.
                    byte r1 = source[sourceOffset + 4 * i];
                    byte g1 = source[sourceOffset + 4 * i + 1];
                    byte b1 = source[sourceOffset + 4 * i + 2];
                    byte a1 = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a1 = (byte)((a1 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a1 != 0)
                    {
                        byte r4 = (byte)((r1 * a1 + 0xFF) >> 8);
                        byte g4 = (byte)((g1 * a1 + 0xFF) >> 8);
                        byte b4 = (byte)((b1 * a1 + 0xFF) >> 8);

                        // copy to tmp
                        byte r2 = destination[destinationOffset + 4 * i];
                        byte g2 = destination[destinationOffset + 4 * i + 1];
                        byte b2 = destination[destinationOffset + 4 * i + 2];
                        // Destination alpha is read from the fourth byte and, after the blend,
                        // replaced by the union alpha.
                        byte a2 = destination[destinationOffset + 4 * i + 3];

                        byte r3 = (byte)((r2 * a2 + 0xFF) >> 8);
                        byte g3 = (byte)((g2 * a2 + 0xFF) >> 8);
                        byte b3 = (byte)((b2 * a2 + 0xFF) >> 8);

                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);

                        r2 = (byte)(((2 * r3 < a2) ? (2 * r4 * r3 + r4 * _a2 + r3 * _a1) : (r4 * (0xff + a2) + r3 * (0xff + a1) - 2 * r3 * r4 - a2 * a1 + 255)) >> 8);
                        g2 = (byte)(((2 * g3 < a2) ? (2 * g4 * g3 + g4 * _a2 + g3 * _a1) : (g4 * (0xff + a2) + g3 * (0xff + a1) - 2 * g3 * g4 - a2 * a1 + 255)) >> 8);
                        b2 = (byte)(((2 * b3 < a2) ? (2 * b4 * b3 + b4 * _a2 + b3 * _a1) : (b4 * (0xff + a2) + b3 * (0xff + a1) - 2 * b3 * b4 - a2 * a1 + 255)) >> 8);
                        a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));
                        r2 = (byte)System.Math.Min(0xff, r2 * 0xff / a2);
                        g2 = (byte)System.Math.Min(0xff, g2 * 0xff / a2);
                        b2 = (byte)System.Math.Min(0xff, b2 * 0xff / a2);
                        // All four bytes are rewritten in the same red, green, blue, alpha order
                        // they were read in.
                        destination[destinationOffset + 4 * i] = r2;
                        destination[destinationOffset + 4 * i + 1] = g2;
                        destination[destinationOffset + 4 * i + 2] = b2;
                        destination[destinationOffset + 4 * i + 3] = a2;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte destination with one packed colour as the source of every covered pixel.
        /// </summary>
        internal override void RemoveDevice(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The colour stays packed ARGB even though the destination is RGBA bytes, so
                    // alpha comes from the top byte here and is stored into the fourth byte.
                    byte a1 = (byte)((color >> 24) & 0xff);
                    byte r1 = (byte)((color >> 16) & 0xff);
                    byte g1 = (byte)((color >> 8) & 0xff);
                    byte b1 = (byte)(color & 0xff);

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        a1 = (byte)((a1 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a1 != 0)
                    {
                        byte r4 = (byte)((r1 * a1 + 0xFF) >> 8);
                        byte g4 = (byte)((g1 * a1 + 0xFF) >> 8);
                        byte b4 = (byte)((b1 * a1 + 0xFF) >> 8);

                        // copy to tmp
                        byte r2 = destination[destinationOffset + 4 * i];
                        byte g2 = destination[destinationOffset + 4 * i + 1];
                        byte b2 = destination[destinationOffset + 4 * i + 2];
                        byte a2 = destination[destinationOffset + 4 * i + 3];

                        byte r3 = (byte)((r2 * a2 + 0xFF) >> 8);
                        byte g3 = (byte)((g2 * a2 + 0xFF) >> 8);
                        byte b3 = (byte)((b2 * a2 + 0xFF) >> 8);

                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);

                        r2 = (byte)(((2 * r3 < a2) ? (2 * r4 * r3 + r4 * _a2 + r3 * _a1) : (r4 * (0xff + a2) + r3 * (0xff + a1) - 2 * r3 * r4 - a2 * a1 + 255)) >> 8);
                        g2 = (byte)(((2 * g3 < a2) ? (2 * g4 * g3 + g4 * _a2 + g3 * _a1) : (g4 * (0xff + a2) + g3 * (0xff + a1) - 2 * g3 * g4 - a2 * a1 + 255)) >> 8);
                        b2 = (byte)(((2 * b3 < a2) ? (2 * b4 * b3 + b4 * _a2 + b3 * _a1) : (b4 * (0xff + a2) + b3 * (0xff + a1) - 2 * b3 * b4 - a2 * a1 + 255)) >> 8);
                        a2 = (byte)(a1 + a2 - ((a1 * a2 + 0xFF) >> 8));
                        r2 = (byte)System.Math.Min(0xff, r2 * 0xff / a2);
                        g2 = (byte)System.Math.Min(0xff, g2 * 0xff / a2);
                        b2 = (byte)System.Math.Min(0xff, b2 * 0xff / a2);
                        // Stores the straight colour and the union alpha into the pixel's four
                        // bytes.
                        destination[destinationOffset + 4 * i] = r2;
                        destination[destinationOffset + 4 * i + 1] = g2;
                        destination[destinationOffset + 4 * i + 2] = b2;
                        destination[destinationOffset + 4 * i + 3] = a2;
                    }
                }
            }
        }
        #endregion

        #region
        /// <summary>
        /// Overlay into an opaque RGB buffer (a1 = 255). The colours are premultiplied by their
        /// alpha, and unlike the multiply path, partial coverage scales the colour channels as well
        /// as alpha.
        /// </summary>
        internal override void ViewConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The destination has no alpha channel and is treated as opaque: its colour needs no
            // premultiplying (r3 simply copies r2), and _a1 below is 0, so every s·(1 − ad) term
            // drops out.
            byte a1 = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte r1 = source[sourceOffset + 4 * i];
                    byte g1 = source[sourceOffset + 4 * i + 1];
                    byte b1 = source[sourceOffset + 4 * i + 2];
                    byte a2 = source[sourceOffset + 4 * i + 3];
                    // Premultiplying happens before coverage, so partial coverage then scales
                    // colour and alpha by the same factor and keeps the colour premultiplied by
                    // the reduced alpha.
                    r1 = (byte)((r1 * a2 + 0xFF) >> 8);
                    g1 = (byte)((g1 * a2 + 0xFF) >> 8);
                    b1 = (byte)((b1 * a2 + 0xFF) >> 8);

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        r1 = (byte)((r1 * mask[maskOffset + i] + 0xFF) >> 8);
                        g1 = (byte)((g1 * mask[maskOffset + i] + 0xFF) >> 8);
                        b1 = (byte)((b1 * mask[maskOffset + i] + 0xFF) >> 8);
                        a2 = (byte)((a2 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        // Three bytes per pixel, red, green, blue, at offset + 3·i; the
                        // destination needs 3·count bytes past its offset.
                        byte r2 = destination[destinationOffset + 3 * i];
                        byte g2 = destination[destinationOffset + 3 * i + 1];
                        byte b2 = destination[destinationOffset + 3 * i + 2];

                        byte r3 = r2;
                        byte g3 = g2;
                        byte b3 = b2;
                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);

                        // ai1 is the as·ad product used by the high branch; with ad fixed at 255
                        // it is 255·as.
                        int ai1 = a2 * a1;

                        // The branch test compares twice the destination channel with ad = 255.
                        // The high branch is the same overlay written as as·ad − 2(ad − d)(as − s)
                        // + …: opaque source 200 over destination 192 gives 65025 − 2·63·55 + 255
                        // = 58350, and >> 8 = 227.
                        r2 = (byte)(((2 * r2 < a1) ? (2 * r1 * r3 + r1 * _a1 + r3 * _a2) : (ai1 - 2 * (a1 - r2) * (a2 - r1) + r1 * _a1 + r3 * _a2 + 0xff)) >> 8);
                        g2 = (byte)(((2 * g2 < a1) ? (2 * g1 * g3 + g1 * _a1 + g3 * _a2) : (ai1 - 2 * (a1 - g2) * (a2 - g1) + g1 * _a1 + g3 * _a2 + 0xff)) >> 8);
                        b2 = (byte)(((2 * b2 < a1) ? (2 * b1 * b3 + b1 * _a1 + b3 * _a2) : (ai1 - 2 * (a1 - b2) * (a2 - b1) + b1 * _a1 + b3 * _a2 + 0xff)) >> 8);
                        // No union alpha or unpremultiply step: the opaque destination keeps only
                        // colour, so the blended value is stored directly.
                        destination[destinationOffset + 3 * i] = r2;
                        destination[destinationOffset + 3 * i + 1] = g2;
                        destination[destinationOffset + 3 * i + 2] = b2;
                    }
                }
            }
        }

        /// <summary>
        /// Same opaque-RGB overlay with one packed ARGB colour as the source of every covered
        /// pixel.
        /// </summary>
        internal override void ViewConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a1 = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The colour's alpha goes into a2 here, because a1 is the fixed destination
                    // alpha in this pair of overloads.
                    byte a2 = (byte)((color >> 24) & 0xff);
                    byte r1 = (byte)((color >> 16) & 0xff);
                    byte g1 = (byte)((color >> 8) & 0xff);
                    byte b1 = (byte)(color & 0xff);
                    r1 = (byte)((r1 * a2 + 0xFF) >> 8);
                    g1 = (byte)((g1 * a2 + 0xFF) >> 8);
                    b1 = (byte)((b1 * a2 + 0xFF) >> 8);

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        r1 = (byte)((r1 * mask[maskOffset + i] + 0xFF) >> 8);
                        g1 = (byte)((g1 * mask[maskOffset + i] + 0xFF) >> 8);
                        b1 = (byte)((b1 * mask[maskOffset + i] + 0xFF) >> 8);
                        a2 = (byte)((a2 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        byte r2 = destination[destinationOffset + 3 * i];
                        byte g2 = destination[destinationOffset + 3 * i + 1];
                        byte b2 = destination[destinationOffset + 3 * i + 2];

                        byte r3 = r2;
                        byte g3 = g2;
                        byte b3 = b2;

                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);

                        int ai1 = a2 * a1;
                        r2 = (byte)(((2 * r2 < a1) ? (2 * r1 * r3 + r1 * _a1 + r3 * _a2) : (ai1 - 2 * (a1 - r2) * (a2 - r1) + r1 * _a1 + r3 * _a2 + 0xff)) >> 8);
                        g2 = (byte)(((2 * g2 < a1) ? (2 * g1 * g3 + g1 * _a1 + g3 * _a2) : (ai1 - 2 * (a1 - g2) * (a2 - g1) + g1 * _a1 + g3 * _a2 + 0xff)) >> 8);
                        b2 = (byte)(((2 * b2 < a1) ? (2 * b1 * b3 + b1 * _a1 + b3 * _a2) : (ai1 - 2 * (a1 - b2) * (a2 - b1) + b1 * _a1 + b3 * _a2 + 0xff)) >> 8);
                        destination[destinationOffset + 3 * i] = r2;
                        destination[destinationOffset + 3 * i + 1] = g2;
                        destination[destinationOffset + 3 * i + 2] = b2;
                    }
                }
            }
        #endregion
        }

        #region

        /// <summary>
        /// Overlays grey-plus-alpha source pairs (grey byte, then alpha byte, at sourceOffset +
        /// 2·i) onto an opaque destination holding one grey byte per pixel at destinationOffset +
        /// i.
        /// </summary>
        internal override void SelectSymbol(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a1 = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte c1 = source[sourceOffset + 2 * i];
                    byte a2 = source[sourceOffset + 2 * i + 1];
                    // The grey is premultiplied by its alpha before coverage is applied, as in the
                    // RGB overloads.
                    c1 = (byte)((c1 * a2 + 0xFF) >> 8);
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        c1 = (byte)((c1 * mask[maskOffset + i] + 0xFF) >> 8);
                        a2 = (byte)((a2 * mask[maskOffset + i] + 0xFF) >> 8);
                    }
                    if (a2 != 0)
                    {
                        byte r2 = destination[destinationOffset + i];

                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);

                        int ai1 = a1 * a2;
                        // Single-channel form of the opaque overlay: the test is against ad = 255
                        // and no alpha is written back.
                        r2 = (byte)(((2 * r2 < a1) ? (2 * c1 * r2 + c1 * _a1 + r2 * _a2) : (ai1 - 2 * (a1 - r2) * (a2 - c1) + c1 * _a1 + r2 * _a2 + 0xff)) >> 8);
                        destination[destinationOffset + i] = r2;
                    }
                }
            }
        }

        /// <summary>
        /// Packed grey colour: grey in the low byte, alpha in bits 8–15; higher bits are not read.
        /// </summary>
        internal override void SelectSymbol(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a1 = 255;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The grey is used as unpacked; when coverage is partial it is scaled by the
                    // mask together with a2.
                    byte r1 = (byte)((color) & 0xff);
                    byte a2 = (byte)((color >> 8) & 0xff);

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        r1 = (byte)((r1 * mask[maskOffset + i] + 0xFF) >> 8);
                        a2 = (byte)((a2 * mask[maskOffset + i] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        // c1 first holds the destination grey, which picks the branch, and then
                        // receives the blended value; r2 keeps the original for the formula.
                        byte c1 = destination[destinationOffset + i];
                        byte r2 = c1;

                        byte _a2 = (byte)(0xff - a2);
                        byte _a1 = (byte)(0xff - a1);

                        int ai1 = a1 * a2;

                        c1 = (byte)(((2 * c1 < a1) ? (2 * r1 * r2 + r1 * _a1 + r2 * _a2) : (ai1 - 2 * (a1 - r2) * (a2 - r1) + r1 * _a1 + r2 * _a2 + 0xff)) >> 8);
                        destination[destinationOffset + i] = c1;
                    }
                }
            }
        }

        #endregion
    }
}
