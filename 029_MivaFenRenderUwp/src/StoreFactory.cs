/*
 * Blends one source row onto a destination row in place with plain source-over weighting, using
 * the same override families and pixel layouts as ConditionScope. The source share is the mask
 * byte times the source alpha, scaled to 0–1, and the backdrop keeps the rest. When the
 * destination carries an alpha below 255, the alphas are combined first and the share is divided
 * by the combined alpha. Blended channels are computed in double and truncated by byte casts.
 */
using MivaFen.Render.Uwp;

namespace MivaFen.Render.Uwp
{
    internal class StoreFactory : RegistryLayout
    {
        public StoreFactory () : base()
        {
        }

        /// <summary>
        /// Packed-int form with a per-pixel source. The mask byte and source alpha are combined by
        /// integer rounding. A zero result keeps the backdrop, and a result of 255 takes the source
        /// int unchanged.
        /// </summary>
        internal override void ChangeGroup(int[] channelCaps, int channelCapsIndex, int pixelsPerRow, int [] pixelsPerRowLayer, int pixelsPerRowLayerIndex, byte [] filterParams, int filterPropsIndex)
        {
            //Cr = αs x Cs + αb x Cb x (1 - αs) 
            //αr = αs + αb - (αs x αb)

            byte alphaBackdrop, blueBackdrop, greenBackdrop, redBackdrop;
            byte a, red, green, blue;
            double raFactorSource, raAlphaSource, raAlphaBackdrop;

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                //Source
                a = (byte)((((pixelsPerRowLayer[pixelsPerRowLayerIndex + rowIndex] >> 24) & 0xFF) * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
                
                if (a == 0)
                {
                    //ignore source
                    continue;
                }

                // A fully covering opaque source replaces the backdrop outright, alpha included,
                // and skips the double arithmetic.
                if (a == 255)
                {
                    channelCaps[channelCapsIndex + rowIndex] = pixelsPerRowLayer[pixelsPerRowLayerIndex + rowIndex];
                    continue;
                }

                // Bits 16–23 land in red and bits 0–7 in blue, while the backdrop lines below name
                // these ranges the other way round. The blend pairs blue with redBackdrop and red
                // with blueBackdrop, so each bit range still mixes with the same range of the
                // source.
                red = (byte)((pixelsPerRowLayer[pixelsPerRowLayerIndex + rowIndex] >> 16) & 0xFF);
                green = (byte)((pixelsPerRowLayer[pixelsPerRowLayerIndex + rowIndex] >> 8) & 0xFF);
                blue = (byte)((pixelsPerRowLayer[pixelsPerRowLayerIndex + rowIndex]) & 0xFF);

                //Backdrop
                alphaBackdrop = (byte)((channelCaps[channelCapsIndex + rowIndex] >> 24) & 0xFF);
                blueBackdrop = (byte)((channelCaps[channelCapsIndex + rowIndex] >> 16) & 0xFF);
                greenBackdrop = (byte)((channelCaps[channelCapsIndex + rowIndex] >> 8) & 0xFF);
                redBackdrop = (byte)((channelCaps[channelCapsIndex + rowIndex]) & 0xFF);

                // This is the source share in 0–1. Over an opaque backdrop it is used as is:
                // 100/255 ≈ 0.39 leaves the backdrop about 0.61 of the weight.
                raFactorSource = a / 255d;

                // For a translucent backdrop the result alpha is αb + αs − αb·αs, and the share
                // becomes αs divided by it. Example: backdrop 51 (0.2) with share 0.4 gives 0.52,
                // stored as (byte)132.6 = 132, and a share of about 0.77. A transparent backdrop
                // gives a share of 1 and loses its color. The combined alpha is never 0, since
                // zero source alpha was skipped above.
                if (alphaBackdrop != 0xFF)
                {
                    //Backdrop not opaque: combine alphas
                    raAlphaBackdrop = alphaBackdrop / 255d;
                    raAlphaSource = raAlphaBackdrop + raFactorSource - (raAlphaBackdrop * raFactorSource);
                    alphaBackdrop = (byte)(raAlphaSource * 255);
                    raFactorSource /= raAlphaSource;
                }

                // The backdrop keeps the remaining weight, so with a share of 1 it contributes
                // nothing.
                var factor = 1 - raFactorSource;

                redBackdrop = (byte)((redBackdrop * factor) + (blue * raFactorSource));
                greenBackdrop = (byte)((greenBackdrop * factor) + (green * raFactorSource));
                blueBackdrop = (byte)((blueBackdrop * factor) + (red * raFactorSource));

                // Repacks with the possibly combined alpha in bits 24–31; an opaque backdrop keeps
                // alpha 255.
                channelCaps[channelCapsIndex + rowIndex] = (alphaBackdrop << 24) + (blueBackdrop << 16) + (greenBackdrop << 8) + redBackdrop;
            }
        }

        /// <summary>
        /// Packed-int form with one source color from layerAlphaValue; only its alpha is scaled by
        /// the mask at each position.
        /// </summary>
        internal override void ChangeGroup(int[] channelCaps, int channelCapsIndex, int pixelsPerRow, int layerAlphaValue, byte[] filterParams, int filterPropsIndex)
        {
            //Cr = αs x Cs + αb x Cb x (1 - αs)
            //αr = αs + αb - (αs x αb)

            byte alphaBackdrop, blueBackdrop, greenBackdrop, redBackdrop;
            byte a, red, green, blue;
            double raFactorSource, raAlphaSource, raAlphaBackdrop;

            red = (byte)((layerAlphaValue >> 16) & 0xFF);
            green = (byte)((layerAlphaValue >> 8) & 0xFF);
            blue = (byte)((layerAlphaValue) & 0xFF);
            a = (byte)((layerAlphaValue >> 24) & 0xFF);

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                //Source
                var rowPixelBrush = filterParams[filterPropsIndex + rowIndex];

                if (rowPixelBrush == 0)
                {
                    continue;
                }

                // This uses the same integer rounding as the per-pixel form: color alpha 255 under
                // mask 255 gives 255 and triggers the direct copy below.
                var solidA = (byte)((a * rowPixelBrush + 0xFF) >> 8);

                if (solidA == 0)
                {
                    //ignore source
                    continue;
                }

                // Writes the whole layerAlphaValue. Its alpha is 255 here, because only a color
                // alpha of 255 under a mask of 255 reaches this branch.
                if (solidA == 255)
                {
                    channelCaps[channelCapsIndex + rowIndex] = layerAlphaValue;
                    continue;
                }

                //Backdrop
                alphaBackdrop = (byte)((channelCaps[channelCapsIndex + rowIndex] >> 24) & 0xFF);
                blueBackdrop = (byte)((channelCaps[channelCapsIndex + rowIndex] >> 16) & 0xFF);
                greenBackdrop = (byte)((channelCaps[channelCapsIndex + rowIndex] >> 8) & 0xFF);
                redBackdrop = (byte)((channelCaps[channelCapsIndex + rowIndex]) & 0xFF);

                raFactorSource = solidA / 255d;

                if (alphaBackdrop != 0xFF)
                {
                    //Backdrop not opaque: combine alphas
                    raAlphaBackdrop = alphaBackdrop / 255d;
                    raAlphaSource = raAlphaBackdrop + raFactorSource - (raAlphaBackdrop * raFactorSource);
                    alphaBackdrop = (byte)(raAlphaSource * 255);
                    raFactorSource /= raAlphaSource;
                }

                var factor = 1 - raFactorSource;

                redBackdrop = (byte)((redBackdrop * factor) + (blue * raFactorSource));
                greenBackdrop = (byte)((greenBackdrop * factor) + (green * raFactorSource));
                blueBackdrop = (byte)((blueBackdrop * factor) + (red * raFactorSource));

                channelCaps[channelCapsIndex + rowIndex] = (alphaBackdrop << 24) + (blueBackdrop << 16) + (greenBackdrop << 8) + redBackdrop;
            }
        }

