/*
 * Blends source pixels into a destination in place with an exclusion rule. It covers the same four
 * pairings of buffer and source as BuilderResolver's UncheckActivator: packed ARGB int arrays or
 * 4-byte R,G,B,A buffers, each fed a per-pixel source or one constant colour. Every method walks
 * propStoreID pixels. A coverage byte of 0 skips a pixel, and a coverage below 255 scales all four
 * source channels. A pixel is left alone when the scaled alpha is zero. Colour channels go into
 * the blend as stored, without multiplying by either alpha, and alpha merges by the source-over
 * rule.
 */
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields. The four overrides differ only in how pixels are addressed and unpacked,
    /// and they share one blend formula.
    /// </summary>
    internal class EmulatorInvoker : DriveCollection
    {
        public EmulatorInvoker()
        {
        }

        /// <summary>
        /// Works on packed ARGB source and destination arrays, one int per pixel from firstHandler
        /// and previousUserData. Pixel i's coverage is at activeColor[userDataInitialized + i].
        /// Each array needs propStoreID entries past its offset.
        /// </summary>
        internal override void UncheckActivator(int[] userDataCount, int previousUserData, int propStoreID, int[] optionsPosition, int firstHandler, byte[] activeColor, int userDataInitialized)
        {
            byte alpha0, red0, green0, blue0;
            byte alpha1, red1, green1, blue1;

            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] != 0)
                {
                    alpha1 = (byte)((optionsPosition[firstHandler + i] >> 24) & 0xff);
                    red1 = (byte)((optionsPosition[firstHandler + i] >> 16) & 0xff);
                    green1 = (byte)((optionsPosition[firstHandler + i] >> 8) & 0xff);
                    blue1 = (byte)((optionsPosition[firstHandler + i]) & 0xff);

                    // Coverage scales colour and alpha together: at coverage 128 a red of 200
                    // becomes (25600 + 255) >> 8 = 100. At 255 the step is skipped, which changes
                    // nothing, since that multiply returns its input.
                    if (activeColor[userDataInitialized + i] < 255)
                    {
                        red1 = (byte)((red1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                        green1 = (byte)((green1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                        blue1 = (byte)((blue1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                        alpha1 = (byte)((alpha1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                    }

                    // When coverage is nonzero, the rounded multiply cannot take a nonzero alpha
                    // to zero. So this check skips only pixels whose source alpha was already
                    // zero.
                    if (alpha1 != 0)
                    {
                        alpha0 = (byte)((userDataCount[previousUserData + i] >> 24) & 0xff);
                        red0 = (byte)((userDataCount[previousUserData + i] >> 16) & 0xff);
                        green0 = (byte)((userDataCount[previousUserData + i] >> 8) & 0xff);
                        blue0 = (byte)((userDataCount[previousUserData + i]) & 0xff);

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        // The alpha terms cancel: red1*alpha0 + red1*na0 = 255*red1 and
                        // red0*alpha1 + red0*na1 = 255*red0, so each channel becomes s + d −
                        // 2*s*d/255 whatever the alphas. For s = 200 and d = 100 the sum is 51000
                        // + 25500 − 40000 + 255 = 36755, and 36755 >> 8 = 143. s = d = 255 gives
                        // 0, and s = 255 over d = 0 gives 255. The sum stays within 0..65280, so
                        // the byte cast does not wrap.
                        red0 = (byte)(((red1 * alpha0) + (red0 * alpha1) - 2 * red1 * red0 + red1 * na0 + red0 * na1 + 255) >> 8);
                        green0 = (byte)(((green1 * alpha0) + (green0 * alpha1) - 2 * green1 * green0 + green1 * na0 + green0 * na1 + 255) >> 8);
                        blue0 = (byte)(((blue1 * alpha0) + (blue0 * alpha1) - 2 * blue1 * blue0 + blue1 * na0 + blue0 * na1 + 255) >> 8);

                        // Source-over alpha, with the same arithmetic as BuilderResolver. Sa = 255
                        // always yields 255, and Sa = 128 over Da = 200 yields 228.
                        alpha0 = (byte)(alpha1 + (alpha0 - ((alpha1 * alpha0 + 0xff) >> 8)));

                        // Alpha occupies the sign bit, so alpha 128 and up gives a negative int.
                        // The unpack masks after shifting, which reads the value back intact.
                        userDataCount[previousUserData + i] = (alpha0 << 24) + (red0 << 16) + (green0 << 8) + blue0;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form: optionsPosition is one ARGB colour over all propStoreID
        /// destination ints, with coverage from firstHandler[activeColor + i]. The colour is
        /// unpacked inside the loop because the coverage multiply overwrites all four channel
        /// locals, and each pixel must start from the unscaled colour.
        /// </summary>
        internal override void UncheckActivator(int[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, byte[] firstHandler, int activeColor)
        {
            byte alpha0, red0, green0, blue0;
            byte alpha1, red1, green1, blue1;

            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] != 0)
                {
                    alpha1 = (byte)((optionsPosition >> 24) & 0xff);
                    red1 = (byte)((optionsPosition >> 16) & 0xff);
                    green1 = (byte)((optionsPosition >> 8) & 0xff);
                    blue1 = (byte)((optionsPosition) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                    {
                        red1 = (byte)((red1 * firstHandler[activeColor + i] + 0xff) >> 8);
                        green1 = (byte)((green1 * firstHandler[activeColor + i] + 0xff) >> 8);
                        blue1 = (byte)((blue1 * firstHandler[activeColor + i] + 0xff) >> 8);
                        alpha1 = (byte)((alpha1 * firstHandler[activeColor + i] + 0xff) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        alpha0 = (byte)((userDataCount[previousUserData + i] >> 24) & 0xff);
                        red0 = (byte)((userDataCount[previousUserData + i] >> 16) & 0xff);
                        green0 = (byte)((userDataCount[previousUserData + i] >> 8) & 0xff);
                        blue0 = (byte)((userDataCount[previousUserData + i]) & 0xff);

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        red0 = (byte)(((red1 * alpha0) + (red0 * alpha1) - 2 * red1 * red0 + red1 * na0 + red0 * na1 + 255) >> 8);
                        green0 = (byte)(((green1 * alpha0) + (green0 * alpha1) - 2 * green1 * green0 + green1 * na0 + green0 * na1 + 255) >> 8);
                        blue0 = (byte)(((blue1 * alpha0) + (blue0 * alpha1) - 2 * blue1 * blue0 + blue1 * na0 + blue0 * na1 + 255) >> 8);

                        alpha0 = (byte)(alpha1 + (alpha0 - ((alpha1 * alpha0 + 0xff) >> 8)));

                        userDataCount[previousUserData + i] = (alpha0 << 24) + (red0 << 16) + (green0 << 8) + blue0;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form: userDataCount and optionsPosition store R, G, B, A at four bytes per
        /// pixel, addressed as offset + 4*i. The coverage array advances one byte per pixel. Each
        /// buffer needs 4*propStoreID bytes past its offset.
        /// </summary>
        internal override void UncheckActivator(byte[] userDataCount, int previousUserData, int propStoreID, byte[] optionsPosition, int firstHandler, byte[] activeColor, int userDataInitialized)
        {
            byte alpha0, red0, green0, blue0;
            byte alpha1, red1, green1, blue1;

            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] != 0)
                {
                    red1 = (byte)optionsPosition[firstHandler + 4 * i];
                    green1 = (byte)optionsPosition[firstHandler + 4 * i + 1];
                    blue1 = (byte)optionsPosition[firstHandler + 4 * i + 2];
                    alpha1 = (byte)optionsPosition[firstHandler + 4 * i + 3];

                    if (activeColor[userDataInitialized + i] < 255)
                    {
                        red1 = (byte)((red1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                        green1 = (byte)((green1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                        blue1 = (byte)((blue1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                        alpha1 = (byte)((alpha1 * activeColor[userDataInitialized + i] + 0xff) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red0 = userDataCount[previousUserData + 4 * i];
                        green0 = userDataCount[previousUserData + 4 * i + 1];
                        blue0 = userDataCount[previousUserData + 4 * i + 2];
                        alpha0 = userDataCount[previousUserData + 4 * i + 3];

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        red0 = (byte)(((red1 * alpha0) + (red0 * alpha1) - 2 * red1 * red0 + red1 * na0 + red0 * na1 + 255) >> 8);
                        green0 = (byte)(((green1 * alpha0) + (green0 * alpha1) - 2 * green1 * green0 + green1 * na0 + green0 * na1 + 255) >> 8);
                        blue0 = (byte)(((blue1 * alpha0) + (blue0 * alpha1) - 2 * blue1 * blue0 + blue1 * na0 + blue0 * na1 + 255) >> 8);

                        alpha0 = (byte)(alpha1 + (alpha0 - ((alpha1 * alpha0 + 0xff) >> 8)));

                        // All four bytes, alpha included, are stored back, so the merged alpha
                        // becomes Da for any later blend over this pixel.
                        userDataCount[previousUserData + 4 * i] = red0;
                        userDataCount[previousUserData + 4 * i + 1] = green0;
                        userDataCount[previousUserData + 4 * i + 2] = blue0;
                        userDataCount[previousUserData + 4 * i + 3] = alpha0;
                    }
                }
            }
        }

        /// <summary>
        /// Constant ARGB colour onto an R, G, B, A byte buffer. The colour is unpacked by shifts in
        /// ARGB order while the destination is read and written in byte order, with coverage from
        /// firstHandler[activeColor + i].
        /// </summary>
        internal override void UncheckActivator(byte[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, byte[] firstHandler, int activeColor)
        {
            byte alpha0, red0, green0, blue0;
            byte alpha1, red1, green1, blue1;

            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] != 0)
                {
                    alpha1 = (byte)((optionsPosition >> 24) & 0xff);
                    red1 = (byte)((optionsPosition >> 16) & 0xff);
                    green1 = (byte)((optionsPosition >> 8) & 0xff);
                    blue1 = (byte)((optionsPosition) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                    {
                        red1 = (byte)((red1 * firstHandler[activeColor + i] + 0xff) >> 8);
                        green1 = (byte)((green1 * firstHandler[activeColor + i] + 0xff) >> 8);
                        blue1 = (byte)((blue1 * firstHandler[activeColor + i] + 0xff) >> 8);
                        alpha1 = (byte)((alpha1 * firstHandler[activeColor + i] + 0xff) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red0 = userDataCount[previousUserData + 4 * i];
                        green0 = userDataCount[previousUserData + 4 * i + 1];
                        blue0 = userDataCount[previousUserData + 4 * i + 2];
                        alpha0 = userDataCount[previousUserData + 4 * i + 3];

                        byte na0 = (byte)((255 - alpha0));
                        byte na1 = (byte)((255 - alpha1));

                        // Same exclusion as the other forms. With a white colour at full alpha and
                        // full coverage, each channel becomes 255 − d. For example, d = 60 gives
                        // (65025 + 15300 − 30600 + 255) >> 8 = 195.
                        red0 = (byte)(((red1 * alpha0) + (red0 * alpha1) - 2 * red1 * red0 + red1 * na0 + red0 * na1 + 255) >> 8);
                        green0 = (byte)(((green1 * alpha0) + (green0 * alpha1) - 2 * green1 * green0 + green1 * na0 + green0 * na1 + 255) >> 8);
                        blue0 = (byte)(((blue1 * alpha0) + (blue0 * alpha1) - 2 * blue1 * blue0 + blue1 * na0 + blue0 * na1 + 255) >> 8);

                        alpha0 = (byte)(alpha1 + (alpha0 - ((alpha1 * alpha0 + 0xff) >> 8)));

                        userDataCount[previousUserData + 4 * i] = red0;
                        userDataCount[previousUserData + 4 * i + 1] = green0;
                        userDataCount[previousUserData + 4 * i + 2] = blue0;
                        userDataCount[previousUserData + 4 * i + 3] = alpha0;
                    }
                }
            }
        }
    }
}
