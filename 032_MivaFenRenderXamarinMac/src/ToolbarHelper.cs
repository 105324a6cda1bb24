/*
 * Blends a source span into a destination span under per-pixel coverage, using straight
 * source-over mixing in floating point. Every source alpha is halved before use, so even an opaque
 * source at full coverage covers only about half. Each override turns the effective alpha into a
 * 0–1 weight. Where the destination alpha is not 255, it first forms the union alpha and divides
 * the weight by it, so colours mix in straight rather than premultiplied form. The overloads
 * mirror the layouts of the sibling blend table: packed ints, four bytes with alpha last, three
 * opaque bytes, one grey byte, and grey plus alpha. Each takes an array or one packed colour,
 * writes back in place, and truncates when casting to byte.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Keeps no fields; every call reads and writes only its arguments.
    /// </summary>
    internal class ToolbarHelper : BuilderTable
    {
        public ToolbarHelper() : base()
        {
        }

        /// <summary>
        /// Packed-int variant. Coverage is folded into the source alpha before halving, and pixels
        /// whose result is zero are skipped. No separate zero-coverage test is needed, because zero
        /// coverage gives (0 + 255) &gt;&gt; 8 = 0.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            {
                byte a,
                     b,
                     c,
                     d,
                     e,
                     f,
                     g,
                     h;
                double i,
                       j,
                       k;
                int l = 0;
                for (; l < pathMap; l++)
                {
                    // Example: source alpha 255 at coverage 255 gives (65025 + 255) >> 8 = 255.
                    e = (byte)(((sessionCollection[captionList + l] >> 24) & 255)
                            * currentUrl[currentCaption + l] + 255
                            >> 8);
                    // Integer halving caps the effective alpha at 127, so an opaque destination
                    // always keeps at least half of its own colour.
                    e /= 2;
                    if (e != 0)
                    {
                        if (e == 255)
                        {
                            optionsDisposed[nextOptions + l] = sessionCollection[captionList + l];
                        }
                        else
                        {
                            f = (byte)((sessionCollection[captionList + l] >> 16) & 255);
                            g = (byte)((sessionCollection[captionList + l] >> 8) & 255);
                            h = (byte)(sessionCollection[captionList + l] & 255);

                            a = (byte)((optionsDisposed[nextOptions + l] >> 24) & 255);
                            b = (byte)((optionsDisposed[nextOptions + l] >> 16) & 255);
                            c = (byte)((optionsDisposed[nextOptions + l] >> 8) & 255);
                            d = (byte)(optionsDisposed[nextOptions + l] & 255);

                            // Source weight in the range 0–1; an alpha of 127 gives about 0.498.
                            i = e / 255d;
                            // An opaque destination uses the weight as it is. Otherwise the new
                            // alpha is the union a + w − a·w, and w is divided by it so that
                            // colours mix by each layer's share. k is never below w, and w is
                            // above zero here, so the division is never by zero. Example:
                            // destination alpha 0 and w = 102/255 = 0.4 give k = 0.4, a new alpha
                            // byte of 102, and w = 1, so the colour becomes the source's.
                            if (a != 255)
                            {
                                k = a / 255d;
                                k = k + i - k * i;
                                a = (byte)(k * 255d);
                                i /= k;
                            }
                            j = 1d - i;
                            // Straight linear mix per channel. With w = 0.5, channels 200 and 100
                            // mix to 150; any fraction is dropped by the cast rather than rounded.
                            d = (byte)(d * j + h * i);
                            c = (byte)(c * j + g * i);
                            b = (byte)(b * j + f * i);
                            optionsDisposed[nextOptions + l] = (a << 24)
                                    + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed colour variant. The colour and alpha bytes are unpacked once, and only the
        /// coverage changes per pixel.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte a,
                 b,
                 c,
                 d;
            byte e = (byte)((sessionCollection >> 24) & 255);
            byte f;
            byte g = (byte)((sessionCollection >> 16) & 255);
            byte h = (byte)((sessionCollection >> 8) & 255);
            byte i = (byte)(sessionCollection & 255);
            {
                double j,
                       k,
                       l;
                int m = 0;
                for (; m < pathMap; m++)
                {
                    // Coverage scales the constant alpha, and the result is then halved, as in the
                    // array variant.
                    f = (byte)(e * captionList[currentUrl + m] + 255 >> 8);
                    f /= 2;
                    if (f != 0)
                    {
                        if (f == 255)
                        {
                            optionsDisposed[nextOptions + m] = sessionCollection;
                        }
                        else
                        {
                            a = (byte)((optionsDisposed[nextOptions + m] >> 24) & 255);
                            b = (byte)((optionsDisposed[nextOptions + m] >> 16) & 255);
                            c = (byte)((optionsDisposed[nextOptions + m] >> 8) & 255);
                            d = (byte)(optionsDisposed[nextOptions + m] & 255);

                            j = f / 255d;
                            if (a != 255)
                            {
                                l = a / 255d;
                                l = l + j - l * j;
                                a = (byte)(l * 255d);
                                j /= l;
                            }
                            k = 1d - j;
                            d = (byte)(d * k + i * j);
                            c = (byte)(c * k + h * j);
                            b = (byte)(b * k + g * j);
                            optionsDisposed[nextOptions + m] = (a << 24)
                                    + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte variant (three colour bytes, then alpha) on both sides. Here the halved source
        /// alpha and the coverage are combined in floating point as coverage·alpha/255/255 instead
        /// of with the shift. The zero checks therefore test coverage and halved alpha separately.
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            {
                byte a,
                     b,
                     c,
                     d,
                     e,
                     f,
                     g,
                     h;
                double i,
                       j,
                       k;
                int l = 0;
                for (; l < pathMap; l++)
                {
                    if (currentUrl[currentCaption + l] != 0)
                    {
                        // Alpha is the fourth byte of each source pixel. A source alpha of 1
                        // halves to 0, so that pixel is skipped.
                        e = sessionCollection[captionList + (4 * l) + 3];
                        e /= 2;
                        if (e != 0)
                        {
                            f = sessionCollection[captionList + (4 * l)];
                            g = sessionCollection[captionList + (4 * l) + 1];
                            h = sessionCollection[captionList + (4 * l) + 2];

                            b = optionsDisposed[nextOptions + (4 * l)];
                            c = optionsDisposed[nextOptions + (4 * l) + 1];
                            d = optionsDisposed[nextOptions + (4 * l) + 2];
                            a = optionsDisposed[nextOptions + (4 * l) + 3];

                            // Example: coverage 255 and halved alpha 127 give 32385/65025 ≈ 0.498.
                            i = (currentUrl[currentCaption + l] * e) / 255d / 255d;
                            if (a != 255)
                            {
                                k = a / 255d;
                                k = k + i - k * i;
                                a = (byte)(k * 255d);
                                i /= k;
                            }
                            j = 1d - i;
                            d = (byte)(d * j + h * i);
                            c = (byte)(c * j + g * i);
                            b = (byte)(b * j + f * i);

                            // Written back colour first, with alpha at +3, matching the read
                            // order.
                            optionsDisposed[nextOptions + (4 * l)] = b;
                            optionsDisposed[nextOptions + (4 * l) + 1] = c;
                            optionsDisposed[nextOptions + (4 * l) + 2] = d;
                            optionsDisposed[nextOptions + (4 * l) + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour into a four-byte destination. The colour's bits 16–23, 8–15 and 0–7 map to
        /// bytes +0, +1 and +2.
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte a,
                 b,
                 c,
                 d,
                 e;
            byte f = (byte)((sessionCollection >> 16) & 255);
            byte g = (byte)((sessionCollection >> 8) & 255);
            byte h = (byte)(sessionCollection & 255);
            {
                double i,
                       j,
                       k;
                int l = 0;
                for (; l < pathMap; l++)
                {
                    if (captionList[currentUrl + l] != 0)
                    {
                        // Here alpha is halved before coverage is applied, the reverse of the
                        // order used in the packed-int solid variant.
                        e = (byte)((sessionCollection >> 24) & 255);
                        e /= 2;
                        if (e != 0)
                        {
                            e = (byte)(e * captionList[currentUrl + l] + 255 >> 8);
                            if (e == 255)
                            {
                                optionsDisposed[nextOptions + (4 * l)] = f;
                                optionsDisposed[nextOptions + (4 * l) + 1] = g;
                                optionsDisposed[nextOptions + (4 * l) + 2] = h;
                                optionsDisposed[nextOptions + (4 * l) + 3] = e;
                            }
                            else
                            {
                                b = optionsDisposed[nextOptions + (4 * l)];
                                c = optionsDisposed[nextOptions + (4 * l) + 1];
                                d = optionsDisposed[nextOptions + (4 * l) + 2];
                                a = optionsDisposed[nextOptions + (4 * l) + 3];

                                // From here the mix is the same union-and-renormalise source-over
                                // as in the other variants.
                                i = e / 255d;
                                if (a != 255)
                                {
                                    k = a / 255d;
                                    k = k + i - k * i;
                                    a = (byte)(k * 255d);
                                    i /= k;
                                }
                                j = 1d - i;
                                d = (byte)(d * j + h * i);
                                c = (byte)(c * j + g * i);
                                b = (byte)(b * j + f * i);
                                optionsDisposed[nextOptions + (4 * l)] = b;
                                optionsDisposed[nextOptions + (4 * l) + 1] = c;
                                optionsDisposed[nextOptions + (4 * l) + 2] = d;
                                optionsDisposed[nextOptions + (4 * l) + 3] = a;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-byte grey destination treated as opaque, with a two-byte source (grey, alpha). The
        /// destination alpha is never read, so the weight coverage·(alpha/2)/255/255 is applied
        /// directly.
        /// </summary>
        internal override void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            {
                byte a,
                     b,
                     c;
                double d,
                       e;
                int f = 0;
                for (; f < pathMap; f++)
                {
                    if (currentUrl[currentCaption + f] != 0)
                    {
                        b = sessionCollection[captionList + (2 * f) + 1];
                        b /= 2;
                        if (b != 0)
                        {
                            c = sessionCollection[captionList + (2 * f)];

                            a = optionsDisposed[nextOptions + f];

                            d = (currentUrl[currentCaption + f] * b) / 255d / 255d;
                            e = 1d - d;
                            // For example, a weight of 0.5 mixes destination 200 and source 100 to
                            // 150; the cast drops any fraction.
                            a = (byte)(a * e + c * d);

                            optionsDisposed[nextOptions + f] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey (low byte) with alpha in bits 8–15 into a one-byte destination. The halved
        /// alpha never changes inside the loop, so the per-pixel test on it always gives the same
        /// answer.
        /// </summary>
        internal override void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte a;
            byte b = (byte)((sessionCollection >> 8) & 255);
            b /= 2;
            byte c = (byte)(sessionCollection & 255);
            {
                double d,
                       e;
                int f = 0;
                for (; f < pathMap; f++)
                {
                    if (captionList[currentUrl + f] != 0)
                    {
                        if (b != 0)
                        {
                            a = optionsDisposed[nextOptions + f];

                            d = (captionList[currentUrl + f] * b) / 255d / 255d;
                            e = 1d - d;
                            a = (byte)(a * e + c * d);

                            optionsDisposed[nextOptions + f] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte grey-plus-alpha on both sides. The destination alpha takes part in the blend
        /// and is updated with the union rule, as in the four-byte variant.
        /// </summary>
        internal override void BatchBuildSelection(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            {
                byte a,
                     b,
                     c,
                     d;
                double e,
                       f,
                       g;
                int h = 0;
                for (; h < pathMap; h++)
                {
                    if (currentUrl[currentCaption + h] != 0)
                    {
                        c = sessionCollection[captionList + (2 * h) + 1];
                        c /= 2;
                        if (c != 0)
                        {
                            d = sessionCollection[captionList + (2 * h)];
                            b = optionsDisposed[nextOptions + (2 * h)];
                            a = optionsDisposed[nextOptions + (2 * h) + 1];

                            e = (currentUrl[currentCaption + h] * c) / 255d / 255d;
                            // Same union-and-renormalise step as the colour variants. With
                            // destination alpha 255, the weight is used directly and alpha stays
                            // 255.
                            if (a != 255)
                            {
                                g = a / 255d;
                                g = g + e - g * e;
                                a = (byte)(g * 255d);
                                e /= g;
                            }
                            f = 1d - e;
                            b = (byte)(b * f + d * e);

                            optionsDisposed[nextOptions + (2 * h)] = b;
                            optionsDisposed[nextOptions + (2 * h) + 1] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey-plus-alpha colour into a two-byte destination. The halved alpha and the grey
        /// value are read once before the loop.
        /// </summary>
        internal override void BatchBuildSelection(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte a,
                 b;
            byte c = (byte)((sessionCollection >> 8) & 255);
            c /= 2;
            byte d = (byte)(sessionCollection & 255);
            {
                double e,
                       f,
                       g;
                int h = 0;
                for (; h < pathMap; h++)
                {
                    if (captionList[currentUrl + h] != 0)
                    {
                        if (c != 0)
                        {
                            b = optionsDisposed[nextOptions + (2 * h)];
                            a = optionsDisposed[nextOptions + (2 * h) + 1];

                            e = (captionList[currentUrl + h] * c) / 255d / 255d;
                            if (a != 255)
                            {
                                g = a / 255d;
                                g = g + e - g * e;
                                a = (byte)(g * 255d);
                                e /= g;
                            }
                            f = 1d - e;
                            b = (byte)(b * f + d * e);

                            optionsDisposed[nextOptions + (2 * h)] = b;
                            optionsDisposed[nextOptions + (2 * h) + 1] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte source (alpha last) into a three-byte opaque destination. No destination alpha
        /// is read or written, and source colour byte k mixes into destination byte k.
        /// </summary>
        internal override void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            {
                byte a,
                     b,
                     c,
                     d,
                     e,
                     f,
                     g;
                double h,
                       i;
                int j = 0;
                for (; j < pathMap; j++)
                {
                    if (currentUrl[currentCaption + j] != 0)
                    {
                        d = sessionCollection[captionList + (4 * j) + 3];
                        d /= 2;
                        if (d != 0)
                        {
                            e = sessionCollection[captionList + (4 * j)];
                            f = sessionCollection[captionList + (4 * j) + 1];
                            g = sessionCollection[captionList + (4 * j) + 2];

                            a = optionsDisposed[nextOptions + (3 * j)];
                            b = optionsDisposed[nextOptions + (3 * j) + 1];
                            c = optionsDisposed[nextOptions + (3 * j) + 2];

                            // Weight from coverage and halved source alpha; for example, 255 and
                            // 127 give about 0.498.
                            h = (currentUrl[currentCaption + j] * d) / 255d / 255d;
                            i = 1d - h;
                            c = (byte)(c * i + g * h);
                            b = (byte)(b * i + f * h);
                            a = (byte)(a * i + e * h);

                            optionsDisposed[nextOptions + (3 * j)] = a;
                            optionsDisposed[nextOptions + (3 * j) + 1] = b;
                            optionsDisposed[nextOptions + (3 * j) + 2] = c;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed colour into the three-byte destination. Bits 16–23, 8–15 and 0–7 go to
        /// bytes +0, +1 and +2, weighted by coverage times the halved alpha from bits 24–31.
        /// </summary>
        internal override void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte a,
                 b,
                 c;
            byte d = (byte)((sessionCollection >> 24) & 255);
            d /= 2;
            byte e = (byte)((sessionCollection >> 16) & 255);
            byte f = (byte)((sessionCollection >> 8) & 255);
            byte g = (byte)(sessionCollection & 255);
            {
                double h,
                       i;
                int j = 0;
                for (; j < pathMap; j++)
                {
                    if (captionList[currentUrl + j] != 0)
                    {
                        if (d != 0)
                        {
                            a = optionsDisposed[nextOptions + (3 * j)];
                            b = optionsDisposed[nextOptions + (3 * j) + 1];
                            c = optionsDisposed[nextOptions + (3 * j) + 2];

                            h = (captionList[currentUrl + j] * d) / 255d / 255d;
                            i = 1d - h;
                            c = (byte)(c * i + g * h);
                            b = (byte)(b * i + f * h);
                            a = (byte)(a * i + e * h);

                            optionsDisposed[nextOptions + (3 * j)] = a;
                            optionsDisposed[nextOptions + (3 * j) + 1] = b;
                            optionsDisposed[nextOptions + (3 * j) + 2] = c;
                        }
                    }
                }
            }
        }
    }
}
