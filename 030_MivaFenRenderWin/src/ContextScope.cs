/*
 * Blends a run of source pixels into a destination run in place, one pixel per step. Its four
 * overloads differ only in storage: the destination is packed ints or bytes in R, G, B, A order,
 * and the source is a matching array or one packed ARGB color used for every pixel. Each source
 * pixel is first weighted by a per-pixel byte in array3. It is then combined with the destination
 * channel by channel: the alpha uses the p + c - p*c/255 rule, and each color adds both values and
 * subtracts twice the smaller cross-weighted product. A destination pixel changes only where the
 * weighted source alpha is nonzero.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Win
{
    internal class ContextScope : QueueType
    {
        public ContextScope() : base()
        {
        }

        /// <summary>
        /// Packed-int form: each int holds one pixel, with alpha in bits 24-31, red in 16-23, green
        /// in 8-15 and blue in 0-7. Pixel i is read from array2[indexB + i], weighted by
        /// array3[indexC + i] and written to array1[indexA + i], so every array needs length
        /// entries past its start index.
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
                // A weight of 0 leaves the destination pixel as it is and skips reading the
                // source.
                if (array3[indexC + i] != 0)
                {
                    pa = (byte)((array2[indexB + i] >> 24) & 0XFF);
                    pr = (byte)((array2[indexB + i] >> 16) & 0XFF);
                    pg = (byte)((array2[indexB + i] >> 8) & 0XFF);
                    pb = (byte)(array2[indexB + i] & 0XFF);

                    // Weights below 255 scale all four source channels by (v * w + 255) >> 8; with
                    // v = 200 and w = 128 that is (25600 + 255) >> 8 = 100. A weight of 255 skips
                    // this, so full coverage keeps the source exact.
                    if (array3[indexC + i] < 255)
                    {
                        pr = (byte)((pr * array3[indexC + i] + 255) >> 8);
                        pg = (byte)((pg * array3[indexC + i] + 255) >> 8);
                        pb = (byte)((pb * array3[indexC + i] + 255) >> 8);
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    // A source alpha of 0, given or produced by the weighting, leaves the
                    // destination unchanged.
                    if (pa != 0)
                    {
                        ca = (byte)((array1[indexA + i] >> 24) & 0XFF);
                        cr = (byte)((array1[indexA + i] >> 16) & 0XFF);
                        cg = (byte)((array1[indexA + i] >> 8) & 0XFF);
                        cb = (byte)(array1[indexA + i] & 0XFF);

                        // Each color becomes p + c - 2*min(p*ca, c*pa)/255, with the +255 rounding
                        // the shift upward; with p = 200, c = 100 and both alphas 255, the min is
                        // 25500, (51000 + 255) >> 8 = 200, and the result is 200 + 100 - 200 =
                        // 100.
                        cr = (byte)(pr + cr - ((2 * System.Math.Min(pr * ca, cr * pa) + 255) >> 8));
                        cg = (byte)(pg + cg - ((2 * System.Math.Min(pg * ca, cg * pa) + 255) >> 8));
                        cb = (byte)(pb + cb - ((2 * System.Math.Min(pb * ca, cb * pa) + 255) >> 8));

                        // This runs after the colors because they need the old destination alpha
                        // in ca; with pa = 128 and ca = 128 it gives 256 - ((16384 + 255) >> 8) =
                        // 256 - 64 = 192.
                        ca = (byte)(pa + ca - ((pa * ca + 255) >> 8));

                        // The fields do not overlap, so adding the shifted bytes packs them; an
                        // alpha of 128 or more lands in the sign bit.
                        array1[indexA + i] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB color in array2 for every pixel, so there is no source
        /// index; array3 still weights each pixel.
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
                    // Unpacked again for each pixel because the weighting below overwrites pa, pr,
                    // pg and pb.
                    pa = (byte)((array2 >> 24) & 0XFF);
                    pr = (byte)((array2 >> 16) & 0XFF);
                    pg = (byte)((array2 >> 8) & 0XFF);
                    pb = (byte)(array2 & 0XFF);

                    if (array3[indexC + i] < 255)
                    {
                        pr = (byte)((pr * array3[indexC + i] + 255) >> 8);
                        pg = (byte)((pg * array3[indexC + i] + 255) >> 8);
                        pb = (byte)((pb * array3[indexC + i] + 255) >> 8);
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        ca = (byte)((array1[indexA + i] >> 24) & 0XFF);
                        cr = (byte)((array1[indexA + i] >> 16) & 0XFF);
                        cg = (byte)((array1[indexA + i] >> 8) & 0XFF);
                        cb = (byte)(array1[indexA + i] & 0XFF);

                        cr = (byte)(pr + cr - ((2 * System.Math.Min(pr * ca, cr * pa) + 255) >> 8));
                        cg = (byte)(pg + cg - ((2 * System.Math.Min(pg * ca, cg * pa) + 255) >> 8));
                        cb = (byte)(pb + cb - ((2 * System.Math.Min(pb * ca, cb * pa) + 255) >> 8));

                        ca = (byte)(pa + ca - ((pa * ca + 255) >> 8));

                        array1[indexA + i] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
                    }
                }
            }
        }

        /// <summary>
        /// Byte form: four bytes per pixel in R, G, B, A order, so pixel i sits at indexA + i*4 in
        /// array1 and indexB + i*4 in array2, while array3 keeps one byte per pixel at indexC + i.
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
                        pr = (byte)((pr * array3[indexC + i] + 255) >> 8);
                        pg = (byte)((pg * array3[indexC + i] + 255) >> 8);
                        pb = (byte)((pb * array3[indexC + i] + 255) >> 8);
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        cr = array1[indexA + (i * 4)];
                        cg = array1[indexA + (i * 4) + 1];
                        cb = array1[indexA + (i * 4) + 2];
                        ca = array1[indexA + (i * 4) + 3];

                        cr = (byte)(pr + cr - ((2 * System.Math.Min(pr * ca, cr * pa) + 255) >> 8));
                        cg = (byte)(pg + cg - ((2 * System.Math.Min(pg * ca, cg * pa) + 255) >> 8));
                        cb = (byte)(pb + cb - ((2 * System.Math.Min(pb * ca, cb * pa) + 255) >> 8));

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
        /// Byte destination with one packed ARGB source color, split by shifts as in the packed
        /// overloads and written back as four bytes per pixel.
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
                    // Unpacked inside the loop since the weighting step overwrites these bytes.
                    pa = (byte)((array2 >> 24) & 0XFF);
                    pr = (byte)((array2 >> 16) & 0XFF);
                    pg = (byte)((array2 >> 8) & 0XFF);
                    pb = (byte)(array2 & 0XFF);

                    if (array3[indexC + i] < 255)
                    {
                        pr = (byte)((pr * array3[indexC + i] + 255) >> 8);
                        pg = (byte)((pg * array3[indexC + i] + 255) >> 8);
                        pb = (byte)((pb * array3[indexC + i] + 255) >> 8);
                        pa = (byte)((pa * array3[indexC + i] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        cr = array1[indexA + (i * 4)];
                        cg = array1[indexA + (i * 4) + 1];
                        cb = array1[indexA + (i * 4) + 2];
                        ca = array1[indexA + (i * 4) + 3];

                        cr = (byte)(pr + cr - ((2 * System.Math.Min(pr * ca, cr * pa) + 255) >> 8));
                        cg = (byte)(pg + cg - ((2 * System.Math.Min(pg * ca, cg * pa) + 255) >> 8));
                        cb = (byte)(pb + cb - ((2 * System.Math.Min(pb * ca, cb * pa) + 255) >> 8));

                        ca = (byte)(pa + ca - ((pa * ca + 255) >> 8));

                        array1[indexA + (i * 4)] = cr;
                        array1[indexA + (i * 4) + 1] = cg;
                        array1[indexA + (i * 4) + 2] = cb;
                        array1[indexA + (i * 4) + 3] = ca;
                    }
                }
            }
        }

    }
}
