/*
 * Composites a run of source pixels onto a run of destination pixels in place, one pixel at a
 * time, with one mask byte per pixel weighting the source. The overloads cover four layouts.
 * Packed 32-bit ints carry alpha in the top byte. Byte arrays hold four bytes per pixel in red,
 * green, blue, alpha order. Three-byte pixels have an opaque destination, and single gray
 * destination bytes are fed by gray-alpha source pairs. Each layout has a form that reads a source
 * array and a form that repeats one packed colour, and every overload runs the same steps: skip on
 * a zero mask byte, scale by the mask, skip on zero source alpha, blend, write back.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Hard-light blend. Here the mask scales the source alpha and the source colours alike. Keep
    /// the overloads consistent with one another if this changes.
    /// </summary>
    internal class DriveProvider : RegistryLayout
    {
        /// <summary>
        /// Blends currentUrl pixels from filterSet, starting at element nextName, into parentLine
        /// starting at element childLock, weighting pixel i by nextReason[optionsCache + i]. Both
        /// arrays hold one packed colour per int, so all three offsets count pixels. A count of
        /// zero or less leaves the destination untouched. An index past an array's end throws
        /// IndexOutOfRangeException partway through, after earlier pixels have already been
        /// written.
        /// </summary>
        internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            // The locals are bytes, but every product below is computed as int, so sums of several
            // 255 * 255 terms fit before the shift and byte cast.
            byte cr, cg, cb, sa, a, b, g, r;

            for (var loop = 0; loop < currentUrl; loop++)
            {
                // A zero mask byte skips the pixel before the source is even read, so the
                // destination keeps its old value.
                if (nextReason[optionsCache + loop] != 0)
                {
                    // Bits 24-31 hold alpha, 16-23 red, 8-15 green and 0-7 blue; for example
                    // 0x80FF4000 unpacks to sa 128, r 255, g 64, b 0.
                    sa = (byte)((filterSet[nextName + loop] >> 24) & 0xff);
                    r = (byte)((filterSet[nextName + loop] >> 16) & 0xff);
                    g = (byte)((filterSet[nextName + loop] >> 8) & 0xff);
                    b = (byte)(filterSet[nextName + loop] & 0xff);

                    // Skipping the scaling at full coverage is only a shortcut: (x * 255 + 255) >>
                    // 8 already equals x for every x from 0 to 255.
                    if (nextReason[optionsCache + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        // (x * m + 255) >> 8 approximates x * m / 255 with a shift; for sa 200 and
                        // mask 128, (25600 + 255) >> 8 = 100. Alpha and all three colours are
                        // scaled together.
                        sa = (byte)((sa * nextReason[optionsCache + loop] + 255) >> 8);
                        r = (byte)((r * nextReason[optionsCache + loop] + 255) >> 8);
                        g = (byte)((g * nextReason[optionsCache + loop] + 255) >> 8);
                        b = (byte)((b * nextReason[optionsCache + loop] + 255) >> 8);
                    }

                    // Scaled alpha is zero only when the source alpha was zero, since (x * m +
                    // 255) >> 8 is zero only for x * m = 0 and m is nonzero here; such pixels
                    // leave the destination as it was.
                    if (sa != 0)
                    {
                        a = (byte)((parentLine[childLock + loop] >> 24) & 0xff);
                        cr = (byte)((parentLine[childLock + loop] >> 16) & 0xff);
                        cg = (byte)((parentLine[childLock + loop] >> 8) & 0xff);
                        cb = (byte)(parentLine[childLock + loop] & 0xff);

                        // na and nsa are the complements 255 - alpha, weighting the part of each
                        // layer the other does not cover; mat is sa * a, the shared term of the
                        // upper branch.
                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);
                        int mat = sa * a;

                        // The branch compares twice the source channel with source alpha. Below
                        // it, the sum is 2 * r * cr plus the uncovered parts; otherwise it is sa *
                        // a - 2 * (a - cr) * (sa - r) plus the same parts and 255. Examples with
                        // both alphas 255: r 100, cr 50 gives 10000 >> 8 = 39; r 200, cr 100 gives
                        // 65025 - 2 * 155 * 55 = 47975, then + 255 and >> 8 = 188.
                        cr = (byte)((2 * r < sa ? 2 * r * cr + r * na + cr * nsa : mat - 2 * (a - cr) * (sa - r) + r * na + cr * nsa + 255) >> 8);
                        cg = (byte)((2 * g < sa ? 2 * g * cg + g * na + cg * nsa : mat - 2 * (a - cg) * (sa - g) + g * na + cg * nsa + 255) >> 8);
                        cb = (byte)((2 * b < sa ? 2 * b * cb + b * na + cb * nsa : mat - 2 * (a - cb) * (sa - b) + b * na + cb * nsa + 255) >> 8);
                        // Result alpha is sa + a - sa * a / 255; for sa 128 and a 128, (16384 +
                        // 255) >> 8 = 64, giving 192. It comes after the colours because they
                        // still need the old destination alpha.
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        // Repacks in the same bit order; each part lies within 0 to 255, so adding
                        // the shifted parts sets the same bits an OR would.
                        parentLine[childLock + loop] = ((int)a << 24) + ((int)cr << 16) + ((int)cg << 8) + (int)cb;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but the one packed colour filterSet is used for every pixel, and the mask
        /// comes from nextName starting at nextReason, so parameter roles shift relative to the
        /// array overload.
        /// </summary>
        internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte cr, cg, cb, sa, a, b, g, r;
            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextName[nextReason + loop] != 0)
                {
                    // The colour is unpacked again for each pixel because the mask scaling below
                    // overwrites these locals.
                    sa = (byte)((filterSet >> 24) & 0xff);
                    r = (byte)((filterSet >> 16) & 0xff);
                    g = (byte)((filterSet >> 8) & 0xff);
                    b = (byte)(filterSet & 0xff);

                    if (nextName[nextReason + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        sa = (byte)((sa * nextName[nextReason + loop] + 255) >> 8);
                        r = (byte)((r * nextName[nextReason + loop] + 255) >> 8);
                        g = (byte)((g * nextName[nextReason + loop] + 255) >> 8);
                        b = (byte)((b * nextName[nextReason + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        a = (byte)((parentLine[childLock + loop] >> 24) & 0xff);
                        cr = (byte)((parentLine[childLock + loop] >> 16) & 0xff);
                        cg = (byte)((parentLine[childLock + loop] >> 8) & 0xff);
                        cb = (byte)(parentLine[childLock + loop] & 0xff);

                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);
                        int mat = sa * a;

                        cr = (byte)((2 * r < sa ? 2 * r * cr + r * na + cr * nsa : mat - 2 * (a - cr) * (sa - r) + r * na + cr * nsa + 255) >> 8);
                        cg = (byte)((2 * g < sa ? 2 * g * cg + g * na + cg * nsa : mat - 2 * (a - cg) * (sa - g) + g * na + cg * nsa + 255) >> 8);
                        cb = (byte)((2 * b < sa ? 2 * b * cb + b * na + cb * nsa : mat - 2 * (a - cb) * (sa - b) + b * na + cb * nsa + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        parentLine[childLock + loop] = ((int)a << 24) + ((int)cr << 16) + ((int)cg << 8) + (int)cb;
                    }
                }
            }
        }


        /// <summary>
        /// Byte-array form: each pixel takes four bytes in red, green, blue, alpha order, so
        /// childLock and nextName are byte offsets and pixel i starts at offset + 4 * i, while the
        /// mask still steps by one. This order differs from the packed int, where alpha sits in the
        /// top byte.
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
                        sa = (byte)((sa * nextReason[optionsCache + loop] + 255) >> 8);
                        r = (byte)((r * nextReason[optionsCache + loop] + 255) >> 8);
                        g = (byte)((g * nextReason[optionsCache + loop] + 255) >> 8);
                        b = (byte)((b * nextReason[optionsCache + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // The destination uses the same four-byte order; its fourth byte is the
                        // alpha read into a.
                        cr = parentLine[childLock + 4 * loop];
                        cg = parentLine[childLock + 4 * loop + 1];
                        cb = parentLine[childLock + 4 * loop + 2];
                        a = parentLine[childLock + 4 * loop + 3];

                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);
                        int mat = sa * a;

                        cr = (byte)((2 * r < sa ? 2 * r * cr + r * na + cr * nsa : mat - 2 * (a - cr) * (sa - r) + r * na + cr * nsa + 255) >> 8);
                        cg = (byte)((2 * g < sa ? 2 * g * cg + g * na + cg * nsa : mat - 2 * (a - cg) * (sa - g) + g * na + cg * nsa + 255) >> 8);
                        cb = (byte)((2 * b < sa ? 2 * b * cb + b * na + cb * nsa : mat - 2 * (a - cb) * (sa - b) + b * na + cb * nsa + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        parentLine[childLock + 4 * loop] = cr;
                        parentLine[childLock + 4 * loop + 1] = cg;
                        parentLine[childLock + 4 * loop + 2] = cb;
                        parentLine[childLock + 4 * loop + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte destination with one packed colour: filterSet is unpacked alpha-high, then
        /// red, green, blue, but the result is written in the red, green, blue, alpha byte order.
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
                        sa = (byte)((sa * nextName[nextReason + loop] + 255) >> 8);
                        r = (byte)((r * nextName[nextReason + loop] + 255) >> 8);
                        g = (byte)((g * nextName[nextReason + loop] + 255) >> 8);
                        b = (byte)((b * nextName[nextReason + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        cr = parentLine[childLock + 4 * loop];
                        cg = parentLine[childLock + 4 * loop + 1];
                        cb = parentLine[childLock + 4 * loop + 2];
                        a = parentLine[childLock + 4 * loop + 3];

                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);
                        int mat = sa * a;

                        cr = (byte)((2 * r < sa ? 2 * r * cr + r * na + cr * nsa : mat - 2 * (a - cr) * (sa - r) + r * na + cr * nsa + 255) >> 8);
                        cg = (byte)((2 * g < sa ? 2 * g * cg + g * na + cg * nsa : mat - 2 * (a - cg) * (sa - g) + g * na + cg * nsa + 255) >> 8);
                        cb = (byte)((2 * b < sa ? 2 * b * cb + b * na + cb * nsa : mat - 2 * (a - cb) * (sa - b) + b * na + cb * nsa + 255) >> 8);
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        parentLine[childLock + 4 * loop] = cr;
                        parentLine[childLock + 4 * loop + 1] = cg;
                        parentLine[childLock + 4 * loop + 2] = cb;
                        parentLine[childLock + 4 * loop + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// The destination holds three bytes per pixel in red, green, blue order with no alpha,
        /// while the source keeps four bytes per pixel, so the two offsets advance by 3 and 4 per
        /// pixel.
        /// </summary>
        internal override void QuotePlugin(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            // a stays 255 for the whole run, so na is 0, every r * na term vanishes and mat is sa
            // * 255. No alpha is computed or written.
            byte cr, cg, cb, sa, b, g, r, a = 0xff;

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
                        sa = (byte)((sa * nextReason[optionsCache + loop] + 255) >> 8);
                        r = (byte)((r * nextReason[optionsCache + loop] + 255) >> 8);
                        g = (byte)((g * nextReason[optionsCache + loop] + 255) >> 8);
                        b = (byte)((b * nextReason[optionsCache + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        cr = parentLine[childLock + 3 * loop];
                        cg = parentLine[childLock + 3 * loop + 1];
                        cb = parentLine[childLock + 3 * loop + 2];

                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);
                        int mat = sa * a;

                        cr = (byte)((2 * r < sa ? 2 * r * cr + r * na + cr * nsa : mat - 2 * (a - cr) * (sa - r) + r * na + cr * nsa + 255) >> 8);
                        cg = (byte)((2 * g < sa ? 2 * g * cg + g * na + cg * nsa : mat - 2 * (a - cg) * (sa - g) + g * na + cg * nsa + 255) >> 8);
                        cb = (byte)((2 * b < sa ? 2 * b * cb + b * na + cb * nsa : mat - 2 * (a - cb) * (sa - b) + b * na + cb * nsa + 255) >> 8);

                        parentLine[childLock + 3 * loop] = cr;
                        parentLine[childLock + 3 * loop + 1] = cg;
                        parentLine[childLock + 3 * loop + 2] = cb;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the three-byte blend; the packed colour's alpha byte still sets sa
        /// even though the destination stores no alpha.
        /// </summary>
        internal override void QuotePlugin(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte cr, cg, cb, sa, b, g, r, a = 0xff;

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
                        sa = (byte)((sa * nextName[nextReason + loop] + 255) >> 8);
                        r = (byte)((r * nextName[nextReason + loop] + 255) >> 8);
                        g = (byte)((g * nextName[nextReason + loop] + 255) >> 8);
                        b = (byte)((b * nextName[nextReason + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        cr = parentLine[childLock + 3 * loop];
                        cg = parentLine[childLock + 3 * loop + 1];
                        cb = parentLine[childLock + 3 * loop + 2];

                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);
                        int mat = sa * a;

                        cr = (byte)((2 * r < sa ? 2 * r * cr + r * na + cr * nsa : mat - 2 * (a - cr) * (sa - r) + r * na + cr * nsa + 255) >> 8);
                        cg = (byte)((2 * g < sa ? 2 * g * cg + g * na + cg * nsa : mat - 2 * (a - cg) * (sa - g) + g * na + cg * nsa + 255) >> 8);
                        cb = (byte)((2 * b < sa ? 2 * b * cb + b * na + cb * nsa : mat - 2 * (a - cb) * (sa - b) + b * na + cb * nsa + 255) >> 8);

                        parentLine[childLock + 3 * loop] = cr;
                        parentLine[childLock + 3 * loop + 1] = cg;
                        parentLine[childLock + 3 * loop + 2] = cb;
                    }
                }
            }
        }
        /// <summary>
        /// Gray form: the source holds two bytes per pixel, gray then alpha, and the destination
        /// one gray byte per pixel with alpha taken as 255, so nextName advances by 2 and childLock
        /// by 1 per pixel.
        /// </summary>
        internal override void ConnectView(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            byte cr, sa, gray, a = 0xff;

            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextReason[optionsCache + loop] != 0)
                {
                    gray = filterSet[nextName + 2 * loop];

                    sa = filterSet[nextName + 2 * loop + 1];
                    if (nextReason[optionsCache + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        // Gray is scaled by the mask together with alpha, just as the colour
                        // channels are elsewhere.
                        sa = (byte)((sa * nextReason[optionsCache + loop] + 255) >> 8);
                        gray = (byte)((gray * nextReason[optionsCache + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        cr = parentLine[childLock + loop];

                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);
                        int mat = sa * a;

                        // The same two-branch formula on one channel; with a fixed at 255, the
                        // gray * na term is always zero.
                        cr = (byte)((2 * gray < sa ? 2 * gray * cr + gray * na + cr * nsa : mat - 2 * (a - cr) * (sa - gray) + gray * na + cr * nsa + 255) >> 8);

                        parentLine[childLock + loop] = cr;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour gray form: only the low 16 bits of filterSet are read, alpha in bits 8-15
        /// and gray in bits 0-7, so 0x80C0 gives sa 128 and gray 192.
        /// </summary>
        internal override void ConnectView(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte cr, sa, gray, a = 0xff;

            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextName[nextReason + loop] != 0)
                {
                    sa = (byte)((filterSet >> 8) & 0xff);
                    gray = (byte)(filterSet & 0xff);

                    if (nextName[nextReason + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        sa = (byte)((sa * nextName[nextReason + loop] + 255) >> 8);
                        gray = (byte)((gray * nextName[nextReason + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        cr = parentLine[childLock + loop];

                        byte na = (byte)(255 - a);
                        byte nsa = (byte)(255 - sa);
                        int mat = sa * a;

                        cr = (byte)((2 * gray < sa ? 2 * gray * cr + gray * na + cr * nsa : mat - 2 * (a - cr) * (sa - gray) + gray * na + cr * nsa + 255) >> 8);
                        parentLine[childLock + loop] = cr;
                    }
                }
            }
        }
    }
}
