/*
 * Blends a source into a destination buffer in place using integer arithmetic, one pixel at a time
 * through an 8-bit coverage mask. It handles five destination layouts: packed ARGB ints, four-byte
 * R,G,B,A, three bytes without alpha, one byte, and two bytes of value then alpha. Each operation
 * comes in two overloads: one reads a per-pixel source array at its own start index, the other
 * applies one packed colour to every pixel. Every method skips pixels whose mask byte is 0 and
 * scales source alpha by the mask. It then runs each channel through the same two-branch formula
 * in 16-bit fixed point before shifting right by 8 back to a byte.
 */
namespace SeldaZo
{
    /// <summary>
    /// Overrides all ten virtual methods of PackageStream, so none of them reaches the base
    /// NotSupportedException through this type.
    /// </summary>
    internal class ContextLayout : PackageStream
    {
        public ContextLayout()
        {
        }

        /// <summary>
        /// logPosition from managerInitialized is the destination, firstWindow from lockMap the
        /// source, and generatorDisposed from nextPath the mask. pathHeader pixels are processed,
        /// and all three indices step by one element per pixel. Pixels are read and written in
        /// place, so the destination must hold at least managerInitialized + pathHeader ints.
        /// </summary>
        internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            {
                byte ta, tr, tg, tb, isOpaque, ir, ig, ib;


                for (int i = 0; i < pathHeader; i++)
                {
                    // A zero mask byte leaves the destination pixel as it was, without reading the
                    // source.
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        // Alpha is bits 24-31, red 16-23, green 8-15 and blue 0-7. The & 0xff
                        // after the shift drops the sign bits that >> copies in when alpha is
                        // above 127.
                        isOpaque = (byte)((firstWindow[lockMap + i] >> 24) & 0xff);//alfa
                        ir = (byte)((firstWindow[lockMap + i] >> 16) & 0xff);
                        ig = (byte)((firstWindow[lockMap + i] >> 8) & 0xff);
                        ib = (byte)((firstWindow[lockMap + i]) & 0xff);

                        //alfa * маска непрозрачности тут i
                        if (generatorDisposed[nextPath + i] < 255)
                        {
                            // (a*m + 255) >> 8 approximates a*m/255: a = 200, m = 128 gives (25600
                            // + 255) >> 8 = 100. For any a and m above zero the +255 keeps the
                            // result at least 1. For m = 255 it returns a unchanged, so skipping
                            // the step at full mask changes nothing.
                            isOpaque = (byte)((isOpaque * generatorDisposed[nextPath + i] + 255) >> 8);
                        }


                        // Given that rounding, this is zero only when the source alpha itself is
                        // zero.
                        if (0 != isOpaque)
                        {
                            ta = (byte)((logPosition[managerInitialized + i] >> 24) & 0xff);
                            tr = (byte)((logPosition[managerInitialized + i] >> 16) & 0xff);
                            tg = (byte)((logPosition[managerInitialized + i] >> 8) & 0xff);
                            tb = (byte)((logPosition[managerInitialized + i]) & 0xff);

                            // io is destination transparency and isn is source transparency. Every
                            // product below multiplies two bytes, so each is at most 65025.
                            var io = (byte)(255 - ta);
                            var isn = (byte)(255 - isOpaque);

                            // imr..imb weight the destination channels by source alpha, ior..iob
                            // weight the source channels by destination alpha, and iom is the
                            // product of both alphas. The per-channel branch compares the sum of
                            // the first two against iom.
                            var imr = tr * isOpaque;
                            var img = tg * isOpaque;
                            var imb = tb * isOpaque;

                            var ior = ir * ta;
                            var iog = ig * ta;
                            var iob = ib * ta;

                            var iom = isOpaque * ta;

                            // When the source channel is 0 or ior + imr <= iom, the channel is
                            // just the two transparency-weighted terms. Otherwise isOpaque*(ior +
                            // imr - iom)/ir and a rounding 255 are added, capped at 0xffff so the
                            // >> 8 fits a byte. With both alphas 255, ir = 100 and tr = 200 give
                            // 76500 > 65025, then 255*11475/100 = 29261, plus 255 = 29516, >> 8 =
                            // 115. With tr = 50 the sum is 38250 and the channel becomes 0. The ir
                            // == 0 test keeps the division off a zero divisor.
                            tr = (byte)((ir == 0 || ior + imr <= iom ? ir * io + tr * isn : System.Math.Min(isOpaque * (ior + imr - iom) / ir + ir * io + tr * isn + 255, 0xffff)) >> 8);
                            tg = (byte)((ig == 0 || iog + img <= iom ? ig * io + tg * isn : System.Math.Min(isOpaque * (iog + img - iom) / ig + ig * io + tg * isn + 255, 0xffff)) >> 8);
                            tb = (byte)((ib == 0 || iob + imb <= iom ? ib * io + tb * isn : System.Math.Min(isOpaque * (iob + imb - iom) / ib + ib * io + tb * isn + 255, 0xffff)) >> 8);
                            // Combined alpha is sa + da - sa*da/255 with the product rounded up:
                            // sa = 128 and da = 128 give 128 + 128 - 64 = 192, while da = 255
                            // stays 255.
                            ta = (byte)(isOpaque + ta - ((isOpaque * ta + 255) >> 8));

                            // Repacks as ARGB. An alpha above 127 makes the int negative, but the
                            // bit pattern is the one the unpacking above reads back.
                            logPosition[managerInitialized + i] = (ta << 24) + (tr << 16) + (tg << 8) + tb;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same blend as the overload above, but with one packed ARGB colour firstWindow for every
        /// pixel. Here lockMap is the mask and generatorDisposed its start index, while the
        /// destination indexing is unchanged.
        /// </summary>
        internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte ta, tr, tg, tb, isOpaque;
            // The colour channels are the same for every pixel, so they are unpacked once before
            // the loop.
            byte ir = (byte)((firstWindow >> 16) & 0xff);
            byte ig = (byte)((firstWindow >> 8) & 0xff);
            byte ib = (byte)((firstWindow) & 0xff);

            for (int i = 0; i < pathHeader; i++)
            {
                if (lockMap[generatorDisposed + i] != 0)
                {
                    // Alpha is reloaded from the colour on each masked pixel because the mask
                    // scaling below overwrites isOpaque. Without the reload, one pixel's reduced
                    // alpha would carry into the next.
                    isOpaque = (byte)((firstWindow >> 24) & 0xff);//alfa 
                    //alfa * маска непрозрачности тут i
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        isOpaque = (byte)((isOpaque * lockMap[generatorDisposed + i] + 255) >> 8);
                    }

                    if (0 != isOpaque)
                    {
                        //выделить прошлые пиксели
                        ta = (byte)((logPosition[managerInitialized + i] >> 24) & 0xff);
                        tr = (byte)((logPosition[managerInitialized + i] >> 16) & 0xff);
                        tg = (byte)((logPosition[managerInitialized + i] >> 8) & 0xff);
                        tb = (byte)((logPosition[managerInitialized + i]) & 0xff);

                        var io = (byte)(255 - ta);
                        var isn = (byte)(255 - isOpaque);

                        var imr = tr * isOpaque;
                        var img = tg * isOpaque;
                        var imb = tb * isOpaque;

                        var ior = ir * ta;
                        var iog = ig * ta;
                        var iob = ib * ta;
                        var iom = isOpaque * ta;

                        tr = (byte)((ir == 0 || ior + imr <= iom ? ir * io + tr * isn : System.Math.Min(isOpaque * (ior + imr - iom) / ir + ir * io + tr * isn + 255, 0xffff)) >> 8);
                        tg = (byte)((ig == 0 || iog + img <= iom ? ig * io + tg * isn : System.Math.Min(isOpaque * (iog + img - iom) / ig + ig * io + tg * isn + 255, 0xffff)) >> 8);
                        tb = (byte)((ib == 0 || iob + imb <= iom ? ib * io + tb * isn : System.Math.Min(isOpaque * (iob + imb - iom) / ib + ib * io + tb * isn + 255, 0xffff)) >> 8);
                        ta = (byte)(isOpaque + ta - ((isOpaque * ta + 255) >> 8));

                        logPosition[managerInitialized + i] = (ta << 24) + (tr << 16) + (tg << 8) + tb;
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte variant: source and destination pixels are R, G, B, A at start index plus 4*i
        /// (i &lt;&lt; 2), while the mask still steps one byte per pixel. Both byte arrays must
        /// therefore hold four bytes per pixel. The blend itself is identical to the packed-int
        /// overload.
        /// </summary>
        internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            {
                byte ta, tr, tg, tb, isOpaque, ir, ig, ib;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        ir = firstWindow[lockMap + (i << 2)];
                        ig = firstWindow[lockMap + (i << 2) + 1];
                        ib = firstWindow[lockMap + (i << 2) + 2];
                        isOpaque = firstWindow[lockMap + (i << 2) + 3];//alfa

                        //alfa * маска непрозрачности тут i
                        if (generatorDisposed[nextPath + i] < 255)
                        {
                            isOpaque = (byte)((isOpaque * generatorDisposed[nextPath + i] + 255) >> 8);
                        }

                        if (0 != isOpaque)
                        {
                            //выделить прошлые пиксели
                            tr = logPosition[managerInitialized + (i << 2)];
                            tg = logPosition[managerInitialized + (i << 2) + 1];
                            tb = logPosition[managerInitialized + (i << 2) + 2];
                            ta = logPosition[managerInitialized + (i << 2) + 3];



                            var io = (byte)(255 - ta);
                            var isn = (byte)(255 - isOpaque);

                            var imr = tr * isOpaque;
                            var img = tg * isOpaque;
                            var imb = tb * isOpaque;

                            var ior = ir * ta;
                            var iog = ig * ta;
                            var iob = ib * ta;
                            var iom = isOpaque * ta;


                            tr = (byte)((ir == 0 || ior + imr <= iom ? ir * io + tr * isn : System.Math.Min(isOpaque * (ior + imr - iom) / ir + ir * io + tr * isn + 255, 0xffff)) >> 8);
                            tg = (byte)((ig == 0 || iog + img <= iom ? ig * io + tg * isn : System.Math.Min(isOpaque * (iog + img - iom) / ig + ig * io + tg * isn + 255, 0xffff)) >> 8);
                            tb = (byte)((ib == 0 || iob + imb <= iom ? ib * io + tb * isn : System.Math.Min(isOpaque * (iob + imb - iom) / ib + ib * io + tb * isn + 255, 0xffff)) >> 8);
                            ta = (byte)(isOpaque + ta - ((isOpaque * ta + 255) >> 8));

                            // Written back in the same R, G, B, A order it was read, with the
                            // combined alpha in the fourth byte.
                            logPosition[managerInitialized + (i << 2)] = tr;
                            logPosition[managerInitialized + (i << 2) + 1] = tg;
                            logPosition[managerInitialized + (i << 2) + 2] = tb;
                            logPosition[managerInitialized + (i << 2) + 3] = ta;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed ARGB colour onto four-byte R, G, B, A pixels. The int's red, green, blue
        /// and alpha are blended into destination bytes 0 to 3, with lockMap as the mask and
        /// generatorDisposed as its start.
        /// </summary>
        internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte ta, tr, tg, tb, isOpaque;
            byte ir = (byte)((firstWindow >> 16) & 0xff);
            byte ig = (byte)((firstWindow >> 8) & 0xff);
            byte ib = (byte)((firstWindow) & 0xff);

            for (int i = 0; i < pathHeader; i++)
            {
                if (lockMap[generatorDisposed + i] != 0)
                {
                    isOpaque = (byte)((firstWindow >> 24) & 0xff);//alfa 
                    //alfa * маска непрозрачности тут i
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        isOpaque = (byte)((isOpaque * lockMap[generatorDisposed + i] + 255) >> 8);
                    }

                    if (0 != isOpaque)
                    {
                        //выделить прошлые пиксели
                        tr = logPosition[managerInitialized + (i << 2)];
                        tg = logPosition[managerInitialized + (i << 2) + 1];
                        tb = logPosition[managerInitialized + (i << 2) + 2];
                        ta = logPosition[managerInitialized + (i << 2) + 3];



                        var io = (byte)(255 - ta);
                        var isn = (byte)(255 - isOpaque);

                        var imr = tr * isOpaque;
                        var img = tg * isOpaque;
                        var imb = tb * isOpaque;

                        var ior = ir * ta;
                        var iog = ig * ta;
                        var iob = ib * ta;
                        var iom = isOpaque * ta;


                        tr = (byte)((ir == 0 || ior + imr <= iom ? ir * io + tr * isn : System.Math.Min(isOpaque * (ior + imr - iom) / ir + ir * io + tr * isn + 255, 0xffff)) >> 8);
                        tg = (byte)((ig == 0 || iog + img <= iom ? ig * io + tg * isn : System.Math.Min(isOpaque * (iog + img - iom) / ig + ig * io + tg * isn + 255, 0xffff)) >> 8);
                        tb = (byte)((ib == 0 || iob + imb <= iom ? ib * io + tb * isn : System.Math.Min(isOpaque * (iob + imb - iom) / ib + ib * io + tb * isn + 255, 0xffff)) >> 8);
                        ta = (byte)(isOpaque + ta - ((isOpaque * ta + 255) >> 8));

                        logPosition[managerInitialized + (i << 2)] = tr;
                        logPosition[managerInitialized + (i << 2) + 1] = tg;
                        logPosition[managerInitialized + (i << 2) + 2] = tb;
                        logPosition[managerInitialized + (i << 2) + 3] = ta;
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte R, G, B, A source onto three-byte pixels at start index plus 3*i, which have
        /// no alpha. maa fixes destination alpha at 255, so io is 0. Wherever the first branch is
        /// taken, the result is just the old channel times (255 - alpha) shifted by 8. No alpha is
        /// written back.
        /// </summary>
        internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            byte maa = 255;
            {
                byte ma, ta, m0, isOpaque, ir, ig, ib;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        ir = firstWindow[lockMap + (i << 2)];
                        ig = firstWindow[lockMap + (i << 2) + 1];
                        ib = firstWindow[lockMap + (i << 2) + 2];
                        isOpaque = firstWindow[lockMap + (i << 2) + 3];//alfa

                        //alfa * маска непрозрачности тут i
                        if (generatorDisposed[nextPath + i] < 255)
                        {
                            isOpaque = (byte)((isOpaque * generatorDisposed[nextPath + i] + 255) >> 8);
                        }

                        if (0 != isOpaque)
                        {
                            //выделить прошлые пиксели
                            ma = logPosition[managerInitialized + 3 * i];
                            ta = logPosition[managerInitialized + 3 * i + 1];
                            m0 = logPosition[managerInitialized + 3 * i + 2];
                            var io = (byte)(255 - maa);
                            var isn = (byte)(255 - isOpaque);

                            var imr = ma * isOpaque;
                            var img = ta * isOpaque;
                            var imb = m0 * isOpaque;

                            var ior = ir * maa;
                            var iog = ig * maa;
                            var iob = ib * maa;
                            var iom = isOpaque * maa;


                            // No ir == 0 guard is needed here. With destination alpha 255, a zero
                            // source channel makes ior 0 and imr = ma*isOpaque <= 255*isOpaque =
                            // iom, so the first branch is always chosen and the division is never
                            // reached.
                            ma = (byte)((ior + imr <= iom ? ir * io + ma * isn : isOpaque * (ior + imr - iom) / ir + ir * io + ma * isn + 255) >> 8);
                            ta = (byte)((iog + img <= iom ? ig * io + ta * isn : isOpaque * (iog + img - iom) / ig + ig * io + ta * isn + 255) >> 8);
                            m0 = (byte)((iob + imb <= iom ? ib * io + m0 * isn : isOpaque * (iob + imb - iom) / ib + ib * io + m0 * isn + 255) >> 8);

                            logPosition[managerInitialized + 3 * i] = ma;
                            logPosition[managerInitialized + 3 * i + 1] = ta;
                            logPosition[managerInitialized + 3 * i + 2] = m0;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid ARGB colour onto three-byte pixels. Unlike every other solid overload in this
        /// class, the mask scales red, green and blue as well as alpha before blending.
        /// </summary>
        internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte maa = 255;

            byte ma, na, m0, isOpaque;

            byte ir = (byte)((firstWindow >> 16) & 0xff);
            byte ig = (byte)((firstWindow >> 8) & 0xff);
            byte ib = (byte)((firstWindow) & 0xff);
            for (int i = 0; i < pathHeader; i++)
            {
                if (lockMap[generatorDisposed + i] != 0)
                {
                    // The channels are re-read from the colour on each masked pixel because the
                    // mask scaling below overwrites them. Without this, the scaling would compound
                    // from pixel to pixel.
                    ir = (byte)((firstWindow >> 16) & 0xff);
                    ig = (byte)((firstWindow >> 8) & 0xff);
                    ib = (byte)((firstWindow) & 0xff);
                    isOpaque = (byte)((firstWindow >> 24) & 0xff);//alfa 
                    //alfa * маска непрозрачности тут i
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        // Example for m = 128: a channel of 200 becomes (25600 + 255) >> 8 = 100,
                        // the same factor that is applied to alpha.
                        ir = (byte)((ir * lockMap[generatorDisposed + i] + 255) >> 8);
                        ig = (byte)((ig * lockMap[generatorDisposed + i] + 255) >> 8);
                        ib = (byte)((ib * lockMap[generatorDisposed + i] + 255) >> 8);
                        isOpaque = (byte)((isOpaque * lockMap[generatorDisposed + i] + 255) >> 8);
                    }

                    if (0 != isOpaque)
                    {
                        //выделить прошлые пиксели
                        ma = logPosition[managerInitialized + 3 * i];
                        na = logPosition[managerInitialized + 3 * i + 1];
                        m0 = logPosition[managerInitialized + 3 * i + 2];

                        var io = (byte)(255 - maa);
                        var isn = (byte)(255 - isOpaque);

                        var imr = ma * isOpaque;
                        var img = na * isOpaque;
                        var imb = m0 * isOpaque;

                        var ior = ir * maa;
                        var iog = ig * maa;
                        var iob = ib * maa;
                        var iom = isOpaque * maa;


                        ma = (byte)((ior + imr <= iom ? ir * io + ma * isn : isOpaque * (ior + imr - iom) / ir + ir * io + ma * isn + 255) >> 8);
                        na = (byte)((iog + img <= iom ? ig * io + na * isn : isOpaque * (iog + img - iom) / ig + ig * io + na * isn + 255) >> 8);
                        m0 = (byte)((iob + imb <= iom ? ib * io + m0 * isn : isOpaque * (iob + imb - iom) / ib + ib * io + m0 * isn + 255) >> 8);

                        logPosition[managerInitialized + 3 * i] = ma;
                        logPosition[managerInitialized + 3 * i + 1] = na;
                        logPosition[managerInitialized + 3 * i + 2] = m0;
                    }
                }
            }
        }
        /// <summary>
        /// One-byte destination with a two-byte source of value then alpha at start index plus 2*i.
        /// Destination alpha is fixed at 255 through maa, so isns is 0 and the single value goes
        /// through the same branch formula as CopyAddin.
        /// </summary>
        internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            byte maa = 255;
            {
                byte ir, m0, ia;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        // Only the mask advances one byte per pixel here; the source advances two.
                        ir = firstWindow[lockMap + (i << 1)];
                        ia = firstWindow[lockMap + (i << 1) + 1];

                        //alfa * маска непрозрачности тут i
                        if (generatorDisposed[nextPath + i] < 255)
                        {
                            ia = (byte)((ia * generatorDisposed[nextPath + i] + 255) >> 8);
                        }

                        if (0 != ia)
                        {
                            //выделить прошлые пиксели
                            m0 = logPosition[managerInitialized + i];

                            var isns = (byte)(255 - maa);
                            var iln = (byte)(255 - ia);

                            var m7 = m0 * ia;

                            var fm = ir * maa;
                            var lgm = ia * maa;

                            // A zero source value gives fm = 0 and m7 = m0*ia <= 255*ia = lgm, so
                            // the first branch is chosen and the division by ir is not reached.
                            m0 = (byte)((fm + m7 <= lgm ? ir * isns + m0 * iln : ia * (fm + m7 - lgm) / ir + ir * isns + m0 * iln + 255) >> 8);

                            logPosition[managerInitialized + i] = m0;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid colour whose bits 8-15 are the alpha (tb) and bits 0-7 the value (ml); bits 16-31
        /// are not read.
        /// </summary>
        internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte maa = 255;

            byte ma;
            byte tb = (byte)((firstWindow >> 8) & 0xff);
            byte ml = (byte)((firstWindow) & 0xff);

            for (int i = 0; i < pathHeader; i++)
            {
                if (lockMap[generatorDisposed + i] != 0)
                {
                    // Alpha is reloaded on each masked pixel because the mask scaling overwrites
                    // tb.
                    tb = (byte)((firstWindow >> 8) & 0xff);
                    //alfa * маска непрозрачности тут i
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        tb = (byte)((tb * lockMap[generatorDisposed + i] + 255) >> 8);
                    }

                    if (0 != tb)
                    {
                        //выделить прошлые пиксели
                        ma = logPosition[managerInitialized + i];

                        var isns = (byte)(255 - maa);
                        var iln = (byte)(255 - tb);

                        var m7 = ma * tb;

                        var fm = ml * maa;
                        var lgm = tb * maa;

                        ma = (byte)((fm + m7 <= lgm ? ml * isns + ma * iln : tb * (fm + m7 - lgm) / ml + ml * isns + ma * iln + 255) >> 8);

                        logPosition[managerInitialized + i] = ma;
                    }
                }
            }
        }
        /// <summary>
        /// Two-byte value/alpha source onto two-byte value/alpha destination. Unlike the one-byte
        /// variant, the stored destination alpha takes part in the formula, and a combined alpha is
        /// written back to the second byte.
        /// </summary>
        internal override void SortAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            {
                byte ma, tb, ia, ib;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        ib = firstWindow[lockMap + (i << 1)];
                        ia = firstWindow[lockMap + (i << 1) + 1];

                        //alfa * маска непрозрачности тут i
                        if (generatorDisposed[nextPath + i] < 255)
                        {
                            ia = (byte)((ia * generatorDisposed[nextPath + i] + 255) >> 8);
                        }

                        if (0 != ia)
                        {
                            //выделить прошлые пиксели
                            ma = logPosition[managerInitialized + (i << 1)];
                            tb = logPosition[managerInitialized + (i << 1) + 1];

                            var isns = (byte)(255 - tb);
                            var iln = (byte)(255 - ia);

                            var m7 = ma * ia;
                            var tean = ib * tb;
                            var img = ia * tb;

                            // The ib == 0 guard and the 0xffff cap matter here. With destination
                            // alpha below 255, a zero source value does not force the first
                            // branch, because ma*ia <= ia*tb holds only when ma <= tb. Without the
                            // guard, the division by ib could run on zero.
                            ma = (byte)((ib == 0 || tean + m7 <= img ? ib * isns + ma * iln : System.Math.Min(ia * (tean + m7 - img) / ib + ib * isns + ma * iln + 255, 0xffff)) >> 8);
                            // Same union of alphas as in QuoteAction: 128 and 128 give 192.
                            tb = (byte)(ia + tb - ((ia * tb + 255) >> 8));

                            logPosition[managerInitialized + (i << 1)] = ma;
                            logPosition[managerInitialized + (i << 1) + 1] = tb;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid colour with alpha in bits 8-15 (ml) and value in bits 0-7 (oln), blended onto
        /// two-byte value/alpha pixels. ml is re-derived on each masked pixel because the scaling
        /// overwrites it.
        /// </summary>
        internal override void SortAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte ma, tb;
            byte ml = (byte)((firstWindow >> 8) & 0xff);
            byte oln = (byte)((firstWindow) & 0xff);

            for (int i = 0; i < pathHeader; i++)
            {
                if (lockMap[generatorDisposed + i] != 0)
                {
                    ml = (byte)((firstWindow >> 8) & 0xff);
                    //alfa * маска непрозрачности тут i
                    if (lockMap[generatorDisposed + i] < 255)
                    {
                        ml = (byte)((ml * lockMap[generatorDisposed + i] + 255) >> 8);
                    }

                    if (0 != ml)
                    {
                        //выделить прошлые пиксели
                        ma = logPosition[managerInitialized + (i << 1)];
                        tb = logPosition[managerInitialized + (i << 1) + 1];

                        var isns = (byte)(255 - tb);
                        var iln = (byte)(255 - ml);

                        var m7 = ma * ml;
                        var tean = oln * tb;
                        var img = ml * tb;

                        // Same guarded, capped branch as the array overload, with oln as the
                        // source value.
                        ma = (byte)((oln == 0 || tean + m7 <= img ? oln * isns + ma * iln : System.Math.Min(ml * (tean + m7 - img) / oln + oln * isns + ma * iln + 255, 0xffff)) >> 8);
                        tb = (byte)(ml + tb - ((ml * tb + 255) >> 8));

                        logPosition[managerInitialized + (i << 1)] = ma;
                        logPosition[managerInitialized + (i << 1) + 1] = tb;
                    }
                }
            }
        }
    }
}
