namespace MivaFen.Render.Win
{
    /// <summary>
    /// Blender that uses a saturating combination of source and destination instead of alpha-over.
    /// All arithmetic is integer, on 0-255 channels, with &gt;&gt;8 used as an approximate divide
    /// by 255.
    /// </summary>
    internal class ActivityStack : ToolboxCollection
    {
        public ActivityStack()
        {
        }

        internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            for (int i = 0; i < wrapperCount; ++i)
            {
                if (wrapperMap[rootUrl + i] == 0)
                {
                    continue;
                }

                var srcA = (byte)((propStoreHeader[handlerHandle + i] >> 24) & 0xff);
                var srcR = (byte)((propStoreHeader[handlerHandle + i] >> 16) & 0xff);
                var srcG = (byte)((propStoreHeader[handlerHandle + i] >> 8) & 0xff);
                var srcB = (byte)(propStoreHeader[handlerHandle + i] & 0xff);

                // A mask of 255 leaves the source alpha exact, so the rounded multiply is skipped.
                // A partial mask scales it using (a*m + 0xff) >> 8. For a=200, m=128:
                // (25600+255)>>8 = 100.
                if (wrapperMap[rootUrl + i] < 0xff)
                {
                    srcA = ((byte)(srcA * wrapperMap[rootUrl + i] + 0xff >> 8));
                }

                // This test comes after mask scaling, so a faint alpha under a faint mask can
                // round to 0 and the pixel is skipped.
                if (srcA == 0)
                {
                    continue;
                }

                var dstA = (byte)((lastFont[lastPath + i] >> 24) & 0xff);
                var dstR = (byte)((lastFont[lastPath + i] >> 16) & 0xff);
                var dstG = (byte)((lastFont[lastPath + i] >> 8) & 0xff);
                var dstB = (byte)(lastFont[lastPath + i] & 0xff);

                // do a saturating add of src and dest

                // calculate inverse destination alpha
                byte inverseDstA = (byte)(0xff - dstA);

                // calculate inverse (1 - alpha)
                byte inverseInvSrcA = (byte)(0xff - srcA);

                // premultiply all the color channels
                int premultipliedDstR = dstR * srcA;
                int premultipliedDstG = dstG * srcA;
                int premultipliedDstB = dstB * srcA;

                int premultipliedSrcR = srcR * dstA;
                int premultipliedSrcG = srcG * dstA;
                int premultipliedSrcB = srcB * dstA;

                // add them together
                int added = srcA * dstA;

                // store them on the initial values
                // need to take into account premultiplication for target color channels
                dstR =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcR == 0 || premultipliedSrcR + premultipliedDstR <= added
                                ? // no saturation needed, do a saturating add
                                  srcR * inverseDstA + dstR * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  System.Math.Min((srcA * (premultipliedSrcR + premultipliedDstR - added)) / srcR +
                                  srcR * inverseDstA + dstR * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstG =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcG == 0 || premultipliedSrcG + premultipliedDstG <= added
                                ? // no saturation needed, do a saturating add
                                  srcG * inverseDstA + dstG * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  System.Math.Min((srcA * (premultipliedSrcG + premultipliedDstG - added)) / srcG +
                                  srcG * inverseDstA + dstG * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstB =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcB == 0 || premultipliedSrcB + premultipliedDstB <= added
                                ? // no saturation needed, do a saturating add
                                  srcB * inverseDstA + dstB * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  System.Math.Min((srcA * (premultipliedSrcB + premultipliedDstB - added)) / srcB +
                                  srcB * inverseDstA + dstB * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                // Union of the two alphas with rounding. For srcA=dstA=128:
                // 128+128-((16384+255)>>8) = 256-64 = 192. If either alpha is 255, the result is
                // 255.
                dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));
                lastFont[lastPath + i] =
                    (dstA << 24) +
                    (dstR << 16) +
                    (dstG << 8) +
                    dstB;
            }
        }

        /// <summary>
        /// Solid-colour form of the packed 32-bit saturating blend. The colour channels are
        /// unpacked once, and only the alpha is rescaled for each mask value.
        /// </summary>
        internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte dstA, dstR, dstG, dstB;
            byte srcA;
            byte srcR = (byte)((propStoreHeader >> 16) & 0xff);
            byte srcG = (byte)((propStoreHeader >> 8) & 0xff);
            byte srcB = (byte)(propStoreHeader & 0xff);

