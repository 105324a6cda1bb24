/*
 * Blends a run of source pixels into a destination buffer in place, pixel by pixel, after scaling
 * each source pixel by a coverage byte. MenuToken implements Difference, ConditionDictionary
 * implements Exclusion and ServerSite implements hard light, each as overrides of BuilderTable
 * members. Each class has four SearchFunction overloads: the destination is either packed 32-bit
 * ARGB ints or four-byte B, G, R, A runs, and the source is either a matching pixel array or one
 * packed colour for the whole run. ServerSite also has PrintStore for three-byte opaque
 * destinations and InsertToolbox for one-byte destinations fed by two-byte sources. No method
 * keeps state between calls or checks array bounds. Each one skips pixels whose coverage or scaled
 * source alpha byte is zero, and where the destination has alpha it merges alpha with the
 * source-over rule.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Difference blend. Each colour channel becomes s + d minus twice the smaller of s·da and
    /// d·sa, rescaled by 256. For opaque pixels this comes to |s − d|.
    /// </summary>
    internal class MenuToken : BuilderTable
    {
        /// <summary>
        /// The class has no fields, so every overload depends only on its arguments and one
        /// instance can serve any number of calls.
        /// </summary>
        public MenuToken()
        {
        }

        /// <summary>
        /// Blends pathMap packed ARGB pixels from sessionCollection, starting at captionList, into
        /// optionsDisposed, starting at nextOptions. Coverage comes from currentUrl starting at
        /// currentCaption. Each range must hold pathMap entries. A short array raises
        /// IndexOutOfRangeException part-way through, and pixels already blended stay changed. If
        /// pathMap is zero or negative, nothing is done.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int[] sessionCollection,
            int captionList, byte[] currentUrl, int currentCaption)
        {
            // Difference

            for (var i = 0; i < pathMap; i++)
            {
                // Coverage has one byte per pixel and its own offset, which is independent of the
                // two pixel offsets.
                var c1A = currentUrl[currentCaption + i];

                // With zero coverage the destination pixel is neither read nor written.
                if (c1A != 0)
                {
                    // The packed layout is A in bits 31–24, R in 23–16, G in 15–8 and B in 7–0.
                    // The 0xff mask drops the sign bits that >> carries in when the int is
                    // negative.
                    byte c2A = (byte)((sessionCollection[captionList + i] >> 24) & 0xff);
                    byte c2R = (byte)((sessionCollection[captionList + i] >> 16) & 0xff);
                    byte c2G = (byte)((sessionCollection[captionList + i] >> 8) & 0xff);
                    byte c2B = (byte)((sessionCollection[captionList + i]) & 0xff);

                    // Coverage scaling computes (v·c + 255) >> 8. For v = 200 and c = 128 this
                    // gives 25600 + 255 = 25855, shifted to 100. At c = 255 the formula returns v
                    // unchanged for every byte value, so full coverage skips the multiplications.
                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    // After the + 255 scaling, c2A is zero only if the colour's own alpha was
                    // zero. For example, alpha 1 at coverage 1 gives (1 + 255) >> 8 = 1. So this
                    // test skips fully transparent source pixels and leaves the destination
                    // untouched.
                    if (c2A != 0)
                    {
                        byte c1A2 = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xff);
                        byte c1R = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xff);
                        byte c1G = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xff);
                        byte c1B = (byte)((optionsDisposed[nextOptions + i]) & 0xff);

                        // The formulas treat colour channels as premultiplied by their alpha. Take
                        // both alphas as 255, s = 200 and d = 100. Then min(51000, 25500) = 25500,
                        // doubled to 51000, plus 255 and shifted gives 200, so 200 + 100 − 200 =
                        // 100, which is |200 − 100|.
                        c1R = (byte)(c2R + c1R - ((((2 * Math.Min(c2R * c1A2, c1R * c2A)) + 0xff) >> 8)));
                        c1G = (byte)(c2G + c1G - ((((2 * Math.Min(c2G * c1A2, c1G * c2A)) + 0xff) >> 8)));
                        c1B = (byte)(c2B + c1B - ((((2 * Math.Min(c2B * c1A2, c1B * c2A)) + 0xff) >> 8)));
                        // Source-over alpha is sa + da − sa·da/256, rounded like the coverage
                        // step. For sa = da = 128: 256 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                        // This line comes after the colour lines because they need the
                        // destination's old alpha.
                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        // The result is repacked in the same ARGB layout. An alpha of 128 or more
                        // sets the sign bit, which the unpacking masks allow for.
                        optionsDisposed[nextOptions + i] = (c1A2 << 24) | (c1R << 16) | (c1G << 8) | c1B;
                    }
                }
            }
        }


        /// <summary>
        /// Same Difference blend, but the single packed ARGB colour in sessionCollection serves
        /// every pixel. The coverage bytes come from captionList starting at currentUrl.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection,
            byte[] captionList, int currentUrl)
        {
            // Difference

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = captionList[currentUrl + i];

                if (c1A != 0)
                {
                    // The colour is unpacked again for each pixel because the coverage step below
                    // overwrites these locals. Re-reading restores the unscaled channels.
                    byte c2A = (byte)((sessionCollection >> 24) & 0xff);
                    byte c2R = (byte)((sessionCollection >> 16) & 0xff);
                    byte c2G = (byte)((sessionCollection >> 8) & 0xff);
                    byte c2B = (byte)((sessionCollection) & 0xff);

                    // Example with colour alpha 128 and red 255 at coverage 64: alpha becomes
                    // (8192 + 255) >> 8 = 32 and red becomes (16320 + 255) >> 8 = 64.
                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    // This is reached only when the colour's alpha byte is non-zero, because the
                    // scaling cannot round a non-zero alpha down to zero.
                    if (c2A != 0)
                    {
                        var c1A2 = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xff);
                        byte c1R = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xff);
                        byte c1G = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xff);
                        byte c1B = (byte)((optionsDisposed[nextOptions + i]) & 0xff);

                        // Each colour is compared against the other layer's alpha. Take da = 255,
                        // sa = 128, s = 64 and d = 200. Then min(16320, 25600) = 16320, doubled to
                        // 32640, plus 255 and shifted gives 128, so 64 + 200 − 128 = 136.
                        c1R = (byte)(c2R + c1R - ((((2 * Math.Min(c2R * c1A2, c1R * c2A)) + 0xff) >> 8)));
                        c1G = (byte)(c2G + c1G - ((((2 * Math.Min(c2G * c1A2, c1G * c2A)) + 0xff) >> 8)));
                        c1B = (byte)(c2B + c1B - ((((2 * Math.Min(c2B * c1A2, c1B * c2A)) + 0xff) >> 8)));
                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        optionsDisposed[nextOptions + i] = (c1A2 << 24) | (c1R << 16) | (c1G << 8) | c1B;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form. Source and destination each hold four bytes per pixel in B, G, R, A
        /// order, so pixel i starts at offset + 4·i. Coverage is still one byte per pixel at
        /// currentUrl[currentCaption + i].
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap,
            byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            // Difference

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = currentUrl[currentCaption + i];

                if (c1A != 0)
                {
                    // Blue sits at the lowest address of each pixel, and the write-back below uses
                    // the same order.
                    var c2B = sessionCollection[captionList + (4 * i)];
                    var c2G = sessionCollection[captionList + (4 * i) + 1];
                    var c2R = sessionCollection[captionList + (4 * i) + 2];
                    var c2A = sessionCollection[captionList + (4 * i) + 3];

                    // The byte locals are multiplied as int and cast back, so the scaled values
                    // land in 0–255.
                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    if (c2A != 0)
                    {
                        // Destination alpha is read first. Every channel formula below uses this
                        // original value, and it is replaced only after the three colours.
                        var c1A2 = optionsDisposed[nextOptions + (4 * i) + 3];
                        var c1R = optionsDisposed[nextOptions + (4 * i) + 2];
                        var c1G = optionsDisposed[nextOptions + (4 * i) + 1];
                        var c1B = optionsDisposed[nextOptions + (4 * i)];

                        c1R = (byte)(c2R + c1R - ((((2 * Math.Min(c2R * c1A2, c1R * c2A)) + 0xff) >> 8)));
                        c1G = (byte)(c2G + c1G - ((((2 * Math.Min(c2G * c1A2, c1G * c2A)) + 0xff) >> 8)));
                        c1B = (byte)(c2B + c1B - ((((2 * Math.Min(c2B * c1A2, c1B * c2A)) + 0xff) >> 8)));
                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        // Bytes are stored back in the order they were read: B, G, R, A.
                        optionsDisposed[nextOptions + (4 * i)] = c1B;
                        optionsDisposed[nextOptions + (4 * i) + 1] = c1G;
                        optionsDisposed[nextOptions + (4 * i) + 2] = c1R;
                        optionsDisposed[nextOptions + (4 * i) + 3] = c1A2;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into a four-byte B, G, R, A run. The colour is unpacked by
        /// shifts and the destination is addressed by byte position, so the two layouts never have
        /// to match.
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap,
            int sessionCollection, byte[] captionList, int currentUrl)
        {
            // Difference

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = captionList[currentUrl + i];

                if (c1A != 0)
                {
                    byte c2A = (byte)((sessionCollection >> 24) & 0xff);
                    byte c2R = (byte)((sessionCollection >> 16) & 0xff);
                    byte c2G = (byte)((sessionCollection >> 8) & 0xff);
                    byte c2B = (byte)((sessionCollection) & 0xff);

                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    if (c2A != 0)
                    {
                        // Destination bytes for pixel i run B, G, R, A upward from nextOptions +
                        // 4·i.
                        var c1B = optionsDisposed[nextOptions + (4 * i)];
                        var c1G = optionsDisposed[nextOptions + (4 * i) + 1];
                        var c1R = optionsDisposed[nextOptions + (4 * i) + 2];
                        var c1A2 = optionsDisposed[nextOptions + (4 * i) + 3];

                        // Onto a transparent destination (da = 0, d = 0) with s = 100 and sa =
                        // 200, min(0, 0) = 0, so the channel stays 100. Alpha becomes 200 + 0 −
                        // ((0 + 255) >> 8) = 200, so the source is copied as is.
                        c1R = (byte)(c2R + c1R - ((((2 * Math.Min(c2R * c1A2, c1R * c2A)) + 0xff) >> 8)));
                        c1G = (byte)(c2G + c1G - ((((2 * Math.Min(c2G * c1A2, c1G * c2A)) + 0xff) >> 8)));
                        c1B = (byte)(c2B + c1B - ((((2 * Math.Min(c2B * c1A2, c1B * c2A)) + 0xff) >> 8)));
                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        optionsDisposed[nextOptions + (4 * i)] = c1B;
                        optionsDisposed[nextOptions + (4 * i) + 1] = c1G;
                        optionsDisposed[nextOptions + (4 * i) + 2] = c1R;
                        optionsDisposed[nextOptions + (4 * i) + 3] = c1A2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Exclusion blend. Each channel becomes s·da + d·sa − 2·s·d, plus each colour's share where
    /// the other layer is transparent, all shifted down by 8. For opaque pixels this is close to s
    /// + d − 2·s·d/255.
    /// </summary>
    internal class ConditionDictionary : BuilderTable
    {
        public ConditionDictionary()
        {
        }

        /// <summary>
        /// Blends a packed ARGB source array into a packed ARGB destination, one coverage byte per
        /// pixel. All three arrays are indexed from their own offsets for pathMap pixels.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap,
            int[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            // Exclusion

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = currentUrl[currentCaption + i];

                if (c1A != 0)
                {
                    // The unpacking uses the same ARGB bit layout as the destination.
                    byte c2A = (byte)((sessionCollection[captionList + i] >> 24) & 0xff);
                    byte c2R = (byte)((sessionCollection[captionList + i] >> 16) & 0xff);
                    byte c2G = (byte)((sessionCollection[captionList + i] >> 8) & 0xff);
                    byte c2B = (byte)((sessionCollection[captionList + i]) & 0xff);

                    // Scaling by coverage keeps the premultiplied source consistent, because
                    // colour and alpha shrink by the same factor.
                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    if (c2A != 0)
                    {
                        byte c1A2 = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xff);
                        byte c1R = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xff);
                        byte c1G = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xff);
                        byte c1B = (byte)((optionsDisposed[nextOptions + i]) & 0xff);

                        // resA copies the destination alpha before c1A2 is overwritten below.
                        // invResA and invC2A are the complements that carry each colour through
                        // where the other layer is transparent.
                        byte resA = c1A2;
                        byte invResA = (byte)(255 - resA);
                        byte invC2A = (byte)(255 - c2A);

                        // Worked case with both alphas 255, s = 255 and d = 100: 65025 + 25500 −
                        // 51000 + 0 + 0 + 255 = 39780, which shifts to 155, that is 255 − 100.
                        c1R = (byte) (((c2R * resA) + (c1R * c2A) - ((2 * c2R * c1R)) + c2R * invResA + c1R * invC2A + 0xff) >> 8);
                        c1G = (byte) (((c2G * resA) + (c1G * c2A) - ((2 * c2G * c1G)) + c2G * invResA + c1G * invC2A + 0xff) >> 8);
                        c1B = (byte) (((c2B * resA) + (c1B * c2A) - ((2 * c2B * c1B)) + c2B * invResA + c1B * invC2A + 0xff) >> 8);
                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        // Repacked in the same ARGB layout as it was read.
                        optionsDisposed[nextOptions + i] = (c1A2 << 24) | (c1R << 16) | (c1G << 8) | c1B;
                    }
                }
            }
        }

        /// <summary>
        /// Exclusion with one packed ARGB colour for the whole run. Coverage bytes come from
        /// captionList starting at currentUrl.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection,
            byte[] captionList, int currentUrl)
        {
            // Exclusion

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = captionList[currentUrl + i];

                if (c1A != 0)
                {
                    // The colour is unpacked per pixel so that each coverage scaling starts from
                    // the original channels.
                    byte c2A = (byte)((sessionCollection >> 24) & 0xff);
                    byte c2R = (byte)((sessionCollection >> 16) & 0xff);
                    byte c2G = (byte)((sessionCollection >> 8) & 0xff);
                    byte c2B = (byte)((sessionCollection) & 0xff);

                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    // As in the other overloads, this is false only when the colour's own alpha
                    // byte is zero.
                    if (c2A != 0)
                    {
                        byte c1A2 = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xff);
                        byte c1R = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xff);
                        byte c1G = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xff);
                        byte c1B = (byte)((optionsDisposed[nextOptions + i]) & 0xff);

                        byte resA = c1A2;
                        byte invResA = (byte) (255 - resA);
                        byte invC2A = (byte) (255 - c2A);

                        // Onto a transparent destination (resA = 0, d = 0) with s = 100 and sa =
                        // 200: 0 + 0 − 0 + 100·255 + 0 + 255 = 25755, which shifts to 100, so the
                        // source colour is copied.
                        c1R = (byte)(((c2R * resA) + (c1R * c2A) - ((2 * c2R * c1R)) + c2R * invResA + c1R * invC2A + 0xff) >> 8);
                        c1G = (byte)(((c2G * resA) + (c1G * c2A) - ((2 * c2G * c1G)) + c2G * invResA + c1G * invC2A + 0xff) >> 8);
                        c1B = (byte)(((c2B * resA) + (c1B * c2A) - ((2 * c2B * c1B)) + c2B * invResA + c1B * invC2A + 0xff) >> 8);
                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        optionsDisposed[nextOptions + i] = (c1A2 << 24) | (c1R << 16) | (c1G << 8) | c1B;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array Exclusion. Source and destination both hold four bytes per pixel in B, G, R,
        /// A order, and coverage holds one byte per pixel.
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap,
            byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            // Exclusion

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = currentUrl[currentCaption + i];

                if (c1A != 0)
                {
                    // Source pixel i starts at captionList + 4·i with blue first.
                    var c2B = sessionCollection[captionList + (4 * i)];
                    var c2G = sessionCollection[captionList + (4 * i) + 1];
                    var c2R = sessionCollection[captionList + (4 * i) + 2];
                    var c2A = sessionCollection[captionList + (4 * i) + 3];

                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    if (c2A != 0)
                    {
                        // Destination alpha sits at the highest of the four bytes.
                        var c1A2 = optionsDisposed[nextOptions + (4 * i) + 3];
                        var c1R = optionsDisposed[nextOptions + (4 * i) + 2];
                        var c1G = optionsDisposed[nextOptions + (4 * i) + 1];
                        var c1B = optionsDisposed[nextOptions + (4 * i)];

                        var resA = c1A2;
                        var invResA = (byte)(255 - resA);
                        var invC2A = (byte)(255 - c2A);

                        // The partial sum can be negative before the complement terms are added,
                        // and int holds that. For s = d = 255, both opaque: 65025 + 65025 − 130050
                        // + 0 + 0 + 255 = 255, which shifts to 0, so identical white channels
                        // exclude to black.
                        c1R = (byte) (((c2R * resA) + (c1R * c2A) - ((2 * c2R * c1R)) + c2R * invResA + c1R * invC2A + 0xff) >> 8);
                        c1G = (byte) (((c2G * resA) + (c1G * c2A) - ((2 * c2G * c1G)) + c2G * invResA + c1G * invC2A + 0xff) >> 8);
                        c1B = (byte) (((c2B * resA) + (c1B * c2A) - ((2 * c2B * c1B)) + c2B * invResA + c1B * invC2A + 0xff) >> 8);
                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        // Bytes are written back in B, G, R, A order.
                        optionsDisposed[nextOptions + (4 * i)] = c1B;
                        optionsDisposed[nextOptions + (4 * i) + 1] = c1G;
                        optionsDisposed[nextOptions + (4 * i) + 2] = c1R;
                        optionsDisposed[nextOptions + (4 * i) + 3] = c1A2;
                    }
                }
            }
        }

        /// <summary>
        /// Exclusion of one packed ARGB colour into a four-byte B, G, R, A destination run.
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap,
            int sessionCollection, byte[] captionList, int currentUrl)
        {
            // Exclusion

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = captionList[currentUrl + i];

                if (c1A != 0)
                {
                    // The colour is unpacked by shifts from the packed layout, not by byte
                    // position.
                    byte c2A = (byte)((sessionCollection >> 24) & 0xff);
                    byte c2R = (byte)((sessionCollection >> 16) & 0xff);
                    byte c2G = (byte)((sessionCollection >> 8) & 0xff);
                    byte c2B = (byte)((sessionCollection) & 0xff);

                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    if (c2A != 0)
                    {
                        // Destination bytes are read low to high as B, G, R, A.
                        var c1B = optionsDisposed[nextOptions + (4 * i)];
                        var c1G = optionsDisposed[nextOptions + (4 * i) + 1];
                        var c1R = optionsDisposed[nextOptions + (4 * i) + 2];
                        var c1A2 = optionsDisposed[nextOptions + (4 * i) + 3];

                        var resA = c1A2;
                        var invResA = (byte)(255 - resA);
                        var invC2A = (byte)(255 - c2A);

                        // Example with opaque red 255 at coverage 128, so s = 128 and sa = 128,
                        // onto opaque black: 128·255 + 0 − 0 + 0 + 0 + 255 = 32895, which shifts
                        // to 128.
                        c1R = (byte) (((c2R * resA) + (c1R * c2A) - ((2 * c2R * c1R)) + c2R * invResA + c1R * invC2A + 0xff) >> 8);
                        c1G = (byte) (((c2G * resA) + (c1G * c2A) - ((2 * c2G * c1G)) + c2G * invResA + c1G * invC2A + 0xff) >> 8);
                        c1B = (byte) (((c2B * resA) + (c1B * c2A) - ((2 * c2B * c1B)) + c2B * invResA + c1B * invC2A + 0xff) >> 8);
                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        optionsDisposed[nextOptions + (4 * i)] = c1B;
                        optionsDisposed[nextOptions + (4 * i) + 1] = c1G;
                        optionsDisposed[nextOptions + (4 * i) + 2] = c1R;
                        optionsDisposed[nextOptions + (4 * i) + 3] = c1A2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hard-light blend. Where twice the source channel is below the source alpha the channel
    /// multiplies, 2·s·d. Otherwise it screens, sa·da − 2·(da − d)·(sa − s). Both branches add each
    /// layer's share where the other is transparent and shift down by 8.
    /// </summary>
    internal class ServerSite : BuilderTable
    {
        public ServerSite()
        {
        }

        /// <summary>
        /// Blends a packed ARGB source array into a packed ARGB destination, one coverage byte per
        /// pixel.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap,
            int[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            // Hard light

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = currentUrl[currentCaption + i];

                if (c1A != 0)
                {
                    // The source is unpacked from the same ARGB layout the destination uses.
                    byte c2A = (byte)((sessionCollection[captionList + i] >> 24) & 0xff);
                    byte c2R = (byte)((sessionCollection[captionList + i] >> 16) & 0xff);
                    byte c2G = (byte)((sessionCollection[captionList + i] >> 8) & 0xff);
                    byte c2B = (byte)((sessionCollection[captionList + i]) & 0xff);

                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    if (c2A != 0)
                    {
                        byte c1A2 = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xff);
                        byte c1R = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xff);
                        byte c1G = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xff);
                        byte c1B = (byte)((optionsDisposed[nextOptions + i]) & 0xff);

                        byte resA = c1A2;
                        byte invResA = (byte)(255 - resA);
                        byte invC2A = (byte)(255 - c2A);
                        // imgA is sa·da at the 0–65025 scale. Only the screen branch uses it, and
                        // it is shared by all three channels.
                        int imgA = c2A * c1A2;

                        // Only the screen branch adds 0xff before the shift; the multiply branch
                        // truncates. Example with both alphas 255, s = 50 and d = 100: 100 < 255,
                        // so 2·50·100 = 10000, which shifts to 39.
                        c1R = (byte)(((2 * c2R < c2A)
                            ? 2 * c2R * c1R + c2R * invResA + c1R * invC2A
                            : imgA - (2 * (c1A2 - c1R) * (c2A - c2R)) + c2R * invResA + c1R * invC2A + 0xff) >> 8);

                        // Screen branch example with both alphas 255, s = 200 and d = 100: 65025 −
                        // 2·155·55 = 47975, plus 255 and shifted gives 188.
                        c1G = (byte)(((2 * c2G < c2A)
                            ? 2 * c2G * c1G + c2G * invResA + c1G * invC2A
                            : imgA - (2 * (c1A2 - c1G) * (c2A - c2G)) + c2G * invResA + c1G * invC2A + 0xff) >> 8);

                        // The branch is chosen separately for each channel, so one pixel can
                        // multiply in blue and screen in red.
                        c1B = (byte)(((2 * c2B < c2A)
                            ? 2 * c2B * c1B + c2B * invResA + c1B * invC2A
                            : imgA - (2 * (c1A2 - c1B) * (c2A - c2B)) + c2B * invResA + c1B * invC2A + 0xff) >> 8);

                        // Alpha is updated after the colours because the screen terms read the old
                        // c1A2 directly.
                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        // Repacked in the ARGB layout.
                        optionsDisposed[nextOptions + i] = (c1A2 << 24) | (c1R << 16) | (c1G << 8) | c1B;
                    }
                }
            }
        }

        /// <summary>
        /// Hard light with one packed ARGB colour for every pixel. Coverage bytes come from
        /// captionList starting at currentUrl.
        /// </summary>
        internal override void SearchFunction(int[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection,
            byte[] captionList, int currentUrl)
        {
            // Hard light

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = captionList[currentUrl + i];

                if (c1A != 0)
                {
                    // The colour is unpacked for each pixel so that coverage scaling starts from
                    // the original channels.
                    byte c2A = (byte)((sessionCollection >> 24) & 0xff);
                    byte c2R = (byte)((sessionCollection >> 16) & 0xff);
                    byte c2G = (byte)((sessionCollection >> 8) & 0xff);
                    byte c2B = (byte)((sessionCollection) & 0xff);

                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    // False only when the colour's own alpha byte is zero.
                    if (c2A != 0)
                    {
                        byte c1A2 = (byte)((optionsDisposed[nextOptions + i] >> 24) & 0xff);
                        byte c1R = (byte)((optionsDisposed[nextOptions + i] >> 16) & 0xff);
                        byte c1G = (byte)((optionsDisposed[nextOptions + i] >> 8) & 0xff);
                        byte c1B = (byte)((optionsDisposed[nextOptions + i]) & 0xff);

                        byte resA = c1A2;
                        byte invResA = (byte)(255 - resA);
                        byte invC2A = (byte)(255 - c2A);
                        // imgA depends only on the two alphas, so it is computed once for the
                        // three channels.
                        int imgA = c2A * c1A2;

                        // Onto a transparent destination with s = 100 and sa = 200: 200 is not
                        // below 200, so the screen branch gives 0 − 0 + 100·255 + 0 + 255 = 25755,
                        // which shifts to 100, copying the source.
                        c1R = (byte)(((2 * c2R < c2A)
                            ? 2 * c2R * c1R + c2R * invResA + c1R * invC2A
                            : imgA - (2 * (c1A2 - c1R) * (c2A - c2R)) + c2R * invResA + c1R * invC2A + 0xff) >> 8);

                        c1G = (byte)(((2 * c2G < c2A)
                            ? 2 * c2G * c1G + c2G * invResA + c1G * invC2A
                            : imgA - (2 * (c1A2 - c1G) * (c2A - c2G)) + c2G * invResA + c1G * invC2A + 0xff) >> 8);

                        c1B = (byte)(((2 * c2B < c2A)
                            ? 2 * c2B * c1B + c2B * invResA + c1B * invC2A
                            : imgA - (2 * (c1A2 - c1B) * (c2A - c2B)) + c2B * invResA + c1B * invC2A + 0xff) >> 8);

                        // Source-over alpha, computed from the destination alpha the channel lines
                        // just used.
                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        optionsDisposed[nextOptions + i] = (c1A2 << 24) | (c1R << 16) | (c1G << 8) | c1B;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array hard light. Source and destination both hold four bytes per pixel in B, G, R,
        /// A order.
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap,
            byte[] sessionCollection, int captionList, byte[] currentUrl, int currentCaption)
        {
            // Hard light

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = currentUrl[currentCaption + i];

                if (c1A != 0)
                {
                    // Source pixel i starts at captionList + 4·i with blue first.
                    var c2B = sessionCollection[captionList + (4 * i)];
                    var c2G = sessionCollection[captionList + (4 * i) + 1];
                    var c2R = sessionCollection[captionList + (4 * i) + 2];
                    var c2A = sessionCollection[captionList + (4 * i) + 3];

                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    if (c2A != 0)
                    {
                        // Destination alpha is read before any channel changes because both
                        // branches need it.
                        var c1A2 = optionsDisposed[nextOptions + (4 * i) + 3];
                        var c1R = optionsDisposed[nextOptions + (4 * i) + 2];
                        var c1G = optionsDisposed[nextOptions + (4 * i) + 1];
                        var c1B = optionsDisposed[nextOptions + (4 * i)];

                        var resA = c1A2;
                        var invResA = (byte)(255 - resA);
                        var invC2A = (byte)(255 - c2A);
                        // imgA is int, so sa·da up to 65025 fits.
                        int imgA = c2A * c1A2;

                        // When 2·s equals sa exactly, the screen branch is taken.
                        c1R = (byte)(((2 * c2R < c2A)
                            ? 2 * c2R * c1R + c2R * invResA + c1R * invC2A
                            : imgA - (2 * (c1A2 - c1R) * (c2A - c2R)) + c2R * invResA + c1R * invC2A + 0xff) >> 8);

                        c1G = (byte)(((2 * c2G < c2A)
                            ? 2 * c2G * c1G + c2G * invResA + c1G * invC2A
                            : imgA - (2 * (c1A2 - c1G) * (c2A - c2G)) + c2G * invResA + c1G * invC2A + 0xff) >> 8);

                        c1B = (byte)(((2 * c2B < c2A)
                            ? 2 * c2B * c1B + c2B * invResA + c1B * invC2A
                            : imgA - (2 * (c1A2 - c1B) * (c2A - c2B)) + c2B * invResA + c1B * invC2A + 0xff) >> 8);

                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        // Written back in B, G, R, A order.
                        optionsDisposed[nextOptions + (4 * i)] = c1B;
                        optionsDisposed[nextOptions + (4 * i) + 1] = c1G;
                        optionsDisposed[nextOptions + (4 * i) + 2] = c1R;
                        optionsDisposed[nextOptions + (4 * i) + 3] = c1A2;
                    }
                }
            }
        }

        /// <summary>
        /// Hard light of one packed ARGB colour into a four-byte B, G, R, A destination run.
        /// </summary>
        internal override void SearchFunction(byte[] optionsDisposed, int nextOptions, int pathMap,
            int sessionCollection, byte[] captionList, int currentUrl)
        {
            // Hard light

            for (var i = 0; i < pathMap; i++)
            {
                var c1A = captionList[currentUrl + i];

                if (c1A != 0)
                {
                    // The colour is unpacked by shifts each time, because the coverage step
                    // overwrites these locals.
                    byte c2A = (byte)((sessionCollection >> 24) & 0xff);
                    byte c2R = (byte)((sessionCollection >> 16) & 0xff);
                    byte c2G = (byte)((sessionCollection >> 8) & 0xff);
                    byte c2B = (byte)((sessionCollection) & 0xff);

                    if (c1A < 255)
                    {
                        c2R = (byte)((c2R * c1A + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A + 0xff) >> 8);
                    }

                    if (c2A != 0)
                    {
                        // Destination bytes are read low to high as B, G, R, A.
                        var c1B = optionsDisposed[nextOptions + (4 * i)];
                        var c1G = optionsDisposed[nextOptions + (4 * i) + 1];
                        var c1R = optionsDisposed[nextOptions + (4 * i) + 2];
                        var c1A2 = optionsDisposed[nextOptions + (4 * i) + 3];

                        var resA = c1A2;
                        var invResA = (byte)(255 - resA);
                        var invC2A = (byte)(255 - c2A);
                        // With an opaque destination, imgA is simply sa·255.
                        int imgA = c2A * c1A2;

                        // The rounding term 0xff applies to the screen branch only.
                        c1R = (byte)(((2 * c2R < c2A)
                            ? 2 * c2R * c1R + c2R * invResA + c1R * invC2A
                            : imgA - (2 * (c1A2 - c1R) * (c2A - c2R)) + c2R * invResA + c1R * invC2A + 0xff) >> 8);

                        c1G = (byte)(((2 * c2G < c2A)
                            ? 2 * c2G * c1G + c2G * invResA + c1G * invC2A
                            : imgA - (2 * (c1A2 - c1G) * (c2A - c2G)) + c2G * invResA + c1G * invC2A + 0xff) >> 8);

                        c1B = (byte)(((2 * c2B < c2A)
                            ? 2 * c2B * c1B + c2B * invResA + c1B * invC2A
                            : imgA - (2 * (c1A2 - c1B) * (c2A - c2B)) + c2B * invResA + c1B * invC2A + 0xff) >> 8);

                        c1A2 = (byte)(c2A + c1A2 - ((c2A * c1A2 + 0xff) >> 8));

                        // Bytes are stored in the same order as read.
                        optionsDisposed[nextOptions + (4 * i)] = c1B;
                        optionsDisposed[nextOptions + (4 * i) + 1] = c1G;
                        optionsDisposed[nextOptions + (4 * i) + 2] = c1R;
                        optionsDisposed[nextOptions + (4 * i) + 3] = c1A2;
                    }
                }
            }
        }

        /// <summary>
        /// Hard light into a destination of three bytes per pixel (B, G, R, no alpha) from a
        /// four-byte B, G, R, A source with coverage. Destination pixel i starts at nextOptions +
        /// 3·i and source pixel i at captionList + 4·i.
        /// </summary>
        internal override void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection,
            int captionList, byte[] currentUrl, int currentCaption)
        {
            // The destination is treated as fully opaque. With resA = 255, invResA is 0, so the
            // term that carries the source through a transparent destination drops out.
            byte c1A = 0xff;

            // Hard light

            for (var i = 0; i < pathMap; i++)
            {
                // Here c1A2 holds the coverage byte, unlike the four-channel overloads where that
                // name holds destination alpha.
                var c1A2 = currentUrl[currentCaption + i];

                if (c1A2 != 0)
                {
                    var c2B = sessionCollection[captionList + (4 * i)];
                    var c2G = sessionCollection[captionList + (4 * i) + 1];
                    var c2R = sessionCollection[captionList + (4 * i) + 2];
                    var c2A = sessionCollection[captionList + (4 * i) + 3];

                    // Colour and alpha are scaled by coverage alike, keeping the source
                    // premultiplied.
                    if (c1A2 < 255)
                    {
                        c2R = (byte)((c2R * c1A2 + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A2 + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A2 + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A2 + 0xff) >> 8);
                    }

                    // A fully transparent scaled source leaves the three destination bytes
                    // unchanged.
                    if (c2A != 0)
                    {
                        // The destination stride is 3 while the source stride is 4.
                        var c1B = optionsDisposed[nextOptions + (3 * i)];
                        var c1G = optionsDisposed[nextOptions + (3 * i) + 1];
                        var c1R = optionsDisposed[nextOptions + (3 * i) + 2];

                        var resA = c1A;
                        var invResA = (byte)(255 - resA);
                        var invC2A = (byte)(255 - c2A);
                        // imgA is sa·255 because the destination alpha is fixed.
                        int imgA = c2A * c1A;

                        // Example with sa = 128, s = 32 and d = 200: 64 < 128, so 2·32·200 + 32·0
                        // + 200·127 = 38200, which shifts to 149.
                        c1R = (byte)(((2 * c2R < c2A)
                            ? 2 * c2R * c1R + c2R * invResA + c1R * invC2A
                            : imgA - (2 * (c1A - c1R) * (c2A - c2R)) + c2R * invResA + c1R * invC2A + 0xff) >> 8);

                        c1G = (byte)(((2 * c2G < c2A)
                            ? 2 * c2G * c1G + c2G * invResA + c1G * invC2A
                            : imgA - (2 * (c1A - c1G) * (c2A - c2G)) + c2G * invResA + c1G * invC2A + 0xff) >> 8);

                        c1B = (byte)(((2 * c2B < c2A)
                            ? 2 * c2B * c1B + c2B * invResA + c1B * invC2A
                            : imgA - (2 * (c1A - c1B) * (c2A - c2B)) + c2B * invResA + c1B * invC2A + 0xff) >> 8);

                        // Only B, G and R are stored, since the destination has no alpha byte to
                        // update.
                        optionsDisposed[nextOptions + (3 * i)] = c1B;
                        optionsDisposed[nextOptions + (3 * i) + 1] = c1G;
                        optionsDisposed[nextOptions + (3 * i) + 2] = c1R;
                    }
                }
            }
        }

        /// <summary>
        /// A single packed colour is used for every pixel; its colour and alpha bytes are scaled
        /// by coverage.
        /// </summary>
        internal override void PrintStore(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection,
            byte[] captionList, int currentUrl)
        {
            // Fixed opaque destination alpha, as in the array overload above, so invResA is 0.
            byte c1A = 0xff;

            // Hard light

            for (var i = 0; i < pathMap; i++)
            {
                // Coverage byte for pixel i. Here the name c1A2 means coverage, not alpha.
                var c1A2 = captionList[currentUrl + i];

                if (c1A2 != 0)
                {
                    // Unpacked from the ARGB layout on each pixel, since coverage scaling
                    // overwrites the locals.
                    byte c2A = (byte)((sessionCollection >> 24) & 0xff);
                    byte c2R = (byte)((sessionCollection >> 16) & 0xff);
                    byte c2G = (byte)((sessionCollection >> 8) & 0xff);
                    byte c2B = (byte)((sessionCollection) & 0xff);

                    if (c1A2 < 255)
                    {
                        c2R = (byte)((c2R * c1A2 + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A2 + 0xff) >> 8);
                        c2B = (byte)((c2B * c1A2 + 0xff) >> 8);
                        c2A = (byte)((c2A * c1A2 + 0xff) >> 8);
                    }

                    if (c2A != 0)
                    {
                        // The destination holds three bytes per pixel, B, G, R.
                        var c1B = optionsDisposed[nextOptions + (3 * i)];
                        var c1G = optionsDisposed[nextOptions + (3 * i) + 1];
                        var c1R = optionsDisposed[nextOptions + (3 * i) + 2];

                        var resA = c1A;
                        var invResA = (byte)(255 - resA);
                        var invC2A = (byte)(255 - c2A);
                        int imgA = c2A * c1A;

                        // With the fixed 255 and an opaque source, s = 200 and d = 100 give the
                        // same 188 as the four-channel form.
                        c1R = (byte)(((2 * c2R < c2A)
                            ? 2 * c2R * c1R + c2R * invResA + c1R * invC2A
                            : imgA - (2 * (c1A - c1R) * (c2A - c2R)) + c2R * invResA + c1R * invC2A + 0xff) >> 8);

                        c1G = (byte)(((2 * c2G < c2A)
                            ? 2 * c2G * c1G + c2G * invResA + c1G * invC2A
                            : imgA - (2 * (c1A - c1G) * (c2A - c2G)) + c2G * invResA + c1G * invC2A + 0xff) >> 8);

                        c1B = (byte)(((2 * c2B < c2A)
                            ? 2 * c2B * c1B + c2B * invResA + c1B * invC2A
                            : imgA - (2 * (c1A - c1B) * (c2A - c2B)) + c2B * invResA + c1B * invC2A + 0xff) >> 8);

                        // Only the three colour bytes are written.
                        optionsDisposed[nextOptions + (3 * i)] = c1B;
                        optionsDisposed[nextOptions + (3 * i) + 1] = c1G;
                        optionsDisposed[nextOptions + (3 * i) + 2] = c1R;
                    }
                }
            }
        }

        /// <summary>
        /// Hard light into a destination of one byte per pixel from a source of two bytes per
        /// pixel, with coverage. Destination pixel i is at nextOptions + i and source pixel i
        /// starts at captionList + 2·i.
        /// </summary>
        internal override void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, byte[] sessionCollection,
            int captionList, byte[] currentUrl, int currentCaption)
        {
            // The destination is taken as opaque. invResA is therefore 0, and the result keeps
            // only the multiply or screen part plus the destination's share outside the source
            // alpha.
            byte c1A = 0xff;

            // Hard light

            for (var i = 0; i < pathMap; i++)
            {
                var c1A2 = currentUrl[currentCaption + i];

                if (c1A2 != 0)
                {
                    // The first source byte of the pair goes to c2A and the second to c2G.
                    var c2A = sessionCollection[captionList + (2 * i)];
                    var c2G = sessionCollection[captionList + (2 * i) + 1];

                    // Both source bytes are scaled by the same coverage.
                    if (c1A2 < 255)
                    {
                        c2A = (byte)((c2A * c1A2 + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A2 + 0xff) >> 8);
                    }

                    // A zero second byte after scaling leaves the destination byte as it was.
                    if (c2G != 0)
                    {
                        var c1G = optionsDisposed[nextOptions + i];

                        var resA = c1A;
                        var invResA = (byte)(255 - resA);
                        var invC2G = (byte)(255 - c2G);
                        // imgA is c2G·255 because the destination alpha is fixed.
                        int imgA = c2G * c1A;


                        // Going by the arithmetic, c2A holds the gray value and c2G the alpha: both
                        // are scaled by coverage, and c2G is tested for zero and used in invC2G and
                        // imgA. The first branch is taken when twice the gray value is below the
                        // source alpha.
                        c1G = (byte)(((2 * c2A < c2G)
                            ? 2 * c2A * c1G + c2A * invResA + c1G * invC2G
                            : imgA - (2 * (c1A - c1G) * (c2G - c2A)) + c2A * invResA + c1G * invC2G + 0xff) >> 8);

                        // Only the single destination byte is written.
                        optionsDisposed[nextOptions + i] = c1G;
                    }
                }
            }
        }

        /// <summary>
        /// A single packed colour is used for every pixel. It is unpacked inside the loop because
        /// coverage overwrites c2G and c2A.
        /// </summary>
        internal override void InsertToolbox(byte[] optionsDisposed, int nextOptions, int pathMap, int sessionCollection,
            byte[] captionList, int currentUrl)
        {
            // The destination is again taken as opaque, with alpha 255.
            byte c1A = 0xff;

            // Hard light

            for (var i = 0; i < pathMap; i++)
            {
                // The coverage byte for pixel i, taken from its own offset.
                var c1A2 = (byte)(captionList[currentUrl + i]);

                if (c1A2 != 0)
                {
                    // From the packed int, bits 15–8 go to c2G and bits 7–0 go to c2A. The upper
                    // 16 bits are not read.
                    byte c2G = (byte)((sessionCollection >> 8) & 0xff);
                    byte c2A = (byte)((sessionCollection) & 0xff);

                    if (c1A2 < 255)
                    {
                        c2A = (byte)((c2A * c1A2 + 0xff) >> 8);
                        c2G = (byte)((c2G * c1A2 + 0xff) >> 8);
                    }

                    // A zero c2G after scaling means the pixel is skipped.
                    if (c2G != 0)
                    {
                        var c1G = optionsDisposed[nextOptions + i];

                        var resA = c1A;
                        var invResA = (byte)(255 - resA);
                        var invC2G = (byte)(255 - c2G);
                        // Shared by both branches' shapes, but only the screen branch uses imgA.
                        int imgA = c2G * c1A;


                        // Example with c2A = 50, c2G = 255 and destination 100: 100 < 255, so
                        // 2·50·100 + 0 + 0 = 10000, which shifts to 39.
                        c1G = (byte)(((2 * c2A < c2G)
                            ? 2 * c2A * c1G + c2A * invResA + c1G * invC2G
                            : imgA - (2 * (c1A - c1G) * (c2G - c2A)) + c2A * invResA + c1G * invC2G + 0xff) >> 8);

                        // The blended byte replaces the destination byte in place.
                        optionsDisposed[nextOptions + i] = c1G;
                    }
                }
            }
        }
    }
}
