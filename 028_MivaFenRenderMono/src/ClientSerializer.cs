/*
 * Composites a span of source pixels over a destination buffer with normal source-over blending.
 * There is one overload per pixel layout, and each overrides a ServerTable member. Every method
 * walks filterList pixels and multiplies the source alpha by a per-pixel coverage byte. It skips
 * pixels where that combined alpha works out to zero, and mixes each color channel as
 * destination*(1-a)+source*a. Where the destination carries alpha, the new alpha is Da+Sa-Da*Sa
 * and the weight is divided by it, so color is mixed by each side's share of the result. Overloads
 * taking an int source blend one packed color against the coverage array instead of reading a
 * source array.
 */
namespace MivaFen.Render.Mono
{
    class ClientSerializer : ServerTable
    {
        public ClientSerializer()
        {
        }

        /// <summary>
        /// Packed-int span: source and destination hold one int per pixel, with alpha in bits 24-31
        /// and then red, green and blue. optionsToken is read from index uriMap, and coverage from
        /// rootVersion starting at syncObjectCount.
        /// </summary>
        internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            byte blue1;
            byte green1;
            byte red1;
            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;
            byte alpha;

            for (int i = 0; i < filterList; i++)
            {
                // Effective alpha is (Sa*coverage+255)>>8, which keeps the ends exact. Alpha 255
                // with coverage 255 gives (65025+255)>>8 = 255. Coverage 128 on an opaque pixel
                // gives 32895>>8 = 128. Coverage 0 gives 0, so the pixel is skipped.
                alpha = (byte)((((optionsToken[uriMap + i] >> 24) & 0xFF) * rootVersion[syncObjectCount + i]+ 255) >> 8);
                if (alpha != 0)
                {
                    // An opaque, fully covered source replaces the destination int outright, alpha
                    // included, and skips the floating-point path.
                    if (alpha == 255)
                    {
                        activeUserData[generatorHandle + i] = optionsToken[uriMap + i];
                    }
                    else
                    {
                        red1 = (byte)((optionsToken[uriMap + i] >> 16) & 0xFF);
                        green1 = (byte)((optionsToken[uriMap + i] >> 8) & 0xFF);
                        blue1 = (byte)(optionsToken[uriMap + i] & 0xFF);

                        alpha2 = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xFF);
                        red2 = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xFF);
                        green2 = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xFF);
                        blue2 = (byte)(activeUserData[generatorHandle + i] & 0xFF);

                        double qa = (double)alpha / 255;

                        // An opaque destination stays opaque, so only a translucent one needs a
                        // union alpha and a rescaled weight.
                        if (alpha2 != 255)
                        {
                            double ra = (double)alpha2 / 255;

                            // Union alpha Da+Sa-Da*Sa equals Sa+Da*(1-Sa), so it is at least qa,
                            // which is above zero here. The division below is therefore never by
                            // zero and leaves qa in 0..1.
                            ra = ra + qa - ra * qa;

                            alpha2 = (byte)(ra * 255);
                            // The weight becomes the source's share of the new alpha. Over a fully
                            // transparent destination ra equals qa, so the weight is 1 and the
                            // source color is taken unchanged.
                            qa = qa / ra;
                        }

                        double qra = 1.0 - qa;

                        // The two weights sum to 1, so each channel stays within 0..255 before the
                        // byte cast truncates the fraction.
                        blue2 = (byte)((double)blue2 * qra + (double)blue1 * qa);
                        green2 = (byte)((double)green2 * qra + (double)green1 * qa);
                        red2 = (byte)((double)red2 * qra + (double)red1 * qa);

                        // Repacked in the same alpha, red, green, blue order. An alpha of 128 or
                        // more sets the int's sign bit without changing the bit layout.
                        activeUserData[generatorHandle + i] = (alpha2 << 24) + (red2 << 16) + (green2 << 8) + blue2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form of the packed-int span. One ARGB color in optionsToken is laid over
        /// each destination pixel, weighted by the coverage bytes in uriMap starting at
        /// rootVersion.
        /// </summary>
        internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;

            byte alpha;

            // The color is unpacked once because it is the same for every pixel.
            byte alpha1 = (byte)((optionsToken >> 24) & 0xFF);

            byte red1 = (byte)((optionsToken >> 16) & 0xFF);
            byte green1 = (byte)((optionsToken >> 8) & 0xFF);
            byte blue1 = (byte)(optionsToken & 0xFF);

