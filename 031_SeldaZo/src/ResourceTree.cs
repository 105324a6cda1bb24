/*
 * Composites source pixels onto destination pixel buffers in place with a screen-style blend, s +
 * d - s*d/255, weighted by an 8-bit coverage mask for each pixel. Each method walks pathHeader
 * pixels and scales the source by its mask byte. It then premultiplies the source by its own alpha
 * and merges it into the destination. Pixels with zero coverage, or zero alpha after scaling, are
 * left untouched. The overloads differ in pixel layout: packed 32-bit ints, 4-byte pixels, 3-byte
 * pixels, or 1-byte gray with a 2-byte gray-plus-alpha source. Each layout takes either a source
 * buffer with an offset or one packed colour, and no state is kept between calls.
 */
namespace SeldaZo
{
    /// <summary>
    /// Overrides the pixel-format blend members of PackageStream; it has no fields, so one instance
    /// can serve any number of calls in any order.
    /// </summary>
    class ResourceTree : PackageStream
    {
        public ResourceTree()
        {
           
        }
      
        /// <summary>
        /// Blends packed 32-bit ARGB ints from firstWindow, starting at lockMap, into logPosition,
        /// starting at managerInitialized. It uses one mask byte per pixel from generatorDisposed,
        /// starting at nextPath.
        /// </summary>
        internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            {
                // Channels are held as bytes, but the arithmetic below promotes them to int, so a
                // product such as 255*255+255 = 65280 cannot overflow before being cast back.
                byte r, g, b, cr, cg, cb, ca, dr, dg, db, da;

                // pathHeader is a pixel count; zero or a negative value runs no iterations and
                // changes nothing.
                for (int i = 0; i < pathHeader; i++)
                {
                    // A zero mask byte means no coverage, so the pixel is skipped and the
                    // destination keeps its value.
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        // Alpha comes from bits 24-31 and red, green and blue from the lower
                        // bytes; the & 0xff also removes sign extension when the top bit of the
                        // int is set.
                        ca = (byte)((firstWindow[lockMap + i] >> 24) & 0xff);
                        cr = (byte)((firstWindow[lockMap + i] >> 16) & 0xff);
                        cg = (byte)((firstWindow[lockMap + i] >> 8) & 0xff);
                        cb = (byte)((firstWindow[lockMap + i] >> 0) & 0xff);
                        // Full coverage (255) leaves the source as is; partial coverage scales all
                        // four channels, alpha included.
                        if (generatorDisposed[nextPath + i] < 255)
                        {
                            // (x * m + 0xff) >> 8 approximates x * m / 255 and keeps the ends
                            // exact: 255*255+255 = 65280 gives 255, any m with x = 0 gives 255 >>
                            // 8 = 0, and 200 at m = 128 gives 25855 >> 8 = 100.
                            cr = (byte)((cr * generatorDisposed[nextPath + i] + 0xff) >> 8);
                            cg = (byte)((cg * generatorDisposed[nextPath + i] + 0xff) >> 8);
                            cb = (byte)((cb * generatorDisposed[nextPath + i] + 0xff) >> 8);
                            ca = (byte)((ca * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        }

                        // If coverage scaling left no alpha the source contributes nothing, so the
                        // destination is not read or written.
                        if (ca != 0)
                        {
                            // Premultiplies the source colour by its coverage-scaled alpha; for
                            // example cr = 200 and ca = 128 give 25855 >> 8 = 100.
                            r = (byte)((cr * ca + 0xff) >> 8);
                            g = (byte)((cg * ca + 0xff) >> 8);
                            b = (byte)((cb * ca + 0xff) >> 8);
                            // The destination pixel is unpacked the same way, and its colour is
                            // premultiplied by its own alpha before blending.
                            da = (byte)((logPosition[managerInitialized + i] >> 24) & 0xff);
                            dr = (byte)((logPosition[managerInitialized + i] >> 16) & 0xff);
                            dg = (byte)((logPosition[managerInitialized + i] >> 8) & 0xff);
                            db = (byte)((logPosition[managerInitialized + i] >> 0) & 0xff);
                            dr = (byte)((dr * da + 0xff) >> 8);
                            dg = (byte)((dg * da + 0xff) >> 8);
                            db = (byte)((db * da + 0xff) >> 8);

                            // Screen blend per channel: for s = d = 128, 128*128+255 = 16639 and
                            // >> 8 gives 64, so the result is 128 + 128 - 64 = 192. The result
                            // stays within 0..255; for example s = 255 gives 255 for any d.
                            dr = (byte)(r + dr - ((r * dr + 0xff) >> 8));
                            dg = (byte)(g + dg - ((g * dg + 0xff) >> 8));
                            db = (byte)(b + db - ((b * db + 0xff) >> 8));
                            // Alpha combines with the same formula, so the output alpha is never
                            // below the larger of ca and da.
                            da = (byte)(ca + da - ((ca * da + 0xff) >> 8));
                            // Repacks as ARGB. Shifting a da of 128 or more into bit 31 makes the
                            // int negative, but the fields do not overlap, so the sum has the same
                            // bits as OR-ing them. The stored colour channels are the
                            // premultiplied, blended values.
                            logPosition[managerInitialized + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same blend as the array overload, but one packed ARGB colour, firstWindow, is used for
        /// every pixel. lockMap is the coverage mask and generatorDisposed its start offset.
        /// </summary>
        internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            {
                byte r, g, b, cr, cg, cb, ca, dr, dg, db, da;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (lockMap[generatorDisposed + i] != 0)
                    {
                        // The colour is unpacked again for each covered pixel because the coverage
                        // scaling below overwrites these locals.
                        ca = (byte)((firstWindow >> 24) & 0xff);
                        cr = (byte)((firstWindow >> 16) & 0xff);
                        cg = (byte)((firstWindow >> 8) & 0xff);
                        cb = (byte)((firstWindow >> 0) & 0xff);
                        if (lockMap[generatorDisposed + i] < 255)
                        {
                            cr = (byte)((cr * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            cg = (byte)((cg * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            cb = (byte)((cb * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            ca = (byte)((ca * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        }

                        if (ca != 0)
                        {
                            r = (byte)((cr * ca + 0xff) >> 8);
                            g = (byte)((cg * ca + 0xff) >> 8);
                            b = (byte)((cb * ca + 0xff) >> 8);
                            da = (byte)((logPosition[managerInitialized + i] >> 24) & 0xff);
                            dr = (byte)((logPosition[managerInitialized + i] >> 16) & 0xff);
                            dg = (byte)((logPosition[managerInitialized + i] >> 8) & 0xff);
                            db = (byte)((logPosition[managerInitialized + i] >> 0) & 0xff);
                            dr = (byte)((dr * da + 0xff) >> 8);
                            dg = (byte)((dg * da + 0xff) >> 8);
                            db = (byte)((db * da + 0xff) >> 8);

                            dr = (byte)(r + dr - ((r * dr + 0xff) >> 8));
                            dg = (byte)(g + dg - ((g * dg + 0xff) >> 8));
                            db = (byte)(b + db - ((b * db + 0xff) >> 8));
                            da = (byte)(ca + da - ((ca * da + 0xff) >> 8));
                            logPosition[managerInitialized + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Byte-buffer version in which every pixel is four bytes in B, G, R, A order, with blue at
        /// offset 0 and alpha at 3, in both source and destination. lockMap and managerInitialized
        /// are byte offsets, and pixel i starts at offset + 4*i.
        /// </summary>
        internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            {
                byte r, g, b, cr, cg, cb, ca, dr, dg, db, da;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        // For example, lockMap = 8 and i = 2 read bytes 16..19, with alpha at byte
                        // 19.
                        ca = firstWindow[lockMap + 4 * i + 3];
                        cr = firstWindow[lockMap + 4 * i + 2];
                        cg = firstWindow[lockMap + 4 * i + 1];
                        cb = firstWindow[lockMap + 4 * i + 0];
                        if (generatorDisposed[nextPath + i] < 255)
                        {
                            cr = (byte)((cr * generatorDisposed[nextPath + i] + 0xff) >> 8);
                            cg = (byte)((cg * generatorDisposed[nextPath + i] + 0xff) >> 8);
                            cb = (byte)((cb * generatorDisposed[nextPath + i] + 0xff) >> 8);
                            ca = (byte)((ca * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        }

                        if (ca != 0)
                        {
                            r = (byte)((cr * ca + 0xff) >> 8);
                            g = (byte)((cg * ca + 0xff) >> 8);
                            b = (byte)((cb * ca + 0xff) >> 8);
                            da = logPosition[managerInitialized + 4 * i + 3];
                            dr = logPosition[managerInitialized + 4 * i + 2];
                            dg = logPosition[managerInitialized + 4 * i + 1];
                            db = logPosition[managerInitialized + 4 * i + 0];
                            dr = (byte)((dr * da + 0xff) >> 8);
                            dg = (byte)((dg * da + 0xff) >> 8);
                            db = (byte)((db * da + 0xff) >> 8);

                            dr = (byte)(r + dr - ((r * dr + 0xff) >> 8));
                            dg = (byte)(g + dg - ((g * dg + 0xff) >> 8));
                            db = (byte)(b + db - ((b * db + 0xff) >> 8));
                            da = (byte)(ca + da - ((ca * da + 0xff) >> 8));
                            // Writes back into the same byte slots it read, so the B, G, R, A
                            // layout of the destination is kept.
                            logPosition[managerInitialized + 4 * i + 3] = da;
                            logPosition[managerInitialized + 4 * i + 2] = dr;
                            logPosition[managerInitialized + 4 * i + 1] = dg;
                            logPosition[managerInitialized + 4 * i + 0] = db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour version for 4-byte destination pixels. Here the destination is read and
        /// written with red at byte 0 and blue at byte 2, and alpha stays at byte 3.
        /// </summary>
        internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            {
                byte r, g, b, cr, cg, cb, ca, dr, dg, db, da;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (lockMap[generatorDisposed + i] != 0)
                    {
                        // The packed int is still read as ARGB, with red taken from bits 16-23.
                        ca = (byte)((firstWindow >> 24) & 0xff);
                        cr = (byte)((firstWindow >> 16) & 0xff);
                        cg = (byte)((firstWindow >> 8) & 0xff);
                        cb = (byte)((firstWindow >> 0) & 0xff);
                        if (lockMap[generatorDisposed + i] < 255)
                        {
                            cr = (byte)((cr * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            cg = (byte)((cg * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            cb = (byte)((cb * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            ca = (byte)((ca * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        }

                        if (ca != 0)
                        {
                            r = (byte)((cr * ca + 0xff) >> 8);
                            g = (byte)((cg * ca + 0xff) >> 8);
                            b = (byte)((cb * ca + 0xff) >> 8);
                            da = logPosition[managerInitialized + 4 * i + 3];
                            dr = logPosition[managerInitialized + 4 * i + 0];
                            dg = logPosition[managerInitialized + 4 * i + 1];
                            db = logPosition[managerInitialized + 4 * i + 2];
                            dr = (byte)((dr * da + 0xff) >> 8);
                            dg = (byte)((dg * da + 0xff) >> 8);
                            db = (byte)((db * da + 0xff) >> 8);

                            dr = (byte)(r + dr - ((r * dr + 0xff) >> 8));
                            dg = (byte)(g + dg - ((g * dg + 0xff) >> 8));
                            db = (byte)(b + db - ((b * db + 0xff) >> 8));
                            da = (byte)(ca + da - ((ca * da + 0xff) >> 8));
                            logPosition[managerInitialized + 4 * i + 3] = da;
                            logPosition[managerInitialized + 4 * i + 0] = dr;
                            logPosition[managerInitialized + 4 * i + 1] = dg;
                            logPosition[managerInitialized + 4 * i + 2] = db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends 4-byte B, G, R, A source pixels into a 3-byte destination with no alpha channel,
        /// laid out blue at byte 0 and red at byte 2. Destination pixel i starts at
        /// managerInitialized + 3*i, while source pixel i starts at lockMap + 4*i.
        /// </summary>
        internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            // The destination has no alpha byte, so it is treated as fully opaque.
            byte a = 0xff;
            {
                byte r, g, b, cr, cg, cb, ca, dr, dg, db;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        ca = firstWindow[lockMap + 4 * i + 3];
                        cr = firstWindow[lockMap + 4 * i + 2];
                        cg = firstWindow[lockMap + 4 * i + 1];
                        cb = firstWindow[lockMap + 4 * i + 0];
                        if (generatorDisposed[nextPath + i] < 255)
                        {
                            cr = (byte)((cr * generatorDisposed[nextPath + i] + 0xff) >> 8);
                            cg = (byte)((cg * generatorDisposed[nextPath + i] + 0xff) >> 8);
                            cb = (byte)((cb * generatorDisposed[nextPath + i] + 0xff) >> 8);
                            ca = (byte)((ca * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        }

                        if (ca != 0)
                        {
                            r = (byte)((cr * ca + 0xff) >> 8);
                            g = (byte)((cg * ca + 0xff) >> 8);
                            b = (byte)((cb * ca + 0xff) >> 8);
                            dr = logPosition[managerInitialized + 3 * i + 2];
                            dg = logPosition[managerInitialized + 3 * i + 1];
                            db = logPosition[managerInitialized + 3 * i + 0];
                            // Scaling by a = 255 returns each channel unchanged: (d*255+255) >> 8
                            // = floor(255*(d+1)/256) = d for every d in 0..255, so 100 gives 25755
                            // >> 8 = 100.
                            dr = (byte)((dr * a + 0xff) >> 8);
                            dg = (byte)((dg * a + 0xff) >> 8);
                            db = (byte)((db * a + 0xff) >> 8);

                            // Only the three colour channels are blended and stored; the source
                            // alpha affects the result only through the premultiplied r, g and b.
                            dr = (byte)(r + dr - ((r * dr + 0xff) >> 8));
                            dg = (byte)(g + dg - ((g * dg + 0xff) >> 8));
                            db = (byte)(b + db - ((b * db + 0xff) >> 8));
                            logPosition[managerInitialized + 3 * i + 2] = dr;
                            logPosition[managerInitialized + 3 * i + 1] = dg;
                            logPosition[managerInitialized + 3 * i + 0] = db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour variant of the 3-byte blend, with the packed ARGB colour in firstWindow and
        /// the mask in lockMap from generatorDisposed. Here the destination is read and written
        /// with red at byte 0 and blue at byte 2.
        /// </summary>
        internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte a = 0xff;
            {
                byte r, g, b, cr, cg, cb, ca, dr, dg, db;

                for (int i = 0; i < pathHeader; i++)
                {
                    if (lockMap[generatorDisposed + i] != 0)
                    {
                        ca = (byte)((firstWindow >> 24) & 0xff);
                        cr = (byte)((firstWindow >> 16) & 0xff);
                        cg = (byte)((firstWindow >> 8) & 0xff);
                        cb = (byte)((firstWindow >> 0) & 0xff);
                        if (lockMap[generatorDisposed + i] < 255)
                        {
                            cr = (byte)((cr * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            cg = (byte)((cg * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            cb = (byte)((cb * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            ca = (byte)((ca * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        }

                        if (ca != 0)
                        {
                            r = (byte)((cr * ca + 0xff) >> 8);
                            g = (byte)((cg * ca + 0xff) >> 8);
                            b = (byte)((cb * ca + 0xff) >> 8);
                            dr = logPosition[managerInitialized + 3 * i + 0];
                            dg = logPosition[managerInitialized + 3 * i + 1];
                            db = logPosition[managerInitialized + 3 * i + 2];
                            dr = (byte)((dr * a + 0xff) >> 8);
                            dg = (byte)((dg * a + 0xff) >> 8);
                            db = (byte)((db * a + 0xff) >> 8);

                            dr = (byte)(r + dr - ((r * dr + 0xff) >> 8));
                            dg = (byte)(g + dg - ((g * dg + 0xff) >> 8));
                            db = (byte)(b + db - ((b * db + 0xff) >> 8));
                            logPosition[managerInitialized + 3 * i + 0] = dr;
                            logPosition[managerInitialized + 3 * i + 1] = dg;
                            logPosition[managerInitialized + 3 * i + 2] = db;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gray blend in which source pixels are two bytes, gray at +0 and alpha at +1, starting at
        /// lockMap + 2*i. Destination pixels are one gray byte each with no alpha, at
        /// managerInitialized + i.
        /// </summary>
        internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            byte a = 0xff;
            {
                byte d, c, cr, ca;
                for (int i = 0; i < pathHeader; i++)
                {
                    if (generatorDisposed[nextPath + i] != 0)
                    {
                        cr = firstWindow[lockMap + 2 * i + 0];
                        ca = firstWindow[lockMap + 2 * i + 1];
                        if (generatorDisposed[nextPath + i] < 255)
                        {
                            cr = (byte)((cr * generatorDisposed[nextPath + i] + 0xff) >> 8);
                            // Gray and alpha are both scaled by coverage, as the colour channels
                            // are in the other overloads.
                            ca = (byte)((ca * generatorDisposed[nextPath + i] + 0xff) >> 8);
                        }

                        if (ca != 0)
                        {
                            // Premultiplies gray by the coverage-scaled alpha before screening.
                            // For cr = 100 and a destination of 100, 100*100+255 = 10255 gives 40,
                            // so the stored value is 100 + 100 - 40 = 160.
                            cr = (byte)((cr * ca + 0xff) >> 8);
                            c = logPosition[managerInitialized + i];
                            // As in the 3-byte blend, multiplying by a = 255 leaves c unchanged.
                            d = (byte)((c * a + 0xff) >> 8);
                            c = (byte)(cr + d - ((cr * d + 0xff) >> 8));
                            logPosition[managerInitialized + i] = c;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid gray variant: firstWindow holds gray in its lowest byte and alpha in the next
        /// byte, unlike the ARGB unpacking used by the colour overloads, and its two upper bytes
        /// are ignored.
        /// </summary>
        internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, int generatorDisposed)
        {
            byte a = 0xff;
            {
                byte d, c, cr, ca;
                for (int i = 0; i < pathHeader; i++)
                {
                    if (lockMap[generatorDisposed + i] != 0)
                    {
                        cr = (byte)((firstWindow >> 0) & 0xff);
                        ca = (byte)((firstWindow >> 8) & 0xff);
                        if (lockMap[generatorDisposed + i] < 255)
                        {
                            cr = (byte)((cr * lockMap[generatorDisposed + i] + 0xff) >> 8);
                            ca = (byte)((ca * lockMap[generatorDisposed + i] + 0xff) >> 8);
                        }

                        if (ca != 0)
                        {
                            cr = (byte)((cr * ca + 0xff) >> 8);
                            c = logPosition[managerInitialized + i];
                            d = (byte)((c * a + 0xff) >> 8);
                            c = (byte)(cr + d - ((cr * d + 0xff) >> 8));
                            logPosition[managerInitialized + i] = c;
                        }
                    }
                }
            }
        }


    }
}
