/*
 * Multiply-blends source pixels into a destination buffer in place, under a per-pixel coverage
 * mask. Each channel becomes (S*D + S*(255-Da) + D*(255-Sa) + 255) >> 8, except where a fully
 * transparent destination simply takes the source. The AspectQueue overrides cover packed ARGB
 * ints, RGBA bytes, opaque RGB bytes, opaque gray bytes and gray-plus-alpha bytes, each with a
 * source-buffer overload and a single-packed-colour overload. Every method walks containerCache
 * pixels, skips those whose mask byte or scaled source alpha is 0, premultiplies the source by its
 * scaled alpha and writes the result back at the same position. No state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Shares parameter order, mask handling and pixel layouts with Drive. It adds NavigateMenuItem
    /// for gray-plus-alpha destinations, and its ARGB and RGBA overloads copy the source straight
    /// into a fully transparent destination pixel.
    /// </summary>
    internal class NodeInvoker : AspectQueue
    {
        public NodeInvoker()
        {
        }

        /// <summary>
        /// Packed ARGB ints on both sides, with alpha in the top byte, then red, green and blue.
        /// The source is cancelEnabled from outputList, the destination is versionCache from
        /// rootContainer and the mask is activeCancel from optionsMap, over containerCache pixels.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            {
                byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (activeCancel[optionsMap + index] != 0)
                    {

                        srcAlpha = (byte)((cancelEnabled[outputList + index] >> 24) & 255);
                        srcRed = (byte)((cancelEnabled[outputList + index] >> 16) & 255);
                        srcGreen = (byte)((cancelEnabled[outputList + index] >> 8) & 255);
                        srcBlue = (byte)(cancelEnabled[outputList + index] & 255);

                        if (activeCancel[optionsMap + index] < 255)
                        {
                            // The mask scales only the alpha, and the colour takes it through the
                            // premultiply below. Example: alpha 255 and mask 51 give
                            // (13005+255)>>8 = 51.
                            srcAlpha = (byte)(((srcAlpha * activeCancel[optionsMap + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcRedPre = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                            srcGreenPre = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                            srcBluePre = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                            dstAlpha = (byte)((versionCache[rootContainer + index] >> 24) & 255);
                            dstRed = (byte)((versionCache[rootContainer + index] >> 16) & 255);
                            dstGreen = (byte)((versionCache[rootContainer + index] >> 8) & 255);
                            dstBlue = (byte)(versionCache[rootContainer + index] & 255);

                            // A destination with alpha 0 has nothing to multiply with, so the else
                            // branch writes the source's straight channels (not srcRedPre)
                            // together with the mask-scaled alpha.
                            if (dstAlpha != 0)
                            {
                                dstRedPre = (byte)(((dstRed * dstAlpha) + 255) >> 8);
                                dstGreenPre = (byte)(((dstGreen * dstAlpha) + 255) >> 8);
                                dstBluePre = (byte)(((dstBlue * dstAlpha) + 255) >> 8);

                                byte srcAlphaInverse = (byte)(255 - srcAlpha);
                                byte dstAlphaInverse = (byte)(255 - dstAlpha);
                                // White source at alpha 128 over opaque red 200: srcRedPre is
                                // (32640+255)>>8 = 128, and 128*200 + 0 + 200*127 = 51000. Adding
                                // 255 and shifting by 8 gives 200, so multiplying by white leaves
                                // the destination channel unchanged.
                                dstRed = (byte)((((srcRedPre * dstRedPre) + (srcRedPre * dstAlphaInverse)) + (dstRedPre * srcAlphaInverse) + 255) >> 8);
                                dstGreen = (byte)((((srcGreenPre * dstGreenPre) + (srcGreenPre * dstAlphaInverse)) + (dstGreenPre * srcAlphaInverse) + 255) >> 8);
                                dstBlue = (byte)((((srcBluePre * dstBluePre) + (srcBluePre * dstAlphaInverse)) + (dstBluePre * srcAlphaInverse) + 255) >> 8);
                                // Alpha union Sa + Da - Sa*Da/255. With Sa 255 the result is 255
                                // for any Da, because (255*Da + 255) >> 8 equals Da.
                                dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha + 255) >> 8)));
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }
                            versionCache[rootContainer + index] = (int)((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// One packed ARGB colour for all pixels. Its red, green and blue are unpacked once before
        /// the loop, since nothing changes them, while alpha is unpacked per pixel because the mask
        /// step overwrites it.
        /// </summary>
        internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha;
            byte srcRed = (byte)((cancelEnabled >> 16) & 255);
            byte srcGreen = (byte)((cancelEnabled >> 8) & 255);
            byte srcBlue = (byte)(cancelEnabled & 255);
            {
                byte srcRedPre, srcGreenPre, srcBluePre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (outputList[activeCancel + index] != 0)
                    {

                        srcAlpha = (byte)((cancelEnabled >> 24) & 255);

                        if (outputList[activeCancel + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * outputList[activeCancel + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            // The premultiplied colour is recomputed per pixel because srcAlpha
                            // differs with each mask byte. Red 255 at alpha 255 gives 255 under
                            // mask 255, but (255*64+255)>>8 = 64 under mask 64.
                            srcRedPre = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                            srcGreenPre = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                            srcBluePre = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                            dstAlpha = (byte)((versionCache[rootContainer + index] >> 24) & 255);
                            dstRed = (byte)((versionCache[rootContainer + index] >> 16) & 255);
                            dstGreen = (byte)((versionCache[rootContainer + index] >> 8) & 255);
                            dstBlue = (byte)(versionCache[rootContainer + index] & 255);

                            if (dstAlpha != 0)
                            {
                                dstRedPre = (byte)(((dstRed * dstAlpha) + 255) >> 8);
                                dstGreenPre = (byte)(((dstGreen * dstAlpha) + 255) >> 8);
                                dstBluePre = (byte)(((dstBlue * dstAlpha) + 255) >> 8);

                                byte srcAlphaInverse = (byte)(255 - srcAlpha);
                                byte dstAlphaInverse = (byte)(255 - dstAlpha);
                                // A black source at full alpha (srcRedPre 0, Sa 255) zeroes every
                                // term but the +255, and (0+255)>>8 = 0, so the channel turns
                                // black.
                                dstRed = (byte)((((srcRedPre * dstRedPre) + (srcRedPre * dstAlphaInverse)) + (dstRedPre * srcAlphaInverse) + 255) >> 8);
                                dstGreen = (byte)((((srcGreenPre * dstGreenPre) + (srcGreenPre * dstAlphaInverse)) + (dstGreenPre * srcAlphaInverse) + 255) >> 8);
                                dstBlue = (byte)((((srcBluePre * dstBluePre) + (srcBluePre * dstAlphaInverse)) + (dstBluePre * srcAlphaInverse) + 255) >> 8);
                                dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha + 255) >> 8)));
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }
                            versionCache[rootContainer + index] = (int)((dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// RGBA byte layout: source and destination both hold 4 bytes per pixel in R, G, B, A
        /// order, and the mask holds one byte per pixel.
        /// </summary>
        internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            {
                byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (activeCancel[optionsMap + index] != 0)
                    {

                        srcRed = cancelEnabled[outputList + 4 * index + 0];
                        srcGreen = cancelEnabled[outputList + 4 * index + 1];
                        srcBlue = cancelEnabled[outputList + 4 * index + 2];
                        srcAlpha = cancelEnabled[outputList + 4 * index + 3];

                        if (activeCancel[optionsMap + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * activeCancel[optionsMap + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcRedPre = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                            srcGreenPre = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                            srcBluePre = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                            dstRed = versionCache[rootContainer + 4 * index + 0];
                            dstGreen = versionCache[rootContainer + 4 * index + 1];
                            dstBlue = versionCache[rootContainer + 4 * index + 2];
                            dstAlpha = versionCache[rootContainer + 4 * index + 3];

                            // Copy branch example: an empty destination pixel under source (10,
                            // 20, 30, 255) with mask 128 becomes (10, 20, 30, 128). The colour
                            // comes straight from the source, and the alpha is (255*128+255)>>8 =
                            // 128.
                            if (dstAlpha != 0)
                            {
                                // Premultiplying lets D in the formula carry the destination's
                                // coverage: dstRed 150 at dstAlpha 100 becomes (15000+255)>>8 =
                                // 59.
                                dstRedPre = (byte)(((dstRed * dstAlpha) + 255) >> 8);
                                dstGreenPre = (byte)(((dstGreen * dstAlpha) + 255) >> 8);
                                dstBluePre = (byte)(((dstBlue * dstAlpha) + 255) >> 8);

                                byte srcAlphaInverse = (byte)(255 - srcAlpha);
                                byte dstAlphaInverse = (byte)(255 - dstAlpha);
                                // Where the destination is half transparent, the S*(255-Da) term
                                // lets the source show through. srcRedPre 200 over dstRedPre 0 at
                                // dstAlpha 128 and srcAlpha 255 gives 0 + 200*127 + 0 = 25400, and
                                // adding 255 then shifting by 8 gives 100.
                                dstRed = (byte)((((srcRedPre * dstRedPre) + (srcRedPre * dstAlphaInverse)) + (dstRedPre * srcAlphaInverse) + 255) >> 8);
                                dstGreen = (byte)((((srcGreenPre * dstGreenPre) + (srcGreenPre * dstAlphaInverse)) + (dstGreenPre * srcAlphaInverse) + 255) >> 8);
                                dstBlue = (byte)((((srcBluePre * dstBluePre) + (srcBluePre * dstAlphaInverse)) + (dstBluePre * srcAlphaInverse) + 255) >> 8);
                                dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha + 255) >> 8)));
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }
                            versionCache[rootContainer + 4 * index + 0] = dstRed;
                            versionCache[rootContainer + 4 * index + 1] = dstGreen;
                            versionCache[rootContainer + 4 * index + 2] = dstBlue;
                            versionCache[rootContainer + 4 * index + 3] = dstAlpha;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Single packed ARGB colour over RGBA bytes. As in the int[] single-colour overload, red,
        /// green and blue are unpacked once and only the alpha is reset for each pixel.
        /// </summary>
        internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha;
            byte srcRed = (byte)((cancelEnabled >> 16) & 255);
            byte srcGreen = (byte)((cancelEnabled >> 8) & 255);
            byte srcBlue = (byte)(cancelEnabled & 255);
            {
                byte srcRedPre, srcGreenPre, srcBluePre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (outputList[activeCancel + index] != 0)
                    {
                        // The reset keeps mask scaling from compounding across pixels: two pixels
                        // under mask 128 would otherwise leave alpha 255 at 64 on the second
                        // instead of 128.
                        srcAlpha = (byte)((cancelEnabled >> 24) & 255);

                        if (outputList[activeCancel + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * outputList[activeCancel + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcRedPre = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                            srcGreenPre = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                            srcBluePre = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                            dstRed = versionCache[rootContainer + 4 * index + 0];
                            dstGreen = versionCache[rootContainer + 4 * index + 1];
                            dstBlue = versionCache[rootContainer + 4 * index + 2];
                            dstAlpha = versionCache[rootContainer + 4 * index + 3];

                            if (dstAlpha != 0)
                            {
                                dstRedPre = (byte)(((dstRed * dstAlpha) + 255) >> 8);
                                dstGreenPre = (byte)(((dstGreen * dstAlpha) + 255) >> 8);
                                dstBluePre = (byte)(((dstBlue * dstAlpha) + 255) >> 8);

                                byte srcAlphaInverse = (byte)(255 - srcAlpha);
                                byte dstAlphaInverse = (byte)(255 - dstAlpha);
                                dstRed = (byte)((((srcRedPre * dstRedPre) + (srcRedPre * dstAlphaInverse)) + (dstRedPre * srcAlphaInverse) + 255) >> 8);
                                dstGreen = (byte)((((srcGreenPre * dstGreenPre) + (srcGreenPre * dstAlphaInverse)) + (dstGreenPre * srcAlphaInverse) + 255) >> 8);
                                dstBlue = (byte)((((srcBluePre * dstBluePre) + (srcBluePre * dstAlphaInverse)) + (dstBluePre * srcAlphaInverse) + 255) >> 8);
                                dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha + 255) >> 8)));
                            }
                            else
                            {
                                dstRed = srcRed;
                                dstGreen = srcGreen;
                                dstBlue = srcBlue;
                                dstAlpha = srcAlpha;
                            }
                            versionCache[rootContainer + 4 * index + 0] = dstRed;
                            versionCache[rootContainer + 4 * index + 1] = dstGreen;
                            versionCache[rootContainer + 4 * index + 2] = dstBlue;
                            versionCache[rootContainer + 4 * index + 3] = dstAlpha;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Opaque RGB destination of 3 bytes per pixel against a 4-byte RGBA source. dstAlpha is
        /// fixed at 255, so dstAlphaInverse is 0 and each channel reduces to (S*D + D*(255-Sa) +
        /// 255) &gt;&gt; 8, with no alpha stored.
        /// </summary>
        internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            byte dstAlpha = 255;
            {
                byte dstRed, dstGreen, dstBlue, dstRedOld, dstGreenOld, dstBlueOld, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (activeCancel[optionsMap + index] != 0)
                    {
                        srcRed = cancelEnabled[outputList + 4 * index + 0];
                        srcGreen = cancelEnabled[outputList + 4 * index + 1];
                        srcBlue = cancelEnabled[outputList + 4 * index + 2];
                        srcAlpha = cancelEnabled[outputList + 4 * index + 3];

                        if (activeCancel[optionsMap + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * activeCancel[optionsMap + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcRedPre = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                            srcGreenPre = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                            srcBluePre = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                            dstRed = versionCache[rootContainer + 3 * index + 0];
                            dstGreen = versionCache[rootContainer + 3 * index + 1];
                            dstBlue = versionCache[rootContainer + 3 * index + 2];

                            dstRedOld = dstRed;
                            dstGreenOld = dstGreen;
                            dstBlueOld = dstBlue;

                            byte srcAlphaInverse = (byte)(255 - srcAlpha);
                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            // Example: srcRed 255 at srcAlpha 255 (srcRedPre 255) over dstRed 90
                            // gives (22950 + 0 + 0 + 255) >> 8 = 90, so a full white source leaves
                            // the destination as it is.
                            dstRed = (byte)((((srcRedPre * dstRedOld) + (srcRedPre * dstAlphaInverse)) + (dstRedOld * srcAlphaInverse) + 255) >> 8);
                            dstGreen = (byte)((((srcGreenPre * dstGreenOld) + (srcGreenPre * dstAlphaInverse)) + (dstGreenOld * srcAlphaInverse) + 255) >> 8);
                            dstBlue = (byte)((((srcBluePre * dstBlueOld) + (srcBluePre * dstAlphaInverse)) + (dstBlueOld * srcAlphaInverse) + 255) >> 8);

                            // Only RGB is stored: the union with dstAlpha 255 would again be 255,
                            // so no alpha information is lost.
                            versionCache[rootContainer + 3 * index + 0] = dstRed;
                            versionCache[rootContainer + 3 * index + 1] = dstGreen;
                            versionCache[rootContainer + 3 * index + 2] = dstBlue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single packed ARGB colour over opaque RGB. The colour channels are unpacked once before
        /// the loop, and alpha is unpacked per pixel.
        /// </summary>
        internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte dstAlpha = 255;
            byte dstRed, dstGreen, dstBlue, dstRedOld, dstGreenOld, dstBlueOld, srcAlpha;
            byte srcRed = (byte)((cancelEnabled >> 16) & 255);
            byte srcGreen = (byte)((cancelEnabled >> 8) & 255);
            byte srcBlue = (byte)(cancelEnabled & 255);
            {
                byte srcRedPre, srcGreenPre, srcBluePre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (outputList[activeCancel + index] != 0)
                    {
                        srcAlpha = (byte)((cancelEnabled >> 24) & 255);

                        if (outputList[activeCancel + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * outputList[activeCancel + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcRedPre = (byte)(((srcRed * srcAlpha) + 255) >> 8);
                            srcGreenPre = (byte)(((srcGreen * srcAlpha) + 255) >> 8);
                            srcBluePre = (byte)(((srcBlue * srcAlpha) + 255) >> 8);

                            dstRed = versionCache[rootContainer + 3 * index + 0];
                            dstGreen = versionCache[rootContainer + 3 * index + 1];
                            dstBlue = versionCache[rootContainer + 3 * index + 2];

                            dstRedOld = dstRed;
                            dstGreenOld = dstGreen;
                            dstBlueOld = dstBlue;

                            byte srcAlphaInverse = (byte)(255 - srcAlpha);
                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            // Example: colour 128 at packed alpha 255 under mask 255 over dstRed
                            // 200. srcRedPre is (32640+255)>>8 = 128, and (25600 + 0 + 0 + 255) >>
                            // 8 = 100, about half the destination.
                            dstRed = (byte)((((srcRedPre * dstRedOld) + (srcRedPre * dstAlphaInverse)) + (dstRedOld * srcAlphaInverse) + 255) >> 8);
                            dstGreen = (byte)((((srcGreenPre * dstGreenOld) + (srcGreenPre * dstAlphaInverse)) + (dstGreenOld * srcAlphaInverse) + 255) >> 8);
                            dstBlue = (byte)((((srcBluePre * dstBlueOld) + (srcBluePre * dstAlphaInverse)) + (dstBlueOld * srcAlphaInverse) + 255) >> 8);

                            versionCache[rootContainer + 3 * index + 0] = dstRed;
                            versionCache[rootContainer + 3 * index + 1] = dstGreen;
                            versionCache[rootContainer + 3 * index + 2] = dstBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray source of 2 bytes per pixel (gray, then alpha), multiplied into a 1-byte gray
        /// destination that is treated as opaque.
        /// </summary>
        internal override void OpenNode(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            byte dstAlpha = 255;
            {
                byte dstGray, dstGrayOld, srcAlpha, srcGray, srcGrayPre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (activeCancel[optionsMap + index] != 0)
                    {
                        srcGray = cancelEnabled[outputList + 2 * index + 0];
                        srcAlpha = cancelEnabled[outputList + 2 * index + 1];

                        if (activeCancel[optionsMap + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * activeCancel[optionsMap + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcGrayPre = (byte)((((srcGray * srcAlpha) + 255) >> 8));

                            dstGray = versionCache[rootContainer + index + 0];
                            dstGrayOld = dstGray;

                            byte srcAlphaInverse = (byte)(255 - srcAlpha);
                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            // Example: srcGray 128 and srcAlpha 128 give srcGrayPre (16384+255)>>8
                            // = 64. Over dstGray 200 the sum is 64*200 + 0 + 200*127 + 255 =
                            // 38455, and >> 8 gives 150.
                            dstGray = (byte)((((srcGrayPre * dstGrayOld) + (srcGrayPre * dstAlphaInverse)) + (dstGrayOld * srcAlphaInverse) + 255) >> 8);

                            versionCache[rootContainer + index + 0] = dstGray;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packed gray colour with gray in bits 0–7 and alpha in bits 8–15. Gray is unpacked once,
        /// and alpha is reset on each pixel because the mask scaling overwrites it.
        /// </summary>
        internal override void OpenNode(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte dstAlpha = 255;
            byte dstGray, dstGrayOld, srcAlpha;
            byte srcGray = (byte)(cancelEnabled & 255);
            {
                byte srcGrayPre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (outputList[activeCancel + index] != 0)
                    {

                        srcAlpha = (byte)((cancelEnabled >> 8) & 255);

                        if (outputList[activeCancel + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * outputList[activeCancel + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcGrayPre = (byte)((((srcGray * srcAlpha) + 255) >> 8));

                            dstGray = versionCache[rootContainer + index + 0];
                            dstGrayOld = dstGray;

                            byte srcAlphaInverse = (byte)(255 - srcAlpha);
                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            dstGray = (byte)((((srcGrayPre * dstGrayOld) + (srcGrayPre * dstAlphaInverse)) + (dstGrayOld * srcAlphaInverse) + 255) >> 8);

                            versionCache[rootContainer + index + 0] = dstGray;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Gray-plus-alpha destination of 2 bytes per pixel (gray, then alpha), fed from a source
        /// with the same layout. The gray byte goes through the multiply formula using the stored
        /// dstAlpha for its inverse term, and the alpha byte is replaced by the union of source and
        /// destination alpha.
        /// </summary>
        internal override void NavigateMenuItem(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
        {
            {
                byte dstGray, dstAlpha, dstGrayOld, srcAlpha, srcGray, srcGrayPre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (activeCancel[optionsMap + index] != 0)
                    {
                        srcGray = cancelEnabled[outputList + 2 * index + 0];
                        srcAlpha = cancelEnabled[outputList + 2 * index + 1];

                        if (activeCancel[optionsMap + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * activeCancel[optionsMap + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            srcGrayPre = (byte)((((srcGray * srcAlpha) + 255) >> 8));

                            dstGray = versionCache[rootContainer + 2 * index + 0];
                            // The destination stride is 2 here, the same as the source, unlike
                            // OpenNode's 1-byte destination.
                            dstAlpha = versionCache[rootContainer + 2 * index + 1];
                            dstGrayOld = dstGray;

                            byte srcAlphaInverse = (byte)(255 - srcAlpha);
                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            // With an empty destination (gray 0, alpha 0) only the S*(255-Da) term
                            // remains, so the gray becomes (S*255 + 255) >> 8, which equals S for
                            // any S. The pixel thus takes the premultiplied source gray.
                            dstGray = (byte)((((srcGrayPre * dstGrayOld) + (srcGrayPre * dstAlphaInverse)) + (dstGrayOld * srcAlphaInverse) + 255) >> 8);
                            // Example: srcAlpha 128 onto dstAlpha 64 gives 192 - ((8192+255)>>8 =
                            // 32) = 160.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha + 255) >> 8)));

                            versionCache[rootContainer + 2 * index + 0] = dstGray;
                            versionCache[rootContainer + 2 * index + 1] = dstAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single packed gray colour (gray in bits 0–7, alpha in bits 8–15) onto gray-plus-alpha
        /// bytes. Gray is unpacked once, and alpha is re-read per pixel because the mask step
        /// overwrites it.
        /// </summary>
        internal override void NavigateMenuItem(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
        {
            byte dstAlpha, dstGray, dstGrayOld, srcAlpha;
            byte srcGray = (byte)(cancelEnabled & 255);
            {
                byte srcGrayPre;
                for (int index = 0; index < containerCache; index++)
                {
                    if (outputList[activeCancel + index] != 0)
                    {

                        srcAlpha = (byte)((cancelEnabled >> 8) & 255);

                        if (outputList[activeCancel + index] < 255)
                        {
                            srcAlpha = (byte)(((srcAlpha * outputList[activeCancel + index]) + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            // srcGrayPre depends on the scaled alpha, so it is rebuilt for each
                            // pixel. Gray 255 at alpha 255 gives 255 under mask 255 and 128 under
                            // mask 128.
                            srcGrayPre = (byte)((((srcGray * srcAlpha) + 255) >> 8));

                            dstGray = versionCache[rootContainer + 2 * index + 0];
                            dstAlpha = versionCache[rootContainer + 2 * index + 1];
                            dstGrayOld = dstGray;

                            byte srcAlphaInverse = (byte)(255 - srcAlpha);
                            byte dstAlphaInverse = (byte)(255 - dstAlpha);
                            dstGray = (byte)((((srcGrayPre * dstGrayOld) + (srcGrayPre * dstAlphaInverse)) + (dstGrayOld * srcAlphaInverse) + 255) >> 8);
                            // The union never falls below either input alpha, because the
                            // subtracted term (Sa*Da + 255) >> 8 is at most the smaller of the
                            // two.
                            dstAlpha = (byte)(srcAlpha + dstAlpha - (((int)(srcAlpha * dstAlpha + 255) >> 8)));

                            versionCache[rootContainer + 2 * index + 0] = dstGray;
                            versionCache[rootContainer + 2 * index + 1] = dstAlpha;
                        }
                    }
                }
            }
        }
    }
}