        /// <summary>
        /// Byte-array form with a per-pixel source, four bytes per pixel with alpha at offset 3.
        /// There is no direct-copy shortcut. The share is mask·alpha/255/255, which is exactly 1
        /// for 255 and 255, so over an opaque backdrop the source still replaces it.
        /// </summary>
        internal override void ChangeGroup(byte[] channelCaps, int channelCapsIndex, int pixelsPerRow, byte[] pixelsPerRowLayer, int pixelsPerRowLayerIndex, byte[] filterParams, int filterPropsIndex)
        {
            //Cr = αs x Cs + αb x Cb x (1 - αs)
            //αr = αs + αb - (αs x αb)

            byte alphaBackdrop, blueBackdrop, greenBackdrop, redBackdrop;
            byte a, red, green, blue;
            double raFactorSource, raAlphaSource, raAlphaBackdrop;

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                var rowPixelBrush = filterParams[filterPropsIndex + rowIndex];

                //Source
                if (rowPixelBrush == 0)
                {
                    continue;
                }

                // Source offsets 0–3 are read as red, green, blue and alpha, while backdrop
                // offsets 0–2 are named blue, green and red. The blend pairs by offset (blue with
                // redBackdrop at offset 2, red with blueBackdrop at offset 0), so each byte mixes
                // with the same byte of the source.
                red = pixelsPerRowLayer[pixelsPerRowLayerIndex + 4 * rowIndex];
                green = pixelsPerRowLayer[pixelsPerRowLayerIndex + 4 * rowIndex + 1];
                blue = pixelsPerRowLayer[pixelsPerRowLayerIndex + 4 * rowIndex + 2];
                a = pixelsPerRowLayer[pixelsPerRowLayerIndex + 4 * rowIndex + 3];

                if (a == 0)
                {
                    //ignore source
                    continue;
                }

                //Backdrop
                blueBackdrop = channelCaps[channelCapsIndex + 4 * rowIndex];
                greenBackdrop = channelCaps[channelCapsIndex + 4 * rowIndex + 1];
                redBackdrop = channelCaps[channelCapsIndex + 4 * rowIndex + 2];
                alphaBackdrop = channelCaps[channelCapsIndex + 4 * rowIndex + 3];

                // The product is taken in int before the divisions, which are done in double.
                // Example: mask 128 and alpha 255 give 128·255/255/255 ≈ 0.502.
                raFactorSource = rowPixelBrush * a / 255d / 255d;

                if (alphaBackdrop != 0xFF)
                {
                    //Backdrop not opaque: combine alphas
                    raAlphaBackdrop = alphaBackdrop / 255d;
                    raAlphaSource = raAlphaBackdrop + raFactorSource - (raAlphaBackdrop * raFactorSource);
                    alphaBackdrop = (byte)(raAlphaSource * 255);
                    raFactorSource /= raAlphaSource;
                }

                var factor = 1 - raFactorSource;

                redBackdrop = (byte)((redBackdrop * factor) + (blue * raFactorSource));
                greenBackdrop = (byte)((greenBackdrop * factor) + (green * raFactorSource));
                blueBackdrop = (byte)((blueBackdrop * factor) + (red * raFactorSource));

                channelCaps[channelCapsIndex + 4 * rowIndex] = blueBackdrop;
                channelCaps[channelCapsIndex + 4 * rowIndex + 1] = greenBackdrop;
                channelCaps[channelCapsIndex + 4 * rowIndex + 2] = redBackdrop;
                channelCaps[channelCapsIndex + 4 * rowIndex + 3] = alphaBackdrop;
            }
        }

