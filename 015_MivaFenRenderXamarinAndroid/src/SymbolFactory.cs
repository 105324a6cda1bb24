/*
 * Composites a run of source pixels onto a destination buffer in place with a screen blend in
 * 8-bit integer arithmetic. For each pixel the source is scaled by a coverage byte, premultiplied
 * by its alpha and combined with the premultiplied destination as c + d − c·d/255, where every
 * x·y/255 is computed as (x·y + 255) >> 8. Each method skips a pixel whose coverage is 0 or whose
 * scaled source weight is 0, and leaves that destination pixel as it was. The EnableMenu overloads
 * work on packed ARGB ints or 4-byte R, G, B, A buffers and store straight colour with alpha.
 * SelectQueue writes 3-byte colour treated as opaque, and UpdateCondition blends a
 * value-and-weight pair into one byte per pixel. Each shape has one variant with a per-pixel
 * source array and one with a single packed colour.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds no fields, so each blend method depends only on its arguments and calls may come in
    /// any order.
    /// </summary>
    internal class SymbolFactory : DockingPaneOptions
    {
        public SymbolFactory()
        {
        }

        #region DockingLink Mask Functions

        /// <summary>
        /// Blends lastCaption packed ARGB pixels from windowEnabled (from index lineHeader) into
        /// reasonCount (from index nextNames), each weighted by the coverage byte at
        /// generatorPosition[parentVariable + i]; all three runs share the index i, so each must
        /// hold lastCaption entries past its offset.
        /// </summary>
        internal override void EnableMenu(int[] reasonCount, int nextNames, int lastCaption,
                                   int[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
        {
            // Capital S and D bytes hold straight source and destination channels; lower-case c
            // and d hold their premultiplied colour.
            byte Da, Dr, Dg, Db, Sa, Sr, Sg, Sb;
            byte cr, cg, cb, dr, dg, db;

            for (int i = 0; i < lastCaption; i++)
            {
                // A coverage of 0 means the pixel is not touched at all, not even read.
                if (generatorPosition[parentVariable + i] != 0)
                {
                    // The packed layout puts alpha in bits 24–31, then red, green and blue; the &
                    // 0xFF removes the sign bits that the arithmetic shift copies in when an alpha
                    // of 128 or more makes the int negative.
                    Sa = (byte)((windowEnabled[lineHeader + i] >> 24) & 0xFF);
                    Sr = (byte)((windowEnabled[lineHeader + i] >> 16) & 0xFF);
                    Sg = (byte)((windowEnabled[lineHeader + i] >> 8) & 0xFF);
                    Sb = (byte)(windowEnabled[lineHeader + i] & 0xFF);

                    // Coverage 255 keeps the source as is; below that all four channels scale,
                    // e.g. alpha 255 at coverage 128 gives (255·128 + 255) >> 8 = 128. The + 0xFF
                    // rounds up, so a non-zero product never drops to 0, and Sa ends at 0 only if
                    // it started at 0.
                    if (generatorPosition[parentVariable + i] < 0xFF)
                    {
                        Sr = (byte)((Sr * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        Sg = (byte)((Sg * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        Sb = (byte)((Sb * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        Sa = (byte)((Sa * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                    }

                    // A transparent source would leave the destination unchanged, so the pixel is
                    // skipped; keeping Sa non-zero also keeps the later division by the blended
                    // alpha away from zero.
                    if (Sa != 0)
                    {
                        // Premultiplies source colour by the coverage-scaled alpha, e.g. Sr = 200
                        // with Sa = 128 gives (25600 + 255) >> 8 = 100.
                        cr = (byte)((Sr * Sa + 0xFF) >> 8);
                        cg = (byte)((Sg * Sa + 0xFF) >> 8);
                        cb = (byte)((Sb * Sa + 0xFF) >> 8);

                        Da = (byte)((reasonCount[nextNames + i] >> 24) & 0xFF);
                        Dr = (byte)((reasonCount[nextNames + i] >> 16) & 0xFF);
                        Dg = (byte)((reasonCount[nextNames + i] >> 8) & 0xFF);
                        Db = (byte)(reasonCount[nextNames + i] & 0xFF);

                        // The stored destination is straight colour, so it is premultiplied by its
                        // own alpha before the two are combined.
                        dr = (byte)((Dr * Da + 0xFF) >> 8);
                        dg = (byte)((Dg * Da + 0xFF) >> 8);
                        db = (byte)((Db * Da + 0xFF) >> 8);

                        // Screen on premultiplied channels, e.g. cr = dr = 128 gives 128 + 128 −
                        // ((16384 + 255) >> 8) = 256 − 64 = 192.
                        Dr = (byte)(cr + dr - ((cr * dr + 0xFF) >> 8));
                        Dg = (byte)(cg + dg - ((cg * dg + 0xFF) >> 8));
                        Db = (byte)(cb + db - ((cb * db + 0xFF) >> 8));
                        // The alpha union Sa + Da − Sa·Da/255 is never below Sa, because the
                        // rounded product never exceeds Da; with Sa at least 1, the three
                        // divisions below cannot hit zero. Sa = 128 over Da = 0 gives 128.
                        Da = (byte)(Sa + Da - ((Sa * Da + 0xFF) >> 8));
                        // Divides the premultiplied result back to straight colour; Min caps the
                        // quotient at 255 should a rounded channel exceed the blended alpha.
                        Dr = (byte)System.Math.Min(255, Dr * 255 / Da);
                        Dg = (byte)System.Math.Min(255, Dg * 255 / Da);
                        Db = (byte)System.Math.Min(255, Db * 255 / Da);

                        // The result, divided back by its alpha, is stored as straight colour in
                        // the packed layout, which is what the next blend reads.
                        reasonCount[nextNames + i] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB colour for every pixel: windowEnabled is that colour,
        /// lineHeader the coverage array and generatorPosition its offset, while reasonCount and
        /// nextNames stay the packed destination.
        /// </summary>
        internal override void EnableMenu(int[] reasonCount, int nextNames, int lastCaption,
                                   int windowEnabled, byte[] lineHeader, int generatorPosition)
        {
            byte Da, Dr, Dg, Db, Sa, Sr, Sg, Sb;
            byte cr, cg, cb, dr, dg, db;

            for (int i = 0; i < lastCaption; i++)
            {
                if (lineHeader[generatorPosition + i] != 0)
                {
                    // The colour is unpacked again on every pixel because the coverage scaling
                    // below overwrites these bytes; moving this out of the loop would carry one
                    // pixel's scaling into the next.
                    Sa = (byte)((windowEnabled >> 24) & 0xFF);
                    Sr = (byte)((windowEnabled >> 16) & 0xFF);
                    Sg = (byte)((windowEnabled >> 8) & 0xFF);
                    Sb = (byte)(windowEnabled & 0xFF);

                    if (lineHeader[generatorPosition + i] < 0xFF)
                    {
                        Sr = (byte)((Sr * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        Sg = (byte)((Sg * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        Sb = (byte)((Sb * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        Sa = (byte)((Sa * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                    }

                    if (Sa != 0)
                    {
                        cr = (byte)((Sr * Sa + 0xFF) >> 8);
                        cg = (byte)((Sg * Sa + 0xFF) >> 8);
                        cb = (byte)((Sb * Sa + 0xFF) >> 8);

                        Da = (byte)((reasonCount[nextNames + i] >> 24) & 0xFF);
                        Dr = (byte)((reasonCount[nextNames + i] >> 16) & 0xFF);
                        Dg = (byte)((reasonCount[nextNames + i] >> 8) & 0xFF);
                        Db = (byte)(reasonCount[nextNames + i] & 0xFF);

                        dr = (byte)((Dr * Da + 0xFF) >> 8);
                        dg = (byte)((Dg * Da + 0xFF) >> 8);
                        db = (byte)((Db * Da + 0xFF) >> 8);

                        Dr = (byte)(cr + dr - ((cr * dr + 0xFF) >> 8));
                        Dg = (byte)(cg + dg - ((cg * dg + 0xFF) >> 8));
                        Db = (byte)(cb + db - ((cb * db + 0xFF) >> 8));
                        Da = (byte)(Sa + Da - ((Sa * Da + 0xFF) >> 8));
                        Dr = (byte)System.Math.Min(255, Dr * 255 / Da);
                        Dg = (byte)System.Math.Min(255, Dg * 255 / Da);
                        Db = (byte)System.Math.Min(255, Db * 255 / Da);

                        reasonCount[nextNames + i] = (Da << 24) + (Dr << 16) + (Dg << 8) + Db;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form: source and destination hold 4 bytes per pixel in R, G, B, A order, so
        /// pixel i starts at offset + 4·i, while coverage stays one byte per pixel at
        /// parentVariable + i.
        /// </summary>
        internal override void EnableMenu(byte[] reasonCount, int nextNames, int lastCaption,
                                   byte[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
        {
            byte Da, Dr, Dg, Db, Sa, Sr, Sg, Sb;
            byte cr, cg, cb, dr, dg, db;

            for (int i = 0; i < lastCaption; i++)
            {
                if (generatorPosition[parentVariable + i] != 0)
                {
                    Sr = windowEnabled[lineHeader + 4 * i];
                    Sg = windowEnabled[lineHeader + 4 * i + 1];
                    Sb = windowEnabled[lineHeader + 4 * i + 2];
                    Sa = windowEnabled[lineHeader + 4 * i + 3];

                    if (generatorPosition[parentVariable + i] < 0xFF)
                    {
                        Sr = (byte)((Sr * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        Sg = (byte)((Sg * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        Sb = (byte)((Sb * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        Sa = (byte)((Sa * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                    }

                    if (Sa != 0)
                    {
                        cr = (byte)((Sr * Sa + 0xFF) >> 8);
                        cg = (byte)((Sg * Sa + 0xFF) >> 8);
                        cb = (byte)((Sb * Sa + 0xFF) >> 8);

                        // Alpha is the fourth byte here, not the top bits as in the packed int
                        // layout.
                        Dr = reasonCount[nextNames + 4 * i];
                        Dg = reasonCount[nextNames + 4 * i + 1];
                        Db = reasonCount[nextNames + 4 * i + 2];
                        Da = reasonCount[nextNames + 4 * i + 3];

                        dr = (byte)((Dr * Da + 0xFF) >> 8);
                        dg = (byte)((Dg * Da + 0xFF) >> 8);
                        db = (byte)((Db * Da + 0xFF) >> 8);

                        Dr = (byte)(cr + dr - ((cr * dr + 0xFF) >> 8));
                        Dg = (byte)(cg + dg - ((cg * dg + 0xFF) >> 8));
                        Db = (byte)(cb + db - ((cb * db + 0xFF) >> 8));
                        Da = (byte)(Sa + Da - ((Sa * Da + 0xFF) >> 8));
                        Dr = (byte)System.Math.Min(255, Dr * 255 / Da);
                        Dg = (byte)System.Math.Min(255, Dg * 255 / Da);
                        Db = (byte)System.Math.Min(255, Db * 255 / Da);

                        // Writes straight colour and the blended alpha back into the same four
                        // bytes it read.
                        reasonCount[nextNames + 4 * i] = Dr;
                        reasonCount[nextNames + 4 * i + 1] = Dg;
                        reasonCount[nextNames + 4 * i + 2] = Db;
                        reasonCount[nextNames + 4 * i + 3] = Da;
                    }
                }
            }
        }

        /// <summary>
        /// Packed ARGB colour into a 4-byte R, G, B, A buffer: the colour's red, green, blue and
        /// alpha bits feed bytes 0, 1, 2 and 3 of each pixel.
        /// </summary>
        internal override void EnableMenu(byte[] reasonCount, int nextNames, int lastCaption,
                                   int windowEnabled, byte[] lineHeader, int generatorPosition)
        {
            byte Da, Dr, Dg, Db, Sa, Sr, Sg, Sb;
            byte cr, cg, cb, dr, dg, db;

            for (int i = 0; i < lastCaption; i++)
            {
                if (lineHeader[generatorPosition + i] != 0)
                {
                    // Unpacked per pixel for the same reason as in the packed-int variant: the
                    // coverage step rewrites these bytes.
                    Sa = (byte)((windowEnabled >> 24) & 0xFF);
                    Sr = (byte)((windowEnabled >> 16) & 0xFF);
                    Sg = (byte)((windowEnabled >> 8) & 0xFF);
                    Sb = (byte)(windowEnabled & 0xFF);

                    if (lineHeader[generatorPosition + i] < 0xFF)
                    {
                        Sr = (byte)((Sr * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        Sg = (byte)((Sg * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        Sb = (byte)((Sb * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        Sa = (byte)((Sa * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                    }

                    if (Sa != 0)
                    {
                        cr = (byte)((Sr * Sa + 0xFF) >> 8);
                        cg = (byte)((Sg * Sa + 0xFF) >> 8);
                        cb = (byte)((Sb * Sa + 0xFF) >> 8);

                        Dr = reasonCount[nextNames + 4 * i];
                        Dg = reasonCount[nextNames + 4 * i + 1];
                        Db = reasonCount[nextNames + 4 * i + 2];
                        Da = reasonCount[nextNames + 4 * i + 3];

                        dr = (byte)((Dr * Da + 0xFF) >> 8);
                        dg = (byte)((Dg * Da + 0xFF) >> 8);
                        db = (byte)((Db * Da + 0xFF) >> 8);

                        Dr = (byte)(cr + dr - ((cr * dr + 0xFF) >> 8));
                        Dg = (byte)(cg + dg - ((cg * dg + 0xFF) >> 8));
                        Db = (byte)(cb + db - ((cb * db + 0xFF) >> 8));
                        Da = (byte)(Sa + Da - ((Sa * Da + 0xFF) >> 8));
                        Dr = (byte)System.Math.Min(255, Dr * 255 / Da);
                        Dg = (byte)System.Math.Min(255, Dg * 255 / Da);
                        Db = (byte)System.Math.Min(255, Db * 255 / Da);

                        reasonCount[nextNames + 4 * i] = Dr;
                        reasonCount[nextNames + 4 * i + 1] = Dg;
                        reasonCount[nextNames + 4 * i + 2] = Db;
                        reasonCount[nextNames + 4 * i + 3] = Da;
                    }
                }
            }
        }

        // uses no memory
        internal override void SelectQueue(byte[] reasonCount, int nextNames, int lastCaption,
                         byte[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
        {
            // Blends a 4-byte R, G, B, A source from lineHeader + 4·i into a 3-byte R, G, B
            // destination at nextNames + 3·i, with coverage at parentVariable + i; the destination
            // has no alpha to read or write.
            byte Dr, Dg, Db, Sa, Sr, Sg, Sb;
            byte cr, cg, cb, dr, dg, db;
            // The destination counts as fully opaque: (D·255 + 255) >> 8 returns D for every byte
            // value, e.g. 128 gives 32895 >> 8 = 128, so premultiplying leaves it unchanged.
            byte Sopa = 0xFF;

            for (int i = 0; i < lastCaption; i++)
            {
                if (generatorPosition[parentVariable + i] != 0)
                {
                    Sr = windowEnabled[lineHeader + 4 * i];
                    Sg = windowEnabled[lineHeader + 4 * i + 1];
                    Sb = windowEnabled[lineHeader + 4 * i + 2];
                    Sa = windowEnabled[lineHeader + 4 * i + 3];

                    if (generatorPosition[parentVariable + i] < 0xFF)
                    {
                        Sr = (byte)((Sr * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        Sg = (byte)((Sg * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        Sb = (byte)((Sb * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        Sa = (byte)((Sa * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                    }

                    if (Sa != 0)
                    {
                        cr = (byte)((Sr * Sa + 0xFF) >> 8);
                        cg = (byte)((Sg * Sa + 0xFF) >> 8);
                        cb = (byte)((Sb * Sa + 0xFF) >> 8);

                        Dr = reasonCount[nextNames + 3 * i];
                        Dg = reasonCount[nextNames + 3 * i + 1];
                        Db = reasonCount[nextNames + 3 * i + 2];

                        dr = (byte)((Dr * Sopa + 0xFF) >> 8);
                        dg = (byte)((Dg * Sopa + 0xFF) >> 8);
                        db = (byte)((Db * Sopa + 0xFF) >> 8);

                        // With an opaque destination the screen result is already straight colour,
                        // so it is stored without the division by alpha that the four-channel
                        // variants need.
                        Dr = (byte)(cr + dr - ((cr * dr + 0xFF) >> 8));
                        Dg = (byte)(cg + dg - ((cg * dg + 0xFF) >> 8));
                        Db = (byte)(cb + db - ((cb * db + 0xFF) >> 8));

                        reasonCount[nextNames + 3 * i] = Dr;
                        reasonCount[nextNames + 3 * i + 1] = Dg;
                        reasonCount[nextNames + 3 * i + 2] = Db;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour into a 3-byte R, G, B destination; lineHeader holds the
        /// coverage bytes, read from index generatorPosition.
        /// </summary>
        internal override void SelectQueue(byte[] reasonCount, int nextNames, int lastCaption,
                         int windowEnabled, byte[] lineHeader, int generatorPosition)
        {
            byte Dr, Dg, Db, Sa, Sr, Sg, Sb;
            byte cr, cg, cb, dr, dg, db;
            byte Sopa = 0xFF;

            for (int i = 0; i < lastCaption; i++)
            {
                if (lineHeader[generatorPosition + i] != 0)
                {
                    Sa = (byte)((windowEnabled >> 24) & 0xFF);
                    Sr = (byte)((windowEnabled >> 16) & 0xFF);
                    Sg = (byte)((windowEnabled >> 8) & 0xFF);
                    Sb = (byte)(windowEnabled & 0xFF);

                    if (lineHeader[generatorPosition + i] < 0xFF)
                    {
                        Sr = (byte)((Sr * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        Sg = (byte)((Sg * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        Sb = (byte)((Sb * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        Sa = (byte)((Sa * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                    }

                    if (Sa != 0)
                    {
                        cr = (byte)((Sr * Sa + 0xFF) >> 8);
                        cg = (byte)((Sg * Sa + 0xFF) >> 8);
                        cb = (byte)((Sb * Sa + 0xFF) >> 8);

                        Dr = reasonCount[nextNames + 3 * i];
                        Dg = reasonCount[nextNames + 3 * i + 1];
                        Db = reasonCount[nextNames + 3 * i + 2];

                        dr = (byte)((Dr * Sopa + 0xFF) >> 8);
                        dg = (byte)((Dg * Sopa + 0xFF) >> 8);
                        db = (byte)((Db * Sopa + 0xFF) >> 8);

                        Dr = (byte)(cr + dr - ((cr * dr + 0xFF) >> 8));
                        Dg = (byte)(cg + dg - ((cg * dg + 0xFF) >> 8));
                        Db = (byte)(cb + db - ((cb * db + 0xFF) >> 8));

                        reasonCount[nextNames + 3 * i] = Dr;
                        reasonCount[nextNames + 3 * i + 1] = Dg;
                        reasonCount[nextNames + 3 * i + 2] = Db;
                    }
                }
            }
        }

        // uses no memory
        internal override void UpdateCondition(byte[] reasonCount, int nextNames, int lastCaption,
                         byte[] windowEnabled, int lineHeader, byte[] generatorPosition, int parentVariable)
        {
            // Blends a two-byte-per-pixel source at lineHeader + 2·i into a one-byte-per-pixel
            // destination at nextNames + i: the first byte Sr is the value and the second, Sg,
            // weights it the way alpha does in the colour methods.
            byte Dr, Sr, Sg;
            byte ca, cr;
            byte Sopa = 0xFF;

            for (int i = 0; i < lastCaption; i++)
            {
                if (generatorPosition[parentVariable + i] != 0)
                {
                    Sr = windowEnabled[lineHeader + 2 * i];
                    Sg = windowEnabled[lineHeader + 2 * i + 1];

                    if (generatorPosition[parentVariable + i] < 0xFF)
                    {
                        Sr = (byte)((Sr * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                        Sg = (byte)((Sg * generatorPosition[parentVariable + i] + 0xFF) >> 8);
                    }

                    // A zero weight after coverage scaling leaves the destination byte unchanged.
                    if (Sg != 0)
                    {
                        cr = (byte)((Sr * Sg + 0xFF) >> 8);

                        Dr = reasonCount[nextNames + i];

                        // The opaque premultiply returns Dr itself, so the result is cr + Dr −
                        // cr·Dr/255, e.g. cr = 64 and Dr = 128 give 64 + 128 − 32 = 160.
                        ca = (byte)((Dr * Sopa + 0xFF) >> 8);

                        Dr = (byte)(cr + ca - ((cr * ca + 0xFF) >> 8));

                        reasonCount[nextNames + i] = Dr;
                    }
                }
            }
        }

        // uses no memory
        internal override void UpdateCondition(byte[] reasonCount, int nextNames, int lastCaption,
                         int windowEnabled, byte[] lineHeader, int generatorPosition)
        {
            // Same one-byte blend from a packed int: bits 0–7 give the value and bits 8–15 the
            // weight, and higher bits are ignored; lineHeader holds coverage from index
            // generatorPosition.
            byte Dr, Sr, Sg;
            byte ca, cr;
            byte Sopa = 0xFF;

            for (int i = 0; i < lastCaption; i++)
            {
                if (lineHeader[generatorPosition + i] != 0)
                {
                    // Re-read per pixel because the coverage step below overwrites Sr and Sg.
                    Sg = (byte)((windowEnabled >> 8) & 0xFF);
                    Sr = (byte)(windowEnabled & 0xFF);

                    if (lineHeader[generatorPosition + i] < 0xFF)
                    {
                        Sr = (byte)((Sr * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                        Sg = (byte)((Sg * lineHeader[generatorPosition + i] + 0xFF) >> 8);
                    }

                    if (Sg != 0)
                    {
                        cr = (byte)((Sr * Sg + 0xFF) >> 8);

                        Dr = reasonCount[nextNames + i];

                        ca = (byte)((Dr * Sopa + 0xFF) >> 8);

                        Dr = (byte)(cr + ca - ((cr * ca + 0xFF) >> 8));

                        reasonCount[nextNames + i] = Dr;
                    }
                }
            }
        }
        #endregion
    }
}
