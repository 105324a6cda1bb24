/*
 * Blends source pixels into a destination in place with a divide-based formula, in overloads
 * grouped by destination layout: packed ARGB ints, 4-byte R, G, B, A pixels, 3-byte R, G, B pixels
 * treated as opaque (JoinIcon) and one-byte single-channel pixels (DeleteControl). Each overload
 * takes the source either as an array read in step with the destination or as one packed value
 * reused for every pixel, plus a weight byte per pixel in array3. The weight scales only the
 * source alpha, leaving the source colors untouched. Per channel, the result saturates once the
 * cross-weighted sum reaches the product of both alphas; otherwise the weighted destination is
 * divided by a term that shrinks as the source color nears its alpha.
 */
namespace MivaFen.Render.Win
{
    internal class QueueOptions : QueueType
    {
        public QueueOptions() : base()
        {
        }

        /// <summary>
        /// Packed ARGB ints in array1 and array2, with alpha in bits 24-31 down to blue in bits
        /// 0-7; pixel i reads array2[indexB + i] and array3[indexC + i] and is written to
        /// array1[indexA + i].
        /// </summary>
        internal override void ReduceConnection(int[] array1, int indexA, int length, int[] array2, int indexB, byte[] array3, int indexC)
        {
            byte ca;
            byte cr;
            byte cg;
            byte cb;
            byte pa;
            byte pr;
            byte pg;
            byte pb;

            for (int i = 0; i < length; i++)
            {
                if (array3[indexC + i] != 0)
                {
                    pa = (byte)((array2[indexB + i] >> 24) & 0XFF);
                    pr = (byte)((array2[indexB + i] >> 16) & 0XFF);
                    pg = (byte)((array2[indexB + i] >> 8) & 0XFF);
                    pb = (byte)(array2[indexB + i] & 0XFF);

                    // Only the alpha is scaled, by (a * w + 255) >> 8. A weight of 255 keeps it
                    // exact, and a weight of 0 was already skipped above.
                    if (array3[indexC + i] < 255)
                    {
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    // Besides leaving the destination untouched for an invisible source, this
                    // guard keeps (pr << 8) / pa below from dividing by zero.
                    if (pa != 0)
                    {
                        ca = (byte)((array1[indexA + i] >> 24) & 0XFF);
                        cr = (byte)((array1[indexA + i] >> 16) & 0XFF);
                        cg = (byte)((array1[indexA + i] >> 8) & 0XFF);
                        cb = (byte)(array1[indexA + i] & 0XFF);

                        // ica and ipa are the complements 255 - alpha; they carry each side's
                        // color where the other side is transparent.
                        byte ica = (byte)(255 - ca);
                        byte ipa = (byte)(255 - pa);

                        // cpr..cpb weight the destination colors by the source alpha, cipr..cipb
                        // weight the source colors by the destination alpha, and cpa is the
                        // product of both alphas; the branch below compares each pair's sum
                        // against cpa.
                        int cpr = cr * pa;
                        int cpg = cg * pa;
                        int cpb = cb * pa;

                        int cipr = pr * ca;
                        int cipg = pg * ca;
                        int cipb = pb * ca;

                        int cpa = pa * ca;

                        // When pr*ca + cr*pa reaches pa*ca, the channel becomes (pa*ca + pr*ica +
                        // cr*ipa + 255)/256; with pr = 200, cr = 100 and both alphas 255, 51000 +
                        // 25500 >= 65025, giving 65280 / 256 = 255. Otherwise cr*pa is divided by
                        // 255 - pr*256/pa and the complement terms are added. With pr = 100, cr =
                        // 50 and both alphas 255, 38250 < 65025, 255 - 25600/255 = 155, and 12750
                        // / 155 = 82.
                        cr = (byte)(((cipr + cpr >= cpa) ? (cpa + pr * ica + cr * ipa + 255) / 256 : cpr / (255 - (pr << 8) / pa) + (pr * ica + cr * ipa + 255) / 256));
                        cg = (byte)(((cipg + cpg >= cpa) ? (cpa + pg * ica + cg * ipa + 255) / 256 : cpg / (255 - (pg << 8) / pa) + (pg * ica + cg * ipa + 255) / 256));
                        cb = (byte)(((cipb + cpb >= cpa) ? (cpa + pb * ica + cb * ipa + 255) / 256 : cpb / (255 - (pb << 8) / pa) + (pb * ica + cb * ipa + 255) / 256));
                        // Alpha uses the p + c - p*c/255 rule and is set after the colors, which
                        // read the old ca.
                        ca = (byte)(pa + ca - ((pa * ca + 255) >> 8));

                        // Repacks the four bytes into their ARGB bit positions; the fields do not
                        // overlap, so addition acts as a bitwise combine.
                        array1[indexA + i] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB source color reused for every pixel; array3 still
        /// weights each pixel at indexC + i.
        /// </summary>
        internal override void ReduceConnection(int[] array1, int indexA, int length, int array2, byte[] array3, int indexC)
        {
            byte ca;
            byte cr;
            byte cg;
            byte cb;
            byte pa;
            byte pr;
            byte pg;
            byte pb;

            for (int i = 0; i < length; i++)
            {
                if (array3[indexC + i] != 0)
                {
                    // Re-read for each pixel because the weighting can lower pa.
                    pa = (byte)((array2 >> 24) & 0XFF);
                    pr = (byte)((array2 >> 16) & 0XFF);
                    pg = (byte)((array2 >> 8) & 0XFF);
                    pb = (byte)(array2 & 0XFF);

                    if (array3[indexC + i] < 255)
                    {
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        ca = (byte)((array1[indexA + i] >> 24) & 0XFF);
                        cr = (byte)((array1[indexA + i] >> 16) & 0XFF);
                        cg = (byte)((array1[indexA + i] >> 8) & 0XFF);
                        cb = (byte)(array1[indexA + i] & 0XFF);

                        byte ica = (byte)(255 - ca);
                        byte ipa = (byte)(255 - pa);

                        int cpr = cr * pa;
                        int cpg = cg * pa;
                        int cpb = cb * pa;

                        int cipr = pr * ca;
                        int cipg = pg * ca;
                        int cipb = pb * ca;

                        int cpa = pa * ca;

                        cr = (byte)(((cipr + cpr >= cpa) ? (cpa + pr * ica + cr * ipa + 255) / 256 : cpr / (255 - (pr << 8) / pa) + (pr * ica + cr * ipa + 255) / 256));
                        cg = (byte)(((cipg + cpg >= cpa) ? (cpa + pg * ica + cg * ipa + 255) / 256 : cpg / (255 - (pg << 8) / pa) + (pg * ica + cg * ipa + 255) / 256));
                        cb = (byte)(((cipb + cpb >= cpa) ? (cpa + pb * ica + cb * ipa + 255) / 256 : cpb / (255 - (pb << 8) / pa) + (pb * ica + cb * ipa + 255) / 256));
                        ca = (byte)(pa + ca - ((pa * ca + 255) >> 8));

                        array1[indexA + i] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
                    }
                }
            }
        }

        /// <summary>
        /// Byte form with four bytes per pixel in R, G, B, A order at indexA + i*4 and indexB +
        /// i*4, and one weight byte per pixel in array3.
        /// </summary>
        internal override void ReduceConnection(byte[] array1, int indexA, int length, byte[] array2, int indexB, byte[] array3, int indexC)
        {
            byte ca;
            byte cr;
            byte cg;
            byte cb;
            byte pa;
            byte pr;
            byte pg;
            byte pb;

            for (int i = 0; i < length; i++)
            {
                if (array3[indexC + i] != 0)
                {
                    pr = array2[indexB + (i * 4)];
                    pg = array2[indexB + (i * 4) + 1];
                    pb = array2[indexB + (i * 4) + 2];
                    pa = array2[indexB + (i * 4) + 3];

                    if (array3[indexC + i] < 255)
                    {
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        cr = array1[indexA + (i * 4)];
                        cg = array1[indexA + (i * 4) + 1];
                        cb = array1[indexA + (i * 4) + 2];
                        ca = array1[indexA + (i * 4) + 3];

                        byte ica = (byte)(255 - ca);
                        byte ipa = (byte)(255 - pa);

                        int cpr = cr * pa;
                        int cpg = cg * pa;
                        int cpb = cb * pa;

                        int cipr = pr * ca;
                        int cipg = pg * ca;
                        int cipb = pb * ca;

                        int cpa = pa * ca;

                        cr = (byte)(((cipr + cpr >= cpa) ? (cpa + pr * ica + cr * ipa + 255) / 256 : cpr / (255 - (pr << 8) / pa) + (pr * ica + cr * ipa + 255) / 256));
                        cg = (byte)(((cipg + cpg >= cpa) ? (cpa + pg * ica + cg * ipa + 255) / 256 : cpg / (255 - (pg << 8) / pa) + (pg * ica + cg * ipa + 255) / 256));
                        cb = (byte)(((cipb + cpb >= cpa) ? (cpa + pb * ica + cb * ipa + 255) / 256 : cpb / (255 - (pb << 8) / pa) + (pb * ica + cb * ipa + 255) / 256));
                        ca = (byte)(pa + ca - ((pa * ca + 255) >> 8));

                        array1[indexA + (i * 4)] = cr;
                        array1[indexA + (i * 4) + 1] = cg;
                        array1[indexA + (i * 4) + 2] = cb;
                        array1[indexA + (i * 4) + 3] = ca;
                    }
                }
            }
        }

        /// <summary>
        /// Byte destination of four bytes per pixel, with one packed ARGB source color split by
        /// shifts on each pass.
        /// </summary>
        internal override void ReduceConnection(byte[] array1, int indexA, int length, int array2, byte[] array3, int indexC)
        {
            byte ca;
            byte cr;
            byte cg;
            byte cb;
            byte pa;
            byte pr;
            byte pg;
            byte pb;

            for (int i = 0; i < length; i++)
            {
                if (array3[indexC + i] != 0)
                {
                    pa = (byte)((array2 >> 24) & 0XFF);
                    pr = (byte)((array2 >> 16) & 0XFF);
                    pg = (byte)((array2 >> 8) & 0XFF);
                    pb = (byte)(array2 & 0XFF);

                    if (array3[indexC + i] < 255)
                    {
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        cr = array1[indexA + (i * 4)];
                        cg = array1[indexA + (i * 4) + 1];
                        cb = array1[indexA + (i * 4) + 2];
                        ca = array1[indexA + (i * 4) + 3];

                        byte ica = (byte)(255 - ca);
                        byte ipa = (byte)(255 - pa);

                        int cpr = cr * pa;
                        int cpg = cg * pa;
                        int cpb = cb * pa;

                        int cipr = pr * ca;
                        int cipg = pg * ca;
                        int cipb = pb * ca;

                        int cpa = pa * ca;

                        cr = (byte)(((cipr + cpr >= cpa) ? (cpa + pr * ica + cr * ipa + 255) / 256 : cpr / (255 - (pr << 8) / pa) + (pr * ica + cr * ipa + 255) / 256));
                        cg = (byte)(((cipg + cpg >= cpa) ? (cpa + pg * ica + cg * ipa + 255) / 256 : cpg / (255 - (pg << 8) / pa) + (pg * ica + cg * ipa + 255) / 256));
                        cb = (byte)(((cipb + cpb >= cpa) ? (cpa + pb * ica + cb * ipa + 255) / 256 : cpb / (255 - (pb << 8) / pa) + (pb * ica + cb * ipa + 255) / 256));
                        ca = (byte)(pa + ca - ((pa * ca + 255) >> 8));

                        array1[indexA + (i * 4)] = cr;
                        array1[indexA + (i * 4) + 1] = cg;
                        array1[indexA + (i * 4) + 2] = cb;
                        array1[indexA + (i * 4) + 3] = ca;
                    }
                }
            }
        }

        /// <summary>
        /// Writes into a 3-byte R, G, B destination at indexA + i*3 from a 4-byte R, G, B, A source
        /// at indexB + i*4; the destination stores no alpha, so ca is held at 255.
        /// </summary>
        internal override void JoinIcon(byte[] array1, int indexA, int length, byte[] array2, int indexB, byte[] array3, int indexC)
        {
            const byte ca = 255;

            byte cr;
            byte cg;
            byte cb;

            byte pa;
            byte pr;
            byte pg;
            byte pb;

            for (int i = 0; i < length; i++)
            {
                if (array3[indexC + i] != 0)
                {
                    pr = array2[indexB + (i * 4)];
                    pg = array2[indexB + (i * 4) + 1];
                    pb = array2[indexB + (i * 4) + 2];
                    pa = array2[indexB + (i * 4) + 3];

                    if (array3[indexC + i] < 255)
                    {
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        cr = array1[indexA + (i * 3)];
                        cg = array1[indexA + (i * 3) + 1];
                        cb = array1[indexA + (i * 3) + 2];

                        // With ca = 255, ica is 0, so the source-only term drops out and cipr is
                        // pr*255; no alpha is written back.
                        byte ica = (byte)(255 - ca);
                        byte ipa = (byte)(255 - pa);

                        int cpr = cr * pa;
                        int cpg = cg * pa;
                        int cpb = cb * pa;

                        int cipr = pr * ca;
                        int cipg = pg * ca;
                        int cipb = pb * ca;

                        int cpa = pa * ca;

                        // A black source at full alpha leaves the destination as it was: with pr =
                        // 0 and pa = 255, the sum cr*255 reaches 65025 only when cr = 255 (giving
                        // 255). Otherwise the result is cr*255/255 plus (0 + 0 + 255)/256 = 0,
                        // which is cr.
                        cr = (byte)(((cipr + cpr >= cpa) ? (cpa + pr * ica + cr * ipa + 255) / 256 : cpr / (255 - (pr << 8) / pa) + (pr * ica + cr * ipa + 255) / 256));
                        cg = (byte)(((cipg + cpg >= cpa) ? (cpa + pg * ica + cg * ipa + 255) / 256 : cpg / (255 - (pg << 8) / pa) + (pg * ica + cg * ipa + 255) / 256));
                        cb = (byte)(((cipb + cpb >= cpa) ? (cpa + pb * ica + cb * ipa + 255) / 256 : cpb / (255 - (pb << 8) / pa) + (pb * ica + cb * ipa + 255) / 256));

                        array1[indexA + (i * 3)] = cr;
                        array1[indexA + (i * 3) + 1] = cg;
                        array1[indexA + (i * 3) + 2] = cb;
                    }
                }
            }
        }

        /// <summary>
        /// Same 3-byte destination with one packed ARGB source color reused for every pixel.
        /// </summary>
        internal override void JoinIcon(byte[] array1, int indexA, int length, int array2, byte[] array3, int indexC)
        {
            const byte ca = 255;

            byte cr;
            byte cg;
            byte cb;

            byte pa;
            byte pr;
            byte pg;
            byte pb;

            for (int i = 0; i < length; i++)
            {
                if (array3[indexC + i] != 0)
                {
                    pa = (byte)((array2 >> 24) & 0XFF);
                    pr = (byte)((array2 >> 16) & 0XFF);
                    pg = (byte)((array2 >> 8) & 0XFF);
                    pb = (byte)(array2 & 0XFF);

                    if (array3[indexC + i] < 255)
                    {
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        cr = array1[indexA + (i * 3)];
                        cg = array1[indexA + (i * 3) + 1];
                        cb = array1[indexA + (i * 3) + 2];

                        byte ica = (byte)(255 - ca);
                        byte ipa = (byte)(255 - pa);

                        int cpr = cr * pa;
                        int cpg = cg * pa;
                        int cpb = cb * pa;

                        int cipr = pr * ca;
                        int cipg = pg * ca;
                        int cipb = pb * ca;

                        int cpa = pa * ca;

                        cr = (byte)(((cipr + cpr >= cpa) ? (cpa + pr * ica + cr * ipa + 255) / 256 : cpr / (255 - (pr << 8) / pa) + (pr * ica + cr * ipa + 255) / 256));
                        cg = (byte)(((cipg + cpg >= cpa) ? (cpa + pg * ica + cg * ipa + 255) / 256 : cpg / (255 - (pg << 8) / pa) + (pg * ica + cg * ipa + 255) / 256));
                        cb = (byte)(((cipb + cpb >= cpa) ? (cpa + pb * ica + cb * ipa + 255) / 256 : cpb / (255 - (pb << 8) / pa) + (pb * ica + cb * ipa + 255) / 256));

                        array1[indexA + (i * 3)] = cr;
                        array1[indexA + (i * 3) + 1] = cg;
                        array1[indexA + (i * 3) + 2] = cb;
                    }
                }
            }
        }


        /// <summary>
        /// Blends into one byte per pixel at indexA + i from a two-byte source at indexB + i*2
        /// holding a value and then its alpha; the destination alpha is again held at 255.
        /// </summary>
        internal override void DeleteControl(byte[] array1, int indexA, int length, byte[] array2, int indexB, byte[] array3, int indexC)
        {
            const byte ca = 255;

            byte cv;

            byte pa;
            byte pv;

            for (int i = 0; i < length; i++)
            {
                if (array3[indexC + i] != 0)
                {
                    pv = array2[indexB + (i * 2)];
                    pa = array2[indexB + (i * 2) + 1];

                    if (array3[indexC + i] < 255)
                    {
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        cv = array1[indexA + i];

                        byte ica = (byte)(255 - ca);
                        byte ipa = (byte)(255 - pa);

                        int cpv = cv * pa;
                        int cpa = pa * ca;

                        int cipv = pv * ca;
                        // civ is the destination value weighted by the source's inverse alpha; it
                        // keeps the destination showing where the source is partly transparent.
                        int civ = ipa * cv;

                        // Same two-branch rule as the color channels, on one value. With pv = 128,
                        // cv = 64 and pa = 255: 32640 + 16320 < 65025, 255 - 32768/255 = 127,
                        // 16320 / 127 = 128, and (0 + 0 + 255)/256 adds 0, giving 128.
                        cv = (byte)(((cipv + cpv >= cpa) ? (cpa + pv * ica + civ + 255) / 256 : cpv / (255 - (pv << 8) / pa) + (pv * ica + civ + 255) / 256));

                        array1[indexA + i] = cv;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-source form: array2 carries the alpha in bits 8-15 and the value in bits 0-7,
        /// reused for every pixel.
        /// </summary>
        internal override void DeleteControl(byte[] array1, int indexA, int length, int array2, byte[] array3, int indexC)
        {
            const byte ca = 255;

            byte cv;

            byte pa;
            byte pv;

            for (int i = 0; i < length; i++)
            {
                if (array3[indexC + i] != 0)
                {
                    // Re-read inside the loop since the weighting overwrites pa.
                    pa = (byte)((array2 >> 8) & 0XFF);
                    pv = (byte)(array2 & 0XFF);

                    if (array3[indexC + i] < 255)
                    {
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        cv = array1[indexA + i];

                        byte ica = (byte)(255 - ca);
                        byte ipa = (byte)(255 - pa);

                        int cpv = cv * pa;
                        int cpa = pa * ca;

                        int cipv = pv * ca;
                        int civ = ipa * cv;

                        cv = (byte)(((cipv + cpv >= cpa) ? (cpa + pv * ica + civ + 255) / 256 : cpv / (255 - (pv << 8) / pa) + (pv * ica + civ + 255) / 256));

                        array1[indexA + i] = cv;
                    }
                }
            }
        }

    }
}
