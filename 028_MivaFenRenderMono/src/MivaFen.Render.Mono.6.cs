/*
 * Applies a multiply-style composite over several pixel layouts. Each override walks namesID
 * pixels and skips any whose coverage byte is zero, then scales the source alpha by coverage and
 * combines premultiplied source and destination as S·D + S·(1−Da) + D·(1−Sa), with result alpha Sa
 * + Da − Sa·Da. Every method comes in two forms: one reads a per-pixel source buffer at its own
 * offset, the other applies one packed int colour to every pixel. The layouts are packed ints with
 * alpha in bits 24..31, four bytes with alpha last, three bytes with no alpha, one gray byte, and
 * gray plus alpha. Every division by 255 is approximated as (x*y + 255) >> 8, and the destination
 * array is rewritten in place.
 */
#pragma warning disable 1591
#pragma warning disable 612

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Declares no fields, so every override works only on the arrays and offsets passed in.
    /// </summary>
    class ReferenceSite : ProjectStack
    {
        public ReferenceSite() { }

        /// <summary>
        /// Per-pixel ARGB ints: the source is read from outputMap starting at activeKeywords, and
        /// the destination is namesAvailable starting at captionCache. Coverage comes from
        /// activeHandler starting at parentColor.
        /// </summary>
        internal override void TestAspect(int[] namesAvailable, int captionCache, int namesID, int[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            byte a, r, g, b, sa, sr, sg, sb, ma, or, og, ob;
            int i;
            // Only pixels with a nonzero coverage byte are touched, and a namesID of zero or less
            // writes nothing.
            for (i = 0; i < namesID; i++)
                if (activeHandler[parentColor + i] != 0)
                {
                    or = (byte)((outputMap[activeKeywords + i] >> 16) & 0xFF);
                    og = (byte)((outputMap[activeKeywords + i] >> 8) & 0xFF);
                    ob = (byte)((outputMap[activeKeywords + i]) & 0xFF);
                    ma = (byte)((outputMap[activeKeywords + i] >> 24) & 0xFF);

                    // Full coverage of 255 leaves the alpha unscaled; otherwise, for example, ma =
                    // 200 and coverage 128 give (25600 + 255) >> 8 = 100.
                    if (activeHandler[parentColor + i] < 255)
                        ma = (byte)(((ma * activeHandler[parentColor + i]) + 0xFF) >> 8);

                    // A source that ends up fully transparent leaves the destination entry
                    // untouched, so its write is skipped.
                    if (ma != 0)
                    {
                        // Premultiplies the source; the +255 makes 255 * 255 map back to 255 and
                        // lifts any nonzero product, even 1 * 1, to at least 1, so a result never
                        // exceeds its alpha.
                        r = (byte)((or * ma + 0xFF) >> 8);
                        g = (byte)((og * ma + 0xFF) >> 8);
                        b = (byte)((ob * ma + 0xFF) >> 8);

                        sa = (byte)((namesAvailable[captionCache + i] >> 24) & 0xFF);
                        sr = (byte)((namesAvailable[captionCache + i] >> 16) & 0xFF);
                        sg = (byte)((namesAvailable[captionCache + i] >> 8) & 0xFF);
                        sb = (byte)((namesAvailable[captionCache + i]) & 0xFF);

                        // When the destination alpha is zero, the blend is skipped and the else
                        // branch writes the source's own channels with the coverage-scaled alpha.
                        if (sa != 0)
                        {
                            sr = (byte)((sr * sa + 0xFF) >> 8);
                            sg = (byte)((sg * sa + 0xFF) >> 8);
                            sb = (byte)((sb * sa + 0xFF) >> 8);

                            byte ca, cg;

                            // The complements 1 − Sa and 1 − Da, expressed in 0..255 units for the
                            // blend below.
                            ca = (byte)(255 - ma);
                            cg = (byte)(255 - sa);

                            // Multiply term, plus the source where the destination is transparent,
                            // plus the destination where the source is transparent. Because
                            // premultiplied channels never exceed their alpha, the sum stays at
                            // most 65280 and the shift lands in 0..255. With both pixels opaque
                            // (ca = cg = 0), r = 128 and sr = 200 give (25600 + 255) >> 8 = 100.
                            r = (byte)((r * sr + r * cg + sr * ca + 0xFF) >> 8);
                            g = (byte)((g * sg + g * cg + sg * ca + 0xFF) >> 8);
                            b = (byte)((b * sb + b * cg + sb * ca + 0xFF) >> 8);
                            // Union alpha: for ma = sa = 128 the product term is (16384 + 255) >>
                            // 8 = 64, giving 128 + 128 − 64 = 192.
                            sa = (byte)(ma + sa - ((ma * sa + 0xFF) >> 8));
                        }
                        else
                        {
                            r = or;
                            g = og;
                            b = ob;
                            sa = ma;
                        }

                        // Repacks as ARGB; an alpha of 128 or more sets the sign bit of the int
                        // while keeping the same bit pattern.
                        namesAvailable[captionCache + i] = (sa << 24) + (r << 16) + (g << 8) + b;
                    }
                }
        }

        /// <summary>
        /// Same blend with one packed ARGB colour in outputMap for every pixel; here activeKeywords
        /// is the coverage array and activeHandler its offset.
        /// </summary>
        internal override void TestAspect(int[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte a, r, g, b, sa, sr, sg, sb, mr, mg, mb;
            // The colour channels never change across pixels, so they are unpacked once before the
            // loop.
            mr = (byte)((outputMap >> 16) & 0xFF);
            mg = (byte)((outputMap >> 8) & 0xFF);
            mb = (byte)((outputMap) & 0xFF);

            int i;
            for (i = 0; i < namesID; i++)
                if (activeKeywords[activeHandler + i] != 0)
                {
                    // Alpha is reloaded for each pixel because the coverage scaling below
                    // overwrites it.
                    a = (byte)((outputMap >> 24) & 0xFF);

                    if (activeKeywords[activeHandler + i] < 255)
                        a = (byte)(((a * activeKeywords[activeHandler + i]) + 0xFF) >> 8);

                    if (a != 0)
                    {
                        r = (byte)((mr * a + 0xFF) >> 8);
                        g = (byte)((mg * a + 0xFF) >> 8);
                        b = (byte)((mb * a + 0xFF) >> 8);

                        sa = (byte)((namesAvailable[captionCache + i] >> 24) & 0xFF);
                        sr = (byte)((namesAvailable[captionCache + i] >> 16) & 0xFF);
                        sg = (byte)((namesAvailable[captionCache + i] >> 8) & 0xFF);
                        sb = (byte)((namesAvailable[captionCache + i]) & 0xFF);

                        if (sa != 0)
                        {
                            sr = (byte)((sr * sa + 0xFF) >> 8);
                            sg = (byte)((sg * sa + 0xFF) >> 8);
                            sb = (byte)((sb * sa + 0xFF) >> 8);

                            byte ca, cg;
                            ca = (byte)(255 - a);
                            cg = (byte)(255 - sa);

                            r = (byte)((r * sr + r * cg + sr * ca + 0xFF) >> 8);
                            g = (byte)((g * sg + g * cg + sg * ca + 0xFF) >> 8);
                            b = (byte)((b * sb + b * cg + sb * ca + 0xFF) >> 8);
                            sa = (byte)(a + sa - ((a * sa + 0xFF) >> 8));
                        }
                        else
                        {
                            // An empty destination takes the packed colour's own channels together
                            // with the coverage-scaled alpha.
                            r = mr;
                            g = mg;
                            b = mb;
                            sa = a;
                        }

                        namesAvailable[captionCache + i] = (sa << 24) + (r << 16) + (g << 8) + b;
                    }
                }
        }

        /// <summary>
        /// Four-byte layout for both source and destination, with channel bytes at offsets 0, 1 and
        /// 2 and alpha at 3; pixel i starts at offset + 4 * i. Coverage comes from activeHandler at
        /// parentColor.
        /// </summary>
        internal override void TestAspect(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            byte a, r, g, b, sa, sr, sg, sb, ma, or, og, ob;
            int i;
            for (i = 0; i < namesID; i++)
                if (activeHandler[parentColor + i] != 0)
                {
                    or = outputMap[activeKeywords + 4 * i];
                    og = outputMap[activeKeywords + 4 * i + 1];
                    ob = outputMap[activeKeywords + 4 * i + 2];
                    ma = outputMap[activeKeywords + 4 * i + 3];

                    if (activeHandler[parentColor + i] < 255)
                        ma = (byte)(((ma * activeHandler[parentColor + i]) + 0xFF) >> 8);

                    if (ma != 0)
                    {
                        r = (byte)((or * ma + 0xFF) >> 8);
                        g = (byte)((og * ma + 0xFF) >> 8);
                        b = (byte)((ob * ma + 0xFF) >> 8);

                        // The destination is read in the same byte order it is written back in
                        // below, and the alpha sits at offset 3 rather than in a high byte.
                        sr = namesAvailable[captionCache + 4 * i];
                        sg = namesAvailable[captionCache + 4 * i + 1];
                        sb = namesAvailable[captionCache + 4 * i + 2];
                        sa = namesAvailable[captionCache + 4 * i + 3];

                        if (sa != 0)
                        {
                            sr = (byte)((sr * sa + 0xFF) >> 8);
                            sg = (byte)((sg * sa + 0xFF) >> 8);
                            sb = (byte)((sb * sa + 0xFF) >> 8);

                            byte ca, cg;
                            ca = (byte)(255 - ma);
                            cg = (byte)(255 - sa);

                            r = (byte)((r * sr + r * cg + sr * ca + 0xFF) >> 8);
                            g = (byte)((g * sg + g * cg + sg * ca + 0xFF) >> 8);
                            b = (byte)((b * sb + b * cg + sb * ca + 0xFF) >> 8);
                            sa = (byte)(ma + sa - ((ma * sa + 0xFF) >> 8));
                        }
                        else
                        {
                            r = or;
                            g = og;
                            b = ob;
                            sa = ma;
                        }

                        namesAvailable[captionCache + 4 * i] = r;
                        namesAvailable[captionCache + 4 * i + 1] = g;
                        namesAvailable[captionCache + 4 * i + 2] = b;
                        namesAvailable[captionCache + 4 * i + 3] = sa;
                    }
                }
        }

        /// <summary>
        /// Four-byte destination blended with one packed colour: the colour arrives as an ARGB int
        /// but is written as channel bytes at offsets 0..2 and alpha at 3.
        /// </summary>
        internal override void TestAspect(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte a, r, g, b, sa, sr, sg, sb, mr, mg, mb;

            mr = (byte)((outputMap >> 16) & 0xFF);
            mg = (byte)((outputMap >> 8) & 0xFF);
            mb = (byte)((outputMap) & 0xFF);

            int i;
            for (i = 0; i < namesID; i++)
                if (activeKeywords[activeHandler + i] != 0)
                {
                    // Reloaded per pixel because coverage scaling overwrites a.
                    a = (byte)((outputMap >> 24) & 0xFF);

                    if (activeKeywords[activeHandler + i] < 255)
                        a = (byte)(((a * activeKeywords[activeHandler + i]) + 0xFF) >> 8);

                    if (a != 0)
                    {
                        r = (byte)((mr * a + 0xFF) >> 8);
                        g = (byte)((mg * a + 0xFF) >> 8);
                        b = (byte)((mb * a + 0xFF) >> 8);

                        sr = namesAvailable[captionCache + 4 * i];
                        sg = namesAvailable[captionCache + 4 * i + 1];
                        sb = namesAvailable[captionCache + 4 * i + 2];
                        sa = namesAvailable[captionCache + 4 * i + 3];

                        if (sa != 0)
                        {
                            sr = (byte)((sr * sa + 0xFF) >> 8);
                            sg = (byte)((sg * sa + 0xFF) >> 8);
                            sb = (byte)((sb * sa + 0xFF) >> 8);

                            byte ca, cg;
                            ca = (byte)(255 - a);
                            cg = (byte)(255 - sa);

                            r = (byte)((r * sr + r * cg + sr * ca + 0xFF) >> 8);
                            g = (byte)((g * sg + g * cg + sg * ca + 0xFF) >> 8);
                            b = (byte)((b * sb + b * cg + sb * ca + 0xFF) >> 8);
                            sa = (byte)(a + sa - ((a * sa + 0xFF) >> 8));
                        }
                        else
                        {
                            r = mr;
                            g = mg;
                            b = mb;
                            sa = a;
                        }

                        namesAvailable[captionCache + 4 * i] = r;
                        namesAvailable[captionCache + 4 * i + 1] = g;
                        namesAvailable[captionCache + 4 * i + 2] = b;
                        namesAvailable[captionCache + 4 * i + 3] = sa;
                    }
                }
        }

        /// <summary>
        /// Three-byte destination with no alpha channel, three bytes per pixel; the source keeps
        /// its four-byte layout with alpha at offset 3.
        /// </summary>
        internal override void UpdateXmlFile(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            // The destination is treated as opaque: with sa fixed at 255, cg is 0 and the r * cg
            // term drops out, leaving S·D + D·(1 − Sa), and no alpha byte is written.
            byte sa = 255;
            byte a, r, g, b, sr, sg, sb, ma, or, og, ob;
            int i;

            for (i = 0; i < namesID; i++)
                if (activeHandler[parentColor + i] != 0)
                {
                    or = outputMap[activeKeywords + 4 * i];
                    og = outputMap[activeKeywords + 4 * i + 1];
                    ob = outputMap[activeKeywords + 4 * i + 2];
                    ma = outputMap[activeKeywords + 4 * i + 3];

                    if (activeHandler[parentColor + i] < 255)
                        ma = (byte)(((ma * activeHandler[parentColor + i]) + 0xFF) >> 8);

                    if (ma != 0)
                    {
                        r = (byte)((or * ma + 0xFF) >> 8);
                        g = (byte)((og * ma + 0xFF) >> 8);
                        b = (byte)((ob * ma + 0xFF) >> 8);

                        sr = namesAvailable[captionCache + 3 * i];
                        sg = namesAvailable[captionCache + 3 * i + 1];
                        sb = namesAvailable[captionCache + 3 * i + 2];

                        byte ca, cg;
                        ca = (byte)(255 - ma);
                        cg = (byte)(255 - sa);

                        // Example: an opaque white source (r = 255, ca = 0) over sr = 128 gives
                        // (32640 + 255) >> 8 = 128, so white leaves the destination unchanged.
                        r = (byte)((r * sr + r * cg + sr * ca + 0xFF) >> 8);
                        g = (byte)((g * sg + g * cg + sg * ca + 0xFF) >> 8);
                        b = (byte)((b * sb + b * cg + sb * ca + 0xFF) >> 8);

                        namesAvailable[captionCache + 3 * i] = r;
                        namesAvailable[captionCache + 3 * i + 1] = g;
                        namesAvailable[captionCache + 3 * i + 2] = b;
                    }
                }
        }

        /// <summary>
        /// Same three-byte opaque-destination blend with one packed ARGB colour; coverage comes
        /// from activeKeywords at activeHandler.
        /// </summary>
        internal override void UpdateXmlFile(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte sa = 255;
            byte a, r, g, b, sr, sg, sb, mr, mg, mb;

            mr = (byte)((outputMap >> 16) & 0xFF);
            mg = (byte)((outputMap >> 8) & 0xFF);
            mb = (byte)((outputMap) & 0xFF);

            int i;
            for (i = 0; i < namesID; i++)
                if (activeKeywords[activeHandler + i] != 0)
                {
                    // Reloaded per pixel because coverage scaling overwrites a.
                    a = (byte)((outputMap >> 24) & 0xFF);

                    if (activeKeywords[activeHandler + i] < 255)
                        a = (byte)(((a * activeKeywords[activeHandler + i]) + 0xFF) >> 8);

                    if (a != 0)
                    {
                        r = (byte)((mr * a + 0xFF) >> 8);
                        g = (byte)((mg * a + 0xFF) >> 8);
                        b = (byte)((mb * a + 0xFF) >> 8);

                        sr = namesAvailable[captionCache + 3 * i];
                        sg = namesAvailable[captionCache + 3 * i + 1];
                        sb = namesAvailable[captionCache + 3 * i + 2];

                        byte ca, cg;
                        ca = (byte)(255 - a);
                        cg = (byte)(255 - sa);

                        r = (byte)((r * sr + r * cg + sr * ca + 0xFF) >> 8);
                        g = (byte)((g * sg + g * cg + sg * ca + 0xFF) >> 8);
                        b = (byte)((b * sb + b * cg + sb * ca + 0xFF) >> 8);

                        namesAvailable[captionCache + 3 * i] = r;
                        namesAvailable[captionCache + 3 * i + 1] = g;
                        namesAvailable[captionCache + 3 * i + 2] = b;
                    }
                }
        }

        /// <summary>
        /// Single gray byte per destination pixel, treated as opaque like the three-byte form. The
        /// source is two bytes per pixel: gray first, then alpha.
        /// </summary>
        internal override void ShowConfig(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            byte sa = 255;

            byte a, r, g, sr, sg;
            int i;
            for (i = 0; i < namesID; i++)
                if (activeHandler[parentColor + i] != 0)
                {
                    r = outputMap[activeKeywords + 2 * i];
                    a = outputMap[activeKeywords + 2 * i + 1];

                    if (activeHandler[parentColor + i] < 255)
                        a = (byte)(((a * activeHandler[parentColor + i]) + 0xFF) >> 8);

                    if (a != 0)
                    {
                        // g here holds the premultiplied source gray, not a green channel.
                        g = (byte)((r * a + 0xFF) >> 8);

                        sr = namesAvailable[captionCache + i];
                        sg = sr;

                        byte ca, cg;
                        ca = (byte)(255 - a);
                        cg = (byte)(255 - sa);

                        // With cg = 0 this is the gray product plus the destination under the
                        // uncovered part of the source; for a = 255, g = 128 and sr = 200 the
                        // result is (25600 + 255) >> 8 = 100.
                        sr = (byte)((g * sr + g * cg + sr * ca + 0xFF) >> 8);

                        namesAvailable[captionCache + i] = sr;
                    }
                }
        }

        /// <summary>
        /// Gray form with one packed colour: the low byte of outputMap is the gray value and bits
        /// 8..15 are the alpha, which is held in g.
        /// </summary>
        internal override void ShowConfig(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte sa = 255;
            byte r, g, sr, sg;
            byte mr = (byte)((outputMap) & 0xFF);

            int i;
            for (i = 0; i < namesID; i++)
                if (activeKeywords[activeHandler + i] != 0)
                {
                    // The alpha is reloaded per pixel because coverage scaling overwrites g.
                    g = (byte)((outputMap >> 8) & 0xFF);

                    if (activeKeywords[activeHandler + i] < 255)
                        g = (byte)(((g * activeKeywords[activeHandler + i]) + 0xFF) >> 8);

                    if (g != 0)
                    {
                        r = (byte)((mr * g + 0xFF) >> 8);

                        sr = namesAvailable[captionCache + i];
                        sg = sr;

                        byte ca, cg;
                        ca = (byte)(255 - g);
                        cg = (byte)(255 - sa);

                        sr = (byte)((r * sr + r * cg + sr * ca + 0xFF) >> 8);

                        namesAvailable[captionCache + i] = sr;
                    }
                }
        }

        /// <summary>
        /// Gray-plus-alpha destination, two bytes per pixel: the destination gray is premultiplied
        /// by its alpha before blending, and the union alpha is written back to the second byte.
        /// </summary>
        internal override void ListLine(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            byte a, r, g, sa, sr, sg;
            int i;
            for (i = 0; i < namesID; i++)
                if (activeHandler[parentColor + i] != 0)
                {
                    r = outputMap[activeKeywords + 2 * i];
                    a = outputMap[activeKeywords + 2 * i + 1];

                    if (activeHandler[parentColor + i] < 255)
                        a = (byte)(((a * activeHandler[parentColor + i]) + 0xFF) >> 8);

                    if (a != 0)
                    {
                        g = (byte)((r * a + 0xFF) >> 8);

                        sr = namesAvailable[captionCache + 2 * i];
                        sa = namesAvailable[captionCache + 2 * i + 1];
                        // A transparent destination is not special-cased. With sa = 0, sr becomes
                        // 0 and cg 255, so for g = 100 the result is (25500 + 255) >> 8 = 100 and
                        // the alpha becomes a.
                        sr = (byte)((sr * sa + 0xFF) >> 8);
                        sg = sr;

                        byte ca, cg;
                        ca = (byte)(255 - a);
                        cg = (byte)(255 - sa);

                        sr = (byte)((g * sr + g * cg + sr * ca + 0xFF) >> 8);
                        // Union alpha, the same formula as in the colour forms.
                        sa = (byte)(a + sa - ((a * sa + 0xFF) >> 8));

                        namesAvailable[captionCache + 2 * i] = sr;
                        namesAvailable[captionCache + 2 * i + 1] = sa;
                    }
                }
        }

        /// <summary>
        /// Gray-plus-alpha destination with one packed colour: gray comes from the low byte and
        /// alpha from bits 8..15, held in g.
        /// </summary>
        internal override void ListLine(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte a, r, g, sa, sr, sg;
            byte mr = (byte)((outputMap) & 0xFF);

            int i;
            for (i = 0; i < namesID; i++)
                if (activeKeywords[activeHandler + i] != 0)
                {
                    // Reloaded per pixel because coverage scaling overwrites g.
                    g = (byte)((outputMap >> 8) & 0xFF);

                    if (activeKeywords[activeHandler + i] < 255)
                        g = (byte)(((g * activeKeywords[activeHandler + i]) + 0xFF) >> 8);

                    if (g != 0)
                    {
                        r = (byte)((mr * g + 0xFF) >> 8);

                        sr = namesAvailable[captionCache + 2 * i];
                        sa = namesAvailable[captionCache + 2 * i + 1];
                        sr = (byte)((sr * sa + 0xFF) >> 8);
                        sg = sr;

                        byte ca, cg;
                        ca = (byte)(255 - g);
                        cg = (byte)(255 - sa);

                        // r is the premultiplied packed gray and sr the premultiplied destination
                        // gray; as in the per-pixel form, a zero destination alpha yields the
                        // source gray and alpha g.
                        sr = (byte)((r * sr + r * cg + sr * ca + 0xFF) >> 8);
                        sa = (byte)(g + sa - ((g * sa + 0xFF) >> 8));

                        namesAvailable[captionCache + 2 * i] = sr;
                        namesAvailable[captionCache + 2 * i + 1] = sa;
                    }
                }
        }
    }
}
#pragma warning restore 612
#pragma warning restore 1591
