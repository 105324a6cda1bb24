/*
 * Composites source pixels onto a destination buffer in place, one coverage byte per pixel, for
 * several layouts: packed 32-bit ints with alpha in the top byte, four-byte red-green-blue-alpha
 * arrays, two-byte value-plus-alpha pairs, and single-byte and three-byte destinations. Each
 * layout has one overload that reads colours from a source array at an offset and one that spreads
 * a single packed colour across the whole span. In every overload the source alpha is halved
 * before use, then scaled by coverage. Destinations that carry alpha get the union of both alphas
 * and a rescaled source weight; the alpha-less forms simply interpolate.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ConnectionResolver : IconFactory
    {
        /// <summary>
        /// Blends addressDisposed packed source ints from sessionList, starting at nextOptions,
        /// onto firstGenerator starting at childData. currentNames, from childManager, gives one
        /// coverage byte per pixel. Each int holds alpha in bits 24-31 and colour bytes at bits 16,
        /// 8 and 0. A count of zero or less does nothing, and each array must reach its offset plus
        /// the count, or indexing throws.
        /// </summary>
        internal override void ReplaceSelection(
            int[] firstGenerator,
            int childData,
            int addressDisposed,
            int[] sessionList,
            int nextOptions,
            byte[] currentNames,
            int childManager)
        {
            int i = 0;

            for (; i < addressDisposed; i++)
            {
                // Coverage scales the source alpha with rounding, (alpha * coverage + 255) >> 8.
                // Alpha 200 at coverage 255 gives 51255 >> 8 = 200, and at coverage 128 gives
                // 25855 >> 8 = 100.
                byte a1 = (byte)((((sessionList[nextOptions + i] >> 24) & 0xFF) * currentNames[childManager + i] + 255) >> 8);
                // Halving caps the weight at 127, so the 200 above becomes 100. A fully opaque,
                // fully covered source then weighs at most 127/255 against an opaque destination.
                a1 = (byte)(a1 / 2);

                // A weight that rounds to zero leaves the destination untouched. This covers every
                // pixel with zero coverage or zero source alpha, and also alpha 1 at full
                // coverage, which halves to 0.
                if (a1 != 0)
                {
                    if (a1 == 255)
                    {
                        firstGenerator[childData + i] = sessionList[nextOptions + i];
                    }
                    else
                    {
                        byte r1 = (byte)((sessionList[nextOptions + i] >> 16) & 0xFF);
                        byte g1 = (byte)((sessionList[nextOptions + i] >> 8) & 0xFF);
                        byte b1 = (byte)((sessionList[nextOptions + i]) & 0xFF);

                        byte a2 = (byte)((firstGenerator[childData + i] >> 24) & 0xFF);
                        byte r2 = (byte)((firstGenerator[childData + i] >> 16) & 0xFF);
                        byte g2 = (byte)((firstGenerator[childData + i] >> 8) & 0xFF);
                        byte b2 = (byte)((firstGenerator[childData + i]) & 0xFF);

                        // de is the source weight as a fraction of 1. For example, 100 becomes
                        // about 0.392.
                        double de = a1 / 255d;
                        double s;

                        // For a destination that is not fully opaque, the result alpha becomes the
                        // union s + de - s*de, and the source weight is divided by that union. On
                        // a fully transparent pixel s equals de, so de becomes 1 and the source
                        // colour is copied outright. An opaque destination keeps alpha 255 and
                        // skips this step.
                        if (a2 != 255)
                        {
                            s = a2 / 255d;
                            s = s + de - (s * de);
                            a2 = (byte)(s * 255f);
                            de /= s;
                        }

                        // Each channel is a linear mix. With de about 0.392 on an opaque pixel,
                        // destination red 0 and source red 255 give about 100.
                        double de1 = 1 - de;

                        b2 = (byte)((b2 * (de1)) + (((b1) * (de))));
                        g2 = (byte)((g2 * (de1)) + (((g1) * (de))));
                        r2 = (byte)((r2 * (de1)) + (((r1) * (de))));

                        // Channels go back to the bit positions they were read from. An alpha of
                        // 128 or more shifted to bit 24 makes the int negative, which is the same
                        // bit pattern.
                        firstGenerator[childData + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as above, but sessionList is one packed colour applied to every pixel, and
        /// nextOptions, from currentNames, holds the coverage bytes. The colour's top byte serves
        /// as alpha, and its bytes at bits 16, 8 and 0 are mixed into the destination's red, green
        /// and blue.
        /// </summary>
        internal override void ReplaceSelection(
            int[] firstGenerator,
            int childData,
            int addressDisposed,
            int sessionList,
            byte[] nextOptions,
            int currentNames)
        {
            byte a, r2, g2, b2;
            // The colour is split once, before the loop, since it does not change per pixel. r1
            // takes the top byte, which is used as alpha below, and g1, b1 and c1 take the bytes
            // from bits 16, 8 and 0.
            byte r1 = (byte)((sessionList >> 24) & 0xFF);
            byte g1 = (byte)((sessionList >> 16) & 0xFF);
            byte b1 = (byte)((sessionList >> 8) & 0xFF);
            byte c1 = (byte)((sessionList) & 0xFF);

            int i = 0;
            for (; i < addressDisposed; i++)
            {
                // Coverage times the colour's top byte is rounded and then halved, exactly as in
                // the per-pixel overload.
                a = (byte)((r1 * nextOptions[currentNames + i] + 255) >> 8);
                a = (byte)(a / 2);

                if (a != 0)
                {
                    if (a == 255)
                    {
                        firstGenerator[childData + i] = sessionList;
                    }
                    else
                    {
                        byte A2 = (byte)((firstGenerator[childData + i] >> 24) & 0xFF);
                        r2 = (byte)((firstGenerator[childData + i] >> 16) & 0xFF);
                        g2 = (byte)((firstGenerator[childData + i] >> 8) & 0xFF);
                        b2 = (byte)((firstGenerator[childData + i]) & 0xFF);

                        // From here on the alpha union and weight correction match the per-pixel
                        // int overload.
                        double de = (a) / 255d;

                        double s;
                        if (A2 != 255)
                        {
                            s = (A2) / 255d;
                            s = s + de - (s * de);
                            A2 = (byte)((s) * 255f);
                            de /= s;
                        }

                        double de1 = 1 - de;

                        // Blue takes c1 (bits 0-7), green takes b1 (bits 8-15) and red takes g1
                        // (bits 16-23). This puts each colour byte back in the position it came
                        // from.
                        b2 = (byte)((b2 * (de1)) + ((c1 * (de))));
                        g2 = (byte)((g2 * (de1)) + ((b1 * (de))));
                        r2 = (byte)((r2 * (de1)) + ((g1 * (de))));

                        firstGenerator[childData + i] = (A2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form. Each pixel is four bytes ordered red, green, blue, alpha in both
        /// sessionList and firstGenerator, so pixel i sits at offset + 4*i. Coverage from
        /// currentNames is checked first, so pixels with zero coverage cost no colour reads.
        /// </summary>
        internal override void ReplaceSelection(
            byte[] firstGenerator,
            int childData,
            int addressDisposed,
            byte[] sessionList,
            int nextOptions,
            byte[] currentNames,
            int childManager)
        {
            int i = 0;

            for (; i < addressDisposed; i++)
            {
                if (currentNames[childManager + i] != 0)
                {
                    byte a1 = sessionList[nextOptions + (i * 4) + 3];   // a

                    // The alpha is halved as in the int overloads, so an alpha of 1 becomes 0 and
                    // the pixel is skipped.
                    a1 /= 2;

                    if (a1 != 0)
                    {
                        byte r1 = sessionList[nextOptions + (i * 4)];       // r
                        byte g1 = sessionList[nextOptions + (i * 4) + 1];   // g
                        byte b1 = sessionList[nextOptions + (i * 4) + 2];   // b

                        byte r2 = firstGenerator[childData + (4 * i)];       // r
                        byte g2 = firstGenerator[childData + (4 * i) + 1];   // g
                        byte b2 = firstGenerator[childData + (4 * i) + 2];   // b
                        byte a2 = firstGenerator[childData + (4 * i) + 3];   // a

                        // Coverage and the halved alpha combine into one fraction. Coverage 255
                        // with alpha 255 gives 255 * 127 / 255 / 255, about 0.498. The integer
                        // product is formed first and then divided as a double, so no rounding
                        // happens before the division.
                        double de = currentNames[childManager + i] * (a1) / 255d / 255d;

                        double s;
                        // Non-opaque destinations get the union alpha and the rescaled source
                        // weight, by the same rule as the int forms.
                        if (a2 != 255)
                        {
                            s = a2 / 255d;
                            s = s + de - (s * de);
                            a2 = (byte)(s * 255d);
                            de /= s;
                        }

                        double de1 = 1 - de;

                        b2 = (byte)((b2 * (de1)) + ((b1 * (de))));
                        g2 = (byte)((g2 * (de1)) + ((g1 * (de))));
                        r2 = (byte)((r2 * (de1)) + ((r1 * (de))));

                        // All four bytes are written back, including the alpha, which may have
                        // changed.
                        firstGenerator[childData + (i * 4)] = r2;
                        firstGenerator[childData + (i * 4) + 1] = g2;
                        firstGenerator[childData + (i * 4) + 2] = b2;
                        firstGenerator[childData + (i * 4) + 3] = a2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour onto four-byte red-green-blue-alpha pixels. sessionList holds alpha in bits
        /// 24-31 with red, green and blue below it, and nextOptions, from currentNames, gives the
        /// coverage.
        /// </summary>
        internal override void ReplaceSelection(
            byte[] firstGenerator,
            int childData,
            int addressDisposed,
            int sessionList,
            byte[] nextOptions,
            int currentNames)
        {
            byte r1 = (byte)((sessionList >> 16) & 0xFF);
            byte g1 = (byte)((sessionList >> 8) & 0xFF);
            byte b1 = (byte)((sessionList) & 0xFF);

            int i = 0;

            for (; i < addressDisposed; i++)
            {
                if (nextOptions[currentNames + i] != 0)
                {
                    // Alpha is read again on every pixel because the coverage step below
                    // overwrites a1. Here it is halved before coverage is applied: alpha 255 at
                    // coverage 255 becomes 127, then (127*255 + 255) >> 8 = 127.
                    byte a1 = (byte)((sessionList >> 24) & 0xFF);

                    a1 = (byte)(a1 / 2);

                    if (a1 != 0)
                    {
                        a1 = (byte)((a1 * nextOptions[currentNames + i] + 255) >> 8);

                        if (a1 == 255)
                        {
                            firstGenerator[childData + (4 * i)] = r1;       // r
                            firstGenerator[childData + (4 * i) + 1] = g1;   // g
                            firstGenerator[childData + (4 * i) + 2] = b1;   // b
                            firstGenerator[childData + (4 * i) + 3] = a1;   // a
                        }
                        else
                        {
                            byte r2 = firstGenerator[childData + (4 * i)];       // r
                            byte g2 = firstGenerator[childData + (4 * i) + 1];   // g
                            byte b2 = firstGenerator[childData + (4 * i) + 2];   // b
                            byte a2 = firstGenerator[childData + (4 * i) + 3];   // a

                            // de comes from the alpha already scaled by coverage, so coverage is
                            // not applied a second time.
                            double de = a1 / 255d;

                            double s;
                            if (a2 != 255)
                            {
                                s = a2 / 255d;
                                s = s + de - (s * de);
                                a2 = (byte)(s * 255d);
                                de /= s;
                            }

                            double de1 = 1 - de;

                            b2 = (byte)((b2 * (de1)) + ((b1 * (de))));
                            g2 = (byte)((g2 * (de1)) + ((g1 * (de))));
                            r2 = (byte)((r2 * (de1)) + ((r1 * (de))));

                            // The blended pixel is stored in red, green, blue, alpha order.
                            firstGenerator[childData + (i * 4)] = r2;
                            firstGenerator[childData + (i * 4) + 1] = g2;
                            firstGenerator[childData + (i * 4) + 2] = b2;
                            firstGenerator[childData + (i * 4) + 3] = a2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel destination. firstGenerator holds one byte per pixel, while sessionList
        /// holds two bytes per pixel, a value followed by its alpha. The destination has no alpha,
        /// so its byte is only interpolated toward the source value by the coverage-and-alpha
        /// weight.
        /// </summary>
        internal override void RegisterOutline(
            byte[] firstGenerator,
            int childData,
            int addressDisposed,
            byte[] sessionList,
            int nextOptions,
            byte[] currentNames,
            int childManager)
        {
            {
                int i = 0;
                for (; i < addressDisposed; i++)
                {
                    if (currentNames[childManager + i] != 0)
                    {
                        // Alpha is the second byte of each pair. It is halved, and zero skips the
                        // pixel.
                        byte a1 = sessionList[nextOptions + (2 * i) + 1];
                        a1 = (byte)(a1 / 2);
                        if (a1 != 0)
                        {
                            byte a2 = sessionList[nextOptions + (2 * i) + 0];
                            byte r2 = firstGenerator[childData + i];
                            // For example, coverage 255 with source alpha 200 (halved to 100)
                            // gives de = 25500 / 65025, about 0.392. A destination of 0 mixed with
                            // a source value of 255 then becomes about 100.
                            double de = currentNames[childManager + i] * (a1) / 255d / 255d;
                            double de1 = 1 - de;
                            r2 = (byte)((r2 * (de1)) + ((a2 * (de))));
                            firstGenerator[childData + i] = r2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the single-channel blend. Only the low two bytes of sessionList are
        /// read: bits 8-15 as alpha and bits 0-7 as the value.
        /// </summary>
        internal override void RegisterOutline(
            byte[] firstGenerator,
            int childData,
            int addressDisposed,
            int sessionList,
            byte[] nextOptions,
            int currentNames)
        {
            byte g1 = (byte)((sessionList >> 8) & 0xFF);
            byte b1 = (byte)((sessionList) & 0xFF);
            {
                int i = 0;
                for (; i < addressDisposed; i++)
                {
                    if (nextOptions[currentNames + i] != 0)
                    {
                        // The halved alpha does not depend on the pixel, so this check answers the
                        // same way on every iteration. A colour alpha byte of 0 or 1 leaves the
                        // whole span unchanged.
                        byte a1 = (byte)(g1 / 2);
                        if (a1 != 0)
                        {
                            byte r2 = firstGenerator[childData + i];
                            double de = nextOptions[currentNames + i] * a1 / 255d / 255d;
                            double de1 = 1 - de;
                            r2 = (byte)((r2 * (de1)) + ((b1 * (de))));
                            firstGenerator[childData + i] = r2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte pixels on both sides, a value byte then an alpha byte, with pixel i at offset +
        /// 2*i. Unlike the single-channel form, destination alpha is kept and updated by the same
        /// union rule as the colour overloads.
        /// </summary>
        internal override void PrintTextFile(
            byte[] firstGenerator,
            int childData,
            int addressDisposed,
            byte[] sessionList,
            int nextOptions,
            byte[] currentNames,
            int childManager)
        {
            {
                int i = 0;
                for (; i < addressDisposed; i++)
                {
                    if (currentNames[childManager + i] != 0)
                    {
                        byte a1 = sessionList[nextOptions + (2 * i) + 1];
                        a1 = (byte)(a1 / 2);
                        if (a1 != 0)
                        {
                            byte g1 = sessionList[nextOptions + (2 * i)];
                            byte v2 = firstGenerator[childData + (2 * i)];
                            byte a2 = firstGenerator[childData + (2 * i) + 1];
                            double de = currentNames[childManager + i] * (a1) / 255d / 255d;
                            // The result alpha is the union of both alphas. On a fully transparent
                            // destination de becomes 1, and the source value replaces the old one.
                            if (a2 != 255)
                            {
                                double s = a2 / 255d;
                                s = s + de - (s * de);
                                a2 = (byte)(s * 255d);
                                de /= s;
                            }
                            double de1 = 1 - de;
                            v2 = (byte)((v2 * (de1)) + ((g1 * (de))));
                            // The value and its new alpha are stored back as a pair.
                            firstGenerator[childData + (2 * i)] = v2;
                            firstGenerator[childData + (2 * i) + 1] = a2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour onto two-byte value-plus-alpha pixels. Alpha comes from bits 8-15 of
        /// sessionList and the value from bits 0-7.
        /// </summary>
        internal override void PrintTextFile(
            byte[] firstGenerator,
            int childData,
            int addressDisposed,
            int sessionList,
            byte[] nextOptions,
            int currentNames)
        {
            byte g1 = (byte)((sessionList >> 8) & 0xFF);
            byte b1 = (byte)((sessionList) & 0xFF);
            {
                int i = 0;
                for (; i < addressDisposed; i++)
                {
                    if (nextOptions[currentNames + i] != 0)
                    {
                        byte a1 = (byte)(g1 / 2);
                        if (a1 != 0)
                        {
                            byte v2 = firstGenerator[childData + (2 * i)];
                            byte a2 = firstGenerator[childData + (2 * i) + 1];
                            // Coverage scales the halved alpha into a fraction. A destination that
                            // is already opaque keeps alpha 255 and mixes linearly.
                            double de = nextOptions[currentNames + i] * (a1) / 255d / 255d;
                            if (a2 != 255)
                            {
                                double s = a2 / 255d;
                                s = s + de - (s * de);
                                a2 = (byte)(s * 255d);
                                de /= s;
                            }
                            double de1 = 1 - de;
                            v2 = (byte)((v2 * (de1)) + ((b1 * (de))));
                            firstGenerator[childData + (2 * i)] = v2;
                            firstGenerator[childData + (2 * i) + 1] = a2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte red-green-blue-alpha source onto a three-byte destination with no alpha. Pixel
        /// i is read from sessionList at offset + 4*i and written to firstGenerator at offset +
        /// 3*i. Source alpha only feeds the weight; only the three colour bytes are stored.
        /// </summary>
        internal override void OpenDrive(
            byte[] firstGenerator,
            int childData,
            int addressDisposed,
            byte[] sessionList,
            int nextOptions,
            byte[] currentNames,
            int childManager)
        {
            {
                int i = 0;
                for (; i < addressDisposed; i++)
                {
                    if (currentNames[childManager + i] != 0)
                    {
                        byte a1 = sessionList[nextOptions + (4 * i) + 3];
                        a1 = (byte)(a1 / 2);
                        if (a1 != 0)
                        {
                            byte r1 = sessionList[nextOptions + (4 * i)];
                            byte g1 = sessionList[nextOptions + (4 * i) + 1];
                            byte b1 = sessionList[nextOptions + (4 * i) + 2];
                            byte r2 = firstGenerator[childData + (3 * i)];
                            byte g2 = firstGenerator[childData + (3 * i) + 1];
                            byte b2 = firstGenerator[childData + (3 * i) + 2];
                            // With no destination alpha there is no union step, so the weight is
                            // used as it is, at most about 0.498.
                            double de = currentNames[childManager + i] * (a1) / 255d / 255d;
                            double de1 = 1 - de;
                            b2 = (byte)((b2 * (de1)) + ((b1 * (de))));
                            g2 = (byte)((g2 * (de1)) + ((g1 * (de))));
                            r2 = (byte)((r2 * (de1)) + ((r1 * (de))));
                            firstGenerator[childData + (3 * i)] = r2;
                            firstGenerator[childData + (3 * i) + 1] = g2;
                            firstGenerator[childData + (3 * i) + 2] = b2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed colour, alpha in bits 24-31 with red, green and blue below it, onto
        /// three-byte pixels without alpha.
        /// </summary>
        internal override void OpenDrive(
            byte[] firstGenerator,
            int childData,
            int addressDisposed,
            int sessionList,
            byte[] nextOptions,
            int currentNames)
        {
            byte a1 = (byte)((sessionList >> 24) & 0xFF);
            byte r1 = (byte)((sessionList >> 16) & 0xFF);
            byte g1 = (byte)((sessionList >> 8) & 0xFF);
            byte b1 = (byte)((sessionList) & 0xFF);
            {
                int i = 0;
                for (; i < addressDisposed; i++)
                {
                    if (nextOptions[currentNames + i] != 0)
                    {
                        // The halved alpha is the same for every pixel, so an alpha byte of 0 or 1
                        // makes the loop change nothing.
                        byte a1Half = (byte)(a1 / 2);
                        if (a1Half != 0)
                        {
                            byte r2 = firstGenerator[childData + (3 * i)];
                            byte g2 = firstGenerator[childData + (3 * i) + 1];
                            byte b2 = firstGenerator[childData + (3 * i) + 2];
                            // For example, coverage 128 with alpha 255 gives 128 * 127 / 65025,
                            // about 0.25, so each channel moves a quarter of the way toward the
                            // colour.
                            double de = nextOptions[currentNames + i] * (a1Half) / 255d / 255d;
                            double de1 = 1 - de;
                            b2 = (byte)((b2 * (de1)) + ((b1 * (de))));
                            g2 = (byte)((g2 * (de1)) + ((g1 * (de))));
                            r2 = (byte)((r2 * (de1)) + ((r1 * (de))));
                            firstGenerator[childData + (3 * i)] = r2;
                            firstGenerator[childData + (3 * i) + 1] = g2;
                            firstGenerator[childData + (3 * i) + 2] = b2;
                        }
                    }
                }
            }
        }
    }
}
