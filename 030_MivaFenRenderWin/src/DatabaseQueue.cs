/*
 * Blends a source into a destination pixel span in place, weighting each pixel by a coverage byte,
 * for several layouts: packed 32-bit ARGB ints, four bytes per pixel with alpha last, one gray
 * byte, gray plus alpha, and three color bytes. Each method name has two overloads: one reads a
 * parallel source span, the other spreads a single packed color over the span. Where the
 * destination holds alpha below 255, the new alpha is the union of both alphas and the source
 * weight is divided by it, so colors stay unpremultiplied; the gray-only and three-byte forms just
 * interpolate. Every index is a start offset plus the loop counter, so each buffer must hold the
 * whole span.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Overrides the base operations at full source strength and holds no fields, so each call
    /// depends only on its arguments.
    /// </summary>
    internal class DatabaseQueue : QueueSerializer
    {
        public DatabaseQueue()
        {
        }

        /// <summary>
        /// Blends nextFilter packed ARGB ints from managerToken, starting at parentVersion, onto
        /// activeManager starting at dataPosition, with one coverage byte per pixel read from
        /// currentLock at filterHandle; a count of zero or less leaves the destination untouched.
        /// </summary>
        internal override void SearchAction(int[] activeManager, int dataPosition, int nextFilter, int[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            // unchecked lets the narrowing casts to byte and the repacking shifts run without
            // overflow checks even if the project turns checked arithmetic on.
            unchecked
            {
                byte sbB, sbG, sbR, sbA;
                byte srcB, srcG, srcR, srcA;
                double t, tr, tg;
                for (int i = 0; i < nextFilter; i++)
                {
                    // Effective alpha is source alpha times coverage scaled back to 0–255, and
                    // adding 0xff before the shift rounds up so full alpha with full coverage
                    // gives exactly 255: (255*255+255)>>8 = 65280>>8 = 255, while alpha 255 with
                    // coverage 128 gives 32895>>8 = 128.
                    srcA = (byte)((((managerToken[parentVersion + i] >> 24) & 0xff) * currentLock[filterHandle + i] + 0xff) >> 8);
                    // A zero effective alpha leaves the destination pixel exactly as it was.
                    if (srcA == 0)
                    {
                    }
                    else if (srcA == 0xff)
                    {
                        // Only alpha 255 with coverage 255 reaches this branch, so the source
                        // pixel is copied whole, alpha included, with no floating-point work.
                        activeManager[dataPosition + i] = managerToken[parentVersion + i];
                    }
                    else
                    {
                        srcR = (byte)((managerToken[parentVersion + i] >> 16) & 0xff);
                        srcG = (byte)((managerToken[parentVersion + i] >> 8) & 0xff);
                        srcB = (byte)(managerToken[parentVersion + i] & 0xff);

                        // The destination is unpacked in the same order, alpha in the top byte
                        // down to blue-named in the low byte.
                        sbA = (byte)((activeManager[dataPosition + i] >> 24) & 0xff);
                        sbR = (byte)((activeManager[dataPosition + i] >> 16) & 0xff);
                        sbG = (byte)((activeManager[dataPosition + i] >> 8) & 0xff);
                        sbB = (byte)(activeManager[dataPosition + i] & 0xff);
                       
                        // t is the source's share of the mix as a fraction between 0 and 1.
                        t = srcA/255.0;

                        // Against an opaque destination the alpha stays 255 and t is used
                        // unchanged.
                        if (sbA != 0xff)
                        {
                            tr = sbA / 255.0;
                            // Union alpha da + t − da·t; because t is above zero here, tr is never
                            // zero before the division. Example: da 0.2 and t 0.5 give tr 0.6, a
                            // new alpha of about 153, and t becomes 0.5/0.6 ≈ 0.83; with a
                            // transparent destination tr equals t, t becomes 1 and the source
                            // color replaces the old one.
                            tr = tr + t - tr * t;
                            sbA = (byte)(tr * 0xff);
                            t = t / tr;
                        }
                        tg = 1.0 - t;

                        // Each channel is a linear mix truncated toward zero by the cast: old 200,
                        // source 100 and t 0.25 give 150 + 25 = 175.
                        sbB = (byte)(sbB * tg + srcB * t);
                        sbG = (byte)(sbG * tg + srcG * t);
                        sbR = (byte)(sbR * tg + srcR * t);

                        // Repacks as ARGB; an alpha of 128 or more sets the sign bit of the int,
                        // which is the intended bit pattern rather than a negative value to
                        // interpret.
                        activeManager[dataPosition + i] = ((sbA << 24) + (sbR << 16) + (sbG << 8) + sbB);
                    }
                }
            }
        }



        /// <summary>
        /// Spreads one packed ARGB color over nextFilter destination ints, scaling its alpha by
        /// each coverage byte read from parentVersion starting at currentLock.
        /// </summary>
        internal override void SearchAction(int[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            unchecked
            {
                byte sbB, sbG, sbR, sbA;
                byte srcB = (byte)(managerToken & 0xff);
                byte srcG = (byte)((managerToken >> 8) & 0xff);
                byte srcR = (byte)((managerToken >> 16) & 0xff);
                byte srcA;
                double t, tr, tg;
                // The color's alpha is taken once before the loop, since only coverage changes
                // from pixel to pixel.
                byte color = (byte)((managerToken >> 24) & 0xff);
                for (int i = 0; i < nextFilter; i++)
                {
                    // Same rounded product as the span form: color alpha 255 with coverage 255
                    // gives 255 and takes the copy path below.
                    srcA = (byte)((color * parentVersion[currentLock + i] + 0xff) >> 8);

                    if (srcA == 0)
                    {
                    }
                    else if (srcA == 0xff)
                    {
                        // Only reached when the color's own alpha is 255, so writing managerToken
                        // unchanged stores an opaque pixel.
                        activeManager[dataPosition + i] = (managerToken);
                    }
                    else
                    {
                        sbA = (byte)((activeManager[dataPosition + i] >> 24) & 0xff);
                        sbR = (byte)((activeManager[dataPosition + i] >> 16) & 0xff);
                        sbG = (byte)((activeManager[dataPosition + i] >> 8) & 0xff);
                        sbB = (byte)(activeManager[dataPosition + i] & 0xff);


                        t = srcA / 255.0;

                        // Same alpha union and weight rescaling as the span form; an opaque
                        // destination keeps alpha 255.
                        if (sbA != 0xff)
                        {
                            tr = sbA / 255.0;
                            tr = tr + t - tr * t;
                            sbA = (byte)(tr * 0xff);
                            t = t / tr;

                        }
                        tg = 1.0 - t;
                        sbB = (byte)(sbB * tg + srcB * t);
                        sbG = (byte)(sbG * tg + srcG * t);
                        sbR = (byte)(sbR * tg + srcR * t);

                        activeManager[dataPosition + i] = ((sbA << 24) + (sbR << 16) + (sbG << 8) + sbB);

                    }

                }
            }
        }

        /// <summary>
        /// Byte form with four bytes per pixel and alpha in the fourth for both source and
        /// destination; pixel i starts at offset 4*i in each, while coverage is one byte per pixel.
        /// </summary>
        internal override void SearchAction(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            unchecked
            {
                byte sbB, sbG, sbR, sbA;
                byte srcB, srcG, srcR, srcA;
                double t, tr, tg;
                for (int i = 0; i < nextFilter; i++)
                {
                    // Zero coverage skips the pixel before any source byte is read.
                    if (currentLock[filterHandle + i] == 0)
                        continue;
                    // Source alpha is read raw and combined with coverage further down; there is
                    // no opaque shortcut here, so every covered pixel goes through the blend.
                    srcA = (byte)(managerToken[parentVersion + 4 * i + 3]);
                    if (srcA != 0)
                    {
                        srcR = managerToken[parentVersion + 4 * i];
                        srcG = managerToken[parentVersion + 4 * i + 1];
                        srcB = managerToken[parentVersion + 4 * i + 2];
                        // The destination's four bytes are read by position 0 to 3 into sbB, sbG,
                        // sbR and sbA.
                        sbB = activeManager[dataPosition + 4 * i];
                        sbG = activeManager[dataPosition + 4 * i + 1];
                        sbR = activeManager[dataPosition + 4 * i + 2];
                        sbA = activeManager[dataPosition + 4 * i + 3];

                        // Weight is coverage times source alpha over 255 squared: both at 255 give
                        // t = 1, and coverage 128 with alpha 255 gives about 0.502.
                        t = (currentLock[filterHandle + i] * srcA / 255.0) / 255.0;

                        // Alpha union as in the packed forms; t is above zero because source alpha
                        // and coverage were both checked nonzero.
                        if (sbA != 0xff)
                        {
                            tr = sbA / 255.0;
                            tr = tr + t - tr * t;
                            sbA = (byte)(tr * 0xff);
                            t = t / tr;
                        }

                        tg = 1.0 - t;
                        // Traced through the names, each destination byte mixes with the source
                        // byte at the same position: position 2 (sbR) with source position 2
                        // (srcB), position 0 (sbB) with source position 0 (srcR).
                        sbR = (byte)(sbR * tg + srcB * t);
                        sbG = (byte)(sbG * tg + srcG * t);
                        sbB = (byte)(sbB * tg + srcR * t);
                        // Alpha is written back too, so a destination below 255 ends with the
                        // union alpha.
                        activeManager[dataPosition + 4 * i] = sbB;
                        activeManager[dataPosition + 4 * i + 1] = sbG;
                        activeManager[dataPosition + 4 * i + 2] = sbR;
                        activeManager[dataPosition + 4 * i + 3] = sbA;

                    }

                }
            }
        }

        /// <summary>
        /// Solid-color form for four-byte pixels: srcB holds bits 0–7, srcG bits 8–15, srcR bits
        /// 16–23, and the color's alpha comes from bits 24–31.
        /// </summary>
        internal override void SearchAction(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            unchecked
            {
                byte sbB, sbG, sbR, sbA;
                byte srcB = (byte)(managerToken & 0xff);
                byte srcG = (byte)((managerToken >> 8) & 0xff);
                byte srcR = (byte)((managerToken >> 16) & 0xff);
                byte srcA;

                double t, tr, tg;
                byte color;
                for (int i = 0; i < nextFilter; i++)
                {
                    // Zero coverage skips the pixel; a fully transparent color is skipped next,
                    // pixel by pixel.
                    if (parentVersion[currentLock + i] == 0x00)
                        continue;
                    color = (byte)((managerToken >> 24) & 0xff);
                    if (color == 0)
                        continue;
                    // Rounded product as in the int forms; only color alpha 255 with coverage 255
                    // gives 255.
                    srcA = (byte)((color * parentVersion[currentLock + i] + 0xff) >> 8);

                    if (srcA == 0xff)
                    {
                        // The opaque store puts bits 16–23 in byte 0, bits 8–15 in byte 1, bits
                        // 0–7 in byte 2 and 255 in the alpha byte.
                        activeManager[dataPosition + 4 * i] = srcR;
                        activeManager[dataPosition + 4 * i + 1] = srcG;
                        activeManager[dataPosition + 4 * i + 2] = srcB;
                        activeManager[dataPosition + 4 * i + 3] = srcA;

                    }
                    else
                    {
                        sbB = activeManager[dataPosition + 4 * i];
                        sbG = activeManager[dataPosition + 4 * i + 1];
                        sbR = activeManager[dataPosition + 4 * i + 2];
                        sbA = activeManager[dataPosition + 4 * i + 3];

                        t = srcA / 255.0;
                        if (sbA != 0xff)
                        {
                            tr = sbA / 255.0;
                            tr = tr + t - tr * t;
                            sbA = (byte)(tr * 0xff);
                            t = t / tr;
                        }
                        tg = 1.0 - t;

                        // The blend keeps the same placement as the opaque store: byte 2 (sbR)
                        // mixes with bits 0–7 and byte 0 (sbB) with bits 16–23.
                        sbR = (byte)(sbR * tg + srcB * t);
                        sbG = (byte)(sbG * tg + srcG * t);
                        sbB = (byte)(sbB * tg + srcR * t);

                        activeManager[dataPosition + 4 * i] = sbB;
                        activeManager[dataPosition + 4 * i + 1] = sbG;
                        activeManager[dataPosition + 4 * i + 2] = sbR;
                        activeManager[dataPosition + 4 * i + 3] = sbA;


                    }

                }
            }
        }

        /// <summary>
        /// Gray form: one byte per destination pixel and two per source pixel, gray value first and
        /// alpha second; the destination has no alpha, so the result is a plain interpolation.
        /// </summary>
        internal override void ConnectStream(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            unchecked
            {

                byte gtmp;
                byte sourceGray;
                double pathColorScalar, srcGrayScalar;
                for (int i = 0; i < nextFilter; i++)
                {
                    if (currentLock[filterHandle + i] == 0)
                        continue;
                    // The source pixel's second byte is its alpha; zero leaves the destination
                    // byte untouched.
                    sourceGray = managerToken[parentVersion + 2 * i + 1];
                    if (sourceGray != 0)
                    {
                        {
                            gtmp = activeManager[dataPosition + i];
                            // Weight is coverage times alpha over 255 squared: 255 and 255 give
                            // 1.0, which copies the source gray, and 128 with 255 gives about
                            // 0.502.
                            pathColorScalar = (currentLock[filterHandle + i] * sourceGray / 255.0) / 255.0;

                            srcGrayScalar = 1.0 - pathColorScalar;

                            // Old 100 and source 200 at weight 0.5 give 50 + 100 = 150, truncated
                            // by the cast.
                            gtmp = (byte)(gtmp * srcGrayScalar + managerToken[parentVersion + 2 * i] * pathColorScalar);

                        }

                        activeManager[dataPosition + i] = gtmp;

                    }
                }
            }
        }

        /// <summary>
        /// Solid gray form: bits 8–15 of managerToken act as alpha and bits 0–7 as the gray value,
        /// mixed into one-byte destination pixels by coverage.
        /// </summary>
        internal override void ConnectStream(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            unchecked
            {
                byte gtmp;
                byte sourceGray = (byte)((managerToken >> 8) & 0xff);
                byte sourceGray0 = (byte)(managerToken & 0xff);
                double pathColorScalar, srcGrayScalar;
                for (int i = 0; i < nextFilter; i++)
                {
                    if (parentVersion[currentLock + i] == 0x00)
                        continue;

                    // The alpha test does not depend on i, so a zero alpha makes every pixel of
                    // the call a no-op.
                    if (sourceGray != 0)
                    {
                        gtmp = activeManager[dataPosition + i];
                        pathColorScalar = (parentVersion[currentLock + i] * sourceGray / 255.0) / 255.0;

                        srcGrayScalar = 1.0 - pathColorScalar;

                        gtmp = (byte)(gtmp * srcGrayScalar + sourceGray0 * pathColorScalar);

                        activeManager[dataPosition + i] = gtmp;

                    }

                }
            }
        }

        /// <summary>
        /// Gray-with-alpha form: destination and source both hold two bytes per pixel, gray at 2*i
        /// and alpha at 2*i + 1.
        /// </summary>
        internal override void BuildMenu(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            unchecked
            {

                byte gtmp, agtmp;
                byte sourceGray;
                double pathColorScalar, srcGrayScalar, resAlpha;

                for (int i = 0; i < nextFilter; i++)
                {
                    if (currentLock[filterHandle + i] == 0)
                        continue;
                    sourceGray = managerToken[parentVersion + 2 * i + 1];
                    if (sourceGray != 0)
                    {
                        agtmp = activeManager[dataPosition + 2 * i + 1];
                        
                        {
                            gtmp = activeManager[dataPosition + 2 * i];
                            pathColorScalar = (currentLock[filterHandle + i] * sourceGray / 255.0) / 255.0;
                            // Same alpha union as the color forms: a destination alpha of 0 makes
                            // resAlpha equal the weight, the weight becomes 1, and the source gray
                            // replaces the old one.
                            if (agtmp != 0xff)
                            {
                                resAlpha = agtmp / 255.0;
                                resAlpha = resAlpha + pathColorScalar - resAlpha * pathColorScalar;
                                agtmp = (byte)(resAlpha * 0xff);
                                pathColorScalar = pathColorScalar / resAlpha;
                            }
                            srcGrayScalar = 1.0 - pathColorScalar;
                            gtmp = (byte)(gtmp * srcGrayScalar + managerToken[parentVersion + 2 * i] * pathColorScalar);

                        }


                        // Both the mixed gray and the possibly raised alpha are stored; an opaque
                        // destination keeps alpha 255.
                        activeManager[dataPosition + 2 * i] = gtmp;
                        activeManager[dataPosition + 2 * i + 1] = agtmp;


                    }
                }
            }
        }

        /// <summary>
        /// Solid form for gray-with-alpha pixels, taking alpha from bits 8–15 and gray from bits
        /// 0–7 of managerToken.
        /// </summary>
        internal override void BuildMenu(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            unchecked
            {
                byte gtmp, agtmp;
                byte sourceGray = (byte)((managerToken >> 8) & 0xff);
                byte sourceGray0 = (byte)(managerToken & 0xff);
                double pathColorScalar, srcGrayScalar, resAlpha;
                for (int i = 0; i < nextFilter; i++)
                {
                    if (parentVersion[currentLock + i] == 0x00)
                        continue;
                    if (sourceGray != 0)
                    {
                        gtmp = activeManager[dataPosition + 2 * i];
                        agtmp = activeManager[dataPosition + 2 * i + 1];
                        {
                            // Only coverage varies per pixel; coverage 255 with alpha 255 gives
                            // weight 1.
                            pathColorScalar = (parentVersion[currentLock + i] * sourceGray / 255.0) / 255.0;
                            if (agtmp != 0xff)
                            {
                                resAlpha = agtmp / 255.0;
                                resAlpha = resAlpha + pathColorScalar - resAlpha * pathColorScalar;
                                agtmp = (byte)(resAlpha * 0xff);
                                pathColorScalar = pathColorScalar / resAlpha;
                            }
                            srcGrayScalar = 1.0 - pathColorScalar;
                            gtmp = (byte)(gtmp * srcGrayScalar + sourceGray0 * pathColorScalar);
                        }

                        activeManager[dataPosition + 2 * i] = gtmp;
                        activeManager[dataPosition + 2 * i + 1] = agtmp;

                    }

                }
            }
        }

        /// <summary>
        /// Color form writing three-byte pixels that carry no alpha, from a four-byte source whose
        /// fourth byte is alpha; each destination position mixes with the source byte at the same
        /// position.
        /// </summary>
        internal override void OrderProject(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            unchecked
            {

                byte gtmp, rtmp, btmp;
                byte color;
                double pathColorScalar, srcGrayScalar;
                for (int i = 0; i < nextFilter; i++)
                {
                    if (currentLock[filterHandle + i] == 0)
                        continue;
                    // Source alpha sits in byte 3; zero skips the pixel.
                    color = managerToken[parentVersion + 4 * i + 3];
                    if (color != 0)
                    {
                        byte
                            c_R = managerToken[parentVersion + 4 * i],
                            c_G = managerToken[parentVersion + 4 * i + 1],
                            c_B = managerToken[parentVersion + 4 * i + 2];
                        gtmp = activeManager[dataPosition + 3 * i + 1];
                        rtmp = activeManager[dataPosition + 3 * i];
                        btmp = activeManager[dataPosition + 3 * i + 2];

                        {
                            // Weight as in the gray forms, coverage times alpha over 255 squared;
                            // there is no destination alpha to rescale it.
                            pathColorScalar = (currentLock[filterHandle + i] * color / 255.0) / 255.0;

                            srcGrayScalar = 1.0 - pathColorScalar;

                            btmp = (byte)(btmp * srcGrayScalar + c_B * pathColorScalar);
                            gtmp = (byte)(gtmp * srcGrayScalar + c_G * pathColorScalar);
                            rtmp = (byte)(rtmp * srcGrayScalar + c_R * pathColorScalar);

                        }

                        // Positions 0, 1 and 2 receive rtmp, gtmp and btmp, the same positions
                        // they were read from.
                        activeManager[dataPosition + 3 * i] = rtmp;
                        activeManager[dataPosition + 3 * i + 1] = gtmp;
                        activeManager[dataPosition + 3 * i + 2] = btmp;

                    }
                }
            }
        }

        /// <summary>
        /// Solid form for three-byte pixels: bits 16–23 mix into position 0, bits 8–15 into
        /// position 1, bits 0–7 into position 2, weighted by bits 24–31 times coverage.
        /// </summary>
        internal override void OrderProject(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            unchecked
            {
                byte gtmp, rtmp, btmp;
                byte color = (byte)((managerToken >> 24) & 0xff);
                byte c_R = (byte)((managerToken >> 16) & 0xff);
                byte c_G = (byte)((managerToken >> 8) & 0xff);
                byte c_B = (byte)((managerToken & 0xff));
                double pathColorScalar, srcGrayScalar;
                for (int i = 0; i < nextFilter; i++)
                {
                    if (parentVersion[currentLock + i] == 0x00)
                        continue;
                    // color is fixed for the whole call, so a transparent color skips every pixel.
                    if (color != 0)
                    {
                        gtmp = activeManager[dataPosition + 3 * i + 1];
                        rtmp = activeManager[dataPosition + 3 * i];
                        btmp = activeManager[dataPosition + 3 * i + 2];

                        {
                            pathColorScalar = (parentVersion[currentLock + i] * color / 255.0) / 255.0;

                            srcGrayScalar = 1.0 - pathColorScalar;

                            btmp = (byte)(btmp * srcGrayScalar + c_B * pathColorScalar);
                            gtmp = (byte)(gtmp * srcGrayScalar + c_G * pathColorScalar);
                            rtmp = (byte)(rtmp * srcGrayScalar + c_R * pathColorScalar);

                        }

                        activeManager[dataPosition + 3 * i] = rtmp;
                        activeManager[dataPosition + 3 * i + 1] = gtmp;
                        activeManager[dataPosition + 3 * i + 2] = btmp;

                    }
                }
            }
        }
    }
}