        /// <summary>
        /// Byte-array form with one source color. Bits 16–23, 8–15 and 0–7 of layerAlphaValue end
        /// up at offsets 0, 1 and 2, both in the direct copy and in the blend. Its alpha is scaled
        /// per position by the mask.
        /// </summary>
        internal override void ChangeGroup(byte[] channelCaps, int channelCapsIndex, int pixelsPerRow, int layerAlphaValue, byte[] filterParams, int filterPropsIndex)
        {
            //Cr = αs x Cs + αb x Cb x (1 - αs)
            //αr = αs + αb - (αs x αb)

            byte alphaBackdrop, blueBackdrop, greenBackdrop, redBackdrop;
            byte a, red, green, blue;
            double raFactorSource, raAlphaSource, raAlphaBackdrop;

            red = (byte)((layerAlphaValue >> 16) & 0xFF);
            green = (byte)((layerAlphaValue >> 8) & 0xFF);
            blue = (byte)(layerAlphaValue & 0xFF);
            a = (byte)((layerAlphaValue >> 24) & 0xFF);

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                //Source
                var rowPixelBrush = filterParams[filterPropsIndex + rowIndex];

                if (rowPixelBrush == 0)
                {
                    continue;
                }

                var solidA = (byte)((a * rowPixelBrush + 0xFF) >> 8);

                if (solidA == 0)
                {
                    //ignore source
                    continue;
                }

                // Full opaque coverage writes the color straight in, with alpha 255 at offset 3.
                if (solidA == 255)
                {
                    channelCaps[channelCapsIndex + 4 * rowIndex] = red;
                    channelCaps[channelCapsIndex + 4 * rowIndex + 1] = green;
                    channelCaps[channelCapsIndex + 4 * rowIndex + 2] = blue;
                    channelCaps[channelCapsIndex + 4 * rowIndex + 3] = solidA;
                    continue;
                }

                //Backdrop
                blueBackdrop = channelCaps[channelCapsIndex + 4 * rowIndex];
                greenBackdrop = channelCaps[channelCapsIndex + 4 * rowIndex + 1];
                redBackdrop = channelCaps[channelCapsIndex + 4 * rowIndex + 2];
                alphaBackdrop = channelCaps[channelCapsIndex + 4 * rowIndex + 3];

                raFactorSource = solidA / 255d;

                if (alphaBackdrop != 0xFF)
                {
                    //Backdrop not opaque: combine alphas
                    raAlphaBackdrop = alphaBackdrop / 255d;
                    raAlphaSource = raAlphaBackdrop + raFactorSource - (raAlphaBackdrop * raFactorSource);
                    alphaBackdrop = (byte)(raAlphaSource * 255);
                    raFactorSource /= raAlphaSource;
                }

                var factor = 1 - raFactorSource;

                redBackdrop = (byte)((redBackdrop * factor) + (blue * raFactorSource));
                greenBackdrop = (byte)((greenBackdrop * factor) + (green * raFactorSource));
                blueBackdrop = (byte)((blueBackdrop * factor) + (red * raFactorSource));

                channelCaps[channelCapsIndex + 4 * rowIndex] = blueBackdrop;
                channelCaps[channelCapsIndex + 4 * rowIndex + 1] = greenBackdrop;
                channelCaps[channelCapsIndex + 4 * rowIndex + 2] = redBackdrop;
                channelCaps[channelCapsIndex + 4 * rowIndex + 3] = alphaBackdrop;
            }
        }

        /// <summary>
        /// One-byte destination without alpha, fed by a value-and-alpha source. Each position
        /// becomes backdrop·(1 − s) + value·s, with s = mask·alpha/255/255, truncated to a byte.
        /// Example: backdrop 100 and value 200 under mask 128 and alpha 255 give s ≈ 0.502 and
        /// (byte)150.2 = 150.
        /// </summary>
        internal override void ConnectView(byte[] connectionList, int connectionListIndex, int useArea, byte[] shellTxt, int shellTxtIndex, byte[] filterParams, int filterPropsIndex)
        {
            for (int rowIndex = 0; rowIndex < useArea; rowIndex++)
            {
                var rowPixelBrush = filterParams[filterPropsIndex + rowIndex];

                if (rowPixelBrush == 0)
                {
                    continue;
                }

                // The alpha sits at offset 1 of each source pair and the value at offset 0.
                var alpha = shellTxt[shellTxtIndex + 2 * rowIndex + 1];

                if (alpha == 0)
                {
                    //ignore source
                    continue;
                }

                var value = shellTxt[shellTxtIndex + 2 * rowIndex];
               
                //Backdrop
                var backdrop = connectionList[connectionListIndex + rowIndex];

                double sourceFactor = rowPixelBrush * alpha / 255d / 255d;

                backdrop = (byte)((backdrop * (1 - sourceFactor)) + (value * sourceFactor));

                connectionList[connectionListIndex + rowIndex] = backdrop;
            }
        }

        /// <summary>
        /// Same blend with one source: alpha from bits 8–15 of layerAlphaValue and value from bits
        /// 0–7.
        /// </summary>
        internal override void ConnectView(byte[] connectionList, int connectionListIndex, int useArea, int layerAlphaValue, byte[] filterParams, int filterPropsIndex)
        {
            byte a;
            byte alpha = (byte)((layerAlphaValue >> 8) & 0xFF);
            byte value = (byte)(layerAlphaValue & 0xFF);

            for (int rowIndex = 0; rowIndex < useArea; rowIndex++)
            {
                // A zero mask or a zero alpha gives a zero share, so the position is skipped
                // untouched.
                if (filterParams[filterPropsIndex + rowIndex] == 0 || alpha == 0)
                {
                    continue;
                }
                
                // Example: mask 255 with alpha 128 gives a share of about 0.502.
                double sourceFactor = filterParams[filterPropsIndex + rowIndex] * alpha / 255d / 255d;

                //Backdrop
                a = connectionList[connectionListIndex + rowIndex];
                a = (byte)((a * (1 - sourceFactor)) + (value * sourceFactor));
                connectionList[connectionListIndex + rowIndex] = a;
            }
        }

        /// <summary>
        /// Value-and-alpha destination and source, two bytes per pixel with the value first. When
        /// the backdrop alpha is below 255, the same alpha-combining step as ChangeGroup applies.
        /// The combined alpha is written back next to the blended value.
        /// </summary>
        internal override void CloseEmulator(byte[] connectionList, int connectionListIndex, int useArea, byte[] shellTxt, int shellTxtIndex, byte[] filterParams, int filterPropsIndex)
        {
            for (int rowIndex = 0; rowIndex < useArea; rowIndex++)
            {
                if (filterParams[filterPropsIndex + rowIndex] == 0)
                {
                    continue;
                }

                var value = shellTxt[shellTxtIndex + 2 * rowIndex];
                var alpha = shellTxt[shellTxtIndex + 2 * rowIndex + 1];

                if (alpha == 0)
                {
                    //ignore source
                    continue;
                }

                //Backdrop
                var backdrop = connectionList[connectionListIndex + 2 * rowIndex];
                var backdropAlpha = connectionList[connectionListIndex + 2 * rowIndex + 1];

                double sourceAtopFactor = filterParams [filterPropsIndex + rowIndex] * alpha / 255d / 255d;
                double backdropFactor;

                // Example: backdrop alpha 0 makes the new alpha equal the share and turns the
                // share into 1. The stored value becomes the source value, and the stored alpha is
                // the share times 255, truncated.
                if (backdropAlpha != 0xFF)
                {
                    //Backdrop not opaque: combine alphas
                    var alphaBackdrop = backdropAlpha / 255d;
                    var newAlpha = alphaBackdrop + sourceAtopFactor - (alphaBackdrop * sourceAtopFactor);
                    backdropAlpha = (byte)(newAlpha * 255);
                    sourceAtopFactor /= newAlpha;
                }

                backdropFactor = 1 - sourceAtopFactor;

                backdrop = (byte)((backdrop * backdropFactor) + (value * sourceAtopFactor));

                connectionList[connectionListIndex + 2 * rowIndex] = backdrop;
                connectionList[connectionListIndex + 2 * rowIndex + 1] = backdropAlpha;
            }
        }

        /// <summary>
        /// Same as the previous form but with one source: alpha from bits 8–15 and value from bits
        /// 0–7 of layerAlphaValue. A zero mask or a zero alpha skips the position.
        /// </summary>
        internal override void CloseEmulator(byte[] connectionList, int connectionListIndex, int useArea, int layerAlphaValue, byte[] filterParams, int filterPropsIndex)
        {
            byte alpha = (byte)((layerAlphaValue >> 8) & 0xFF);
            byte value = (byte)(layerAlphaValue & 0xFF);

            for (int rowIndex = 0; rowIndex < useArea; rowIndex++)
            {
                if (filterParams[filterPropsIndex + rowIndex] == 0 || alpha == 0)
                {
                    continue;
                }

                //Backdrop
                var backdrop = connectionList[connectionListIndex + 2 * rowIndex];
                var backdropAlpha = connectionList[connectionListIndex + 2 * rowIndex + 1];

                double sourceAtopFactor = alpha * filterParams[filterPropsIndex + rowIndex] / 255d / 255d;

                double backdropFactor;

                // An opaque backdrop keeps alpha 255 and uses the share unchanged.
                if (backdropAlpha != 0xFF)
                {
                    //Backdrop not opaque: combine alphas
                    var alphaBackdrop = backdropAlpha / 255d;
                    var raAlphaSource = alphaBackdrop + sourceAtopFactor - (alphaBackdrop * sourceAtopFactor);
                    backdropAlpha = (byte)(raAlphaSource * 255);
                    sourceAtopFactor /= raAlphaSource;
                }

                backdropFactor = 1 - sourceAtopFactor;

                backdrop = (byte)((backdrop * backdropFactor) + (value * sourceAtopFactor));

                connectionList[connectionListIndex + 2 * rowIndex] = backdrop;
                connectionList[connectionListIndex + 2 * rowIndex + 1] = backdropAlpha;
            }
        }

        /// <summary>
        /// Three-byte destination without alpha, fed by a four-byte source with alpha at offset 3.
        /// Each of offsets 0–2 mixes with the same source offset using the share
        /// mask·alpha/255/255. There is no destination alpha to combine, so the share is never
        /// divided.
        /// </summary>
        internal override void QuotePlugin(byte[] channelCaps, int channelCapsIndex, int pixelsPerRow, byte[] pixelForFilterParams, int pixelForFilterPropsIndex, byte[] filterParams, int filterPropsIndex)
        {
            //Cs x αs + Cb x (1 - αs)

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                var rowPixelBrush = filterParams[filterPropsIndex + rowIndex];

                if (rowPixelBrush == 0)
                {
                    continue;
                }

                //Source
                var redS = pixelForFilterParams[pixelForFilterPropsIndex + 4 * rowIndex];
                var greenS = pixelForFilterParams[pixelForFilterPropsIndex + 4 * rowIndex + 1];
                var blueS = pixelForFilterParams[pixelForFilterPropsIndex + 4 * rowIndex + 2];
                var alphaS = pixelForFilterParams[pixelForFilterPropsIndex + 4 * rowIndex + 3];

                if (alphaS == 0)
                {
                    //ignore source
                    continue;
                }

                var red = channelCaps[channelCapsIndex + 3 * rowIndex];
                var green = channelCaps[channelCapsIndex + 3 * rowIndex + 1];
                var blue = channelCaps[channelCapsIndex + 3 * rowIndex + 2];

                // Example: mask 255 and alpha 51 give a share of 0.2, so a channel of 50 under a
                // source of 251 becomes (byte)(40 + 50.2) = 90.
                double raSa = rowPixelBrush * alphaS / 255d / 255d;
                double raFactor = 1 - raSa;

                blue = (byte)((blue * raFactor) + (blueS * raSa));
                green = (byte)((green * raFactor) + (greenS * raSa));
                red = (byte)((red * raFactor) + (redS * raSa));

                // Results are written back to the offsets they came from.
                channelCaps[channelCapsIndex + 3 * rowIndex] = red;
                channelCaps[channelCapsIndex + 3 * rowIndex + 1] = green;
                channelCaps[channelCapsIndex + 3 * rowIndex + 2] = blue;
            }
        }

        /// <summary>
        /// Same blend with one source color from layerAlphaValue: offset 0 takes bits 16–23, offset
        /// 1 bits 8–15 and offset 2 bits 0–7, while bits 24–31 give the alpha.
        /// </summary>
        internal override void QuotePlugin(byte[] channelCaps, int channelCapsIndex, int pixelsPerRow, int layerAlphaValue, byte[] filterParams, int filterPropsIndex)
        {
            var sr = (byte)((layerAlphaValue >> 16) & 0xFF);
            var sg = (byte)((layerAlphaValue >> 8) & 0xFF);
            var sb = (byte)((layerAlphaValue) & 0xFF);
            var a = (byte)((layerAlphaValue >> 24) & 0xFF);

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                if (filterParams[filterPropsIndex + rowIndex] == 0)
                {
                    continue;
                }

                var rowPixelAlpha = filterParams[filterPropsIndex + rowIndex];

                // A zero color alpha skips every position, since the share would be 0.
                if (a == 0)
                {
                    //ignore source
                    continue;
                }

                var red = channelCaps[channelCapsIndex + 3 * rowIndex];
                var green = channelCaps[channelCapsIndex + 3 * rowIndex + 1];
                var blue = channelCaps[channelCapsIndex + 3 * rowIndex + 2];
                
                // Example: mask 128 with color alpha 255 gives a share of about 0.502, leaving the
                // backdrop about 0.498.
                double raAlpha = rowPixelAlpha * a / 255d / 255d;
                double rFactor = 1 - raAlpha;

                blue = (byte)((blue * rFactor) + (sb * raAlpha));
                green = (byte)((green * rFactor) + (sg * raAlpha));
                red = (byte)((red * rFactor) + (sr * raAlpha));

                channelCaps[channelCapsIndex + 3 * rowIndex] = red;
                channelCaps[channelCapsIndex + 3 * rowIndex + 1] = green;
                channelCaps[channelCapsIndex + 3 * rowIndex + 2] = blue;
            }
        }
    }
}