            for (int i = 0; i < filterList; i++)
            {
                // Same rounding as the array form, so alpha 255 with coverage 255 reaches the
                // direct store below.
                alpha = (byte)((alpha1 * uriMap[rootVersion + i] + 255) >> 8);
                if (alpha != 0)
                {
                    if (alpha == 255)
                    {
                        activeUserData[generatorHandle + i] = optionsToken;
                    }
                    else
                    {
                        alpha2 = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xFF);
                        red2 = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xFF);
                        green2 = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xFF);
                        blue2 = (byte)(activeUserData[generatorHandle + i] & 0xFF);

                        double qa = (double)alpha / 255;

                        if (alpha2 != 255)
                        {
                            double ra = (double)alpha2 / 255;

                            ra = ra + qa - ra * qa;

                            alpha2 = (byte)(ra * 255);
                            qa = qa / ra;
                        }

                        double qra = 1.0 - qa;

                        blue2 = (byte)((double)blue2 * qra + (double)blue1 * qa);
                        green2 = (byte)((double)green2 * qra + (double)green1 * qa);
                        red2 = (byte)((double)red2 * qra + (double)red1 * qa);

                        activeUserData[generatorHandle + i] = (alpha2 << 24) + (red2 << 16) + (green2 << 8) + blue2;
                    }
                }
            }
        }

        /// <summary>
        /// Byte span with four bytes per pixel in red, green, blue, alpha order. Pixel i starts at
        /// offset 4*i in both destination and source.
        /// </summary>
        internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;

            byte red1;
            byte green1;
            byte blue1;
            byte alpha1;

            for (int i = 0; i < filterList; i++)
            {
                // Pixels with zero coverage or zero source alpha are left untouched. When both are
                // nonzero, the weight below is above zero.
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    alpha1 = optionsToken[uriMap + 4 * i + 3];
                    if (alpha1 != 0)
                    {
                        red1 = optionsToken[uriMap + 4 * i];
                        green1 = optionsToken[uriMap + 4 * i + 1];
                        blue1 = optionsToken[uriMap + 4 * i + 2];

                        alpha2 = (byte)(activeUserData[generatorHandle + 4 * i + 3]);
                        red2 = activeUserData[generatorHandle + 4 * i];
                        green2 = activeUserData[generatorHandle + 4 * i + 1];
                        blue2 = activeUserData[generatorHandle + 4 * i + 2];

                        // The weight is coverage*alpha/65025 in double precision, not the rounded
                        // integer product of the packed forms; for example, coverage 128 with
                        // alpha 255 gives about 0.502. There is no fast path for 255 here, so even
                        // full coverage goes through the blend.
                        double qa = (double)rootVersion[syncObjectCount + i] * alpha1 / 255 / 255;

                        if (alpha2 != 255)
                        {
                            double ra = (double)alpha2 / 255;

                            ra = ra + qa - ra * qa;

                            alpha2 = (byte)(ra * 255);
                            qa = qa / ra;
                        }

                        double qra = 1.0 - qa;

                        blue2 = (byte)((double)blue2 * qra + (double)blue1 * qa);
                        green2 = (byte)((double)green2 * qra + (double)green1 * qa);
                        red2 = (byte)((double)red2 * qra + (double)red1 * qa);

                        // Bytes go back to the positions they were read from, alpha last.
                        activeUserData[generatorHandle + 4 * i] = red2;
                        activeUserData[generatorHandle + 4 * i + 1] = green2;
                        activeUserData[generatorHandle + 4 * i + 2] = blue2;
                        activeUserData[generatorHandle + 4 * i + 3] = alpha2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color onto four-byte red, green, blue, alpha pixels. The int color is unpacked as
        /// alpha in bits 24-31, then red, green and blue.
        /// </summary>
        internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;

            byte red1 = (byte)((optionsToken >> 16) & 0xFF);
            byte green1 = (byte)((optionsToken >> 8) & 0xFF);
            byte blue1 = (byte)(optionsToken & 0xFF);
            byte alpha1;

            for (int i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0)
                {
                    // alpha1 is reloaded from the color for each pixel because the coverage step
                    // below overwrites it. Without the reload, the scaling would compound from one
                    // pixel to the next.
                    alpha1 = (byte)((optionsToken >> 24) & 0xFF);
                    if (alpha1 != 0)
                    {
                        alpha1 = (byte)((alpha1 * uriMap[rootVersion + i] + 255) >> 8);
                        // Full effective alpha stores the color directly with alpha 255.
                        if (alpha1 == 255)
                        {
                            activeUserData[generatorHandle + 4 * i] = red1;
                            activeUserData[generatorHandle + 4 * i + 1] = green1;
                            activeUserData[generatorHandle + 4 * i + 2] = blue1;
                            activeUserData[generatorHandle + 4 * i + 3] = alpha1;
                        }
                        else
                        {
                            alpha2 = (byte)(activeUserData[generatorHandle + 4 * i + 3]);
                            red2 = activeUserData[generatorHandle + 4 * i];
                            green2 = activeUserData[generatorHandle + 4 * i + 1];
                            blue2 = activeUserData[generatorHandle + 4 * i + 2];

                            double qa = (double)alpha1 / 255;

                            if (alpha2 != 255)
                            {
                                double ra = (double)alpha2 / 255;
                                ra = ra + qa - ra * qa;

                                alpha2 = (byte)(ra * 255);

                                qa = qa / ra;
                            }

                            double qra = 1.0 - qa;

                            blue2 = (byte)((double)blue2 * qra + (double)blue1 * qa);
                            green2 = (byte)((double)green2 * qra + (double)green1 * qa);
                            red2 = (byte)((double)red2 * qra + (double)red1 * qa);

                            activeUserData[generatorHandle + 4 * i] = red2;
                            activeUserData[generatorHandle + 4 * i + 1] = green2;
                            activeUserData[generatorHandle + 4 * i + 2] = blue2;
                            activeUserData[generatorHandle + 4 * i + 3] = alpha2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One byte per destination pixel, with no alpha. The source has two bytes per pixel: the
        /// value at 2*i and its alpha at 2*i+1. The destination counts as opaque, so only coverage
        /// times source alpha weights the mix.
        /// </summary>
        internal override void EditComponent(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            byte red2;
            byte red1;

            for (int i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    // Despite the names, red1 holds the source alpha and red2 the source value.
                    red1 = optionsToken[uriMap + 2 * i + 1];
                    if (red1 != 0)
                    {
                        red2 = optionsToken[uriMap + 2 * i];
                        byte red = activeUserData[generatorHandle + i];
                        double qa = (double)rootVersion[syncObjectCount + i] * red1 / 255 / 255;

                        double qra = 1.0 - qa;

                        red = (byte)((double)red * qra + (double)red2 * qa);

                        activeUserData[generatorHandle + i] = red;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form of the one-byte blend. The low byte of optionsToken is the value (red1), and
        /// bits 8-15 are its alpha (red2).
        /// </summary>
        internal override void EditComponent(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte red;

            byte red2 = (byte)((optionsToken >> 8) & 0xFF);
            byte red1 = (byte)(optionsToken & 0xFF);

            for (int i = 0; i < filterList; i++)
            {
                // Skips pixels with zero coverage, and skips every pixel when the color's alpha is
                // zero.
                if(uriMap[rootVersion + i] != 0 && red2 != 0)
                {
                    red = activeUserData[generatorHandle + i];

                    double qa = (double)uriMap[rootVersion + i] * red2 / 255 / 255;

                    double qra = 1.0 - qa;

                    red = (byte)((double)red * qra + (double)red1 * qa);

                    activeUserData[generatorHandle + i] = red;
                }
            }
        }

        /// <summary>
        /// Two-byte pixels, value then alpha, on both sides. Unlike the one-byte form, the
        /// destination alpha is updated with the same union rule as the four-byte blends.
        /// </summary>
        internal override void ClearPlugin(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            byte red1;
            byte alpha1;
            byte red2;
            byte alpha2;

            for (int i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    alpha1 = optionsToken[uriMap + 2 * i + 1];
                    if (alpha1 != 0)
                    {
                        red1 = optionsToken[uriMap + 2 * i];
                        red2 = activeUserData[generatorHandle + 2 * i];
                        alpha2 = activeUserData[generatorHandle + 2 * i + 1];

                        // v is the source weight, coverage*alpha/65025. qa is reused below first
                        // for the destination alpha and then for the union alpha.
                        double v = (double)rootVersion[syncObjectCount + i] * alpha1 / 255 / 255;

                        if (alpha2 != 255)
                        {
                            double qa = (double)alpha2 / 255;
                            qa = qa + v - qa * v;

                            alpha2 = (byte)(qa * 255);
                       
                            // The union alpha is at least v and so above zero, so this keeps v
                            // within 0..1.
                            v = v / qa;
                        }

                        double qra = 1.0 - v;

                        red2 = (byte)((double)red2 * qra + (double)red1 * v);

                        activeUserData[generatorHandle + 2 * i] = red2;
                        activeUserData[generatorHandle + 2 * i + 1] = alpha2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid two-byte form: the value is in the low byte of optionsToken and its alpha in bits
        /// 8-15. The destination value and alpha come from 2*i and 2*i+1.
        /// </summary>
        internal override void ClearPlugin(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte red;
            byte alpha;

            byte red2 = (byte)((optionsToken >> 8) & 0xFF);
            byte red1 = (byte)(optionsToken & 0xFF);

            for (int i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0 && red2 != 0)
                {
                    red = activeUserData[generatorHandle + 2 * i];
                    alpha = activeUserData[generatorHandle + 2 * i + 1];

                    double v = (double)uriMap[rootVersion + i] * red2 / 255 / 255;

                    if (alpha != 255)
                    {
                        double qa = (double)alpha / 255;

                        qa = qa + v - qa * v;

                        alpha = (byte)(qa * 255);

                        v = v / qa;
                    }

                    double qra = 1.0 - v;

                    red = (byte)((double)red * qra + (double)red1 * v);

                    activeUserData[generatorHandle + 2 * i] = red;
                    activeUserData[generatorHandle + 2 * i + 1] = alpha;
                }
            }
        }

        /// <summary>
        /// Three-byte destination pixels in red, green, blue order with no alpha, blended with a
        /// four-byte red, green, blue, alpha source. Destination offsets step by 3*i and source
        /// offsets by 4*i.
        /// </summary>
        internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
        {
            byte blue;
            byte green;
            byte red;

            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;

            for (int i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    alpha2 = optionsToken[uriMap + 4 * i + 3];
                    if (alpha2 != 0)
                    {
                        red2 = optionsToken[uriMap + 4 * i];
                        green2 = optionsToken[uriMap + 4 * i + 1];
                        blue2 = optionsToken[uriMap + 4 * i + 2];

                        red = activeUserData[generatorHandle + 3 * i];
                        green = activeUserData[generatorHandle + 3 * i + 1];
                        blue = activeUserData[generatorHandle + 3 * i + 2];

                        // The destination counts as opaque, so the mix uses coverage*alpha/65025
                        // directly and no alpha is computed or stored.
                        double qa = (double)rootVersion[syncObjectCount + i] * alpha2 / 255 / 255;
                        double qra = 1.0 - qa;

                        blue = (byte)((double)blue * qra + (double)blue2 * qa);
                        green = (byte)((double)green * qra + (double)green2 * qa);
                        red = (byte)((double)red * qra + (double)red2 * qa);

                        activeUserData[generatorHandle + 3 * i] = red;
                        activeUserData[generatorHandle + 3 * i + 1] = green;
                        activeUserData[generatorHandle + 3 * i + 2] = blue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color onto three-byte pixels. The ARGB color is unpacked once; its alpha is
        /// checked for each pixel, so an alpha of zero leaves every pixel unchanged.
        /// </summary>
        internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
        {
            byte blue;
            byte green;
            byte red;

            byte alpha2 = (byte)((optionsToken >> 24) & 0xFF);
            byte red2 = (byte)((optionsToken >> 16) & 0xFF);
            byte green2 = (byte)((optionsToken >> 8) & 0xFF);
            byte blue2 = (byte)(optionsToken & 0xFF);

            for (int i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0 && alpha2 != 0)
                {
                    red = activeUserData[generatorHandle + 3 * i];
                    green = activeUserData[generatorHandle + 3 * i + 1];
                    blue = activeUserData[generatorHandle + 3 * i + 2];
 
                    double qa = (double)uriMap[rootVersion + i] * alpha2 / 255 / 255;

                    double qra = 1.0 - qa;

                    blue = (byte)((double)blue * qra + (double)blue2 * qa);
                    green = (byte)((double)green * qra + (double)green2 * qa);
                    red = (byte)((double)red * qra + (double)red2 * qa);

                    activeUserData[generatorHandle + 3 * i] = red;
                    activeUserData[generatorHandle + 3 * i + 1] = green;
                    activeUserData[generatorHandle + 3 * i + 2] = blue;
                }
            }
        }
    }
}
