/*
 * Blends a source into a destination buffer in place with floating-point weights, covering the
 * same ten operations and pixel layouts as the integer blends. Each pixel's weight t comes from
 * source alpha and mask, scaled to 0..1 as a double. Where the destination stores alpha, that
 * alpha becomes da + t - da*t, and t is divided by it so colour laid over a transparent pixel is
 * not diluted by the old colour. Each channel then becomes old*(1 - t) + new*t, truncated to a
 * byte. Three of the four QuoteAction overloads write the source straight through once the scaled
 * alpha reaches 255.
 */
namespace SeldaZo
{
    /// <summary>
    /// Overrides all ten virtual methods of PackageStream with these floating-point blends.
    /// </summary>
    internal class XmlFileInvoker : PackageStream
    {
        public XmlFileInvoker()
        {
        }

        /// <summary>
        /// Packed ARGB source array onto a packed ARGB destination, with mask generatorDisposed
        /// from nextPath, indexed one int per pixel like the integer version.
        /// </summary>
        internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            {
                byte ta, tr, tg, tb, isOpaque, ir, ig, ib;
                double t, it, utk;


                int i_ = 0;
                for (; i_ < pathHeader; i_++)
                {
                    // There is no separate zero-mask test. A mask of 0 gives (a*0 + 255) >> 8 = 0,
                    // so the alpha check below skips the pixel anyway.
                    isOpaque = (byte)((((firstWindow[lockMap + i_] >> 24) & 0xff) * generatorDisposed[nextPath + i_] + 255) >> 8);
                    if (0 != isOpaque)
                    {
                        if (isOpaque == 255)
                        {
                            // At full coverage the whole source int, alpha included, replaces the
                            // destination without reading it.
                            logPosition[managerInitialized + i_] = firstWindow[lockMap + i_];
                        }
                        else
                        {
                            ir = (byte)((firstWindow[lockMap + i_] >> 16) & 0xff);
                            ig = (byte)((firstWindow[lockMap + i_] >> 8) & 0xff);
                            ib = (byte)((firstWindow[lockMap + i_]) & 0xff);

                            ta = (byte)((logPosition[managerInitialized + i_] >> 24) & 0xff);
                            tr = (byte)((logPosition[managerInitialized + i_] >> 16) & 0xff);
                            tg = (byte)((logPosition[managerInitialized + i_] >> 8) & 0xff);
                            tb = (byte)((logPosition[managerInitialized + i_]) & 0xff);

                            // t is the source weight in 0..1. Over a destination that is not
                            // opaque, utk becomes the union of both alphas and t is divided by it.
                            // Since utk = da + t*(1 - da) >= t, t stays at most 1 and utk is never
                            // 0 while t > 0. Example: a destination alpha of 0 gives utk = t, so t
                            // becomes 1 and the colour comes wholly from the source.
                            t = isOpaque / 255.0;
                            if (ta != 255)
                            {
                                utk = ta / 255.0;
                                utk = utk + t - utk * t;
                                // The cast truncates: destination and source alpha both 128 give
                                // utk about 0.752 and 191.7, stored as 191, where the integer
                                // blend produces 192.
                                ta = (byte)(utk * 255.0);
                                t = t / utk;
                            }
                            it = 1.0 - t;
                            // Each channel is a mix of old and new values with a truncating cast.
                            // For example, t = 0.5, old 100 and new 201 give 150.5, stored as 150.
                            tb = (byte)(tb * it + ib * t);
                            tg = (byte)(tg * it + ig * t);
                            tr = (byte)(tr * it + ir * t);
                            logPosition[managerInitialized + i_] = (ta << 24) + (tr << 16) + (tg << 8) + tb;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed ARGB colour over packed ints, with lockMap as the mask and
        /// generatorDisposed as its start. Colour channels are unpacked once, and a zero mask byte
        /// or zero colour alpha leaves the pixel alone.
        /// </summary>
        internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            {
                byte ta, tr, tg, tb, isOpaque;
                byte ir = (byte)((firstWindow >> 16) & 0xff);
                byte ig = (byte)((firstWindow >> 8) & 0xff);
                byte ib = (byte)((firstWindow) & 0xff);


                for (int i = 0; i < pathHeader; i++)
                {
                    if (lockMap[generatorDisposed + i] != 0)
                    {
                        // Alpha is re-read on each masked pixel because the scaling below
                        // overwrites isOpaque.
                        isOpaque = (byte)((firstWindow >> 24) & 0xff);//alfa
                        if (0 != isOpaque)
                        {
                            //alfa * маска непрозрачности тут i
                            isOpaque = (byte)((isOpaque * lockMap[generatorDisposed + i] + 255) >> 8);

                            //если непрозрачное то просто записать
                            if (isOpaque == 255)
                            {
                                logPosition[managerInitialized + i] = firstWindow;
                                continue;
                            }

                            //выделить прошлые пиксели
                            ta = (byte)((logPosition[managerInitialized + i] >> 24) & 0xff);
                            tr = (byte)((logPosition[managerInitialized + i] >> 16) & 0xff);
                            tg = (byte)((logPosition[managerInitialized + i] >> 8) & 0xff);
                            tb = (byte)((logPosition[managerInitialized + i]) & 0xff);

                            var rs = isOpaque / 255.0;
                            if (ta != 255)
                            {
                                double uk = ta / 255.0;
                                uk = uk + rs - uk * rs;
                                ta = (byte)(uk * 255.0);
                                rs = rs / uk;
                            }
                            var isns = 1.0 - rs;

                            //го рисовать
                            tb = (byte)(tb * isns + ib * rs);
                            tg = (byte)(tg * isns + ig * rs);
                            tr = (byte)(tr * isns + ir * rs);
                            logPosition[managerInitialized + i] = (ta << 24) + (tr << 16) + (tg << 8) + tb;

                            continue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte R, G, B, A pixels from a source array. The weight is mask*alpha/255/255
        /// computed directly in double, without the integer (a*m + 255) &gt;&gt; 8 step. There is
        /// no shortcut at full coverage, so the old pixel is still read and mixed.
        /// </summary>
        internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            {
                byte ta, tr, tg, tb, isOpaque, ir, ig, ib;
                double t, it, utk;


                int i_ = 0;
                for (; i_ < pathHeader; i_++)
                {
                    if (generatorDisposed[nextPath + i_] != 0)
                    {
                        isOpaque = firstWindow[lockMap + (i_ << 2) + 3];//alfa
                        if (0 != isOpaque)
                        {
                            ir = firstWindow[lockMap + (i_ << 2)];
                            ig = firstWindow[lockMap + (i_ << 2) + 1];
                            ib = firstWindow[lockMap + (i_ << 2) + 2];


                            tr = logPosition[managerInitialized + (i_ << 2)];
                            tg = logPosition[managerInitialized + (i_ << 2) + 1];
                            tb = logPosition[managerInitialized + (i_ << 2) + 2];

                            ta = logPosition[managerInitialized + (i_ << 2) + 3];

                            t = (double)(generatorDisposed[nextPath + i_] * isOpaque) / 255.0 / 255.0;
                            if (ta != 255)
                            {
                                utk = ta / 255.0;
                                utk = utk + t - utk * t;
                                ta = (byte)(utk * 255.0);
                                t = t / utk;
                            }
                            it = 1.0 - t;
                            tb = (byte)(tb * it + ib * t);
                            tg = (byte)(tg * it + ig * t);
                            tr = (byte)(tr * it + ir * t);

                            logPosition[managerInitialized + (i_ << 2)] = tr;
                            logPosition[managerInitialized + (i_ << 2) + 1] = tg;
                            logPosition[managerInitialized + (i_ << 2) + 2] = tb;
                            logPosition[managerInitialized + (i_ << 2) + 3] = ta;
                            continue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed ARGB colour onto four-byte R, G, B, A pixels, with lockMap as the mask and
        /// generatorDisposed as its start.
        /// </summary>
        internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte ta, tr, tg, tb, ir = (byte)((firstWindow >> 16) & 0xff), ig = (byte)((firstWindow >> 8) & 0xff), ib = (byte)((firstWindow) & 0xff);
            byte isOpaque;

            {
                double t, it, utk;
                for (int i = 0; i < pathHeader; i++)
                {
                    if (lockMap[generatorDisposed + i] != 0)
                    {
                        isOpaque = (byte)((firstWindow >> 24) & 0xff);//alfa
                        if (isOpaque != 0)
                        {
                            //alfa * маска непрозрачности тут i
                            isOpaque = (byte)((isOpaque * lockMap[generatorDisposed + i] + 255) >> 8);

                            //если непрозрачное то просто записать
                            if (isOpaque == 255)
                            {
                                // At full coverage this writes the colour bytes with 255 as alpha,
                                // without reading the old pixel.
                                logPosition[managerInitialized + (i << 2)] = ir;
                                logPosition[managerInitialized + (i << 2) + 1] = ig;
                                logPosition[managerInitialized + (i << 2) + 2] = ib;
                                logPosition[managerInitialized + (i << 2) + 3] = isOpaque;
                                continue;
                            }

                            //выделить прошлые пиксели
                            tr = logPosition[managerInitialized + (i << 2)];
                            tg = logPosition[managerInitialized + (i << 2) + 1];
                            tb = logPosition[managerInitialized + (i << 2) + 2];
                            ta = logPosition[managerInitialized + (i << 2) + 3];

                            t = (double)isOpaque / 255.0;
                            if (ta != 255)
                            {
                                utk = ta / 255.0;
                                utk = utk + t - utk * t;
                                ta = (byte)(utk * 255.0);
                                t = t / utk;
                            }
                            it = 1.0 - t;

                            //го рисовать
                            tb = (byte)(tb * it + ib * t);
                            tg = (byte)(tg * it + ig * t);
                            tr = (byte)(tr * it + ir * t);
                            logPosition[managerInitialized + (i << 2)] = tr;
                            logPosition[managerInitialized + (i << 2) + 1] = tg;
                            logPosition[managerInitialized + (i << 2) + 2] = tb;
                            logPosition[managerInitialized + (i << 2) + 3] = ta;
                            continue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// One-byte destination with a two-byte value/alpha source. The destination has no alpha,
        /// so the weight is used uncorrected. Example: mask 255, alpha 128, old 0 and new 200 give
        /// t about 0.502 and 100.4, stored as 100.
        /// </summary>
        internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            {
                byte ta, ir, ia;
                double t, itk;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        ia = firstWindow[lockMap + (i << 1) + 1];
                        if (0 != ia)
                        {
                            ir = firstWindow[lockMap + (i << 1)];
                            ta = logPosition[managerInitialized + i];
                            // The product mask*alpha, at most 65025, is formed as an int before
                            // the double division.
                            t = (double)((generatorDisposed[nextPath + i] * ia) / 255.0 / 255.0);
                            itk = 1.0 - t;
                            ta = (byte)((ta * itk) + (ir * t));
                            logPosition[managerInitialized + i] = ta;
                            continue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid colour whose bits 8-15 (ir) are the alpha and bits 0-7 (ib) the value, blended
        /// onto one-byte pixels.
        /// </summary>
        internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte ta;
            byte ir = (byte)((firstWindow >> 8) & 0xff), ib = (byte)((firstWindow) & 0xff);

            {
                double t, itk;
                for (int i = 0; i < pathHeader; i++)
                {
                    // A colour alpha of 0 fails this test on every pixel, so the buffer is left as
                    // it was.
                    if (lockMap[generatorDisposed + i] != 0 && ir != 0)
                    {
                        ta = logPosition[managerInitialized + i];
                        t = (double)((lockMap[generatorDisposed + i] * ir) / 255.0 / 255.0);
                        itk = 1.0 - t;
                        ta = (byte)((ta * itk) + (ib * t));
                        logPosition[managerInitialized + i] = ta;
                    }
                }
            }
        }
        /// <summary>
        /// Two-byte value/alpha source onto two-byte value/alpha pixels, with the same alpha union
        /// and weight correction as QuoteAction. The new alpha goes to the second byte.
        /// </summary>
        internal override void SortAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            {
                byte ta, tb, ia, ib;
                double t, it, utk;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        ia = firstWindow[lockMap + (i << 1) + 1];
                        if (0 != ia)
                        {
                            ib = firstWindow[lockMap + (i << 1)];

                            tb = logPosition[managerInitialized + (i << 1)];
                            ta = logPosition[managerInitialized + (i << 1) + 1];

                            t = (double)((generatorDisposed[nextPath + i] * ia) / 255.0 / 255.0);
                            if (ta != 255)
                            {
                                utk = ta / 255.0;
                                utk = utk + t - utk * t;
                                ta = (byte)(utk * 255.0);
                                t = t / utk;
                            }
                            it = 1.0 - t;
                            tb = (byte)(tb * it + ib * t);

                            logPosition[managerInitialized + (i << 1)] = tb;
                            logPosition[managerInitialized + (i << 1) + 1] = ta;
                            continue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid colour with alpha in bits 8-15 (ir) and value in bits 0-7 (ig), blended onto
        /// two-byte value/alpha pixels as in the array overload.
        /// </summary>
        internal override void SortAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte ta, ma;
            byte ir = (byte)((firstWindow >> 8) & 0xff), ig = (byte)((firstWindow) & 0xff);

            {
                double im, isns;
                for (int i = 0; i < pathHeader; i++)
                {
                    if (lockMap[generatorDisposed + i] != 0 && ir != 0)
                    {
                        ma = logPosition[managerInitialized + (i << 1)];
                        ta = logPosition[managerInitialized + (i << 1) + 1];
                        im = (double)((lockMap[generatorDisposed + i] * ir) / 255.0 / 255.0);
                        if (ta != 255)
                        {
                            double uk = ta / 255.0;
                            uk = uk + im - uk * im;
                            ta = (byte)(uk * 255.0);
                            im = im / uk;
                        }
                        isns = 1.0 - im;
                        ma = (byte)(ma * isns + ig * im);

                        logPosition[managerInitialized + (i << 1)] = ma;
                        logPosition[managerInitialized + (i << 1) + 1] = ta;
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte R, G, B, A source onto three-byte pixels with no alpha, so the weight is used
        /// as is and only colour bytes are written.
        /// </summary>
        internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            {
                byte ma, ta, m0, isOpaque, ir, ig, ib;
                double t, isns;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        isOpaque = firstWindow[lockMap + (i << 2) + 3];
                        if (0 != isOpaque)
                        {
                            ir = firstWindow[lockMap + (i << 2)];
                            ig = firstWindow[lockMap + (i << 2) + 1];
                            ib = firstWindow[lockMap + (i << 2) + 2];

                            t = (double)((generatorDisposed[nextPath + i] * isOpaque) / 255.0 / 255.0);
                            isns = 1.0 - t;

                            ma = logPosition[managerInitialized + 3 * i];
                            ta = logPosition[managerInitialized + 3 * i + 1];
                            m0 = logPosition[managerInitialized + 3 * i + 2];

                            m0 = (byte)(m0 * isns + ib * t);
                            ta = (byte)(ta * isns + ig * t);
                            ma = (byte)(ma * isns + ir * t);

                            // (i << 1) + i equals 3*i, the same index the reads above use.
                            logPosition[managerInitialized + (i << 1) + i] = ma;
                            logPosition[managerInitialized + (i << 1) + i + 1] = ta;
                            logPosition[managerInitialized + (i << 1) + i + 2] = m0;
                            continue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid colour onto three-byte pixels. The top byte (ir) is the weight, and the next three
        /// bytes go to destination bytes 0, 1 and 2, so byte 0 takes bits 16-23 as in the R-first
        /// array overload.
        /// </summary>
        internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte ta, tb, tc;
            byte ir = (byte)((firstWindow >> 24) & 0xff);
            byte ig = (byte)((firstWindow >> 16) & 0xff);
            byte ib = (byte)((firstWindow >> 8) & 0xff);
            byte ikm = (byte)((firstWindow) & 0xff);

            {
                double t, isns;
                for (int i = 0; i < pathHeader; i++)
                {
                    // A zero weight byte fails this test on every pixel, leaving the buffer
                    // untouched.
                    if (lockMap[generatorDisposed + i] != 0 && ir != 0)
                    {
                        ta = logPosition[managerInitialized + 3 * i];
                        tb = logPosition[managerInitialized + 3 * i + 1];
                        tc = logPosition[managerInitialized + 3 * i + 2];

                        //alfa * маска непрозрачности тут i
                        t = (double)((lockMap[generatorDisposed + i] * ir) / 255.0 / 255.0);
                        isns = 1.0 - t;
                        ta = (byte)((ta * isns) + (ig * t));
                        tb = (byte)((tb * isns) + (ib * t));
                        tc = (byte)((tc * isns) + (ikm * t));

                        logPosition[managerInitialized + 3 * i] = ta;
                        logPosition[managerInitialized + 3 * i + 1] = tb;
                        logPosition[managerInitialized + 3 * i + 2] = tc;
                    }
                }
            }
        }
    }
}
