/*
 * Composites a source color into pixel buffers in place with integer screen arithmetic. Both sides
 * are premultiplied by their alpha using (x*y+255)>>8 as an approximation of x*y/255. Each channel
 * then combines as a+b−a*b/255, and the alphas combine the same way. The SortPane overloads cover
 * packed ARGB int and 4-byte RGBA byte destinations, each with a per-pixel source or one packed
 * color, always with a coverage array. OpenPackage does the same for 3-byte RGB destinations
 * treated as opaque. EditComponent handles one byte per pixel with a two-byte value/alpha source.
 * Coverage first scales every source component.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// The class has no fields; every override works only on the buffers passed to it.
    /// </summary>
    internal class VectorHelper : ServerTable
    {
        #region Methods
        public VectorHelper()
        {
        }

        /// <summary>
        /// Per-pixel packed ARGB source: optionsToken from uriMap, destination activeUserData from
        /// generatorHandle, and coverage rootVersion from syncObjectCount, for filterList pixels.
        /// </summary>
        internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            byte A, R, G, B, newR, newG, newB, dstR, dstG, dstB, FA, FR, FG, FB;
            int i;
            for (i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    FA = (byte)((optionsToken[uriMap + i] >> 24) & 0xFF);
                    FR = (byte)((optionsToken[uriMap + i] >> 16) & 0xFF);
                    FG = (byte)((optionsToken[uriMap + i] >> 8) & 0xFF);
                    FB = (byte)(optionsToken[uriMap + i] & 0xFF);

                    // All four source components are scaled by coverage; e.g. FR 255 at coverage
                    // 128 gives (32640+255)>>8 = 128. At coverage 255 this formula would leave
                    // every component unchanged, so skipping it changes nothing.
                    if (rootVersion[syncObjectCount + i] < 255)
                    {
                        FR = (byte)((FR * rootVersion[syncObjectCount + i] + 255) >> 8);
                        FG = (byte)((FG * rootVersion[syncObjectCount + i] + 255) >> 8);
                        FB = (byte)((FB * rootVersion[syncObjectCount + i] + 255) >> 8);
                        FA = (byte)((FA * rootVersion[syncObjectCount + i] + 255) >> 8);
                    }

                    {
                        // Coverage is nonzero here, and (FA*cov+255)>>8 is at least 1 whenever
                        // FA*cov ≥ 1, so only pixels with a zero source alpha are skipped.
                        if (FA != 0)
                        {
                            // Coverage reaches newR twice, once through FR and once through FA;
                            // e.g. FR 255, FA 255 and coverage 128 give FR 128, FA 128, then newR
                            // (16384+255)>>8 = 64.
                            newR = (byte)((FR * FA + 255) >> 8);
                            newG = (byte)((FG * FA + 255) >> 8);
                            newB = (byte)((FB * FA + 255) >> 8);

                            A = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xFF);
                            R = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xFF);
                            G = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xFF);
                            B = (byte)(activeUserData[generatorHandle + i] & 0xFF);

                            // The destination is premultiplied by its own alpha; with A 0,
                            // (0+255)>>8 gives 0, so a transparent destination contributes no
                            // color.
                            dstR = (byte)((R * A + 255) >> 8);
                            dstG = (byte)((G * A + 255) >> 8);
                            dstB = (byte)((B * A + 255) >> 8);

                            // Screen combine, e.g. newR 64 and dstR 128 give
                            // 64+128−((8192+255)>>8) = 192−32 = 160; two 255s give 255.
                            R = (byte)((newR + dstR - ((newR * dstR + 255) >> 8)));
                            G = (byte)((newG + dstG - ((newG * dstG + 255) >> 8)));
                            B = (byte)((newB + dstB - ((newB * dstB + 255) >> 8)));
                            // The alpha union uses the coverage-scaled FA, not the raw source
                            // alpha.
                            A = (byte)((FA + A - ((FA * A + 255) >> 8)));

                            // The stored channels are the screened premultiplied values, repacked
                            // as ARGB.
                            activeUserData[generatorHandle + i] = ((A << 24) + (R << 16) + (G << 8) + B);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color variant: optionsToken is one packed ARGB color, uriMap holds the coverage
        /// bytes and rootVersion is their offset.
        /// </summary>
        internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte A, R, G, B, newR, newG, newB, dstR, dstG, dstB, FA, FR, FG, FB;
            int i;
            for (i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0)
                {
                    // The color is unpacked again on every pixel because the coverage scaling
                    // below overwrites FA, FR, FG and FB in place.
                    FA = (byte)((optionsToken >> 24) & 0xFF);
                    FR = (byte)((optionsToken >> 16) & 0xFF);
                    FG = (byte)((optionsToken >> 8) & 0xFF);
                    FB = (byte)(optionsToken & 0xFF);

                    if (uriMap[rootVersion + i] < 255)
                    {
                        FR = (byte)((FR * uriMap[rootVersion + i] + 255) >> 8);
                        FG = (byte)((FG * uriMap[rootVersion + i] + 255) >> 8);
                        FB = (byte)((FB * uriMap[rootVersion + i] + 255) >> 8);
                        FA = (byte)((FA * uriMap[rootVersion + i] + 255) >> 8);
                    }

                    {
                        if (FA != 0)
                        {
                            newR = (byte)((FR * FA + 255) >> 8);
                            newG = (byte)((FG * FA + 255) >> 8);
                            newB = (byte)((FB * FA + 255) >> 8);

                            A = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xFF);
                            R = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xFF);
                            G = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xFF);
                            B = (byte)(activeUserData[generatorHandle + i] & 0xFF);

                            dstR = (byte)((R * A + 255) >> 8);
                            dstG = (byte)((G * A + 255) >> 8);
                            dstB = (byte)((B * A + 255) >> 8);

                            R = (byte)((newR + dstR - ((newR * dstR + 255) >> 8)));
                            G = (byte)((newG + dstG - ((newG * dstG + 255) >> 8)));
                            B = (byte)((newB + dstB - ((newB * dstB + 255) >> 8)));
                            A = (byte)((FA + A - ((FA * A + 255) >> 8)));

                            activeUserData[generatorHandle + i] = ((A << 24) + (R << 16) + (G << 8) + B);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer variant: source and destination use 4 bytes per pixel in R, G, B, A order.
        /// Coverage stays one byte per pixel.
        /// </summary>
        internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion,int syncObjectCount)
        {
            byte A, R, G, B, newR, newG, newB, dstR, dstG, dstB, FA, FR, FG, FB;
            int i;
            for (i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    FR = optionsToken[uriMap + 4 * i];
                    FG = optionsToken[uriMap + 4 * i + 1];
                    FB = optionsToken[uriMap + 4 * i + 2];
                    FA = optionsToken[uriMap + 4 * i + 3];

                    if (rootVersion[syncObjectCount + i] < 255)
                    {
                        FR = (byte)((FR * rootVersion[syncObjectCount + i] + 255) >> 8);
                        FG = (byte)((FG * rootVersion[syncObjectCount + i] + 255) >> 8);
                        FB = (byte)((FB * rootVersion[syncObjectCount + i] + 255) >> 8);
                        FA = (byte)((FA * rootVersion[syncObjectCount + i] + 255) >> 8);
                    }

                    {
                        if (FA != 0)
                        {
                            newR = (byte)((FR * FA + 255) >> 8);
                            newG = (byte)((FG * FA + 255) >> 8);
                            newB = (byte)((FB * FA + 255) >> 8);

                            // Destination pixel i occupies generatorHandle+4i through +4i+3, with
                            // alpha last.
                            R = activeUserData[generatorHandle + 4 * i];
                            G = activeUserData[generatorHandle + 4 * i + 1];
                            B = activeUserData[generatorHandle + 4 * i + 2];
                            A = activeUserData[generatorHandle + 4 * i + 3];

                            dstR = (byte)((R * A + 255) >> 8);
                            dstG = (byte)((G * A + 255) >> 8);
                            dstB = (byte)((B * A + 255) >> 8);

                            R = (byte)((newR + dstR - ((newR * dstR + 255) >> 8)));
                            G = (byte)((newG + dstG - ((newG * dstG + 255) >> 8)));
                            B = (byte)((newB + dstB - ((newB * dstB + 255) >> 8)));
                            A = (byte)((FA + A - ((FA * A + 255) >> 8)));

                            // All four bytes are replaced, including the unioned alpha.
                            activeUserData[generatorHandle + 4 * i] = R;
                            activeUserData[generatorHandle + 4 * i + 1] = G;
                            activeUserData[generatorHandle + 4 * i + 2] = B;
                            activeUserData[generatorHandle + 4 * i + 3] = A;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte destination with one packed ARGB color; coverage is uriMap from rootVersion.
        /// </summary>
        internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte A, R, G, B, newR, newG, newB, dstR, dstG, dstB, FA, FR, FG, FB;
            int i;
            for (i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0)
                {
                    // Re-unpacked per pixel so that one pixel's coverage scaling does not carry
                    // into the next.
                    FA = (byte)((optionsToken >> 24) & 0xFF);
                    FR = (byte)((optionsToken >> 16) & 0xFF);
                    FG = (byte)((optionsToken >> 8) & 0xFF);
                    FB = (byte)(optionsToken & 0xFF);

                    if (uriMap[rootVersion + i] < 255)
                    {
                        FR = (byte)((FR * uriMap[rootVersion + i] + 255) >> 8);
                        FG = (byte)((FG * uriMap[rootVersion + i] + 255) >> 8);
                        FB = (byte)((FB * uriMap[rootVersion + i] + 255) >> 8);
                        FA = (byte)((FA * uriMap[rootVersion + i] + 255) >> 8);
                    }

                    {
                        if (FA != 0)
                        {
                            newR = (byte)((FR * FA + 255) >> 8);
                            newG = (byte)((FG * FA + 255) >> 8);
                            newB = (byte)((FB * FA + 255) >> 8);

                            R = activeUserData[generatorHandle + 4 * i];
                            G = activeUserData[generatorHandle + 4 * i + 1];
                            B = activeUserData[generatorHandle + 4 * i + 2];
                            A = activeUserData[generatorHandle + 4 * i + 3];

                            dstR = (byte)((R * A + 255) >> 8);
                            dstG = (byte)((G * A + 255) >> 8);
                            dstB = (byte)((B * A + 255) >> 8);

                            R = (byte)((newR + dstR - ((newR * dstR + 255) >> 8)));
                            G = (byte)((newG + dstG - ((newG * dstG + 255) >> 8)));
                            B = (byte)((newB + dstB - ((newB * dstB + 255) >> 8)));
                            A = (byte)((FA + A - ((FA * A + 255) >> 8)));

                            activeUserData[generatorHandle + 4 * i] = R;
                            activeUserData[generatorHandle + 4 * i + 1] = G;
                            activeUserData[generatorHandle + 4 * i + 2] = B;
                            activeUserData[generatorHandle + 4 * i + 3] = A;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The destination has 3 bytes per pixel (R, G, B) and the source is 4-byte RGBA. The
        /// destination is treated as fully opaque and no alpha is written.
        /// </summary>
        internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            // With A fixed at 255, (R*255+255)>>8 equals R for every byte, so dstR, dstG and dstB
            // are the stored channels themselves.
            byte A = 255;
            byte R, G, B, newR, newG, newB, dstR, dstG, dstB, FA, FR, FG, FB;
            int i;
            for (i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    FR = optionsToken[uriMap + 4 * i];
                    FG = optionsToken[uriMap + 4 * i + 1];
                    FB = optionsToken[uriMap + 4 * i + 2];
                    FA = optionsToken[uriMap + 4 * i + 3];

                    if (rootVersion[syncObjectCount + i] < 255)
                    {
                        FR = (byte)((FR * rootVersion[syncObjectCount + i] + 255) >> 8);
                        FG = (byte)((FG * rootVersion[syncObjectCount + i] + 255) >> 8);
                        FB = (byte)((FB * rootVersion[syncObjectCount + i] + 255) >> 8);
                        FA = (byte)((FA * rootVersion[syncObjectCount + i] + 255) >> 8);
                    }

                    {
                        if (FA != 0)
                        {
                            newR = (byte)((FR * FA + 255) >> 8);
                            newG = (byte)((FG * FA + 255) >> 8);
                            newB = (byte)((FB * FA + 255) >> 8);

                            // The destination stride is 3; e.g. pixel 2 starts at
                            // generatorHandle+6, while its source starts at uriMap+8.
                            R = activeUserData[generatorHandle + 3 * i];
                            G = activeUserData[generatorHandle + 3 * i + 1];
                            B = activeUserData[generatorHandle + 3 * i + 2];

                            dstR = (byte)((R * A + 255) >> 8);
                            dstG = (byte)((G * A + 255) >> 8);
                            dstB = (byte)((B * A + 255) >> 8);

                            R = (byte)((newR + dstR - ((newR * dstR + 255) >> 8)));
                            G = (byte)((newG + dstG - ((newG * dstG + 255) >> 8)));
                            B = (byte)((newB + dstB - ((newB * dstB + 255) >> 8)));

                            // Only the color bytes are written back; the scaled FA shapes newR,
                            // newG and newB but is not stored.
                            activeUserData[generatorHandle + 3 * i] = R;
                            activeUserData[generatorHandle + 3 * i + 1] = G;
                            activeUserData[generatorHandle + 3 * i + 2] = B;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version of the 3-byte path: optionsToken is packed ARGB and uriMap holds
        /// coverage at rootVersion.
        /// </summary>
        internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte A = 255;
            byte R, G, B, newR, newG, newB, dstR, dstG, dstB, FA, FR, FG, FB;
            int i;
            for (i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0)
                {
                    // Unpacked inside the loop because the coverage scaling overwrites these
                    // locals.
                    FA = (byte)((optionsToken >> 24) & 0xFF);
                    FR = (byte)((optionsToken >> 16) & 0xFF);
                    FG = (byte)((optionsToken >> 8) & 0xFF);
                    FB = (byte)(optionsToken & 0xFF);

                    if (uriMap[rootVersion + i] < 255)
                    {
                        FR = (byte)((FR * uriMap[rootVersion + i] + 255) >> 8);
                        FG = (byte)((FG * uriMap[rootVersion + i] + 255) >> 8);
                        FB = (byte)((FB * uriMap[rootVersion + i] + 255) >> 8);
                        FA = (byte)((FA * uriMap[rootVersion + i] + 255) >> 8);
                    }

                    {
                        if (FA != 0)
                        {
                            newR = (byte)((FR * FA + 255) >> 8);
                            newG = (byte)((FG * FA + 255) >> 8);
                            newB = (byte)((FB * FA + 255) >> 8);

                            R = activeUserData[generatorHandle + 3 * i];
                            G = activeUserData[generatorHandle + 3 * i + 1];
                            B = activeUserData[generatorHandle + 3 * i + 2];

                            dstR = (byte)((R * A + 255) >> 8);
                            dstG = (byte)((G * A + 255) >> 8);
                            dstB = (byte)((B * A + 255) >> 8);

                            R = (byte)((newR + dstR - ((newR * dstR + 255) >> 8)));
                            G = (byte)((newG + dstG - ((newG * dstG + 255) >> 8)));
                            B = (byte)((newB + dstB - ((newB * dstB + 255) >> 8)));

                            activeUserData[generatorHandle + 3 * i] = R;
                            activeUserData[generatorHandle + 3 * i + 1] = G;
                            activeUserData[generatorHandle + 3 * i + 2] = B;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel path: the destination has one byte per pixel, and the source has two
        /// bytes per pixel, a value at uriMap+2i followed by its alpha. Coverage is one byte per
        /// pixel at syncObjectCount.
        /// </summary>
        internal override void EditComponent(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            byte A = 255;
            byte R, newR, newA, FR, FA;
            int i;

            for (i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    FR = optionsToken[uriMap + 2 * i];
                    FA = optionsToken[uriMap + 2 * i + 1];

                    // Both the value and its alpha are scaled by coverage, so the value is
                    // weighted by coverage twice once newR is formed.
                    if (rootVersion[syncObjectCount + i] < 255)
                    {
                        FR = (byte)((FR * rootVersion[syncObjectCount + i] + 255) >> 8);
                        FA = (byte)((FA * rootVersion[syncObjectCount + i] + 255) >> 8);
                    }

                    {
                        if (FA != 0)
                        {
                            newR = (byte)((FR * FA + 255) >> 8);
                            R = activeUserData[generatorHandle + i];
                            // With A fixed at 255, newA equals R; e.g. R 100 gives (25500+255)>>8
                            // = 100.
                            newA = (byte)((R * A + 255) >> 8);
                            // Screen of the premultiplied source value over the destination byte;
                            // e.g. newR 64 over R 100 gives 164−((6400+255)>>8) = 164−25 = 139.
                            R = (byte)((newR + newA - ((newR * newA + 255) >> 8)));
                            activeUserData[generatorHandle + i] = R;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid single-channel version: the low byte of optionsToken is the value and the next
        /// byte its alpha; bits 16–31 are never read. Coverage is uriMap at rootVersion.
        /// </summary>
        internal override void EditComponent(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte A = 255;
            byte R, newR, newA, FR, FA;
            int i;

            for (i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0)
                {
                    // Unpacked on each pixel because the scaling below overwrites FA and FR.
                    FA = (byte)((optionsToken >> 8) & 0xFF);
                    FR = (byte)(optionsToken & 0xFF);

                    if (uriMap[rootVersion + i] < 255)
                    {
                        FA = (byte)((FA * uriMap[rootVersion + i] + 255) >> 8);
                        FR = (byte)((FR * uriMap[rootVersion + i] + 255) >> 8);
                    }

                    {
                        if (FA != 0)
                        {
                            newR = (byte)((FR * FA + 255) >> 8);
                            R = activeUserData[generatorHandle + i];
                            newA = (byte)((R * A + 255) >> 8);
                            R = (byte)((newR + newA - ((newR * newA + 255) >> 8)));
                            // The destination byte is replaced only when both coverage and the
                            // scaled alpha are nonzero.
                            activeUserData[generatorHandle + i] = R;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
