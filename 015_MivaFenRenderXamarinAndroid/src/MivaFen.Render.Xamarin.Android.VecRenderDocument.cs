/*
 * Composites a source over a destination pixel span, pixel by pixel, for several pixel layouts:
 * packed ARGB ints, four bytes per pixel, three bytes per pixel with no alpha, and one byte per
 * pixel. Each method takes a per-pixel 8-bit coverage mask, and the source is either a second span
 * or one packed colour reused for every pixel. A pixel with zero coverage is skipped, partial
 * coverage scales all source channels, and a fully transparent source leaves the destination as it
 * was. Colour channels combine as s + d - s*d on alpha-weighted values, which is the screen
 * formula. Alpha, where present, combines as A + a - A*a.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Represents line dictionary.
    /// </summary>
    internal class LineDictionary : OptionsInfo
    {
        /// <summary>
        /// Initializes a new instance of line dictionary.
        /// </summary>
        public LineDictionary()
        {
        }

        /// <summary>
        /// Blends keywordsInitialized pixels from the ARGB ints in nameHandle, starting at lineID,
        /// into the ARGB ints in logCount, starting at activeCaption. The coverage mask is read
        /// from lastSession starting at generatorID. If the count is zero or negative, the loop
        /// does not run and nothing changes.
        /// </summary>
        internal override void IncreaseControl(int[] logCount, int activeCaption, int keywordsInitialized, int[] nameHandle, int lineID, byte[] lastSession, int generatorID)
        {
            #region local
            byte a, b, c, d, e, f, g, A, r, gr, b1;
            #endregion

            // Index i advances the destination, source and mask by one element each, so all three
            // ranges must hold at least keywordsInitialized entries past their offsets.
            for (int i = 0; i < keywordsInitialized; ++i)
            {
                // A coverage of 0 skips the pixel entirely, so the destination keeps its old
                // value.
                if (lastSession[generatorID + i] != 0)
                {
                    // Unpacks the source as alpha in bits 24–31, red in 16–23, green in 8–15 and
                    // blue in 0–7.
                    A = (byte)((nameHandle[lineID + i] >> 24) & 0xFF);
                    r = (byte)((nameHandle[lineID + i] >> 16) & 0xFF);
                    gr = (byte)((nameHandle[lineID + i] >> 8) & 0xFF);
                    b1 = (byte)((nameHandle[lineID + i]) & 0xFF);

                    // Full coverage (255) needs no scaling. Any other value scales every channel,
                    // alpha included, so partial coverage fades both colour and opacity.
                    if (lastSession[generatorID + i] < 255)
                    {
                        // (x*y + 255) >> 8 approximates x*y/255 in integers. For example, 255*255
                        // gives 65280 >> 8 = 255, and 128*255 gives 32895 >> 8 = 128. The result
                        // is 0 only when x*y is 0.
                        r = (byte)(r * lastSession[generatorID + i] + 0xFF >> 8);
                        gr = (byte)(gr * lastSession[generatorID + i] + 0xFF >> 8);
                        b1 = (byte)(b1 * lastSession[generatorID + i] + 0xFF >> 8);
                        A = (byte)(A * lastSession[generatorID + i] + 0xFF >> 8);
                    }

                    // A nonzero coverage can never scale a nonzero alpha down to 0, because the
                    // +255 rounds any positive product up to at least 1. So this check only skips
                    // a source that was already fully transparent.
                    if (A != 0)
                    {
                        #region local
                        // Weights each source colour channel by its own alpha before blending. For
                        // example, r = 200 and A = 128 give (25600 + 255) >> 8 = 100.
                        byte pr = (byte)(r * A + 255 >> 8);
                        byte pg = (byte)(gr * A + 255 >> 8);
                        byte pb = (byte)(b1 * A + 255 >> 8);
                        #endregion

                        // Unpacks the destination pixel with the same ARGB bit layout as the
                        // source.
                        a = (byte)((logCount[activeCaption + i] >> 24) & 0xFF);
                        b = (byte)((logCount[activeCaption + i] >> 16) & 0xFF);
                        c = (byte)((logCount[activeCaption + i] >> 8) & 0xFF);
                        d = (byte)(logCount[activeCaption + i] & 0xFF);
                        // Weights the destination colour by the destination alpha, so both sides
                        // enter the blend on the same alpha-weighted scale.
                        e = (byte)(b * a + 255 >> 8);
                        f = (byte)(c * a + 255 >> 8);
                        g = (byte)(d * a + 255 >> 8);
                        // Computes pr + e - pr*e/255 per channel. For example, pr = 200 and e =
                        // 100 give 300 - (20255 >> 8 = 79) = 221. The result is never darker than
                        // either input.
                        b = (byte)(pr + e - (pr * e + 255 >> 8));
                        c = (byte)(pg + f - (pg * f + 255 >> 8));
                        d = (byte)(pb + g - (pb * g + 255 >> 8));
                        // The new alpha is the union of the two opacities. For example, A = 128
                        // and a = 128 give 256 - (16639 >> 8 = 64) = 192.
                        a = (byte)(A + a - (A * a + 255 >> 8));

                        // Repacks into the same bit layout. An alpha of 128 or more sets the sign
                        // bit of the int, which is expected for this format.
                        logCount[activeCaption + i] = a << 24 | b << 16 | c << 8 | d;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array-source ARGB overload, but with one packed ARGB colour in
        /// nameHandle used for every pixel. Here the mask is lineID, starting at lastSession.
        /// </summary>
        internal override void IncreaseControl(int[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
        {
            #region local
            byte a, b, c, d, e, f, g, A, r, gr, b1;
            #endregion

            for (int i = 0; i < keywordsInitialized; ++i)
            {
                if (lineID[lastSession + i] != 0)
                {
                    // The colour is unpacked again on each iteration because the coverage scaling
                    // below overwrites these locals per pixel.
                    A = (byte)((nameHandle >> 24) & 0xFF);
                    r = (byte)((nameHandle >> 16) & 0xFF);
                    gr = (byte)((nameHandle >> 8) & 0xFF);
                    b1 = (byte)((nameHandle) & 0xFF);

                    if (lineID[lastSession + i] < 255)
                    {
                        r = (byte)(r * lineID[lastSession + i] + 0xFF >> 8);
                        gr = (byte)(gr * lineID[lastSession + i] + 0xFF >> 8);
                        b1 = (byte)(b1 * lineID[lastSession + i] + 0xFF >> 8);
                        A = (byte)(A * lineID[lastSession + i] + 0xFF >> 8);
                    }

                    if (A != 0)
                    {
                        #region local
                        byte pr = (byte)(r * A + 255 >> 8);
                        byte pg = (byte)(gr * A + 255 >> 8);
                        byte pb = (byte)(b1 * A + 255 >> 8);
                        #endregion

                        a = (byte)((logCount[activeCaption + i] >> 24) & 0xFF);
                        b = (byte)((logCount[activeCaption + i] >> 16) & 0xFF);
                        c = (byte)((logCount[activeCaption + i] >> 8) & 0xFF);
                        d = (byte)(logCount[activeCaption + i] & 0xFF);
                        e = (byte)(b * a + 255 >> 8);
                        f = (byte)(c * a + 255 >> 8);
                        g = (byte)(d * a + 255 >> 8);
                        b = (byte)(pr + e - (pr * e + 255 >> 8));
                        c = (byte)(pg + f - (pg * f + 255 >> 8));
                        d = (byte)(pb + g - (pb * g + 255 >> 8));
                        a = (byte)(A + a - (A * a + 255 >> 8));

                        logCount[activeCaption + i] = a << 24 | b << 16 | c << 8 | d;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the ARGB blend. Both source and destination use four bytes per pixel,
        /// so their offsets advance by i*4 while the mask advances by i.
        /// </summary>
        internal override void IncreaseControl(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, int lineID, byte[] lastSession, int generatorID)
        {
            #region local
            byte a, b, c, d, e, f, g, A, r, gr, b1;
            #endregion

            for (int i = 0; i < keywordsInitialized; ++i)
            {
                if (lastSession[generatorID + i] != 0)
                {
                    // Byte order within each source pixel is red, green, blue, then alpha at +3.
                    r = nameHandle[lineID + i * 4];
                    gr = nameHandle[lineID + i * 4 + 1];
                    b1 = nameHandle[lineID + i * 4 + 2];
                    A = nameHandle[lineID + i * 4 + 3];

                    if (lastSession[generatorID + i] < 255)
                    {
                        r = (byte)(r * lastSession[generatorID + i] + 0xFF >> 8);
                        gr = (byte)(gr * lastSession[generatorID + i] + 0xFF >> 8);
                        b1 = (byte)(b1 * lastSession[generatorID + i] + 0xFF >> 8);
                        A = (byte)(A * lastSession[generatorID + i] + 0xFF >> 8);
                    }

                    if (A != 0)
                    {
                        #region local
                        byte pr = (byte)(r * A + 255 >> 8);
                        byte pg = (byte)(gr * A + 255 >> 8);
                        byte pb = (byte)(b1 * A + 255 >> 8);
                        #endregion

                        // The destination uses the same byte order as the source, and results are
                        // written back in that order.
                        b = logCount[activeCaption + i * 4];
                        c = logCount[activeCaption + i * 4 + 1];
                        d = logCount[activeCaption + i * 4 + 2];
                        a = logCount[activeCaption + i * 4 + 3];
                        e = (byte)(b * a + 255 >> 8);
                        f = (byte)(c * a + 255 >> 8);
                        g = (byte)(d * a + 255 >> 8);
                        b = (byte)(pr + e - (pr * e + 255 >> 8));
                        c = (byte)(pg + f - (pg * f + 255 >> 8));
                        d = (byte)(pb + g - (pb * g + 255 >> 8));
                        a = (byte)(A + a - (A * a + 255 >> 8));

                        logCount[activeCaption + i * 4] = b;
                        logCount[activeCaption + i * 4 + 1] = c;
                        logCount[activeCaption + i * 4 + 2] = d;
                        logCount[activeCaption + i * 4 + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte-per-pixel destination blended with a single packed ARGB colour. The colour is
        /// unpacked from int bits while the destination is read as bytes in red, green, blue, alpha
        /// order.
        /// </summary>
        internal override void IncreaseControl(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
        {
            #region local
            byte a, b, c, d, e, f, g, A, r, gr, b1;
            #endregion

            for (int i = 0; i < keywordsInitialized; ++i)
            {
                if (lineID[lastSession + i] != 0)
                {
                    // The int colour keeps alpha in the top byte, whereas the destination stores
                    // alpha last. The two layouts are matched up explicitly here.
                    A = (byte)((nameHandle >> 24) & 0xFF);
                    r = (byte)((nameHandle >> 16) & 0xFF);
                    gr = (byte)((nameHandle >> 8) & 0xFF);
                    b1 = (byte)((nameHandle) & 0xFF);

                    if (lineID[lastSession + i] < 255)
                    {
                        r = (byte)(r * lineID[lastSession + i] + 0xFF >> 8);
                        gr = (byte)(gr * lineID[lastSession + i] + 0xFF >> 8);
                        b1 = (byte)(b1 * lineID[lastSession + i] + 0xFF >> 8);
                        A = (byte)(A * lineID[lastSession + i] + 0xFF >> 8);
                    }

                    if (A != 0)
                    {
                        #region local
                        byte pr = (byte)(r * A + 255 >> 8);
                        byte pg = (byte)(gr * A + 255 >> 8);
                        byte pb = (byte)(b1 * A + 255 >> 8);
                        #endregion

                        b = logCount[activeCaption + i * 4];
                        c = logCount[activeCaption + i * 4 + 1];
                        d = logCount[activeCaption + i * 4 + 2];
                        a = logCount[activeCaption + i * 4 + 3];
                        e = (byte)(b * a + 255 >> 8);
                        f = (byte)(c * a + 255 >> 8);
                        g = (byte)(d * a + 255 >> 8);
                        b = (byte)(pr + e - (pr * e + 255 >> 8));
                        c = (byte)(pg + f - (pg * f + 255 >> 8));
                        d = (byte)(pb + g - (pb * g + 255 >> 8));
                        a = (byte)(A + a - (A * a + 255 >> 8));

                        logCount[activeCaption + i * 4] = b;
                        logCount[activeCaption + i * 4 + 1] = c;
                        logCount[activeCaption + i * 4 + 2] = d;
                        logCount[activeCaption + i * 4 + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Print picture for destination.
        /// </summary>
        internal override void PrintTeltanex(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, int lineID, byte[] lastSession, int generatorID)
        {
            #region local
            // The destination has no alpha channel, so it is treated as opaque. With a = 255,
            // (b*255 + 255) >> 8 returns b exactly for every byte from 0 to 255, so e, f and g
            // equal the stored channels.
            byte a = 0xFF;
            byte b, c, d, e, f, g, A, r, gr, b1;
            #endregion

            for (int i = 0; i < keywordsInitialized; ++i)
            {
                if (lastSession[generatorID + i] != 0)
                {
                    r = nameHandle[lineID + i * 4];
                    gr = nameHandle[lineID + i * 4 + 1];
                    b1 = nameHandle[lineID + i * 4 + 2];
                    A = nameHandle[lineID + i * 4 + 3];

                    if (lastSession[generatorID + i] < 255)
                    {
                        r = (byte)(r * lastSession[generatorID + i] + 0xFF >> 8);
                        gr = (byte)(gr * lastSession[generatorID + i] + 0xFF >> 8);
                        b1 = (byte)(b1 * lastSession[generatorID + i] + 0xFF >> 8);
                        A = (byte)(A * lastSession[generatorID + i] + 0xFF >> 8);
                    }

                    if (A != 0)
                    {
                        #region local
                        byte pr = (byte)(r * A + 255 >> 8);
                        byte pg = (byte)(gr * A + 255 >> 8);
                        byte pb = (byte)(b1 * A + 255 >> 8);
                        #endregion

                        // The destination is three bytes per pixel (i*3), while the source is
                        // still four bytes per pixel (i*4). Each pointer must advance by its own
                        // stride.
                        b = logCount[activeCaption + i * 3];
                        c = logCount[activeCaption + i * 3 + 1];
                        d = logCount[activeCaption + i * 3 + 2];
                        // These lines keep the same form as the alpha-weighting step in the
                        // four-channel methods, but with a = 255 they leave the values unchanged.
                        e = (byte)(b * a + 255 >> 8);
                        f = (byte)(c * a + 255 >> 8);
                        g = (byte)(d * a + 255 >> 8);
                        // Only the colour channels are blended and stored; no alpha is written for
                        // a three-byte destination.
                        b = (byte)(pr + e - (pr * e + 255 >> 8));
                        c = (byte)(pg + f - (pg * f + 255 >> 8));
                        d = (byte)(pb + g - (pb * g + 255 >> 8));

                        logCount[activeCaption + i * 3] = b;
                        logCount[activeCaption + i * 3 + 1] = c;
                        logCount[activeCaption + i * 3 + 2] = d;
                    }
                }
            }
        }

        /// <summary>
        /// Print picture for destination.
        /// </summary>
        internal override void PrintTeltanex(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
        {
            #region local
            // Single-colour variant of the three-byte blend. The colour comes from an ARGB int and
            // the destination is again treated as fully opaque.
            byte a = 0xFF;
            byte b, c, d, e, f, g, A, r, gr, b1;
            #endregion

            for (int i = 0; i < keywordsInitialized; ++i)
            {
                if (lineID[lastSession + i] != 0)
                {
                    A = (byte)((nameHandle >> 24) & 0xFF);
                    r = (byte)((nameHandle >> 16) & 0xFF);
                    gr = (byte)((nameHandle >> 8) & 0xFF);
                    b1 = (byte)((nameHandle) & 0xFF);

                    if (lineID[lastSession + i] < 255)
                    {
                        r = (byte)(r * lineID[lastSession + i] + 0xFF >> 8);
                        gr = (byte)(gr * lineID[lastSession + i] + 0xFF >> 8);
                        b1 = (byte)(b1 * lineID[lastSession + i] + 0xFF >> 8);
                        A = (byte)(A * lineID[lastSession + i] + 0xFF >> 8);
                    }

                    if (A != 0)
                    {
                        #region local
                        byte pr = (byte)(r * A + 255 >> 8);
                        byte pg = (byte)(gr * A + 255 >> 8);
                        byte pb = (byte)(b1 * A + 255 >> 8);
                        #endregion

                        // Destination bytes are read at i*3, with the mask in lineID at
                        // lastSession + i, exactly as in the array-source variant.
                        b = logCount[activeCaption + i * 3];
                        c = logCount[activeCaption + i * 3 + 1];
                        d = logCount[activeCaption + i * 3 + 2];
                        e = (byte)(b * a + 255 >> 8);
                        f = (byte)(c * a + 255 >> 8);
                        g = (byte)(d * a + 255 >> 8);
                        b = (byte)(pr + e - (pr * e + 255 >> 8));
                        c = (byte)(pg + f - (pg * f + 255 >> 8));
                        d = (byte)(pb + g - (pb * g + 255 >> 8));

                        logCount[activeCaption + i * 3] = b;
                        logCount[activeCaption + i * 3 + 1] = c;
                        logCount[activeCaption + i * 3 + 2] = d;
                    }
                }
            }
        }

        /// <summary>
        /// A opacity method applied to source and destination pictures.
        /// </summary>
        internal override void AttachSelection(byte[] logCount, int activeCaption, int keywordsInitialized, byte[] nameHandle, int lineID, byte[] lastSession, int generatorID)
        {
            #region local
            // Single-channel destination, one byte per pixel, treated as opaque like the
            // three-byte methods. The source is two bytes per pixel: a value followed by its
            // alpha.
            byte a = 0xFF;
            byte b, c, d, e;
            #endregion

            for (int i = 0; i < keywordsInitialized; ++i)
            {
                if (lastSession[generatorID + i] != 0)
                {
                    // In each two-byte source pixel, e is the value at +0 and d is its alpha at
                    // +1. The mask scales both when coverage is below 255.
                    e = nameHandle[lineID + i * 2];
                    d = nameHandle[lineID + i * 2 + 1];

                    if (lastSession[generatorID + i] < 255)
                    {
                        e = (byte)(e * lastSession[generatorID + i] + 0xFF >> 8);
                        d = (byte)(d * lastSession[generatorID + i] + 0xFF >> 8);
                    }

                    // d plays the role of alpha here, so a transparent source pixel is skipped.
                    if (d != 0)
                    {
                        #region local
                        // The source value is weighted by its alpha, then screen-blended into the
                        // destination byte. The destination's own weighting by a = 255 leaves it
                        // unchanged.
                        byte pr = (byte)(e * d + 255 >> 8);
                        #endregion

                        b = logCount[activeCaption + i];
                        c = (byte)(b * a + 255 >> 8);
                        b = (byte)(pr + c - (pr * c + 255 >> 8));

                        logCount[activeCaption + i] = b;
                    }
                }
            }
        }

        /// <summary>
        /// A opacity method applied to source and destination pictures.
        /// </summary>
        internal override void AttachSelection(byte[] logCount, int activeCaption, int keywordsInitialized, int nameHandle, byte[] lineID, int lastSession)
        {
            #region local
            // Single-value variant of the one-byte blend, with the same screen formula and an
            // opaque destination.
            byte a = 0xFF;
            byte b, c, d, e;
            #endregion

            for (int i = 0; i < keywordsInitialized; ++i)
            {
                if (lineID[lastSession + i] != 0)
                {
                    // Only the low 16 bits of the int are used: bits 8–15 hold the alpha and bits
                    // 0–7 hold the value. The upper two bytes are ignored.
                    d = (byte)((nameHandle >> 8) & 0xFF);
                    e = (byte)((nameHandle) & 0xFF);

                    if (lineID[lastSession + i] < 255)
                    {
                        e = (byte)(e * lineID[lastSession + i] + 0xFF >> 8);
                        d = (byte)(d * lineID[lastSession + i] + 0xFF >> 8);
                    }

                    if (d != 0)
                    {
                        #region local
                        // For example, e = 200 and d = 255 give pr = 200. With a destination byte
                        // of 50, the stored result is 250 - (10255 >> 8 = 40) = 210.
                        byte pr = (byte)(e * d + 255 >> 8);
                        #endregion

                        b = logCount[activeCaption + i];
                        c = (byte)(b * a + 255 >> 8);
                        b = (byte)(pr + c - (pr * c + 255 >> 8));

                        logCount[activeCaption + i] = b;
                    }
                }
            }
        }
    }
}
