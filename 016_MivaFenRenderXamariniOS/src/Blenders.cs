/*
 * Blends a run of pixels into a destination buffer in place, with one subclass per blend rule over
 * the LineTable base. The base declares ten virtual overloads: FindView for packed ARGB ints and
 * four-byte RGBA, NavigateTemplate for three-byte RGB, EditConnection for one-byte grey and
 * OrderImage for two-byte grey-plus-alpha, each once with a per-pixel source array and once with a
 * single packed colour. DirectoryTree overrides all ten with alpha-over mixing in double
 * precision, and ComponentSettings overrides all ten with a piecewise integer formula. Every
 * override walks lastNames pixels from the given offsets and combines a one-byte mask with the
 * source alpha. It skips any pixel where the mask or the source alpha is zero, and keeps no state
 * between calls.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;

    /// <summary>
    /// Composites with ordinary alpha-over: each source colour is weighted by its coverage (source
    /// alpha times mask) and mixed into the destination in double precision. Where the destination
    /// has an alpha channel, that alpha grows to the union of both coverages.
    /// </summary>
    internal class DirectoryTree : LineTable
    {
        public DirectoryTree()
        {
        }

        /// <summary>
        /// Per-pixel source over a packed-int destination: pixel i reads firstColor[rootSession +
        /// i] and mask byte nextCategory[lastPath + i] and writes previousOutput[activeLock + i],
        /// for lastNames pixels. Both int arrays hold alpha in bits 24-31, then red, green and
        /// blue.
        /// </summary>
        internal override void FindView(int[] previousOutput, int activeLock, int lastNames, int[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte sc_alpha;
            double t, t2, t3;

            for (int i = 0; i < lastNames; ++i)
            {
                // Folds the mask into the source alpha as (alpha * mask + 255) >> 8, since C#
                // evaluates + before >>, an integer approximation of alpha*mask/255. For example,
                // 255 and 255 give 255, 128 and 128 give 64, 1 and 1 give 1, and a zero in either
                // gives 0. The & 0xff matters because shifting a negative packed int drags sign
                // bits down.
                sc_alpha = (byte)(((firstColor[rootSession + i] >> 24) & 0xff) * nextCategory[lastPath + i] + 0xff >> 8);

                if (sc_alpha != 0)
                {
                    // The folded value reaches 255 only when source alpha and mask are both 255,
                    // so the whole source pixel, alpha 255 included, replaces the destination.
                    if (sc_alpha == 255)
                        previousOutput[activeLock + i] = firstColor[rootSession + i];
                    else
                    {
                        byte sc_r = (byte)((firstColor[rootSession + i] >> 16) & 0xff);
                        byte sc_g = (byte)((firstColor[rootSession + i] >> 8) & 0xff);
                        byte sc_b = (byte)(firstColor[rootSession + i] & 0xff);

                        byte d_a = (byte)((previousOutput[activeLock + i] >> 24) & 0xff);
                        byte d_r = (byte)((previousOutput[activeLock + i] >> 16) & 0xff);
                        byte d_g = (byte)((previousOutput[activeLock + i] >> 8) & 0xff);
                        byte d_b = (byte)(previousOutput[activeLock + i] & 0xff);

                        // t is the source weight in 0..1; it is nonzero here, so the union
                        // computed below is never zero and the division after it is defined.
                        t = sc_alpha / 255.0;

                        // Over a destination that is not fully opaque, the result alpha is the
                        // union da + t - da*t, and t is rescaled by that union so the colour
                        // reflects the source's share of the result. Example: 128 over 128 gives t
                        // = 0.502 and a union of 0.752, stored as (byte)191.75 = 191, with a
                        // colour weight of 0.502 / 0.752 = 0.668. Over a transparent destination
                        // the union equals t, so the source colour is taken whole.
                        if (d_a != 255)
                        {
                            t2 = d_a / 255.0;
                            t3 = t2 + t - t2 * t;

                            d_a = (byte)(t3 * 255.0);

                            t /= t3;
                        }

                        // Linear mix; the (byte) cast truncates, so 127.9 becomes 127. An opaque
                        // destination keeps alpha 255 because d_a was not touched above.
                        t2 = 1.0 - t;

                        d_b = (byte)(d_b * t2 + sc_b * t);
                        d_g = (byte)(d_g * t2 + sc_g * t);
                        d_r = (byte)(d_r * t2 + sc_r * t);

                        // Repacks in the layout the loop reads; a d_a of 128 or more makes the int
                        // negative, which the & 0xff masks handle on the next read.
                        previousOutput[activeLock + i] = (d_a << 24) + (d_r << 16) + (d_g << 8) + d_b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour version of the packed-int blend: one ARGB colour, firstColor, is applied
        /// under mask rootSession[nextCategory + i], so the array and offset parameters take other
        /// roles than in the per-pixel overload. The colour is unpacked once before the loop.
        /// </summary>
        internal override void FindView(int[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte sc_a = (byte)((firstColor >> 24) & 0xff);
            byte sc_r, sc_g, sc_b;

            sc_r = (byte)((firstColor >> 16) & 0xff);
            sc_g = (byte)((firstColor >> 8) & 0xff);
            sc_b = (byte)(firstColor & 0xff);

            byte soa;

            double t, t2, t3;

            for (int i = 0; i < lastNames; ++i)
            {
                soa = (byte)(sc_a * rootSession[nextCategory + i] + 0xff >> 8);

                if (soa != 0)
                {
                    // Only an opaque colour under a full mask folds to 255, so copying firstColor
                    // unchanged also writes alpha 255.
                    if (soa == 255)
                        previousOutput[activeLock + i] = firstColor;
                    else
                    {
                        byte d_a = (byte)((previousOutput[activeLock + i] >> 24) & 0xff);
                        byte d_r = (byte)((previousOutput[activeLock + i] >> 16) & 0xff);
                        byte d_g = (byte)((previousOutput[activeLock + i] >> 8) & 0xff);
                        byte d_b = (byte)(previousOutput[activeLock + i] & 0xff);

                        t = soa / 255.0;

                        if (d_a != 255)
                        {
                            t2 = d_a / 255.0;
                            t3 = t2 + t - t2 * t;

                            d_a = (byte)(t3 * 255.0);

                            t /= t3;
                        }

                        t2 = 1.0 - t;

                        d_b = (byte)(d_b * t2 + sc_b * t);
                        d_g = (byte)(d_g * t2 + sc_g * t);
                        d_r = (byte)(d_r * t2 + sc_r * t);

                        previousOutput[activeLock + i] = (d_a << 24) + (d_r << 16) + (d_g << 8) + d_b;
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel source into a buffer of four bytes per pixel ordered red, green, blue, alpha,
        /// with source and destination both indexed at offset + 4*i. There is no full-coverage
        /// shortcut here, so every written pixel goes through the double-precision mix.
        /// </summary>
        internal override void FindView(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte sc_a, sc_r, sc_g, sc_b;

            byte d_a;
            byte d_r, d_g, d_b;

            double t, t2, t3;

            for (int i = 0; i < lastNames; ++i)
            {
                // A zero mask skips the pixel before the source is read.
                if (nextCategory[lastPath + i] != 0)
                {
                    sc_a = firstColor[rootSession + 4 * i + 3];

                    if (sc_a != 0)
                    {
                        sc_r = firstColor[rootSession + 4 * i];
                        sc_g = firstColor[rootSession + 4 * i + 1];
                        sc_b = firstColor[rootSession + 4 * i + 2];

                        d_r = previousOutput[activeLock + 4 * i];
                        d_g = previousOutput[activeLock + 4 * i + 1];
                        d_b = previousOutput[activeLock + 4 * i + 2];
                        d_a = previousOutput[activeLock + 4 * i + 3];

                        // Coverage is mask times source alpha divided by 255 twice, in double
                        // without rounding: mask 255 with alpha 255 gives 1.0, and mask 128 with
                        // alpha 128 gives 16384 / 65025 = 0.252.
                        t = nextCategory[lastPath + i] * sc_a / 255.0 / 255.0;

                        if (d_a != 255)
                        {
                            t2 = d_a / 255.0;
                            t3 = t2 + t - t2 * t;

                            d_a = (byte)(t3 * 255.0);

                            t /= t3;
                        }

                        t2 = 1.0 - t;

                        d_b = (byte)(d_b * t2 + sc_b * t);
                        d_g = (byte)(d_g * t2 + sc_g * t);
                        d_r = (byte)(d_r * t2 + sc_r * t);

                        previousOutput[activeLock + 4 * i] = d_r;
                        previousOutput[activeLock + 4 * i + 1] = d_g;
                        previousOutput[activeLock + 4 * i + 2] = d_b;
                        previousOutput[activeLock + 4 * i + 3] = d_a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour version for four-byte RGBA: the packed ARGB colour is split once, while
        /// rootSession and nextCategory now carry the mask and its offset.
        /// </summary>
        internal override void FindView(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte sc_a = (byte)((firstColor >> 24) & 0xff);
            byte sc_r = (byte)((firstColor >> 16) & 0xff);
            byte sc_g = (byte)((firstColor >> 8) & 0xff);
            byte sc_b = (byte)(firstColor & 0xff);

            byte d_a;
            byte d_r, d_g, d_b;

            byte soa;

            double t, t2, t3;

            for (int i = 0; i < lastNames; ++i)
            {
                if (rootSession[nextCategory + i] != 0)
                {
                    // A nonzero mask and a nonzero alpha always fold to at least 1, since the
                    // product plus 255 is at least 256, so the test below fails only for a
                    // transparent colour.
                    soa = (byte)(sc_a * rootSession[nextCategory + i] + 255 >> 8);

                    if (soa != 0)
                    {
                        // Full coverage writes the colour directly and stores soa, which is 255
                        // here, as the destination alpha.
                        if (soa == 255)
                        {
                            previousOutput[activeLock + 4 * i] = sc_r;
                            previousOutput[activeLock + 4 * i + 1] = sc_g;
                            previousOutput[activeLock + 4 * i + 2] = sc_b;
                            previousOutput[activeLock + 4 * i + 3] = soa;
                        }
                        else
                        {
                            d_r = previousOutput[activeLock + 4 * i];
                            d_g = previousOutput[activeLock + 4 * i + 1];
                            d_b = previousOutput[activeLock + 4 * i + 2];
                            d_a = previousOutput[activeLock + 4 * i + 3];

                            t = soa / 255.0;

                            if (d_a != 255)
                            {
                                t2 = d_a / 255.0;
                                t3 = t2 + t - t2 * t;

                                d_a = (byte)(t3 * 255.0);

                                t /= t3;
                            }

                            t2 = 1.0 - t;

                            d_b = (byte)(d_b * t2 + sc_b * t);
                            d_g = (byte)(d_g * t2 + sc_g * t);
                            d_r = (byte)(d_r * t2 + sc_r * t);

                            previousOutput[activeLock + 4 * i] = d_r;
                            previousOutput[activeLock + 4 * i + 1] = d_g;
                            previousOutput[activeLock + 4 * i + 2] = d_b;
                            previousOutput[activeLock + 4 * i + 3] = d_a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grey destination without alpha, one byte per pixel, under a source of two bytes per
        /// pixel (value, then alpha). Only a linear mix by coverage is done, so the destination
        /// never records transparency.
        /// </summary>
        internal override void EditConnection(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte sc_a, sc_r;
            byte a;
            double t, t2;

            for (int i = 0; i < lastNames; ++i)
            {
                if (nextCategory[lastPath + i] != 0)
                {
                    sc_a = firstColor[rootSession + 2 * i + 1];

                    if (sc_a != 0)
                    {
                        sc_r = firstColor[rootSession + 2 * i];

                        a = previousOutput[activeLock + i];

                        // Example: mask 255 with alpha 51 gives t = 0.2, so value 200 over 100
                        // yields (byte)(100*0.8 + 200*0.2) = 120.
                        t = nextCategory[lastPath + i] * sc_a / 255.0 / 255.0;
                        t2 = 1.0 - t;

                        a = (byte)(a * t2 + sc_r * t);

                        previousOutput[activeLock + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey version: the colour int carries the grey value in its low byte and alpha in
        /// bits 8-15, and the mask moves to rootSession at offset nextCategory.
        /// </summary>
        internal override void EditConnection(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte sc_a, sc_r;
            byte a;
            double t, t2;

            sc_a = (byte)((firstColor >> 8) & 0xff);
            sc_r = (byte)(firstColor & 0xff);

            for (int i = 0; i < lastNames; ++i)
            {
                // The alpha test does not depend on i, so a zero colour alpha leaves the whole run
                // untouched.
                if ((rootSession[nextCategory + i] != 0) && (sc_a != 0))
                {
                    a = previousOutput[activeLock + i];

                    t = rootSession[nextCategory + i] * sc_a / 255.0 / 255.0;
                    t2 = 1.0 - t;

                    a = (byte)(a * t2 + sc_r * t);

                    previousOutput[activeLock + i] = a;
                }
            }
        }

        /// <summary>
        /// Grey-plus-alpha destination, two bytes per pixel (value, alpha), under a two-byte
        /// source. The same union-and-rescale step as the RGBA overloads updates the alpha byte
        /// before the value is mixed.
        /// </summary>
        internal override void OrderImage(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte sc_a, sc_r;
            byte o, a;
            double t, t2, t3;

            for (int i = 0; i < lastNames; ++i)
            {
                if (nextCategory[lastPath + i] != 0)
                {
                    sc_a = firstColor[rootSession + 2 * i + 1];

                    if (sc_a != 0)
                    {
                        sc_r = firstColor[rootSession + 2 * i];

                        o = previousOutput[activeLock + 2 * i];
                        a = previousOutput[activeLock + 2 * i + 1];

                        t = nextCategory[lastPath + i] * sc_a / 255.0 / 255.0;

                        // t3 first holds the destination alpha and is then overwritten with the
                        // union, so no separate variable is needed.
                        if (a != 255)
                        {
                            t3 = a / 255.0;
                            t3 = t3 + t - t3 * t;

                            a = (byte)(t3 * 255.0);

                            t /= t3;
                        }

                        t2 = 1.0 - t;

                        o = (byte)(o * t2 + sc_r * t);

                        previousOutput[activeLock + 2 * i] = o;
                        previousOutput[activeLock + 2 * i + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey-plus-alpha version, with the grey value in the low byte of firstColor and
        /// alpha in bits 8-15.
        /// </summary>
        internal override void OrderImage(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte sc_a, sc_r;
            byte o, a;
            double t, t2, t3;

            sc_a = (byte)((firstColor >> 8) & 0xff);
            sc_r = (byte)(firstColor & 0xff);

            for (int i = 0; i < lastNames; ++i)
            {
                if ((rootSession[nextCategory + i] != 0) && (sc_a != 0))
                {
                    o = previousOutput[activeLock + 2 * i];
                    a = previousOutput[activeLock + 2 * i + 1];

                    t = rootSession[nextCategory + i] * sc_a / 255.0 / 255.0;

                    if (a != 255)
                    {
                        t3 = a / 255.0;
                        t3 = t3 + t - t3 * t;

                        a = (byte)(t3 * 255.0);

                        t /= t3;
                    }

                    t2 = 1.0 - t;

                    o = (byte)(o * t2 + sc_r * t);

                    previousOutput[activeLock + 2 * i] = o;
                    previousOutput[activeLock + 2 * i + 1] = a;
                }
            }
        }

        /// <summary>
        /// RGB destination without alpha, three bytes per pixel, under a four-byte RGBA source, so
        /// the strides differ: 4*i for the source and 3*i for the destination. The destination is
        /// treated as opaque and only colour is mixed.
        /// </summary>
        internal override void NavigateTemplate(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte sc_a, sc_r, sc_g, sc_b;

            byte d_r, d_g, d_b;

            double t, t2;

            for (int i = 0; i < lastNames; ++i)
            {
                if (nextCategory[lastPath + i] != 0)
                {
                    sc_a = firstColor[rootSession + 4 * i + 3];

                    if (sc_a != 0)
                    {
                        sc_r = firstColor[rootSession + 4 * i];
                        sc_g = firstColor[rootSession + 4 * i + 1];
                        sc_b = firstColor[rootSession + 4 * i + 2];

                        d_r = previousOutput[activeLock + 3 * i];
                        d_g = previousOutput[activeLock + 3 * i + 1];
                        d_b = previousOutput[activeLock + 3 * i + 2];

                        // No union step is needed, since there is no destination alpha to update.
                        t = nextCategory[lastPath + i] * sc_a / 255.0 / 255.0;
                        t2 = 1.0 - t;

                        d_b = (byte)(d_b * t2 + sc_b * t);
                        d_g = (byte)(d_g * t2 + sc_g * t);
                        d_r = (byte)(d_r * t2 + sc_r * t);

                        previousOutput[activeLock + 3 * i] = d_r;
                        previousOutput[activeLock + 3 * i + 1] = d_g;
                        previousOutput[activeLock + 3 * i + 2] = d_b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid RGB version; the colour alpha and the mask are combined per pixel exactly as in
        /// the per-pixel overload.
        /// </summary>
        internal override void NavigateTemplate(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte sc_a = (byte)((firstColor >> 24) & 0xff);
            byte sc_r = (byte)((firstColor >> 16) & 0xff);
            byte sc_g = (byte)((firstColor >> 8) & 0xff);
            byte sc_b = (byte)(firstColor & 0xff);

            byte d_r, d_g, d_b;

            double t, t2;

            for (int i = 0; i < lastNames; ++i)
            {
                if ((rootSession[nextCategory + i] != 0) && (sc_a != 0))
                {
                    d_r = previousOutput[activeLock + 3 * i];
                    d_g = previousOutput[activeLock + 3 * i + 1];
                    d_b = previousOutput[activeLock + 3 * i + 2];

                    t = rootSession[nextCategory + i] * sc_a / 255.0 / 255.0;
                    t2 = 1.0 - t;

                    d_b = (byte)(d_b * t2 + sc_b * t);
                    d_g = (byte)(d_g * t2 + sc_g * t);
                    d_r = (byte)(d_r * t2 + sc_r * t);

                    previousOutput[activeLock + 3 * i] = d_r;
                    previousOutput[activeLock + 3 * i + 1] = d_g;
                    previousOutput[activeLock + 3 * i + 2] = d_b;
                }
            }
        }
    }

    /// <summary>
    /// Base for the blenders, with one virtual per buffer layout and source kind; calling a layout
    /// that a subclass does not override throws NotSupportedException.
    /// </summary>
    internal class LineTable
    {
        public LineTable()
        {
        }

        internal virtual void FindView(int[] previousOutput, int activeLock, int lastNames, int[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            throw new NotSupportedException();
        }

        internal virtual void FindView(int[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            throw new NotSupportedException();
        }

        internal virtual void FindView(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            throw new NotSupportedException();
        }

        internal virtual void FindView(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            throw new NotSupportedException();
        }

        internal virtual void EditConnection(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            throw new NotSupportedException();
        }

        internal virtual void EditConnection(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            throw new NotSupportedException();
        }

        internal virtual void OrderImage(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            throw new NotSupportedException();
        }

        internal virtual void OrderImage(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            throw new NotSupportedException();
        }

        internal virtual void NavigateTemplate(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other base members this one has an empty body, so calling it without an
        /// override returns and leaves the destination as it was.
        /// </summary>
        internal virtual void NavigateTemplate(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
        }
    }

    /// <summary>
    /// Blends each colour channel with a piecewise integer formula, keeping every term on a
    /// 0..65025 scale (byte times byte). With S and D the source and destination channels and Sa
    /// and Da their alphas: if S*Da + D*Sa &lt;= Sa*Da the result is S*(255-Da) + D*(255-Sa).
    /// Otherwise Sa*(S*Da + D*Sa - Sa*Da)/S is added to that, plus 255. The sum is shifted right by
    /// 8 back to a byte, and alpha becomes the rounded union.
    /// </summary>
    internal class ComponentSettings : LineTable
    {
        public ComponentSettings()
        {
        }

        /// <summary>
        /// Packed-int ARGB version: source pixel i is firstColor[rootSession + i], its mask is
        /// nextCategory[lastPath + i], and the destination is previousOutput[activeLock + i].
        /// </summary>
        internal override void FindView(int[] previousOutput, int activeLock, int lastNames, int[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            for (int i = 0; i < lastNames; ++i)
            {
                if (nextCategory[lastPath + i] != 0)
                {
                    byte sc_a = (byte)((firstColor[rootSession + i] >> 24) & 0xff);
                    byte sc_r = (byte)((firstColor[rootSession + i] >> 16) & 0xff);
                    byte sc_g = (byte)((firstColor[rootSession + i] >> 8) & 0xff);
                    byte sc_b = (byte)(firstColor[rootSession + i] & 0xff);

                    // A mask of 255 would leave the alpha unchanged, because (a*255 + 255) >> 8
                    // equals a for every byte a, so the multiply is skipped; a mask of 128 on
                    // alpha 200 gives 25855 >> 8 = 100.
                    if (nextCategory[lastPath + i] < 255)
                        sc_a = (byte)(sc_a * nextCategory[lastPath + i] + 255 >> 8);

                    // A nonzero mask on a nonzero alpha always folds to at least 1, so only a zero
                    // source alpha fails this test.
                    if (sc_a != 0)
                    {
                        byte d_a = (byte)((previousOutput[activeLock + i] >> 24) & 0xff);
                        byte d_r = (byte)((previousOutput[activeLock + i] >> 16) & 0xff);
                        byte d_g = (byte)((previousOutput[activeLock + i] >> 8) & 0xff);
                        byte d_b = (byte)(previousOutput[activeLock + i] & 0xff);

                        // Complements of the two alphas, used as weights in both branches.
                        byte d_a_inv = (byte)(255 - d_a);
                        byte sc_a_inv = (byte)(255 - sc_a);

                        // dc, sco and sa_dc hold D*Sa, S*Da and Sa*Da, each at most 65025. Example
                        // with both alphas 255, S = 200 and D = 100: 51000 + 25500 > 65025, so the
                        // second branch gives 255 * 11475 / 200 = 14630 (integer division) + 0 + 0
                        // + 255 = 14885, and 14885 >> 8 = 58. With S = 50 instead, 12750 + 25500
                        // <= 65025 and the first branch gives 0.
                        int dc_b = d_b * sc_a;
                        int dc_g = d_g * sc_a;
                        int dc_r = d_r * sc_a;
                        int sco_b = sc_b * d_a;
                        int sco_g = sc_g * d_a;
                        int sco_r = sc_r * d_a;
                        // Math.Min caps the second branch at 0xffff so the shift yields at most
                        // 255. Example: with S = 1, D = 100, Sa = 255 and Da = 0, the quotient
                        // alone is 255 * 25500 = 6502500, and the channel is clamped to 255.
                        int sa_dc = sc_a * d_a;

                        // In the other branch sc+da >= sa*da/... with sc_b > 0 guaranteed, since
                        // a zero source channel always takes the first branch;
                        // adding 255 before >>8 rounds the 0..65025 scale back to 0..255.
                        d_b = (byte)(((sc_b == 0 || sco_b + dc_b <= sa_dc) ? sc_b * d_a_inv + d_b * sc_a_inv : System.Math.Min(sc_a * (sco_b + dc_b - sa_dc) / sc_b + sc_b * d_a_inv + d_b * sc_a_inv + 255, 0xffff)) >> 8);
                        d_g = (byte)(((sc_g == 0 || sco_g + dc_g <= sa_dc) ? sc_g * d_a_inv + d_g * sc_a_inv : System.Math.Min(sc_a * (sco_g + dc_g - sa_dc) / sc_g + sc_g * d_a_inv + d_g * sc_a_inv + 255, 0xffff)) >> 8);
                        d_r = (byte)(((sc_r == 0 || sco_r + dc_r <= sa_dc) ? sc_r * d_a_inv + d_r * sc_a_inv : System.Math.Min(sc_a * (sco_r + dc_r - sa_dc) / sc_r + sc_r * d_a_inv + d_r * sc_a_inv + 255, 0xffff)) >> 8);

                        // Rounded union alpha: 255 over 255 stays 255 (510 - 255), 128 over 128
                        // gives 256 - 64 = 192, and over a transparent destination the source
                        // alpha is kept as it is.
                        d_a = (byte)(sc_a + d_a - (sc_a * d_a + 0xff >> 8));

                        previousOutput[activeLock + i] = (d_a << 24) + (d_r << 16) + (d_g << 8) + d_b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour packed-int version: the colour channels are unpacked once, while the mask
        /// lives in rootSession at offset nextCategory.
        /// </summary>
        internal override void FindView(int[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte sc_a;
            byte sc_r = (byte)((firstColor >> 16) & 0xff);
            byte sc_g = (byte)((firstColor >> 8) & 0xff);
            byte sc_b = (byte)(firstColor & 0xff);

            for (int i = 0; i < lastNames; ++i)
            {
                if (rootSession[nextCategory + i] != 0)
                {
                    // Alpha is reloaded from the colour on every pixel because the mask step below
                    // overwrites sc_a. Without the reload, two pixels with mask 128 would give 128
                    // and then 64.
                    sc_a = (byte)((firstColor >> 24) & 0xff);

                    if (rootSession[nextCategory + i] < 255)
                        sc_a = (byte)(sc_a * rootSession[nextCategory + i] + 0xff >> 8);

                    if (sc_a != 0)
                    {
                        byte d_a = (byte)((previousOutput[activeLock + i] >> 24) & 0xff);
                        byte d_r = (byte)((previousOutput[activeLock + i] >> 16) & 0xff);
                        byte d_g = (byte)((previousOutput[activeLock + i] >> 8) & 0xff);
                        byte d_b = (byte)(previousOutput[activeLock + i] & 0xff);

                        byte d_a_inv = (byte)(0xff - d_a);
                        byte sc_a_inv = (byte)(0xff - sc_a);

                        int dc_b = d_b * sc_a;
                        int dc_g = d_g * sc_a;
                        int dc_r = d_r * sc_a;
                        int sco_b = sc_b * d_a;
                        int sco_g = sc_g * d_a;
                        int sco_r = sc_r * d_a;
                        int sa_dc = sc_a * d_a;

                        d_b = (byte)(((sc_b == 0 || sco_b + dc_b <= sa_dc) ? sc_b * d_a_inv + d_b * sc_a_inv : System.Math.Min(sc_a * (sco_b + dc_b - sa_dc) / sc_b + sc_b * d_a_inv + d_b * sc_a_inv + 0xff, 0xffff)) >> 8);
                        d_g = (byte)(((sc_g == 0 || sco_g + dc_g <= sa_dc) ? sc_g * d_a_inv + d_g * sc_a_inv : System.Math.Min(sc_a * (sco_g + dc_g - sa_dc) / sc_g + sc_g * d_a_inv + d_g * sc_a_inv + 0xff, 0xffff)) >> 8);
                        d_r = (byte)(((sc_r == 0 || sco_r + dc_r <= sa_dc) ? sc_r * d_a_inv + d_r * sc_a_inv : System.Math.Min(sc_a * (sco_r + dc_r - sa_dc) / sc_r + sc_r * d_a_inv + d_r * sc_a_inv + 0xff, 0xffff)) >> 8);

                        d_a = (byte)(sc_a + d_a - (sc_a * d_a + 0xff >> 8));

                        previousOutput[activeLock + i] = (d_a << 24) + (d_r << 16) + (d_g << 8) + d_b;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte version: both buffers hold red, green, blue and alpha at offset + 4*i, and the
        /// mask holds one byte per pixel.
        /// </summary>
        internal override void FindView(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            for (int i = 0; i < lastNames; ++i)
            {
                if (nextCategory[lastPath + i] != 0)
                {
                    byte sc_r = firstColor[rootSession + 4 * i];
                    byte sc_g = firstColor[rootSession + 4 * i + 1];
                    byte sc_b = firstColor[rootSession + 4 * i + 2];
                    byte sc_a = firstColor[rootSession + 4 * i + 3];

                    if (nextCategory[lastPath + i] < 255)
                        sc_a = (byte)(sc_a * nextCategory[lastPath + i] + 255 >> 8);

                    if (sc_a != 0)
                    {
                        byte d_r = previousOutput[activeLock + 4 * i];
                        byte d_g = previousOutput[activeLock + 4 * i + 1];
                        byte d_b = previousOutput[activeLock + 4 * i + 2];
                        byte d_a = previousOutput[activeLock + 4 * i + 3];

                        byte d_a_inv = (byte)(255 - d_a);
                        byte sc_a_inv = (byte)(255 - sc_a);

                        int dc_b = d_b * sc_a;
                        int dc_g = d_g * sc_a;
                        int dc_r = d_r * sc_a;
                        int sco_b = sc_b * d_a;
                        int sco_g = sc_g * d_a;
                        int sco_r = sc_r * d_a;
                        int sa_dc = sc_a * d_a;

                        d_b = (byte)(((sc_b == 0 || sco_b + dc_b <= sa_dc) ? sc_b * d_a_inv + d_b * sc_a_inv : System.Math.Min(sc_a * (sco_b + dc_b - sa_dc) / sc_b + sc_b * d_a_inv + d_b * sc_a_inv + 255, 0xffff)) >> 8);
                        d_g = (byte)(((sc_g == 0 || sco_g + dc_g <= sa_dc) ? sc_g * d_a_inv + d_g * sc_a_inv : System.Math.Min(sc_a * (sco_g + dc_g - sa_dc) / sc_g + sc_g * d_a_inv + d_g * sc_a_inv + 255, 0xffff)) >> 8);
                        d_r = (byte)(((sc_r == 0 || sco_r + dc_r <= sa_dc) ? sc_r * d_a_inv + d_r * sc_a_inv : System.Math.Min(sc_a * (sco_r + dc_r - sa_dc) / sc_r + sc_r * d_a_inv + d_r * sc_a_inv + 255, 0xffff)) >> 8);

                        d_a = (byte)(sc_a + d_a - (sc_a * d_a + 0xff >> 8));

                        previousOutput[activeLock + 4 * i] = d_r;
                        previousOutput[activeLock + 4 * i + 1] = d_g;
                        previousOutput[activeLock + 4 * i + 2] = d_b;
                        previousOutput[activeLock + 4 * i + 3] = d_a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour RGBA version; the mask array and its offset are rootSession and
        /// nextCategory.
        /// </summary>
        internal override void FindView(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte sc_a;
            byte sc_r = (byte)((firstColor >> 16) & 0xff);
            byte sc_g = (byte)((firstColor >> 8) & 0xff);
            byte sc_b = (byte)(firstColor & 0xff);

            for (int i = 0; i < lastNames; ++i)
            {
                if (rootSession[nextCategory + i] != 0)
                {
                    // Reloaded per pixel for the same reason as in the packed-int solid overload.
                    sc_a = (byte)((firstColor >> 24) & 0xff);

                    if (rootSession[nextCategory + i] < 255)
                        sc_a = (byte)(sc_a * rootSession[nextCategory + i] + 0xff >> 8);

                    if (sc_a != 0)
                    {
                        byte d_r = previousOutput[activeLock + 4 * i];
                        byte d_g = previousOutput[activeLock + 4 * i + 1];
                        byte d_b = previousOutput[activeLock + 4 * i + 2];
                        byte d_a = previousOutput[activeLock + 4 * i + 3];

                        byte d_a_inv = (byte)(0xff - d_a);
                        byte sc_a_inv = (byte)(0xff - sc_a);

                        int dc_b = d_b * sc_a;
                        int dc_g = d_g * sc_a;
                        int dc_r = d_r * sc_a;
                        int sco_b = sc_b * d_a;
                        int sco_g = sc_g * d_a;
                        int sco_r = sc_r * d_a;
                        int sa_dc = sc_a * d_a;

                        d_b = (byte)(((sc_b == 0 || sco_b + dc_b <= sa_dc) ? sc_b * d_a_inv + d_b * sc_a_inv : System.Math.Min(sc_a * (sco_b + dc_b - sa_dc) / sc_b + sc_b * d_a_inv + d_b * sc_a_inv + 0xff, 0xffff)) >> 8);
                        d_g = (byte)(((sc_g == 0 || sco_g + dc_g <= sa_dc) ? sc_g * d_a_inv + d_g * sc_a_inv : System.Math.Min(sc_a * (sco_g + dc_g - sa_dc) / sc_g + sc_g * d_a_inv + d_g * sc_a_inv + 0xff, 0xffff)) >> 8);
                        d_r = (byte)(((sc_r == 0 || sco_r + dc_r <= sa_dc) ? sc_r * d_a_inv + d_r * sc_a_inv : System.Math.Min(sc_a * (sco_r + dc_r - sa_dc) / sc_r + sc_r * d_a_inv + d_r * sc_a_inv + 0xff, 0xffff)) >> 8);

                        d_a = (byte)(sc_a + d_a - (sc_a * d_a + 0xff >> 8));

                        previousOutput[activeLock + 4 * i] = d_r;
                        previousOutput[activeLock + 4 * i + 1] = d_g;
                        previousOutput[activeLock + 4 * i + 2] = d_b;
                        previousOutput[activeLock + 4 * i + 3] = d_a;
                    }
                }
            }
        }

        /// <summary>
        /// RGB destination without alpha, three bytes per pixel, under a four-byte RGBA source; the
        /// destination is handled as fully opaque through the constant sa, and no alpha is written.
        /// </summary>
        internal override void NavigateTemplate(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            // With a fixed destination alpha of 255, d_a_inv is 0 and the first branch reduces to
            // D*(255-Sa).
            byte sa = 255;

            for (int i = 0; i < lastNames; ++i)
            {
                if (nextCategory[lastPath + i] != 0)
                {
                    byte sc_r = firstColor[rootSession + 4 * i];
                    byte sc_g = firstColor[rootSession + 4 * i + 1];
                    byte sc_b = firstColor[rootSession + 4 * i + 2];
                    byte sc_a = firstColor[rootSession + 4 * i + 3];

                    if (nextCategory[lastPath + i] < 255)
                        sc_a = (byte)(sc_a * nextCategory[lastPath + i] + 255 >> 8);

                    if (sc_a != 0)
                    {
                        byte d_r = previousOutput[activeLock + 3 * i];
                        byte d_g = previousOutput[activeLock + 3 * i + 1];
                        byte d_b = previousOutput[activeLock + 3 * i + 2];

                        byte d_a_inv = (byte)(255 - sa);
                        byte sc_a_inv = (byte)(255 - sc_a);

                        int dc_b = d_b * sc_a;
                        int dc_g = d_g * sc_a;
                        int dc_r = d_r * sc_a;
                        int sco_b = sc_b * sa;
                        int sco_g = sc_g * sa;
                        int sco_r = sc_r * sa;
                        int sa_dc = sc_a * sa;

                        // With Da fixed at 255, S = 0 makes S*Da zero and D*Sa <= 255*Sa, so the
                        // first branch is taken and nothing divides by S. In the second branch the
                        // quotient is at most 255*Sa, so the sum is at most 255*Sa + D*(255-Sa) +
                        // 255 <= 65280, and the shift stays within a byte.
                        d_b = (byte)(((sco_b + dc_b <= sa_dc) ? sc_b * d_a_inv + d_b * sc_a_inv : sc_a * (sco_b + dc_b - sa_dc) / sc_b + sc_b * d_a_inv + d_b * sc_a_inv + 255) >> 8);
                        d_g = (byte)(((sco_g + dc_g <= sa_dc) ? sc_g * d_a_inv + d_g * sc_a_inv : sc_a * (sco_g + dc_g - sa_dc) / sc_g + sc_g * d_a_inv + d_g * sc_a_inv + 255) >> 8);
                        d_r = (byte)(((sco_r + dc_r <= sa_dc) ? sc_r * d_a_inv + d_r * sc_a_inv : sc_a * (sco_r + dc_r - sa_dc) / sc_r + sc_r * d_a_inv + d_r * sc_a_inv + 255) >> 8);

                        previousOutput[activeLock + 3 * i] = d_r;
                        previousOutput[activeLock + 3 * i + 1] = d_g;
                        previousOutput[activeLock + 3 * i + 2] = d_b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour RGB version. Unlike the other solid overloads, a partial mask scales the
        /// three colour channels as well as alpha, each as (c * mask + 255) &gt;&gt; 8; for
        /// example, red 200 under mask 128 becomes 100.
        /// </summary>
        internal override void NavigateTemplate(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte sa = 255;

            byte sc_a;
            byte sc_r, sc_g, sc_b;

            for (int i = 0; i < lastNames; ++i)
            {
                if (rootSession[nextCategory + i] != 0)
                {
                    // All four components are reloaded per pixel because the partial-mask step
                    // overwrites them.
                    sc_a = (byte)((firstColor >> 24) & 0xff);
                    sc_r = (byte)((firstColor >> 16) & 0xff);
                    sc_g = (byte)((firstColor >> 8) & 0xff);
                    sc_b = (byte)(firstColor & 0xff);

                    if (rootSession[nextCategory + i] < 255)
                    {
                        sc_r = (byte)(sc_r * rootSession[nextCategory + i] + 255 >> 8);
                        sc_g = (byte)(sc_g * rootSession[nextCategory + i] + 255 >> 8);
                        sc_b = (byte)(sc_b * rootSession[nextCategory + i] + 255 >> 8);
                        sc_a = (byte)(sc_a * rootSession[nextCategory + i] + 255 >> 8);
                    }

                    if (sc_a != 0)
                    {
                        byte d_r = previousOutput[activeLock + 3 * i];
                        byte d_g = previousOutput[activeLock + 3 * i + 1];
                        byte d_b = previousOutput[activeLock + 3 * i + 2];

                        byte d_a_inv = (byte)(255 - sa);
                        byte sc_a_inv = (byte)(255 - sc_a);

                        int dc_b = d_b * sc_a;
                        int dc_g = d_g * sc_a;
                        int dc_r = d_r * sc_a;
                        int sco_b = sc_b * sa;
                        int sco_g = sc_g * sa;
                        int sco_r = sc_r * sa;
                        int sa_dc = sc_a * sa;

                        // The bound worked out for the per-pixel RGB overload still holds, since
                        // the scaled channels stay bytes and the destination alpha is still 255.
                        d_b = (byte)(((sco_b + dc_b <= sa_dc) ? sc_b * d_a_inv + d_b * sc_a_inv : sc_a * (sco_b + dc_b - sa_dc) / sc_b + sc_b * d_a_inv + d_b * sc_a_inv + 255) >> 8);
                        d_g = (byte)(((sco_g + dc_g <= sa_dc) ? sc_g * d_a_inv + d_g * sc_a_inv : sc_a * (sco_g + dc_g - sa_dc) / sc_g + sc_g * d_a_inv + d_g * sc_a_inv + 255) >> 8);
                        d_r = (byte)(((sco_r + dc_r <= sa_dc) ? sc_r * d_a_inv + d_r * sc_a_inv : sc_a * (sco_r + dc_r - sa_dc) / sc_r + sc_r * d_a_inv + d_r * sc_a_inv + 255) >> 8);

                        previousOutput[activeLock + 3 * i] = d_r;
                        previousOutput[activeLock + 3 * i + 1] = d_g;
                        previousOutput[activeLock + 3 * i + 2] = d_b;
                    }
                }
            }
        }

        /// <summary>
        /// Grey destination without alpha, one byte per pixel, under a two-byte source (value,
        /// alpha); the destination is treated as opaque through sa, and no alpha is stored.
        /// </summary>
        internal override void EditConnection(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            byte sa = 255;

            for (int i = 0; i < lastNames; ++i)
            {
                if (nextCategory[lastPath + i] != 0)
                {
                    byte sc_r = firstColor[rootSession + 2 * i];
                    byte sc_a = firstColor[rootSession + 2 * i + 1];

                    if (nextCategory[lastPath + i] < 255)
                        sc_a = (byte)(sc_a * nextCategory[lastPath + i] + 255 >> 8);

                    if (sc_a != 0)
                    {
                        byte d_r = previousOutput[activeLock + i];

                        byte d_a_inv = (byte)(255 - sa);
                        byte sc_a_inv = (byte)(255 - sc_a);

                        int dc_r = d_r * sc_a;
                        int sco_r = sc_r * sa;
                        int sa_dc = sc_a * sa;

                        // Example with Sa = 255, S = 128 and D = 200: 32640 + 51000 > 65025, so
                        // the second branch gives 255 * 18615 / 128 = 37084, plus 255 is 37339,
                        // and the result is 145.
                        d_r = (byte)(((sco_r + dc_r <= sa_dc) ? sc_r * d_a_inv + d_r * sc_a_inv : sc_a * (sco_r + dc_r - sa_dc) / sc_r + sc_r * d_a_inv + d_r * sc_a_inv + 255) >> 8);

                        previousOutput[activeLock + i] = d_r;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey version: the value is in the low byte of firstColor and alpha in bits 8-15,
        /// with the mask in rootSession at nextCategory.
        /// </summary>
        internal override void EditConnection(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte sa = 255;
            byte sc_a;
            byte sc_r = (byte)(firstColor & 0xff);

            for (int i = 0; i < lastNames; ++i)
            {
                if (rootSession[nextCategory + i] != 0)
                {
                    // Reloaded each pixel because the mask step overwrites it.
                    sc_a = (byte)((firstColor >> 8) & 0xff);

                    if (rootSession[nextCategory + i] < 255)
                        sc_a = (byte)(sc_a * rootSession[nextCategory + i] + 255 >> 8);

                    if (sc_a != 0)
                    {
                        byte d_r = previousOutput[activeLock + i];

                        byte d_a_inv = (byte)(255 - sa);
                        byte sc_a_inv = (byte)(255 - sc_a);

                        int dc_r = d_r * sc_a;
                        int sco_r = sc_r * sa;
                        int sa_dc = sc_a * sa;

                        d_r = (byte)(((sco_r + dc_r <= sa_dc) ? sc_r * d_a_inv + d_r * sc_a_inv : sc_a * (sco_r + dc_r - sa_dc) / sc_r + sc_r * d_a_inv + d_r * sc_a_inv + 255) >> 8);

                        previousOutput[activeLock + i] = d_r;
                    }
                }
            }
        }

        /// <summary>
        /// Grey-plus-alpha destination, two bytes per pixel (value, alpha), under a two-byte
        /// source. Here the real destination alpha is used, so the S == 0 test and the 0xffff cap
        /// are present, and the alpha byte receives the rounded union.
        /// </summary>
        internal override void OrderImage(byte[] previousOutput, int activeLock, int lastNames, byte[] firstColor, int rootSession, byte[] nextCategory, int lastPath)
        {
            for (int i = 0; i < lastNames; ++i)
            {
                if (nextCategory[lastPath + i] != 0)
                {
                    byte sc_r = firstColor[rootSession + 2 * i];
                    byte sc_a = firstColor[rootSession + 2 * i + 1];

                    if (nextCategory[lastPath + i] < 255)
                        sc_a = (byte)(sc_a * nextCategory[lastPath + i] + 255 >> 8);

                    if (sc_a != 0)
                    {
                        byte d = previousOutput[activeLock + 2 * i];
                        byte d_a = previousOutput[activeLock + 2 * i + 1];

                        byte d_a_inv = (byte)(255 - d_a);
                        byte sc_a_inv = (byte)(255 - sc_a);

                        int dc = d * sc_a;
                        int sco = sc_r * d_a;
                        int sa_dc = sc_a * d_a;

                        // Example over a transparent destination (Da = 0) with D = 0: sco and dc
                        // are both 0, so the first branch gives S*255 >> 8, and S = 200 becomes
                        // 51000 >> 8 = 199.
                        d = (byte)(((sc_r == 0 || sco + dc <= sa_dc) ? sc_r * d_a_inv + d * sc_a_inv : System.Math.Min(sc_a * (sco + dc - sa_dc) / sc_r + sc_r * d_a_inv + d * sc_a_inv + 255, 0xffff)) >> 8);
                        d_a = (byte)(sc_a + d_a - (sc_a * d_a + 0xff >> 8));

                        previousOutput[activeLock + 2 * i] = d;
                        previousOutput[activeLock + 2 * i + 1] = d_a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey-plus-alpha version, with the value in the low byte of firstColor and alpha in
        /// bits 8-15. sc_a is reloaded per pixel because the mask step overwrites it.
        /// </summary>
        internal override void OrderImage(byte[] previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession, int nextCategory)
        {
            byte sc_a;
            byte sc_r = (byte)(firstColor & 0xff);

            for (int i = 0; i < lastNames; ++i)
            {
                if (rootSession[nextCategory + i] != 0)
                {
                    sc_a = (byte)((firstColor >> 8) & 0xff);

                    if (rootSession[nextCategory + i] < 255)
                        sc_a = (byte)(sc_a * rootSession[nextCategory + i] + 0xff >> 8);

                    if (sc_a != 0)
                    {
                        byte d = previousOutput[activeLock + 2 * i];
                        byte d_a = previousOutput[activeLock + 2 * i + 1];

                        byte d_a_inv = (byte)(0xff - d_a);
                        byte sc_a_inv = (byte)(0xff - sc_a);

                        int dc = d * sc_a;
                        int sco = sc_r * d_a;
                        int sa_dc = sc_a * d_a;

                        d = (byte)(((sc_r == 0 || sco + dc <= sa_dc) ? sc_r * d_a_inv + d * sc_a_inv : System.Math.Min(sc_a * (sco + dc - sa_dc) / sc_r + sc_r * d_a_inv + d * sc_a_inv + 0xff, 0xffff)) >> 8);
                        d_a = (byte)(sc_a + d_a - (sc_a * d_a + 0xff >> 8));

                        previousOutput[activeLock + 2 * i] = d;
                        previousOutput[activeLock + 2 * i + 1] = d_a;
                    }
                }
            }
        }
    }
}
