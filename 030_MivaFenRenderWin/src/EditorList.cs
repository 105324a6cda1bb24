/*
 * Runs the same in-place compositing routines, pixel layouts and coverage handling as
 * DatabaseQueue, but halves the source opacity first, so every pixel is drawn at no more than
 * about half strength. Where the halving happens differs by overload: after the alpha-coverage
 * product in the packed-int forms, and on the raw alpha byte before coverage in the byte forms.
 * The alpha union, weight rescaling, byte placement and truncating casts match DatabaseQueue term
 * for term. Integer halving truncates, so an alpha of 1 becomes 0 and that pixel is skipped.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields; each call depends only on its arguments.
    /// </summary>
    internal class EditorList : QueueSerializer
    {
        public EditorList()
        {
        }

        /// <summary>
        /// Packed ARGB span blend at half opacity: source ints come from managerToken at
        /// parentVersion and coverage bytes from currentLock at filterHandle.
        /// </summary>
        internal override void SearchAction(int[] activeManager, int dataPosition, int nextFilter, int[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            unchecked
            {
                byte sbB, sbG, sbR, sbA;
                byte srcB, srcG, srcR, srcA;
                double t, tr, tg;
                for (int i = 0; i < nextFilter; i++)
                {
                    // Rounded alpha-coverage product, computed exactly as at full strength before
                    // being halved.
                    srcA = (byte)((((managerToken[parentVersion + i] >> 24) & 0xff) * currentLock[filterHandle + i] + 0xff) >> 8);
                    // Halving comes after the product: alpha 255 with coverage 255 gives 255, then
                    // 127, so t ≈ 0.498; alpha 255 with coverage 128 gives 128, then 64.
                    srcA /= 2;
                    // A product of 0 or 1 halves to 0 and leaves the destination pixel untouched.
                    if (srcA == 0)
                    {
                    }
                    else if (srcA == 0xff)
                    {
                        activeManager[dataPosition + i] = managerToken[parentVersion + i];
                    }
                    else
                    {
                        srcR = (byte)((managerToken[parentVersion + i] >> 16) & 0xff);
                        srcG = (byte)((managerToken[parentVersion + i] >> 8) & 0xff);
                        srcB = (byte)(managerToken[parentVersion + i] & 0xff);

                        sbA = (byte)((activeManager[dataPosition + i] >> 24) & 0xff);
                        sbR = (byte)((activeManager[dataPosition + i] >> 16) & 0xff);
                        sbG = (byte)((activeManager[dataPosition + i] >> 8) & 0xff);
                        sbB = (byte)(activeManager[dataPosition + i] & 0xff);
                       
                        t = srcA/255.0;

                        // Halved weight into a destination with alpha: a transparent destination
                        // gives tr = t and a new alpha of about 127, and t becomes 1, so the color
                        // is fully the source's.
                        if (sbA != 0xff)
                        {
                            tr = sbA / 255.0;
                            tr = tr + t - tr * t;
                            sbA = (byte)(tr * 0xff);
                            t = t / tr;
                        }
                        tg = 1.0 - t;

                        // Example on an opaque destination: channel 200, source 0 and t = 127/255
                        // ≈ 0.498 give about 100.4, truncated to 100.
                        sbB = (byte)(sbB * tg + srcB * t);
                        sbG = (byte)(sbG * tg + srcG * t);
                        sbR = (byte)(sbR * tg + srcR * t);

                        // Repacked as ARGB exactly as at full strength.
                        activeManager[dataPosition + i] = ((sbA << 24) + (sbR << 16) + (sbG << 8) + sbB);
                    }
                }
            }
        }



        /// <summary>
        /// Solid-color int form at half opacity; the color's alpha is read once and only coverage
        /// varies per pixel.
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
                byte color = (byte)((managerToken >> 24) & 0xff);
                for (int i = 0; i < nextFilter; i++)
                {
                    // Same rounded product as at full strength: color alpha 200 with coverage 255
                    // gives (51000+255)>>8 = 200.
                    srcA = (byte)((color * parentVersion[currentLock + i] + 0xff) >> 8);
                    // Halving that gives 100, so t ≈ 0.392.
                    srcA /= 2;

                    if (srcA == 0)
                    {
                    }
                    else if (srcA == 0xff)
                    {
                        activeManager[dataPosition + i] = (managerToken);
                    }
                    else
                    {
                        sbA = (byte)((activeManager[dataPosition + i] >> 24) & 0xff);
                        sbR = (byte)((activeManager[dataPosition + i] >> 16) & 0xff);
                        sbG = (byte)((activeManager[dataPosition + i] >> 8) & 0xff);
                        sbB = (byte)(activeManager[dataPosition + i] & 0xff);


                        t = srcA / 255.0;

                        // Alpha union and weight rescaling as in the span form.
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

                        // Repacks with the union alpha in the top byte.
                        activeManager[dataPosition + i] = ((sbA << 24) + (sbR << 16) + (sbG << 8) + sbB);

                    }

                }
            }
        }

        /// <summary>
        /// Four-byte-per-pixel span form at half opacity; the raw source alpha is halved before
        /// coverage is applied.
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
                    srcA = (byte)(managerToken[parentVersion + 4 * i + 3]);
                    // Alpha 255 becomes 127, so full coverage gives t = 127·255/255² ≈ 0.498;
                    // alpha 1 becomes 0 and the pixel is skipped.
                    srcA /= 2;
                    if (srcA != 0)
                    {
                        srcR = managerToken[parentVersion + 4 * i];
                        srcG = managerToken[parentVersion + 4 * i + 1];
                        srcB = managerToken[parentVersion + 4 * i + 2];
                        sbB = activeManager[dataPosition + 4 * i];
                        sbG = activeManager[dataPosition + 4 * i + 1];
                        sbR = activeManager[dataPosition + 4 * i + 2];
                        sbA = activeManager[dataPosition + 4 * i + 3];

                        // Weight is coverage times the halved alpha over 255 squared.
                        t = (currentLock[filterHandle + i] * srcA / 255.0) / 255.0;

                        if (sbA != 0xff)
                        {
                            tr = sbA / 255.0;
                            tr = tr + t - tr * t;
                            sbA = (byte)(tr * 0xff);
                            t = t / tr;
                        }

                        tg = 1.0 - t;
                        // Each destination byte mixes with the source byte at the same position:
                        // position 2 (sbR) with source position 2 (srcB), position 0 (sbB) with
                        // source position 0 (srcR).
                        sbR = (byte)(sbR * tg + srcB * t);
                        sbG = (byte)(sbG * tg + srcG * t);
                        sbB = (byte)(sbB * tg + srcR * t);
                        // All four bytes are written back, alpha included.
                        activeManager[dataPosition + 4 * i] = sbB;
                        activeManager[dataPosition + 4 * i + 1] = sbG;
                        activeManager[dataPosition + 4 * i + 2] = sbR;
                        activeManager[dataPosition + 4 * i + 3] = sbA;

                    }

                }
            }
        }

        /// <summary>
        /// Solid-color four-byte form; the color's alpha is halved for each pixel before coverage
        /// is applied.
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
                    if (parentVersion[currentLock + i] == 0x00)
                        continue;
                    // Alpha is taken from bits 24–31 of managerToken.
                    color = (byte)((managerToken >> 24) & 0xff);
                    // Alpha 255 becomes 127; with coverage 255 the product below is
                    // (127*255+255)>>8 = 32640>>8 = 127.
                    color /= 2;
                    if (color == 0)
                        continue;
                    // Rounded product of the halved alpha and coverage.
                    srcA = (byte)((color * parentVersion[currentLock + i] + 0xff) >> 8);

                    if (srcA == 0xff)
                    {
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

                        // Alpha union as in the other forms; the weight is never above about half
                        // before rescaling.
                        t = srcA / 255.0;
                        if (sbA != 0xff)
                        {
                            tr = sbA / 255.0;
                            tr = tr + t - tr * t;
                            sbA = (byte)(tr * 0xff);
                            t = t / tr;
                        }
                        tg = 1.0 - t;

                        // Byte 2 (sbR) mixes with bits 0–7 and byte 0 (sbB) with bits 16–23 of
                        // managerToken.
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
        /// Gray span form at half opacity: one byte per destination pixel, two per source pixel
        /// holding gray then alpha.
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
                    // The alpha byte is read from the source pixel's second position.
                    sourceGray = managerToken[parentVersion + 2 * i + 1];
                    // Alpha 200 becomes 100, so full coverage gives weight 100/255 ≈ 0.392; alpha
                    // 1 becomes 0 and is skipped.
                    sourceGray /= 2;
                    if (sourceGray != 0)
                    {
                        {
                            gtmp = activeManager[dataPosition + i];
                            // Weight is coverage times the halved alpha over 255 squared.
                            pathColorScalar = (currentLock[filterHandle + i] * sourceGray / 255.0) / 255.0;

                            srcGrayScalar = 1.0 - pathColorScalar;

                            // Old gray 0 and source gray 255 at weight 0.392 give about 100.
                            gtmp = (byte)(gtmp * srcGrayScalar + managerToken[parentVersion + 2 * i] * pathColorScalar);

                        }

                        activeManager[dataPosition + i] = gtmp;

                    }
                }
            }
        }

        /// <summary>
        /// Solid gray form at half opacity, with alpha from bits 8–15 and gray from bits 0–7 of
        /// managerToken.
        /// </summary>
        internal override void ConnectStream(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            unchecked
            {
                byte gtmp;
                // Bits 8–15 are halved once before the loop: 200 becomes 100.
                byte sourceGray = (byte)(((managerToken >> 8) & 0xff) / 2);
                byte sourceGray0 = (byte)(managerToken & 0xff);
                double pathColorScalar, srcGrayScalar;
                for (int i = 0; i < nextFilter; i++)
                {
                    if (parentVersion[currentLock + i] == 0x00)
                        continue;

                    // An alpha of 0 or 1 in bits 8–15 halves to 0, making the whole call a no-op.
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
        /// Gray-with-alpha span form at half opacity; both buffers hold gray at 2*i and alpha at
        /// 2*i + 1.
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
                    // The source alpha is taken from byte 2*i + 1.
                    sourceGray = managerToken[parentVersion + 2 * i + 1];
                    // The alpha is halved before coverage is applied.
                    sourceGray /= 2;
                    if (sourceGray != 0)
                    {
                        agtmp = activeManager[dataPosition + 2 * i + 1];
                        
                        {
                            gtmp = activeManager[dataPosition + 2 * i];
                            pathColorScalar = (currentLock[filterHandle + i] * sourceGray / 255.0) / 255.0;
                            // Union with destination alpha: alpha 0 with a halved weight of 0.25
                            // gives resAlpha 0.25, an alpha byte of 63, and a weight of 1.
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


                        // Gray and alpha are stored together so they stay consistent with each
                        // other.
                        activeManager[dataPosition + 2 * i] = gtmp;
                        activeManager[dataPosition + 2 * i + 1] = agtmp;


                    }
                }
            }
        }

        /// <summary>
        /// Solid gray-with-alpha form at half opacity.
        /// </summary>
        internal override void BuildMenu(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            unchecked
            {
                byte gtmp, agtmp;
                // Bits 8–15 are halved once up front; gray comes unhalved from bits 0–7.
                byte sourceGray = (byte)(((managerToken >> 8) & 0xff) / 2);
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
                            // Only coverage varies per pixel; coverage 255 with a halved alpha of
                            // 127 gives a weight of about 0.498.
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

                        // Stores the mixed gray and the possibly raised alpha.
                        activeManager[dataPosition + 2 * i] = gtmp;
                        activeManager[dataPosition + 2 * i + 1] = agtmp;

                    }

                }
            }
        }

        /// <summary>
        /// Three-byte destination form at half opacity, from a four-byte source with alpha in byte
        /// 3.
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
                    // The source pixel's fourth byte is its alpha.
                    color = managerToken[parentVersion + 4 * i + 3];
                    // Alpha 255 becomes 127, so full coverage weighs the source at about 0.498.
                    color /= 2;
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
                            // Weight is coverage times the halved alpha over 255 squared; there is
                            // no destination alpha to rescale it.
                            pathColorScalar = (currentLock[filterHandle + i] * color / 255.0) / 255.0;

                            srcGrayScalar = 1.0 - pathColorScalar;

                            btmp = (byte)(btmp * srcGrayScalar + c_B * pathColorScalar);
                            gtmp = (byte)(gtmp * srcGrayScalar + c_G * pathColorScalar);
                            rtmp = (byte)(rtmp * srcGrayScalar + c_R * pathColorScalar);

                        }

                        // Positions 0, 1 and 2 receive the mixed values in the order they were
                        // read.
                        activeManager[dataPosition + 3 * i] = rtmp;
                        activeManager[dataPosition + 3 * i + 1] = gtmp;
                        activeManager[dataPosition + 3 * i + 2] = btmp;

                    }
                }
            }
        }

        /// <summary>
        /// Solid three-byte form at half opacity, with color bits placed as in the full-strength
        /// version.
        /// </summary>
        internal override void OrderProject(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            unchecked
            {
                byte gtmp, rtmp, btmp;
                // Bits 24–31 are halved once: 255 becomes 127.
                byte color = (byte)(((managerToken >> 24) & 0xff) / 2);
                byte c_R = (byte)((managerToken >> 16) & 0xff);
                byte c_G = (byte)((managerToken >> 8) & 0xff);
                byte c_B = (byte)((managerToken & 0xff));
                double pathColorScalar, srcGrayScalar;
                for (int i = 0; i < nextFilter; i++)
                {
                    if (parentVersion[currentLock + i] == 0x00)
                        continue;
                    // The halved alpha is fixed for the call, so an alpha of 0 or 1 skips every
                    // pixel.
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
