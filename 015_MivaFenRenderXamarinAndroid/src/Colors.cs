/*
 * Composites a run of source pixels onto destination pixels in place, weighting each source pixel
 * by its own coverage byte. FunctionSettings and BookmarkService share the same loop shape and
 * differ only in the per-channel colour formula: FunctionSettings uses the darken formula for
 * premultiplied colour, and BookmarkService uses the exclusion formula. Both end with the
 * source-over alpha Sa + Da − Sa·Da. Every overload takes a destination array with a start offset
 * and a pixel count, then either a source array with its offset or one packed colour used for
 * every pixel, and finally a coverage array with its offset. FunctionSettings covers packed ARGB
 * ints, 4-byte R,G,B,A, 3-byte R,G,B with an opaque destination, and 1-byte gray. BookmarkService
 * covers only the ARGB int and 4-byte layouts, and no state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;

    /// <summary>
    /// Darken blending: each channel keeps the smaller of the two cross-weighted products, plus
    /// whatever part of each colour the other's alpha does not cover.
    /// </summary>
    internal class FunctionSettings : StoreSettings
    {
        public FunctionSettings()
        {
        }
        
        /// <summary>
        /// Packed ARGB ints to packed ARGB ints. firstWindow from currentSession is the
        /// destination, valuesToken from queryInitialized is the source, and propStoreHeader from
        /// childWrapper holds one coverage byte per pixel; valuesMap is the pixel count. Each range
        /// must hold valuesMap entries or the indexing throws, and a count of zero or less changes
        /// nothing.
        /// </summary>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            // Unsuffixed bytes hold the destination channels; the 2-suffixed bytes hold the source
            // channels.
            byte a, r, g, b, a2, r2, g2, b2;

            // Each pixel is read and then written once, independently of the others, so the
            // destination can be updated in place.
            for (var i = 0; i < valuesMap; i++)
            {
                // Zero coverage skips the pixel entirely, leaving the destination as it was.
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    // For alpha of 128 or more the int is negative and >> 24 sign-extends, so the
                    // & 0xff mask is what keeps each byte within 0..255.
                    a2 = (byte)((valuesToken[queryInitialized + i] >> 24) & 0xff);
                    r2 = (byte)((valuesToken[queryInitialized + i] >> 16) & 0xff);
                    g2 = (byte)((valuesToken[queryInitialized + i] >> 8) & 0xff);
                    b2 = (byte)(valuesToken[queryInitialized + i] & 0xff);

                    // Coverage scales all four source channels alike, which keeps colour
                    // premultiplied. (x·m + 255) >> 8 approximates x·m/255; for example x = 200
                    // and m = 128 give 25855 >> 8 = 100. Full coverage skips the multiplies.
                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        r2 = (byte)((r2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        g2 = (byte)((g2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        b2 = (byte)((b2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        a2 = (byte)((a2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                    }

                    // A source alpha that is zero after scaling leaves the destination pixel
                    // untouched.
                    if (a2 != 0)
                    {
                        // Destination channels are read only once the source is known to
                        // contribute.
                        a = (byte)((firstWindow[currentSession + i] >> 24) & 0xff);
                        r = (byte)((firstWindow[currentSession + i] >> 16) & 0xff);
                        g = (byte)((firstWindow[currentSession + i] >> 8) & 0xff);
                        b = (byte)(firstWindow[currentSession + i] & 0xff);

                        // inv and inv2 are each side's transparency, 255 − alpha, which weight the
                        // part of one colour the other does not cover.
                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        // Darken: min(s·Da, d·Sa) + s·(255 − Da) + d·(255 − Sa), rescaled by +255
                        // >> 8. Example: opaque destination r = 100, source r2 = 20 with a2 = 128.
                        // Then min(5100, 12800) + 0 + 100·127 = 17800, and adding 255 and shifting
                        // gives 70.
                        r = (byte)((Math.Min(r2 * a, r * a2) + r2 * inv + r * inv2 + 255) >> 8);
                        g = (byte)((Math.Min(g2 * a, g * a2) + g2 * inv + g * inv2 + 255) >> 8);
                        b = (byte)((Math.Min(b2 * a, b * a2) + b2 * inv + b * inv2 + 255) >> 8);
                        // Alpha is updated last because the three channel lines above need the old
                        // destination alpha. Example: a2 = 128 and a = 100 give (12800 + 255) >> 8
                        // = 50, so a becomes 178.
                        a = (byte)(a2 + a - ((a2 * a + 255) >> 8));

                        // a << 24 is negative when alpha is 128 or more. Adding the lower three
                        // bytes to it cannot overflow, so the packed value matches the layout read
                        // above.
                        firstWindow[currentSession + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but with one packed ARGB colour, valuesToken, as the source for every pixel.
        /// Only the coverage byte at queryInitialized[propStoreHeader + i] varies, so the colour is
        /// unpacked and scaled again for each pixel.
        /// </summary>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte a, r, g, b, a2, r2, g2, b2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    // The source colour uses the same alpha-in-top-byte packing as the destination
                    // ints.
                    a2 = (byte)((valuesToken >> 24) & 0xff);
                    r2 = (byte)((valuesToken >> 16) & 0xff);
                    g2 = (byte)((valuesToken >> 8) & 0xff);
                    b2 = (byte)(valuesToken & 0xff);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        r2 = (byte)((r2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        g2 = (byte)((g2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        b2 = (byte)((b2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        a2 = (byte)((a2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                    }

                    // With zero coverage or zero alpha the loop moves on without touching the
                    // destination.
                    if (a2 != 0)
                    {
                        a = (byte)((firstWindow[currentSession + i] >> 24) & 0xff);
                        r = (byte)((firstWindow[currentSession + i] >> 16) & 0xff);
                        g = (byte)((firstWindow[currentSession + i] >> 8) & 0xff);
                        b = (byte)(firstWindow[currentSession + i] & 0xff);

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        r = (byte)((Math.Min(r2 * a, r * a2) + r2 * inv + r * inv2 + 255) >> 8);
                        g = (byte)((Math.Min(g2 * a, g * a2) + g2 * inv + g * inv2 + 255) >> 8);
                        b = (byte)((Math.Min(b2 * a, b * a2) + b2 * inv + b * inv2 + 255) >> 8);
                        a = (byte)(a2 + a - ((a2 * a + 255) >> 8));

                        firstWindow[currentSession + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte pixels stored R, G, B, A, so pixel i starts at offset + 4·i in both destination
        /// and source, while coverage stays at one byte per pixel. This byte order differs from the
        /// packed int overloads, which hold alpha in the top byte.
        /// </summary>
        internal override void DisableClient(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            byte a, r, g, b, a2, r2, g2, b2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    // Source offsets advance by 4 per pixel; the coverage index advances by 1.
                    r2 = valuesToken[queryInitialized + (4 * i)];
                    g2 = valuesToken[queryInitialized + (4 * i) + 1];
                    b2 = valuesToken[queryInitialized + (4 * i) + 2];
                    a2 = valuesToken[queryInitialized + (4 * i) + 3];

                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        r2 = (byte)((r2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        g2 = (byte)((g2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        b2 = (byte)((b2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        a2 = (byte)((a2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        // Destination alpha comes from the fourth byte here, not from a top byte.
                        r = firstWindow[currentSession + (4 * i)];
                        g = firstWindow[currentSession + (4 * i) + 1];
                        b = firstWindow[currentSession + (4 * i) + 2];
                        a = firstWindow[currentSession + (4 * i) + 3];

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        r = (byte)((Math.Min(r2 * a, r * a2) + r2 * inv + r * inv2 + 255) >> 8);
                        g = (byte)((Math.Min(g2 * a, g * a2) + g2 * inv + g * inv2 + 255) >> 8);
                        b = (byte)((Math.Min(b2 * a, b * a2) + b2 * inv + b * inv2 + 255) >> 8);
                        a = (byte)(a2 + a - ((a2 * a + 255) >> 8));

                        // All four bytes go back to the same positions they were read from.
                        firstWindow[currentSession + (4 * i)] = r;
                        firstWindow[currentSession + (4 * i) + 1] = g;
                        firstWindow[currentSession + (4 * i) + 2] = b;
                        firstWindow[currentSession + (4 * i) + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte destination with one packed colour. The colour is unpacked with alpha in its top
        /// byte but written in R, G, B, A byte order.
        /// </summary>
        internal override void DisableClient(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte a, r, g, b, a2, r2, g2, b2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    a2 = (byte)((valuesToken >> 24) & 0xff);
                    r2 = (byte)((valuesToken >> 16) & 0xff);
                    g2 = (byte)((valuesToken >> 8) & 0xff);
                    b2 = (byte)(valuesToken & 0xff);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        r2 = (byte)((r2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        g2 = (byte)((g2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        b2 = (byte)((b2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        a2 = (byte)((a2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                    }

                    // Channels are written in byte order R, G, B, A even though the source colour
                    // came in as A, R, G, B.
                    if (a2 != 0)
                    {
                        r = firstWindow[currentSession + (4 * i)];
                        g = firstWindow[currentSession + (4 * i) + 1];
                        b = firstWindow[currentSession + (4 * i) + 2];
                        a = firstWindow[currentSession + (4 * i) + 3];

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        r = (byte)((Math.Min(r2 * a, r * a2) + r2 * inv + r * inv2 + 255) >> 8);
                        g = (byte)((Math.Min(g2 * a, g * a2) + g2 * inv + g * inv2 + 255) >> 8);
                        b = (byte)((Math.Min(b2 * a, b * a2) + b2 * inv + b * inv2 + 255) >> 8);
                        a = (byte)(a2 + a - ((a2 * a + 255) >> 8));

                        firstWindow[currentSession + (4 * i)] = r;
                        firstWindow[currentSession + (4 * i) + 1] = g;
                        firstWindow[currentSession + (4 * i) + 2] = b;
                        firstWindow[currentSession + (4 * i) + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// 3-byte R, G, B destination with a stride of 3, blended from a 4-byte R, G, B, A source
        /// with a stride of 4. The destination has no alpha byte and is treated as opaque.
        /// </summary>
        internal override void FreeConfig(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            byte a, r, g, b, a2, r2, g2, b2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    r2 = valuesToken[queryInitialized + (4 * i)];
                    g2 = valuesToken[queryInitialized + (4 * i) + 1];
                    b2 = valuesToken[queryInitialized + (4 * i) + 2];
                    a2 = valuesToken[queryInitialized + (4 * i) + 3];

                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        r2 = (byte)((r2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        g2 = (byte)((g2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        b2 = (byte)((b2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        a2 = (byte)((a2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        // Destination offsets use 3·i while the source offsets above use 4·i.
                        r = firstWindow[currentSession + (3 * i)];
                        g = firstWindow[currentSession + (3 * i) + 1];
                        b = firstWindow[currentSession + (3 * i) + 2];
                        // With a = 255, inv is 0, so the formula reduces to min(s·255, d·Sa) +
                        // d·(255 − Sa). The combined alpha would stay 255, because (a2·255 + 255)
                        // >> 8 equals a2 for every a2 in 0..255, so it is neither computed nor
                        // stored.
                        a = 255;

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        r = (byte)((Math.Min(r2 * a, r * a2) + r2 * inv + r * inv2 + 255) >> 8);
                        g = (byte)((Math.Min(g2 * a, g * a2) + g2 * inv + g * inv2 + 255) >> 8);
                        b = (byte)((Math.Min(b2 * a, b * a2) + b2 * inv + b * inv2 + 255) >> 8);

                        // Only the three colour bytes are written back.
                        firstWindow[currentSession + (3 * i)] = r;
                        firstWindow[currentSession + (3 * i) + 1] = g;
                        firstWindow[currentSession + (3 * i) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// 3-byte opaque destination with one packed ARGB colour as the source for every pixel.
        /// </summary>
        internal override void FreeConfig(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte a, r, g, b, a2, r2, g2, b2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    a2 = (byte)((valuesToken >> 24) & 0xff);
                    r2 = (byte)((valuesToken >> 16) & 0xff);
                    g2 = (byte)((valuesToken >> 8) & 0xff);
                    b2 = (byte)(valuesToken & 0xff);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        r2 = (byte)((r2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        g2 = (byte)((g2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        b2 = (byte)((b2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        a2 = (byte)((a2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        // Same 3-byte stride and fixed opaque alpha as the array-source overload
                        // above.
                        r = firstWindow[currentSession + (3 * i)];
                        g = firstWindow[currentSession + (3 * i) + 1];
                        b = firstWindow[currentSession + (3 * i) + 2];
                        a = 255;

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        r = (byte)((Math.Min(r2 * a, r * a2) + r2 * inv + r * inv2 + 255) >> 8);
                        g = (byte)((Math.Min(g2 * a, g * a2) + g2 * inv + g * inv2 + 255) >> 8);
                        b = (byte)((Math.Min(b2 * a, b * a2) + b2 * inv + b * inv2 + 255) >> 8);

                        firstWindow[currentSession + (3 * i)] = r;
                        firstWindow[currentSession + (3 * i) + 1] = g;
                        firstWindow[currentSession + (3 * i) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Gray variant. The source has 2 bytes per pixel, gray then alpha, and the destination has
        /// 1 gray byte per pixel, treated as opaque. The mask scales source gray and alpha alike,
        /// as in the colour variants.
        /// </summary>
        internal override void OpenDisk(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            // The gray destination is opaque, so a is fixed at 255 and inv is always 0.
            byte a = 255;

            for (var i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    // Source pixels are 2 bytes apart, while destination and coverage pixels are 1
                    // byte apart.
                    var g2 = valuesToken[queryInitialized + (2 * i)];
                    var a2 = valuesToken[queryInitialized + (2 * i) + 1];

                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        g2 = (byte)((g2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        a2 = (byte)((a2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        var g = firstWindow[currentSession + i];

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        // Darken on one channel. Example: g = 200, g2 = 60, a2 = 128 give
                        // min(15300, 25600) + 200·127 = 40700, and adding 255 and shifting gives
                        // 159.
                        g = (byte)((Math.Min(g2 * a, g * a2) + g2 * inv + g * inv2 + 255) >> 8);

                        firstWindow[currentSession + i] = g;
                    }
                }
            }
        }

        /// <summary>
        /// Gray with one colour. valuesToken packs gray in its lowest byte and alpha in the next
        /// byte, unlike the ARGB packing of the other single-colour overloads; higher bytes are
        /// ignored.
        /// </summary>
        internal override void OpenDisk(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte a = 255;

            for (var i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    // These two bytes are read for every pixel and then scaled by that pixel's
                    // coverage below.
                    var g2 = (byte)(valuesToken & 0xff);
                    var a2 = (byte)((valuesToken >> 8) & 0xff);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        g2 = (byte)((g2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        a2 = (byte)((a2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        var g = firstWindow[currentSession + i];

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        // No alpha is written back; the destination stays a single gray byte per
                        // pixel.
                        g = (byte)((Math.Min(g2 * a, g * a2) + g2 * inv + g * inv2 + 255) >> 8);

                        firstWindow[currentSession + i] = g;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Exclusion blending for the ARGB int and 4-byte layouts. Coverage scaling, skipping rules and
    /// the alpha formula match FunctionSettings; only the channel formula differs.
    /// </summary>
    internal class BookmarkService : StoreSettings
    {
        public BookmarkService()
        {
        }

        /// <summary>
        /// Packed ARGB ints; the parameters mean the same as in the FunctionSettings overload of
        /// this shape.
        /// </summary>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            byte a, r, g, b, a2, r2, g2, b2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    a2 = (byte)((valuesToken[queryInitialized + i] >> 24) & 0xff);
                    r2 = (byte)((valuesToken[queryInitialized + i] >> 16) & 0xff);
                    g2 = (byte)((valuesToken[queryInitialized + i] >> 8) & 0xff);
                    b2 = (byte)(valuesToken[queryInitialized + i] & 0xff);

                    // Same premultiplied coverage scaling as darken, so a mask of 128 halves every
                    // source channel.
                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        r2 = (byte)((r2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        g2 = (byte)((g2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        b2 = (byte)((b2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        a2 = (byte)((a2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        a = (byte)((firstWindow[currentSession + i] >> 24) & 0xff);
                        r = (byte)((firstWindow[currentSession + i] >> 16) & 0xff);
                        g = (byte)((firstWindow[currentSession + i] >> 8) & 0xff);
                        b = (byte)(firstWindow[currentSession + i] & 0xff);

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        // Exclusion: s·Da + d·Sa − 2·s·d + s·(255 − Da) + d·(255 − Sa). The alpha
                        // terms cancel, leaving 255·(s + d) − 2·s·d, which stays within 0..65025
                        // for channels in 0..255. The sum is therefore never negative, and after
                        // +255 >> 8 it fits a byte. Example: s = 200 and d = 100 give 76500 −
                        // 40000 = 36500, which becomes 143.
                        r = (byte)((r2 * a + r * a2 - 2 * r2 * r + r2 * inv + r * inv2 + 255) >> 8);
                        g = (byte)((g2 * a + g * a2 - 2 * g2 * g + g2 * inv + g * inv2 + 255) >> 8);
                        b = (byte)((b2 * a + b * a2 - 2 * b2 * b + b2 * inv + b * inv2 + 255) >> 8);
                        // Alpha is again computed after the channels, which still needed the old
                        // value.
                        a = (byte)(a2 + a - ((a2 * a + 255) >> 8));

                        // Same sign-bit packing as the darken int overloads.
                        firstWindow[currentSession + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Exclusion with one packed ARGB colour as the source for every pixel.
        /// </summary>
        internal override void DisableClient(int[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte a, r, g, b, a2, r2, g2, b2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    a2 = (byte)((valuesToken >> 24) & 0xff);
                    r2 = (byte)((valuesToken >> 16) & 0xff);
                    g2 = (byte)((valuesToken >> 8) & 0xff);
                    b2 = (byte)(valuesToken & 0xff);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        r2 = (byte)((r2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        g2 = (byte)((g2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        b2 = (byte)((b2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        a2 = (byte)((a2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                    }

                    // Zero source alpha after scaling leaves the destination unchanged, even
                    // though the exclusion sum would not depend on alpha.
                    if (a2 != 0)
                    {
                        a = (byte)((firstWindow[currentSession + i] >> 24) & 0xff);
                        r = (byte)((firstWindow[currentSession + i] >> 16) & 0xff);
                        g = (byte)((firstWindow[currentSession + i] >> 8) & 0xff);
                        b = (byte)(firstWindow[currentSession + i] & 0xff);

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        r = (byte)((r2 * a + r * a2 - 2 * r2 * r + r2 * inv + r * inv2 + 255) >> 8);
                        g = (byte)((g2 * a + g * a2 - 2 * g2 * g + g2 * inv + g * inv2 + 255) >> 8);
                        b = (byte)((b2 * a + b * a2 - 2 * b2 * b + b2 * inv + b * inv2 + 255) >> 8);
                        a = (byte)(a2 + a - ((a2 * a + 255) >> 8));

                        firstWindow[currentSession + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte R, G, B, A pixels with a stride of 4 in both destination and source, and one
        /// coverage byte per pixel.
        /// </summary>
        internal override void DisableClient(byte[] firstWindow, int currentSession, int valuesMap, byte[] valuesToken, int queryInitialized, byte[] propStoreHeader, int childWrapper)
        {
            byte a, r, g, b, a2, r2, g2, b2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (propStoreHeader[childWrapper + i] != 0)
                {
                    r2 = valuesToken[queryInitialized + (4 * i)];
                    g2 = valuesToken[queryInitialized + (4 * i) + 1];
                    b2 = valuesToken[queryInitialized + (4 * i) + 2];
                    a2 = valuesToken[queryInitialized + (4 * i) + 3];

                    if (propStoreHeader[childWrapper + i] < 255)
                    {
                        r2 = (byte)((r2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        g2 = (byte)((g2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        b2 = (byte)((b2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                        a2 = (byte)((a2 * propStoreHeader[childWrapper + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r = firstWindow[currentSession + (4 * i)];
                        g = firstWindow[currentSession + (4 * i) + 1];
                        b = firstWindow[currentSession + (4 * i) + 2];
                        a = firstWindow[currentSession + (4 * i) + 3];

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        // Two identical channels cancel toward black here; for example s = d = 255
                        // gives 0.
                        r = (byte)((r2 * a + r * a2 - 2 * r2 * r + r2 * inv + r * inv2 + 255) >> 8);
                        g = (byte)((g2 * a + g * a2 - 2 * g2 * g + g2 * inv + g * inv2 + 255) >> 8);
                        b = (byte)((b2 * a + b * a2 - 2 * b2 * b + b2 * inv + b * inv2 + 255) >> 8);
                        a = (byte)(a2 + a - ((a2 * a + 255) >> 8));

                        firstWindow[currentSession + (4 * i)] = r;
                        firstWindow[currentSession + (4 * i) + 1] = g;
                        firstWindow[currentSession + (4 * i) + 2] = b;
                        firstWindow[currentSession + (4 * i) + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte destination with one packed ARGB colour, alpha in its top byte, as the source.
        /// </summary>
        internal override void DisableClient(byte[] firstWindow, int currentSession, int valuesMap, int valuesToken, byte[] queryInitialized, int propStoreHeader)
        {
            byte a, r, g, b, a2, r2, g2, b2;

            for (var i = 0; i < valuesMap; i++)
            {
                if (queryInitialized[propStoreHeader + i] != 0)
                {
                    a2 = (byte)((valuesToken >> 24) & 0xff);
                    r2 = (byte)((valuesToken >> 16) & 0xff);
                    g2 = (byte)((valuesToken >> 8) & 0xff);
                    b2 = (byte)(valuesToken & 0xff);

                    if (queryInitialized[propStoreHeader + i] < 255)
                    {
                        r2 = (byte)((r2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        g2 = (byte)((g2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        b2 = (byte)((b2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                        a2 = (byte)((a2 * queryInitialized[propStoreHeader + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r = firstWindow[currentSession + (4 * i)];
                        g = firstWindow[currentSession + (4 * i) + 1];
                        b = firstWindow[currentSession + (4 * i) + 2];
                        a = firstWindow[currentSession + (4 * i) + 3];

                        byte inv = (byte)(255 - a);
                        byte inv2 = (byte)(255 - a2);

                        r = (byte)((r2 * a + r * a2 - 2 * r2 * r + r2 * inv + r * inv2 + 255) >> 8);
                        g = (byte)((g2 * a + g * a2 - 2 * g2 * g + g2 * inv + g * inv2 + 255) >> 8);
                        b = (byte)((b2 * a + b * a2 - 2 * b2 * b + b2 * inv + b * inv2 + 255) >> 8);
                        a = (byte)(a2 + a - ((a2 * a + 255) >> 8));

                        // Results go back in R, G, B, A byte order at the same positions they were
                        // read from.
                        firstWindow[currentSession + (4 * i)] = r;
                        firstWindow[currentSession + (4 * i) + 1] = g;
                        firstWindow[currentSession + (4 * i) + 2] = b;
                        firstWindow[currentSession + (4 * i) + 3] = a;
                    }
                }
            }
        }
    }
}
