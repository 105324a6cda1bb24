/*
 * Composites a run of source pixels onto destination pixels in place with the exclusion blend.
 * Each channel becomes r * a + cr * sa - 2 * r * cr plus the parts of each layer the other does
 * not cover, plus 255, shifted right by 8. Four ChangeGroup overloads cover packed 32-bit ints and
 * four-byte red, green, blue, alpha arrays, each with a per-pixel source array or one repeated
 * packed colour. A zero mask byte or zero source alpha skips the pixel. Otherwise the mask scales
 * colour and alpha, the blend runs, and alpha becomes sa + a - sa * a / 255.
 */
namespace MivaFen.Render.Uwp
{
    internal class StreamFactory : RegistryLayout
    {
        /// <summary>
        /// Packed-int form over currentUrl pixels: destination, source and mask are indexed at
        /// childLock, nextName and optionsCache plus the pixel number.
        /// </summary>
        internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            byte cr, cg, cb, sa, a, b, g, r;

            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextReason[optionsCache + loop] != 0)
                {
                    // Alpha sits in bits 24-31, then red, green, blue; 0x80FF4000 gives sa 128, r
                    // 255, g 64, b 0.
                    sa = (byte)((filterSet[nextName + loop] >> 24) & 0xff);
                    r = (byte)((filterSet[nextName + loop] >> 16) & 0xff);
                    g = (byte)((filterSet[nextName + loop] >> 8) & 0xff);
                    b = (byte)(filterSet[nextName + loop] & 0xff);

                    // A full mask skips scaling since (x * 255 + 255) >> 8 already equals x for 0
                    // to 255. A partial mask scales all four values, so 200 with mask 128 becomes
                    // 100.
                    if (nextReason[optionsCache + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        r = (byte)((r * nextReason[optionsCache + loop] + 255) >> 8);
                        g = (byte)((g * nextReason[optionsCache + loop] + 255) >> 8);
                        b = (byte)((b * nextReason[optionsCache + loop] + 255) >> 8);
                        sa = (byte)((sa * nextReason[optionsCache + loop] + 255) >> 8);
                    }

                    // Scaled alpha is zero only if the source alpha was zero, as the mask is
                    // nonzero here; the destination then stays as it was.
                    if (sa != 0)
                    {
                        a = (byte)((parentLine[childLock + loop] >> 24) & 0xff);
                        cr = (byte)((parentLine[childLock + loop] >> 16) & 0xff);
                        cg = (byte)((parentLine[childLock + loop] >> 8) & 0xff);
                        cb = (byte)(parentLine[childLock + loop] & 0xff);

                        // na and nsa are 255 - a and 255 - sa, weighting the parts of each layer
                        // that the other does not cover.
                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);

                        // With both alphas 255, na and nsa are 0, and r 200 with cr 100 gives
                        // 51000 + 25500 - 40000 = 36500, then + 255 and >> 8 = 143. A black
                        // source, r 0, leaves cr * sa + cr * nsa = cr * 255, so cr 100 gives
                        // (25500 + 255) >> 8 = 100, unchanged.
                        cr = (byte)((r * a + cr * sa - 2 * r * cr + r * na + cr * nsa + 255) >> 8);
                        cg = (byte)((g * a + cg * sa - 2 * g * cg + g * na + cg * nsa + 255) >> 8);
                        cb = (byte)((b * a + cb * sa - 2 * b * cb + b * na + cb * nsa + 255) >> 8);
                        // Alpha is updated last since the colour lines still need the old
                        // destination alpha; sa 128 over a 128 gives 128 + 128 - 64 = 192.
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        // Each part is 0 to 255, so adding the shifted parts gives the same bits
                        // as OR-ing them in.
                        parentLine[childLock + loop] = ((int)a << 24) + ((int)cr << 16) + ((int)cg << 8) + (int)cb;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour applied to every pixel; the mask array is nextName, read from
        /// offset nextReason. The colour is unpacked again per pixel because the mask scaling
        /// overwrites the locals.
        /// </summary>
        internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte cr, cg, cb, sa, a, b, g, r;
            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextName[nextReason + loop] != 0)
                {
                    sa = (byte)((filterSet >> 24) & 0xff);
                    r = (byte)((filterSet >> 16) & 0xff);
                    g = (byte)((filterSet >> 8) & 0xff);
                    b = (byte)(filterSet & 0xff);

                    if (nextName[nextReason + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        r = (byte)((r * nextName[nextReason + loop] + 255) >> 8);
                        g = (byte)((g * nextName[nextReason + loop] + 255) >> 8);
                        b = (byte)((b * nextName[nextReason + loop] + 255) >> 8);
                        sa = (byte)((sa * nextName[nextReason + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        a = (byte)((parentLine[childLock + loop] >> 24) & 0xff);
                        cr = (byte)((parentLine[childLock + loop] >> 16) & 0xff);
                        cg = (byte)((parentLine[childLock + loop] >> 8) & 0xff);
                        cb = (byte)(parentLine[childLock + loop] & 0xff);

                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);

                        cr = (byte)((r * a + cr * sa - 2 * r * cr + r * na + cr * nsa + 255) >> 8);
                        cg = (byte)((g * a + cg * sa - 2 * g * cg + g * na + cg * nsa + 255) >> 8);
                        cb = (byte)((b * a + cb * sa - 2 * b * cb + b * na + cb * nsa + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        parentLine[childLock + loop] = ((int)a << 24) + ((int)cr << 16) + ((int)cg << 8) + (int)cb;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form: each pixel is four bytes in red, green, blue, alpha order, so the
        /// destination and source offsets are in bytes and step by 4 per pixel, the mask by 1.
        /// </summary>
        internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            byte cr, cg, cb, sa, a, b, g, r;

            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextReason[optionsCache + loop] != 0)
                {
                    r = filterSet[nextName + 4 * loop];
                    g = filterSet[nextName + 4 * loop + 1];
                    b = filterSet[nextName + 4 * loop + 2];
                    sa = filterSet[nextName + 4 * loop + 3];
                    if (nextReason[optionsCache + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        r = (byte)((r * nextReason[optionsCache + loop] + 255) >> 8);
                        g = (byte)((g * nextReason[optionsCache + loop] + 255) >> 8);
                        b = (byte)((b * nextReason[optionsCache + loop] + 255) >> 8);
                        sa = (byte)((sa * nextReason[optionsCache + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        cr = parentLine[childLock + 4 * loop];
                        cg = parentLine[childLock + 4 * loop + 1];
                        cb = parentLine[childLock + 4 * loop + 2];
                        a = parentLine[childLock + 4 * loop + 3];

                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);

                        cr = (byte)((r * a + cr * sa - 2 * r * cr + r * na + cr * nsa + 255) >> 8);
                        cg = (byte)((g * a + cg * sa - 2 * g * cg + g * na + cg * nsa + 255) >> 8);
                        cb = (byte)((b * a + cb * sa - 2 * b * cb + b * na + cb * nsa + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        // The blended colours and new alpha go back in the same byte order.
                        parentLine[childLock + 4 * loop] = cr;
                        parentLine[childLock + 4 * loop + 1] = cg;
                        parentLine[childLock + 4 * loop + 2] = cb;
                        parentLine[childLock + 4 * loop + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// The packed colour is read alpha-high, then red, green, blue, but written into the red,
        /// green, blue, alpha byte order of the destination.
        /// </summary>
        internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte cr, cg, cb, sa, a, b, g, r;

            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextName[nextReason + loop] != 0)
                {
                    sa = (byte)((filterSet >> 24) & 0xff);
                    r = (byte)((filterSet >> 16) & 0xff);
                    g = (byte)((filterSet >> 8) & 0xff);
                    b = (byte)(filterSet & 0xff);

                    if (nextName[nextReason + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        r = (byte)((r * nextName[nextReason + loop] + 255) >> 8);
                        g = (byte)((g * nextName[nextReason + loop] + 255) >> 8);
                        b = (byte)((b * nextName[nextReason + loop] + 255) >> 8);
                        sa = (byte)((sa * nextName[nextReason + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        cr = parentLine[childLock + 4 * loop];
                        cg = parentLine[childLock + 4 * loop + 1];
                        cb = parentLine[childLock + 4 * loop + 2];
                        a = parentLine[childLock + 4 * loop + 3];

                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);

                        cr = (byte)((r * a + cr * sa - 2 * r * cr + r * na + cr * nsa + 255) >> 8);
                        cg = (byte)((g * a + cg * sa - 2 * g * cg + g * na + cg * nsa + 255) >> 8);
                        cb = (byte)((b * a + cb * sa - 2 * b * cb + b * na + cb * nsa + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        parentLine[childLock + 4 * loop] = cr;
                        parentLine[childLock + 4 * loop + 1] = cg;
                        parentLine[childLock + 4 * loop + 2] = cb;
                        parentLine[childLock + 4 * loop + 3] = a;
                    }
                }
            }
        }
    }
}
