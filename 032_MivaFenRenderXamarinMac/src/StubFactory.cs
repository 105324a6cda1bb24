/*
 * Blends a source span into a destination span pixel by pixel under a per-pixel coverage byte
 * array, using a lighten-style rule: each output colour takes the larger of the two
 * cross-alpha-weighted contributions, plus the parts of each layer that the other does not cover.
 * Every override follows the same path: skip pixels whose coverage is zero, scale the source alpha
 * by coverage, premultiply both layers, combine them, and write the result back in place at the
 * destination offset. The overloads differ only in storage: packed 32-bit ints with alpha in the
 * top byte, four bytes per pixel with alpha last, three opaque bytes, one grey byte, or grey plus
 * alpha. Each takes either a source array or one packed colour. Division by 255 is approximated
 * throughout as (x*y + 255) >> 8, which maps 255*255 to 255 and anything times 0 to 0.
 */
using System;
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Keeps no fields, so every call reads and writes only the arrays and offsets passed to it,
    /// and one instance can serve any number of calls.
    /// </summary>
    internal class StubFactory : BuilderTable
    {
        public StubFactory() : base()
        {
        }

        /// <summary>
        /// Packed-int variant. pathMap pixels are processed, starting at
        /// optionsDisposed[nextOptions] and sessionCollection[captionList]; each is an int with
        /// alpha in bits 24–31 and colour in the three lower bytes. There is one coverage byte per
        /// pixel at currentUrl[currentCaption + o]. Each array needs pathMap entries past its
        /// offset, and a pathMap of zero or less leaves the destination untouched.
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
                     h,
                     i,
                     j,
                     k,
                     l,
                     m,
                     n;
                int o = 0;
                for (; o < pathMap; o++)
                {
                    // Zero coverage skips the pixel entirely, so the destination keeps its old
                    // value bit for bit.
                    if (currentUrl[currentCaption + o] != 0)
                    {
                        h = (byte)((sessionCollection[captionList + o] >> 24) & 255);
                        i = (byte)((sessionCollection[captionList + o] >> 16) & 255);
                        j = (byte)((sessionCollection[captionList + o] >> 8) & 255);
                        k = (byte)(sessionCollection[captionList + o] & 255);
                        // Full coverage (255) leaves the source alpha as it is; anything lower
                        // scales it. For example, alpha 200 with coverage 128 gives (25600 + 255)
                        // >> 8 = 100.
                        if (currentUrl[currentCaption + o] < 255)
                        {
                            h = (byte)(h * currentUrl[currentCaption + o] + 255 >> 8);
                        }
                        // A source whose effective alpha is zero contributes nothing, so the pixel
                        // is left alone.
                        if (h != 0)
                        {
                            // Premultiplies the source colour by its effective alpha. Because a
                            // channel is at most 255, the result never exceeds h, which keeps the
                            // blend sums below within byte range.
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);

                            a = (byte)((optionsDisposed[nextOptions + o] >> 24) & 255);
                            b = (byte)((optionsDisposed[nextOptions + o] >> 16) & 255);
                            c = (byte)((optionsDisposed[nextOptions + o] >> 8) & 255);
                            d = (byte)(optionsDisposed[nextOptions + o] & 255);

                            // Premultiplies the destination colour by its own alpha in the same
                            // rounded way; the same bound gives e ≤ a.
                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);

                            // p and q are the parts of each layer not covered by the other layer's
                            // alpha.
                            byte p = (byte)(255 - a);
                            byte q = (byte)(255 - h);
                            // Lighten-style combine: the max term keeps whichever layer is
                            // brighter where both overlap, and the other two terms add each layer
                            // where only it is present. Since l ≤ h and e ≤ a, the sum stays at
                            // most 255*255, so the shift yields a byte without wrapping. Example:
                            // l=100, h=200, e=50, a=255 gives max(25500, 10000) + 0 + 50*55 =
                            // 28250, then +255 and >> 8 gives 111.
                            b = (byte)(Math.Max(l * a, e * h) + l * p + e * q + 255 >> 8);
                            c = (byte)(Math.Max(m * a, f * h) + m * p + f * q + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * p + g * q + 255 >> 8);

                            // Union of the two alphas, a + h − a·h/255; for example h=128 over
                            // a=128 gives 256 − 64 = 192. This must follow the colour lines,
                            // because they still need the old a.
                            a = (byte)(h + a - (h * a + 255 >> 8));

                            // Repacks in the same ARGB byte order the pixel was read in.
                            optionsDisposed[nextOptions + o] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant of the packed-int blend. sessionCollection is one packed ARGB
        /// colour applied to every pixel, so only the coverage byte varies per pixel.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte a,
                 b,
                 c,
                 d,
                 e,
                 f,
                 g,
                 h;
            // The colour bytes are unpacked once outside the loop because they are the same for
            // every pixel.
            byte i = (byte)((sessionCollection >> 16) & 255);
            byte j = (byte)((sessionCollection >> 8) & 255);
            byte k = (byte)(sessionCollection & 255);
            {
                byte l,
                     m,
                     n;
                int o = 0;
                for (; o < pathMap; o++)
                {
                    if (captionList[currentUrl + o] != 0)
                    {
                        // Alpha is re-read from the colour for each pixel because the coverage
                        // scaling below overwrites h.
                        h = (byte)((sessionCollection >> 24) & 255);
                        if (captionList[currentUrl + o] < 255)
                        {
                            h = (byte)(h * captionList[currentUrl + o] + 255 >> 8);
                        }
                        if (h != 0)
                        {
                            // From here the arithmetic matches the packed-int array variant,
                            // including the byte-range bound on the combined sums.
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);

                            a = (byte)((optionsDisposed[nextOptions + o] >> 24) & 255);
                            b = (byte)((optionsDisposed[nextOptions + o] >> 16) & 255);
                            c = (byte)((optionsDisposed[nextOptions + o] >> 8) & 255);
                            d = (byte)(optionsDisposed[nextOptions + o] & 255);

                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);

                            byte p = (byte)(255 - a);
                            byte q = (byte)(255 - h);
                            b = (byte)(Math.Max(l * a, e * h) + l * p + e * q + 255 >> 8);
                            c = (byte)(Math.Max(m * a, f * h) + m * p + f * q + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * p + g * q + 255 >> 8);

                            a = (byte)(h + a - (h * a + 255 >> 8));

                            optionsDisposed[nextOptions + o] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte variant with four bytes per pixel in both destination and source: three colour
        /// bytes, then alpha. Coverage stays at one byte per pixel. nextOptions and captionList are
        /// byte offsets, so pixel o lives at offset + 4*o, and each array needs 4*pathMap bytes
        /// past its offset.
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
                     h,
                     i,
                     j,
                     k,
                     l,
                     m,
                     n;
                int o = 0;
                for (; o < pathMap; o++)
                {
                    if (currentUrl[currentCaption + o] != 0)
                    {
                        // Source alpha is the fourth byte. The first three take the same roles the
                        // packed variant gives to bits 16–23, 8–15 and 0–7.
                        i = sessionCollection[captionList + (4 * o)];
                        j = sessionCollection[captionList + (4 * o) + 1];
                        k = sessionCollection[captionList + (4 * o) + 2];
                        h = sessionCollection[captionList + (4 * o) + 3];
                        if (currentUrl[currentCaption + o] < 255)
                        {
                            h = (byte)(h * currentUrl[currentCaption + o] + 255 >> 8);
                        }
                        if (h != 0)
                        {
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);

                            // The destination is read in that same layout, with alpha last.
                            b = optionsDisposed[nextOptions + (4 * o)];
                            c = optionsDisposed[nextOptions + (4 * o) + 1];
                            d = optionsDisposed[nextOptions + (4 * o) + 2];
                            a = optionsDisposed[nextOptions + (4 * o) + 3];

                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);

                            byte p = (byte)(255 - a);
                            byte q = (byte)(255 - h);
                            b = (byte)(Math.Max(l * a, e * h) + l * p + e * q + 255 >> 8);
                            c = (byte)(Math.Max(m * a, f * h) + m * p + f * q + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * p + g * q + 255 >> 8);

                            a = (byte)(h + a - (h * a + 255 >> 8));

                            // Written back in the order it was read, with the union alpha at +3.
                            optionsDisposed[nextOptions + (4 * o)] = b;
                            optionsDisposed[nextOptions + (4 * o) + 1] = c;
                            optionsDisposed[nextOptions + (4 * o) + 2] = d;
                            optionsDisposed[nextOptions + (4 * o) + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour into a four-byte-per-pixel destination. Bits 16–23 of the colour go to byte
        /// +0, bits 8–15 to +1, bits 0–7 to +2, and the blended alpha to +3.
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte a,
                 b,
                 c,
                 d,
                 e,
                 f,
                 g,
                 h;
            // The colour bytes are unpacked once, since only coverage changes across the span.
            byte i = (byte)((sessionCollection >> 16) & 255);
            byte j = (byte)((sessionCollection >> 8) & 255);
            byte k = (byte)(sessionCollection & 255);
            {
                byte l,
                     m,
                     n;
                int o = 0;
                for (; o < pathMap; o++)
                {
                    if (captionList[currentUrl + o] != 0)
                    {
                        h = (byte)((sessionCollection >> 24) & 255);
                        if (captionList[currentUrl + o] < 255)
                        {
                            h = (byte)(h * captionList[currentUrl + o] + 255 >> 8);
                        }
                        if (h != 0)
                        {
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);

                            b = optionsDisposed[nextOptions + (4 * o)];
                            c = optionsDisposed[nextOptions + (4 * o) + 1];
                            d = optionsDisposed[nextOptions + (4 * o) + 2];
                            a = optionsDisposed[nextOptions + (4 * o) + 3];

                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);

                            byte p = (byte)(255 - a);
                            byte q = (byte)(255 - h);
                            b = (byte)(Math.Max(l * a, e * h) + l * p + e * q + 255 >> 8);
                            c = (byte)(Math.Max(m * a, f * h) + m * p + f * q + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * p + g * q + 255 >> 8);

                            a = (byte)(h + a - (h * a + 255 >> 8));

                            optionsDisposed[nextOptions + (4 * o)] = b;
                            optionsDisposed[nextOptions + (4 * o) + 1] = c;
                            optionsDisposed[nextOptions + (4 * o) + 2] = d;
                            optionsDisposed[nextOptions + (4 * o) + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte source (alpha last) into a three-byte destination that has no alpha
        /// channel. The destination is therefore treated as fully opaque and only its three colour
        /// bytes are rewritten. The destination stride is 3 and the source stride is 4.
        /// </summary>
        internal override void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            // Fixed destination alpha of 255. Premultiplying by it leaves every colour byte
            // unchanged (e equals b for all byte values) and makes p zero. The blend therefore
            // reduces to max(l*255, b*h) + b*(255 − h).
            byte a = 255;
            {

                byte b,
                     c,
                     d,
                     e,
                     f,
                     g,
                     h,
                     i,
                     j,
                     k,
                     l,
                     m,
                     n;
                int o = 0;
                for (; o < pathMap; o++)
                {
                    if (currentUrl[currentCaption + o] != 0)
                    {
                        i = sessionCollection[captionList + (4 * o)];
                        j = sessionCollection[captionList + (4 * o) + 1];
                        k = sessionCollection[captionList + (4 * o) + 2];
                        h = sessionCollection[captionList + (4 * o) + 3];
                        if (currentUrl[currentCaption + o] < 255)
                        {
                            h = (byte)(h * currentUrl[currentCaption + o] + 255 >> 8);
                        }
                        if (h != 0)
                        {
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);

                            // Destination pixels are three bytes apart, and there is no alpha byte
                            // to read.
                            b = optionsDisposed[nextOptions + (3 * o)];
                            c = optionsDisposed[nextOptions + (3 * o) + 1];
                            d = optionsDisposed[nextOptions + (3 * o) + 2];

                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);

                            byte p = (byte)(255 - a);
                            byte q = (byte)(255 - h);
                            b = (byte)(Math.Max(l * a, e * h) + l * p + e * q + 255 >> 8);
                            c = (byte)(Math.Max(m * a, f * h) + m * p + f * q + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * p + g * q + 255 >> 8);

                            // No alpha is stored, so the destination stays implicitly opaque.
                            optionsDisposed[nextOptions + (3 * o)] = b;
                            optionsDisposed[nextOptions + (3 * o) + 1] = c;
                            optionsDisposed[nextOptions + (3 * o) + 2] = d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour into the three-byte opaque destination. The colour's top byte, scaled by
        /// coverage, is the only weight.
        /// </summary>
        internal override void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte a = 255;
            byte b,
                 c,
                 d,
                 e,
                 f,
                 g,
                 h;
            // The colour bytes are unpacked once outside the loop; the alpha byte is reloaded per
            // pixel because coverage scaling overwrites h.
            byte i = (byte)((sessionCollection >> 16) & 255);
            byte j = (byte)((sessionCollection >> 8) & 255);
            byte k = (byte)(sessionCollection & 255);
            {
                byte l,
                     m,
                     n;
                int o = 0;
                for (; o < pathMap; o++)
                {
                    if (captionList[currentUrl + o] != 0)
                    {
                        h = (byte)((sessionCollection >> 24) & 255);
                        if (captionList[currentUrl + o] < 255)
                        {
                            h = (byte)(h * captionList[currentUrl + o] + 255 >> 8);
                        }
                        if (h != 0)
                        {
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);

                            b = optionsDisposed[nextOptions + (3 * o)];
                            c = optionsDisposed[nextOptions + (3 * o) + 1];
                            d = optionsDisposed[nextOptions + (3 * o) + 2];

                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);

                            byte p = (byte)(255 - a);
                            byte q = (byte)(255 - h);
                            b = (byte)(Math.Max(l * a, e * h) + l * p + e * q + 255 >> 8);
                            c = (byte)(Math.Max(m * a, f * h) + m * p + f * q + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * p + g * q + 255 >> 8);

                            optionsDisposed[nextOptions + (3 * o)] = b;
                            optionsDisposed[nextOptions + (3 * o) + 1] = c;
                            optionsDisposed[nextOptions + (3 * o) + 2] = d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Greyscale case. The destination has one byte per pixel and is treated as opaque; the
        /// source has two bytes per pixel, grey value then alpha. Only the grey byte is blended,
        /// using the same lighten rule reduced to a single channel.
        /// </summary>
        internal override void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            byte a = 255;
            {

                byte b,
                     c,
                     d,
                     e,
                     f;
                int g = 0;
                for (; g < pathMap; g++)
                {
                    if (currentUrl[currentCaption + g] != 0)
                    {
                        // Source grey is at +0 and alpha at +1 of each two-byte pixel, so
                        // captionList is a byte offset stepping by 2.
                        e = sessionCollection[captionList + (2 * g)];
                        d = sessionCollection[captionList + (2 * g) + 1];
                        if (currentUrl[currentCaption + g] < 255)
                        {
                            d = (byte)(d * currentUrl[currentCaption + g] + 255 >> 8);
                        }
                        if (d != 0)
                        {
                            f = (byte)(e * d + 255 >> 8);

                            b = optionsDisposed[nextOptions + g];

                            // With a fixed at 255, c equals b and h is zero. The result is
                            // therefore max(f*255, b*d) + b*(255 − d), shifted down by 8.
                            c = (byte)(b * a + 255 >> 8);

                            byte h = (byte)(255 - a);
                            byte i = (byte)(255 - d);
                            b = (byte)(Math.Max(f * a, c * d) + f * h + c * i + 255 >> 8);
                            optionsDisposed[nextOptions + g] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey into a one-byte destination. The low byte of sessionCollection is the grey
        /// value and bits 8–15 are its alpha; higher bits are ignored.
        /// </summary>
        internal override void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte a = 255;
            byte b,
                 c,
                 d;
            byte e = (byte)(sessionCollection & 255);
            {
                byte f;
                int g = 0;
                for (; g < pathMap; g++)
                {
                    if (captionList[currentUrl + g] != 0)
                    {
                        // Reloaded per pixel because coverage scaling overwrites d.
                        d = (byte)((sessionCollection >> 8) & 255);
                        if (captionList[currentUrl + g] < 255)
                        {
                            d = (byte)(d * captionList[currentUrl + g] + 255 >> 8);
                        }
                        if (d != 0)
                        {
                            f = (byte)(e * d + 255 >> 8);

                            b = optionsDisposed[nextOptions + g];

                            c = (byte)(b * a + 255 >> 8);

                            byte h = (byte)(255 - a);
                            byte i = (byte)(255 - d);
                            b = (byte)(Math.Max(f * a, c * d) + f * h + c * i + 255 >> 8);
                            optionsDisposed[nextOptions + g] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grey-plus-alpha case: destination and source both use two bytes per pixel, grey then
        /// alpha. Unlike the one-byte variant, the destination alpha takes part in the blend and is
        /// updated with the union rule.
        /// </summary>
        internal override void BatchBuildSelection(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            {
                byte a,
                     b,
                     c,
                     d,
                     e,
                     f;
                int g = 0;
                for (; g < pathMap; g++)
                {
                    if (currentUrl[currentCaption + g] != 0)
                    {
                        e = sessionCollection[captionList + (2 * g)];
                        d = sessionCollection[captionList + (2 * g) + 1];
                        if (currentUrl[currentCaption + g] < 255)
                        {
                            d = (byte)(d * currentUrl[currentCaption + g] + 255 >> 8);
                        }
                        if (d != 0)
                        {
                            f = (byte)(e * d + 255 >> 8);

                            b = optionsDisposed[nextOptions + (2 * g)];
                            a = optionsDisposed[nextOptions + (2 * g) + 1];

                            c = (byte)(b * a + 255 >> 8);

                            byte h = (byte)(255 - a);
                            byte i = (byte)(255 - d);
                            b = (byte)(Math.Max(f * a, c * d) + f * h + c * i + 255 >> 8);
                            // New alpha is a + d − a·d/255. It is computed after the grey byte
                            // because that line still needs the old a.
                            a = (byte)(d + a - (d * a + 255 >> 8));

                            optionsDisposed[nextOptions + (2 * g)] = b;
                            optionsDisposed[nextOptions + (2 * g) + 1] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey-plus-alpha colour (grey in the low byte, alpha in bits 8–15) into a two-byte
        /// grey-plus-alpha destination.
        /// </summary>
        internal override void BatchBuildSelection(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection, byte[] captionList, int currentUrl)
        {
            byte a,
                 b,
                 c,
                 d;
            // The grey value is read once; the alpha byte is reloaded per pixel because coverage
            // scaling overwrites d.
            byte e = (byte)(sessionCollection & 255);
            {
                byte f;
                int g = 0;
                for (; g < pathMap; g++)
                {
                    if (captionList[currentUrl + g] != 0)
                    {
                        d = (byte)((sessionCollection >> 8) & 255);
                        if (captionList[currentUrl + g] < 255)
                        {
                            d = (byte)(d * captionList[currentUrl + g] + 255 >> 8);
                        }
                        if (d != 0)
                        {
                            f = (byte)(e * d + 255 >> 8);

                            b = optionsDisposed[nextOptions + (2 * g)];
                            a = optionsDisposed[nextOptions + (2 * g) + 1];

                            c = (byte)(b * a + 255 >> 8);

                            byte h = (byte)(255 - a);
                            byte i = (byte)(255 - d);
                            b = (byte)(Math.Max(f * a, c * d) + f * h + c * i + 255 >> 8);
                            a = (byte)(d + a - (d * a + 255 >> 8));
                            optionsDisposed[nextOptions + (2 * g)] = b;
                            optionsDisposed[nextOptions + (2 * g) + 1] = a;
                        }
                    }
                }
            }
        }
    }
}