            for (int i = 0; i < wrapperCount; ++i)
            {
                if (handlerHandle[wrapperMap + i] == 0)
                {
                    continue;
                }

                srcA = (byte)((propStoreHeader >> 24) & 0xff);

                if (handlerHandle[wrapperMap + i] < 0xff)
                {
                    srcA= ((byte)(srcA * handlerHandle[wrapperMap + i] + 0xff >> 8));
                }

                if (srcA == 0)
                {
                    continue;
                }

                dstA = (byte)((lastFont[lastPath + i] >> 24) & 0xff);
                dstR = (byte)((lastFont[lastPath + i] >> 16) & 0xff);
                dstG = (byte)((lastFont[lastPath + i] >> 8) & 0xff);
                dstB = (byte)(lastFont[lastPath + i] & 0xff);

                // calculate inverse destination alpha
                byte inverseDstA = (byte)(0xff - dstA);

                // calculate inverse (1 - alpha)
                byte inverseInvSrcA = (byte)(0xff - srcA);

                // premultiply all the color channels
                int premultipliedDstR = dstR * srcA;
                int premultipliedDstG = dstG * srcA;
                int premultipliedDstB = dstB * srcA;

                int premultipliedSrcR = srcR * dstA;
                int premultipliedSrcG = srcG * dstA;
                int premultipliedSrcB = srcB * dstA;

                // add them together
                int added = srcA * dstA;

                // store them on the initial values
                // need to take into account premultiplication for target color channels
                dstR =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcR == 0 || premultipliedSrcR + premultipliedDstR <= added
                                ? // no saturation needed, do a saturating add
                                  srcR * inverseDstA + dstR * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  System.Math.Min((srcA * (premultipliedSrcR + premultipliedDstR - added)) / srcR +
                                  srcR * inverseDstA + dstR * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstG =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcG == 0 || premultipliedSrcG + premultipliedDstG <= added
                                ? // no saturation needed, do a saturating add
                                  srcG * inverseDstA + dstG * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  System.Math.Min((srcA * (premultipliedSrcG + premultipliedDstG - added)) / srcG +
                                  srcG * inverseDstA + dstG * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstB =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcB == 0 || premultipliedSrcB + premultipliedDstB <= added
                                ? // no saturation needed, do a saturating add
                                  srcB * inverseDstA + dstB * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  System.Math.Min((srcA * (premultipliedSrcB + premultipliedDstB - added)) / srcB +
                                  srcB * inverseDstA + dstB * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                lastFont[lastPath + i] =
                    (dstA << 24) +
                    (dstR << 16) +
                    (dstG << 8) +
                    dstB;
            }
        }

        /// <summary>
        /// Saturating blend of byte RGBA sources into a byte RGBA destination, 4 bytes per pixel in
        /// R, G, B, A order.
        /// </summary>
        internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            for (int i = 0; i < wrapperCount; ++i)
            {
                if (wrapperMap[rootUrl + i] == 0)
                {
                    continue;
                }

                byte srcR = propStoreHeader[handlerHandle + 4 * i];
                byte srcG = propStoreHeader[handlerHandle + 4 * i + 1];
                byte srcB = propStoreHeader[handlerHandle + 4 * i + 2];
                byte srcA = propStoreHeader[handlerHandle + 4 * i + 3];

                if (wrapperMap[rootUrl + i] < 0xff)
                {
                    srcA = ((byte)(srcA * wrapperMap[rootUrl + i] + 0xff >> 8));
                }

                if (srcA == 0)
                {
                    continue;
                }

                var dstR = lastFont[lastPath + 4 * i];
                var dstG = lastFont[lastPath + 4 * i + 1];
                var dstB = lastFont[lastPath + 4 * i + 2];
                var dstA = lastFont[lastPath + 4 * i + 3];

                // do a saturating add of src and dest

                // calculate inverse destination alpha
                byte inverseDstA = (byte)(0xff - dstA);

                // calculate inverse (1 - alpha)
                byte inverseInvSrcA = (byte)(0xff - srcA);

                // premultiply all the color channels
                int premultipliedDstR = dstR * srcA;
                int premultipliedDstG = dstG * srcA;
                int premultipliedDstB = dstB * srcA;

                int premultipliedSrcR = srcR * dstA;
                int premultipliedSrcG = srcG * dstA;
                int premultipliedSrcB = srcB * dstA;

                // add them together
                int added = srcA * dstA;

                // store them on the initial values
                // need to take into account premultiplication for target color channels
                dstR =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcR == 0 || premultipliedSrcR + premultipliedDstR <= added
                                ? // no saturation needed, do a saturating add
                                  srcR * inverseDstA + dstR * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  System.Math.Min((srcA * (premultipliedSrcR + premultipliedDstR - added)) / srcR +
                                  srcR * inverseDstA + dstR * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstG =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcG == 0 || premultipliedSrcG + premultipliedDstG <= added
                                ? // no saturation needed, do a saturating add
                                  srcG * inverseDstA + dstG * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  System.Math.Min((srcA * (premultipliedSrcG + premultipliedDstG - added)) / srcG +
                                  srcG * inverseDstA + dstG * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstB =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcB == 0 || premultipliedSrcB + premultipliedDstB <= added
                                ? // no saturation needed, do a saturating add
                                  srcB * inverseDstA + dstB * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  System.Math.Min((srcA * (premultipliedSrcB + premultipliedDstB - added)) / srcB +
                                  srcB * inverseDstA + dstB * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                lastFont[lastPath + 4 * i] = dstR;
                lastFont[lastPath + 4 * i + 1] = dstG;
                lastFont[lastPath + 4 * i + 2] = dstB;
                lastFont[lastPath + 4 * i + 3] = dstA;
            }
        }

        /// <summary>
        /// Solid-colour form of the byte RGBA saturating blend. The colour comes packed as ARGB and
        /// is written back in R, G, B, A byte order.
        /// </summary>
        internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte dstA, dstR, dstG, dstB;
            byte srcA;

            byte srcR = (byte)((propStoreHeader >> 16) & 0xff);
            byte srcG = (byte)((propStoreHeader >> 8) & 0xff);
            byte srcB = (byte)(propStoreHeader & 0xff);

            for (int i = 0; i < wrapperCount; ++i)
            {
                if (handlerHandle[wrapperMap + i] == 0)
                {
                    continue;
                }

                srcA = (byte)((propStoreHeader >> 24) & 0xff);

                if (handlerHandle[wrapperMap + i] < 0xff)
                {
                    srcA = ((byte)(srcA * handlerHandle[wrapperMap + i] + 0xff >> 8));
                }

                if (srcA == 0)
                {
                    continue;
                }

                dstR = lastFont[lastPath + 4 * i];
                dstG = lastFont[lastPath + 4 * i + 1];
                dstB = lastFont[lastPath + 4 * i + 2];
                dstA = lastFont[lastPath + 4 * i + 3];

                // do a saturating add of src and dest
                // calculate inverse destination alpha
                byte inverseDstA = (byte)(0xff - dstA);

                // calculate inverse (1 - alpha)
                byte inverseInvSrcA = (byte)(0xff - srcA);

                // premultiply all the color channels
                int premultipliedDstR = dstR * srcA;
                int premultipliedDstG = dstG * srcA;
                int premultipliedDstB = dstB * srcA;

                int premultipliedSrcR = srcR * dstA;
                int premultipliedSrcG = srcG * dstA;
                int premultipliedSrcB = srcB * dstA;

                // add them together
                int added = srcA * dstA;

                // store them on the initial values
                // need to take into account premultiplication for target color channels
                dstR =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcR == 0 || premultipliedSrcR + premultipliedDstR <= added
                                ? // no saturation needed, do a saturating add
    srcR * inverseDstA + dstR * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
    System.Math.Min((srcA * (premultipliedSrcR + premultipliedDstR - added)) / srcR +
    srcR * inverseDstA + dstR * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstG =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcG == 0 || premultipliedSrcG + premultipliedDstG <= added
                                ? // no saturation needed, do a saturating add
    srcG * inverseDstA + dstG * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
    System.Math.Min((srcA * (premultipliedSrcG + premultipliedDstG - added)) / srcG +
    srcG * inverseDstA + dstG * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstB =
                    (byte)(
                        (
                            // check if we need to saturate
                            srcB == 0 || premultipliedSrcB + premultipliedDstB <= added
                                ? // no saturation needed, do a saturating add
    srcB * inverseDstA + dstB * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
    System.Math.Min((srcA * (premultipliedSrcB + premultipliedDstB - added)) / srcB +
    srcB * inverseDstA + dstB * inverseInvSrcA + 0xff, 0xffff))
                        >> 8);

                dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                lastFont[lastPath + 4 * i] = dstR;
                lastFont[lastPath + 4 * i + 1] = dstG;
                lastFont[lastPath + 4 * i + 2] = dstB;
                lastFont[lastPath + 4 * i + 3] = dstA;
            }
        }

        /// <summary>
        /// Saturating blend into a 3-byte RGB destination. The destination has no alpha channel, so
        /// it is treated as fully opaque through srcA = 0xff. propStore holds the per-pixel source
        /// alpha.
        /// </summary>
        internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            // With the destination alpha fixed at 255, inverseDstA is 0, so the srcC*inverseDstA
            // term always drops out. The comparison value added reduces to sourceAlpha*255.
            byte srcA = 0xff;

            for (int i = 0; i < wrapperCount; ++i)
            {
                if (wrapperMap[rootUrl + i] == 0)
                {
                    continue;
                }

                var srcR = propStoreHeader[handlerHandle + 4 * i];
                var srcG = propStoreHeader[handlerHandle + 4 * i + 1];
                var srcB = propStoreHeader[handlerHandle + 4 * i + 2];
                var propStore = propStoreHeader[handlerHandle + 4 * i + 3];

                if (wrapperMap[rootUrl + i] < 0xff)
                {
                    propStore = ((byte)(propStore * wrapperMap[rootUrl + i] + 0xff >> 8));
                }

                if (propStore == 0)
                {
                    continue;
                }

                var dstR = lastFont[lastPath + 3 * i];
                var dstG = lastFont[lastPath + 3 * i + 1];
                var dstB = lastFont[lastPath + 3 * i + 2];

                // do a saturating add of src and dest

                // calculate inverse destination alpha
                byte inverseDstA = (byte)(0xff - srcA);

                // calculate inverse (1 - alpha)
                byte inverseInvSrcA = (byte)(0xff - propStore);

                // premultiply all the color channels
                int premultipliedDstR = dstR * propStore;
                int premultipliedDstG = dstG * propStore;
                int premultipliedDstB = dstB * propStore;

                int premultipliedSrcR = srcR * srcA;
                int premultipliedSrcG = srcG * srcA;
                int premultipliedSrcB = srcB * srcA;

                // add them together
                int added = propStore * srcA;

                // store them on the initial values
                // need to take into account premultiplication for target color channels
                dstR =
                    (byte)(
                        (
                            // check if we need to saturate
                            premultipliedSrcR + premultipliedDstR <= added
                                ? // no saturation needed, do a saturating add
                                  srcR * inverseDstA + dstR * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  (propStore * (premultipliedSrcR + premultipliedDstR - added)) / srcR +
                                  srcR * inverseDstA + dstR * inverseInvSrcA + 0xff)
                        >> 8);

                dstG =
                    (byte)(
                        (
                            // check if we need to saturate
                            premultipliedSrcG + premultipliedDstG <= added
                                ? // no saturation needed, do a saturating add
                                  srcG * inverseDstA + dstG * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  (propStore * (premultipliedSrcG + premultipliedDstG - added)) / srcG +
                                  srcG * inverseDstA + dstG * inverseInvSrcA + 0xff)
                        >> 8);

                dstB =
                    (byte)(
                        (
                            // check if we need to saturate
                            premultipliedSrcB + premultipliedDstB <= added
                                ? // no saturation needed, do a saturating add
                                  srcB * inverseDstA + dstB * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  (propStore * (premultipliedSrcB + premultipliedDstB - added)) / srcB +
                                  srcB * inverseDstA + dstB * inverseInvSrcA + 0xff)
                        >> 8);

                lastFont[lastPath + 3 * i] = dstR;
                lastFont[lastPath + 3 * i + 1] = dstG;
                lastFont[lastPath + 3 * i + 2] = dstB;
            }
        }

        /// <summary>
        /// Solid-colour form for an RGB destination. Unlike the other solid forms, a partial mask
        /// scales the colour channels as well as the alpha.
        /// </summary>
        internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte srcA = 0xff;

            byte srcR;
            byte srcG;
            byte srcB;
            byte propStore;

            for (int i = 0; i < wrapperCount; ++i)
            {
                if (handlerHandle[wrapperMap + i] == 0)
                {
                    continue;
                }

                // Unpacked inside the loop because the mask scaling below overwrites these values
                // for each pixel.
                srcR = (byte)((propStoreHeader >> 16) & 0xff);
                srcG = (byte)((propStoreHeader >> 8) & 0xff);
                srcB = (byte)(propStoreHeader & 0xff);
                propStore = (byte)((propStoreHeader >> 24) & 0xff);

                // At mask 255 all four values stay exactly as packed. At mask 128 a channel of 255
                // becomes (32640+255)>>8 = 128.
                if (handlerHandle[wrapperMap + i] < 0xff)
                {
                    srcR = ((byte)(srcR * handlerHandle[wrapperMap + i] + 0xff >> 8));
                    srcG = ((byte)(srcG * handlerHandle[wrapperMap + i] + 0xff >> 8));
                    srcB = ((byte)(srcB * handlerHandle[wrapperMap + i] + 0xff >> 8));
                    propStore = ((byte)(propStore * handlerHandle[wrapperMap + i] + 0xff >> 8));
                }

                if (propStore == 0)
                {
                    continue;
                }

                var dstR = lastFont[lastPath + 3 * i];
                var dstG = lastFont[lastPath + 3 * i + 1];
                var dstB = lastFont[lastPath + 3 * i + 2];

                // do a saturating add of src and dest

                // calculate inverse destination alpha
                byte inverseDstA = (byte)(0xff - srcA);

                // calculate inverse (1 - alpha)
                byte inverseInvSrcA = (byte)(0xff - propStore);

                // premultiply all the color channels
                int premultipliedDstR = dstR * propStore;
                int premultipliedDstG = dstG * propStore;
                int premultipliedDstB = dstB * propStore;

                int premultipliedSrcR = srcR * srcA;
                int premultipliedSrcG = srcG * srcA;
                int premultipliedSrcB = srcB * srcA;

                // add them together
                int added = propStore * srcA;

                // store them on the initial values
                // need to take into account premultiplication for target color channels
                dstR =
                    (byte)(
                        (
                            // check if we need to saturate
                            premultipliedSrcR + premultipliedDstR <= added
                                ? // no saturation needed, do a saturating add
                                  srcR * inverseDstA + dstR * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  (propStore * (premultipliedSrcR + premultipliedDstR - added)) / srcR +
                                  srcR * inverseDstA + dstR * inverseInvSrcA + 0xff)
                        >> 8);

                dstG =
                    (byte)(
                        (
                            // check if we need to saturate
                            premultipliedSrcG + premultipliedDstG <= added
                                ? // no saturation needed, do a saturating add
                                  srcG * inverseDstA + dstG * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  (propStore * (premultipliedSrcG + premultipliedDstG - added)) / srcG +
                                  srcG * inverseDstA + dstG * inverseInvSrcA + 0xff)
                        >> 8);

                dstB =
                    (byte)(
                        (
                            // check if we need to saturate
                            premultipliedSrcB + premultipliedDstB <= added
                                ? // no saturation needed, do a saturating add
                                  srcB * inverseDstA + dstB * inverseInvSrcA
                                : // saturation needed, do a non-saturating add
                                  (propStore * (premultipliedSrcB + premultipliedDstB - added)) / srcB +
                                  srcB * inverseDstA + dstB * inverseInvSrcA + 0xff)
                        >> 8);

                lastFont[lastPath + 3 * i] = dstR;
                lastFont[lastPath + 3 * i + 1] = dstG;
                lastFont[lastPath + 3 * i + 2] = dstB;
            }
        }

        /// <summary>
        /// Saturating blend of gray-alpha source pairs into a one-byte gray destination, treated as
        /// opaque in the same way as the RGB form.
        /// </summary>
        internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte srcA = 0xff;

            for (int i = 0; i < wrapperCount; ++i)
            {
                if (wrapperMap[rootUrl + i] == 0)
                {
                    continue;
                }

                var srcR = propStoreHeader[handlerHandle + 2 * i];
                var propStore = propStoreHeader[handlerHandle + 2 * i + 1];

                if (wrapperMap[rootUrl + i] < 0xff)
                {
                    propStore = ((byte)(propStore * wrapperMap[rootUrl + i] + 0xff >> 8));
                }

                if (propStore == 0)
                {
                    continue;
                }

                var dstR = lastFont[lastPath + i];

                // do a saturating add of src and dest

                // calculate inverse destination alpha
                byte inverseDstA = (byte)(0xff - srcA);

                // calculate inverse (1 - alpha)
                byte inverseInvSrcA = (byte)(0xff - propStore);

                // premultiply all the color channels
                int premultipliedDstR = dstR * propStore;

                int premultipliedSrcR = srcR * srcA;

                // add them together
                int added = propStore * srcA;

                // store them on the initial values
                // need to take into account premultiplication for target color channels
                        dstR =
                            (byte)(
                                (
                                    // check if we need to saturate
                                    premultipliedSrcR + premultipliedDstR <= added
                                        ? // no saturation needed, do a saturating add
                                          srcR * inverseDstA + dstR * inverseInvSrcA
                                        : // saturation needed, do a non-saturating add
                                          (propStore * (premultipliedSrcR + premultipliedDstR - added)) / srcR +
                                          srcR * inverseDstA + dstR * inverseInvSrcA + 0xff)
                                >> 8);

                lastFont[lastPath + i] = dstR;
            }
        }

        /// <summary>
        /// Solid gray form. The low byte of propStoreHeader is the gray value and bits 8-15 its
        /// alpha, which is re-read and mask-scaled per pixel.
        /// </summary>
        internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte srcA = 0xff;

            byte srcR;
            byte propStore;

            srcR = (byte)(propStoreHeader & 0xff);

            for (int i = 0; i < wrapperCount; ++i)
            {
                if (handlerHandle[wrapperMap + i] == 0)
                {
                    continue;
                }

                propStore = (byte)((propStoreHeader >> 8) & 0xff);

                if (handlerHandle[wrapperMap + i] < 0xff)
                {
                    propStore = ((byte)(propStore * handlerHandle[wrapperMap + i] + 0xff >> 8));
                }

                if (propStore == 0)
                {
                    continue;
                }

                var dstR = lastFont[lastPath + i];

                // do a saturating add of src and dest

                // calculate inverse destination alpha
                byte inverseDstA = (byte)(0xff - srcA);

                // calculate inverse (1 - alpha)
                byte inverseInvSrcA = (byte)(0xff - propStore);

                // premultiply all the color channels
                int premultipliedDstR = dstR * propStore;

                int premultipliedSrcR = srcR * srcA;

                // add them together
                int added = propStore * srcA;

                // store them on the initial values
                // need to take into account premultiplication for target color channels
                        dstR =
                            (byte)(
                                (
                                    // check if we need to saturate
                                    premultipliedSrcR + premultipliedDstR <= added
                                        ? // no saturation needed, do a saturating add
                                          srcR * inverseDstA + dstR * inverseInvSrcA
                                        : // saturation needed, do a non-saturating add
                                          (propStore * (premultipliedSrcR + premultipliedDstR - added)) / srcR +
                                          srcR * inverseDstA + dstR * inverseInvSrcA + 0xff)
                                >> 8);

                lastFont[lastPath + i] = dstR;
            }
        }

        /// <summary>
        /// Saturating blend of gray-alpha source pairs into a gray-alpha destination. Here the
        /// destination alpha is real, so it enters both the comparison and the output alpha.
        /// </summary>
        internal override void RegisterClient(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            for (int i = 0; i < wrapperCount; ++i)
            {
                if (wrapperMap[rootUrl + i] == 0)
                {
                    continue;
                }

                var srcR = propStoreHeader[handlerHandle + 2 * i];
                var propStore = propStoreHeader[handlerHandle + 2 * i + 1];

                if (wrapperMap[rootUrl + i] < 0xff)
                {
                    propStore = ((byte)(propStore * wrapperMap[rootUrl + i] + 0xff >> 8));
                }

                if (propStore == 0)
                {
                    continue;
                }

                var dstR = lastFont[lastPath + 2 * i];
                var dstA = lastFont[lastPath + 2 * i + 1];

                // do a saturating add of src and dest

                // calculate inverse destination alpha
                byte inverseDstA = (byte)(0xff - dstA);

                // calculate inverse (1 - alpha)
                byte inverseInvSrcA = (byte)(0xff - propStore);

                // premultiply all the color channels
                int premultipliedDstR = dstR * propStore;

                int premultipliedSrcR = srcR * dstA;

                // add them together
                int added = propStore * dstA;

                // store them on the initial values
                        // need to take into account premultiplication for target color channels
                        dstR =
                            (byte)(
                                (
                                    // check if we need to saturate
                                    srcR == 0 || premultipliedSrcR + premultipliedDstR <= added
                                        ? // no saturation needed, do a saturating add
                                          srcR * inverseDstA + dstR * inverseInvSrcA
                                        : // saturation needed, do a non-saturating add
                                          System.Math.Min((propStore * (premultipliedSrcR + premultipliedDstR - added)) / srcR +
                                          srcR * inverseDstA + dstR * inverseInvSrcA + 0xff, 0xffff))
                                >> 8);

                // This is the same rounded alpha union as the colour forms, computed after the
                // gray value because that value still needs the old dstA.
                dstA = (byte)(propStore + dstA - ((propStore * dstA + 0xff) >> 8));

                lastFont[lastPath + 2 * i] = dstR;
                lastFont[lastPath + 2 * i + 1] = dstA;
            }
        }

        /// <summary>
        /// Solid gray-alpha form. The low byte is the gray value and bits 8-15 the alpha, which is
        /// scaled by each mask byte.
        /// </summary>
        internal override void RegisterClient(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte srcR;
            byte propStore;

            srcR = (byte)(propStoreHeader & 0xff);

            for (int i = 0; i < wrapperCount; ++i)
            {
                if (handlerHandle[wrapperMap + i] == 0)
                {
                    continue;
                }

                propStore = (byte)((propStoreHeader >> 8) & 0xff);

                if (handlerHandle[wrapperMap + i] < 0xff)
                {
                    propStore = ((byte)(propStore * handlerHandle[wrapperMap + i] + 0xff >> 8));
                }

                if (propStore == 0)
                {
                    continue;
                }

                var dstR = lastFont[lastPath + 2 * i];
                var dstA = lastFont[lastPath + 2 * i + 1];

                // do a saturating add of src and dest

                // calculate inverse destination alpha
                byte inverseDstA = (byte)(0xff - dstA);

                // calculate inverse (1 - alpha)
                byte inverseInvSrcA = (byte)(0xff - propStore);

                // premultiply all the color channels
                int premultipliedDstR = dstR * propStore;

                int premultipliedSrcR = srcR * dstA;

                // add them together
                int added = propStore * dstA;

                // store them on the initial values
                // need to take into account premultiplication for target color channels
                        dstR =
                            (byte)(
                                (
                                    // check if we need to saturate
                                    srcR == 0 || premultipliedSrcR + premultipliedDstR <= added
                                        ? // no saturation needed, do a saturating add
                                          srcR * inverseDstA + dstR * inverseInvSrcA
                                        : // saturation needed, do a non-saturating add
                                          System.Math.Min((propStore * (premultipliedSrcR + premultipliedDstR - added)) / srcR +
                                          srcR * inverseDstA + dstR * inverseInvSrcA + 0xff, 0xffff))
                                >> 8);

                // The alpha is updated last so the gray blend above uses the destination alpha as
                // it was before this pixel.
                dstA = (byte)(propStore + dstA - ((propStore * dstA + 0xff) >> 8));

                lastFont[lastPath + 2 * i] = dstR;
                lastFont[lastPath + 2 * i + 1] = dstA;
            }
        }
    }
}
