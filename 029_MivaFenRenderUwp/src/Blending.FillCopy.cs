namespace MivaFen.Render.Uwp
{
    internal partial class ActivityTable : BlendCompositor
    {

        /// <summary>
        /// Blends packed 32-bit source pixels into packed destination pixels, with the alpha in the
        /// top byte, weighted per pixel by the coverage mask.
        /// </summary>
        internal override void BlendRgba(int[] versionID, int lastData, int colorInitialized, int[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
        {
            byte s, r, g, b, sa, alpha, ga, ba;
            double d, sd, ad;
            int i = 0;

            for (; i < colorInitialized; i++)
            {
                // Scales source alpha by coverage; the +255 before >>8 keeps full alpha at full
                // coverage: (255*255+255)>>8 = 255.
                alpha = (byte)((((reasonHeader[currentData + i] >> 24) & 0xFF) * pathInstance[firstOptions + i] + 255) >> 8);

                if (alpha != 0)
                {
                    if (alpha == 0xFF)
                    {
                        // Fully opaque result, so the source pixel replaces the destination
                        // unchanged.
                        versionID[lastData + i] = reasonHeader[currentData + i];
                    }
                    else
                    {
                        r = (byte)((reasonHeader[currentData + i] >> 16) & 0xFF);
                        g = (byte)((reasonHeader[currentData + i] >> 8) & 0xFF);
                        b = (byte)(reasonHeader[currentData + i] & 0xFF);

                        s = (byte)((versionID[lastData + i] >> 24) & 0xFF);
                        sa = (byte)((versionID[lastData + i] >> 16) & 0xFF);
                        ga = (byte)((versionID[lastData + i] >> 8) & 0xFF);
                        ba = (byte)(versionID[lastData + i] & 0xFF);

                        d = alpha / 255.0;

                        // When the destination is not opaque, its alpha is combined as ad + d -
                        // ad*d and d is renormalised by it, so colours are weighted by the share
                        // the new layer contributes. For example, ad 0.5 and d 0.5 give 0.75 and d
                        // becomes 0.667.
                        if (s != 0xFF)
                        {
                            ad = s / 255.0;
                            ad = ad + d - ad * d;
                            // The byte cast truncates, so an alpha of 0.75 is stored as 191, not
                            // 192.
                            s = (byte)(ad * 255.0);
                            d = d / ad;
                        }

                        sd = 1.0 - d;

                        ba = (byte)(ba * sd + b * d);
                        ga = (byte)(ga * sd + g * d);
                        sa = (byte)(sa * sd + r * d);

                        // The channel order is kept as alpha, red, green, blue from high byte to
                        // low.
                        versionID[lastData + i] = (s << 24) + (sa << 16) + (ga << 8) + ba;
                    }
                }
            }
        }

        /// <summary>
        /// Solid fill version: one packed colour is blended into packed pixels under the mask.
        /// </summary>
        internal override void BlendRgba(int[] versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData, int pathInstance)
        {
            byte s, r, g, b;
            byte sourceAlpha = (byte)((reasonHeader >> 24) & 0xFF);
            byte alpha;
            byte red = (byte)((reasonHeader >> 16) & 0xFF);
            byte green = (byte)((reasonHeader >> 8) & 0xFF);
            byte source = (byte)(reasonHeader & 0xFF);
            double d, sd, ad;

            for (int i = 0; i < colorInitialized; i++)
            {
                // Coverage times fill alpha, rounded up so that full values stay at 255.
                alpha = (byte)((sourceAlpha * currentData[pathInstance + i] + 255) >> 8);

                if (alpha != 0)
                {
                    if (alpha == 0xFF)
                    {
                        versionID[lastData + i] = reasonHeader;
                    }
                    else
                    {
                        s = (byte)((versionID[lastData + i] >> 24) & 0xFF);
                        r = (byte)((versionID[lastData + i] >> 16) & 0xFF);
                        g = (byte)((versionID[lastData + i] >> 8) & 0xFF);
                        b = (byte)(versionID[lastData + i] & 0xFF);

                        d = alpha / 255.0;

                        if (s != 0xFF)
                        {
                            ad = s / 255.0;
                            ad = ad + d - ad * d;
                            s = (byte)(ad * 255.0);
                            d = d / ad;
                        }

                        sd = 1.0 - d;

                        b = (byte)(b * sd + source * d);
                        g = (byte)(g * sd + green * d);
                        r = (byte)(r * sd + red * d);

                        versionID[lastData + i] = (s << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a 4-byte source buffer into a 4-byte destination, with byte 3 of each pixel as
        /// alpha. Destination bytes are read in the same order as the source.
        /// </summary>
        internal override void BlendRgba(byte[] versionID, int lastData, int colorInitialized, byte[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
        {
            byte s, r, g, b, sa, alpha, ga, ba;
            double d, sd, ad;
            int i = 0;

            for (; i < colorInitialized; i++)
            {

                // Zero coverage and transparent source pixels are skipped, so the destination
                // stays untouched.
                if (pathInstance[firstOptions + i] != 0)
                {
                    alpha = reasonHeader[currentData + (4 * i) + 3];

                    if (alpha != 0)
                    {
                        r = reasonHeader[currentData + (4 * i)];
                        g = reasonHeader[currentData + (4 * i) + 1];
                        b = reasonHeader[currentData + (4 * i) + 2];

                        s = versionID[lastData + (4 * i)];
                        sa = versionID[lastData + (4 * i) + 1];
                        ga = versionID[lastData + (4 * i) + 2];
                        ba = versionID[lastData + (4 * i) + 3];

                        // The effective opacity is coverage times source alpha, in 0..1. For
                        // example, 128*255/255/255 is about 0.502.
                        d = (pathInstance[firstOptions + i] * alpha / 255.0) / 255.0;

                        if (ba != 0xFF)
                        {
                            ad = ba / 255.0;
                            ad = ad + d - ad * d;
                            ba = (byte)(ad * 255.0);
                            d = d / ad;
                        }

                        sd = 1.0 - d;

                        ga = (byte)(ga * sd + b * d);
                        sa = (byte)(sa * sd + g * d);
                        s = (byte)(s * sd + r * d);

                        versionID[lastData + (4 * i)] = s;
                        versionID[lastData + (4 * i) + 1] = sa;
                        versionID[lastData + (4 * i) + 2] = ga;
                        versionID[lastData + (4 * i) + 3] = ba;
                    }
                }
            }
        }

        /// <summary>
        /// Solid fill into a 4-byte destination laid out as red, green, blue, alpha.
        /// </summary>
        internal override void BlendRgba(byte[] versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData, int pathInstance)
        {
            byte s, r, g, b, sa;
            byte red = (byte)((reasonHeader >> 16) & 0xFF);
            byte green = (byte)((reasonHeader >> 8) & 0xFF);
            byte blue = (byte)(reasonHeader & 0xFF);
            double d, sd, ad;

            {
                for (int i = 0; i < colorInitialized; i++)
                {
                    if (currentData[pathInstance + i] != 0)
                    {
                        sa = (byte)((reasonHeader >> 24) & 0xFF);

                        if (sa != 0)
                        {
                            sa = (byte)((sa * currentData[pathInstance + i] + 255) >> 8);

                            if (sa == 0xFF)
                            {

                                versionID[lastData + (4 * i)] = red;
                                versionID[lastData + (4 * i) + 1] = green;
                                versionID[lastData + (4 * i) + 2] = blue;
                                // Full effective alpha writes the fill colour directly, with alpha
                                // 255.
                                versionID[lastData + (4 * i) + 3] = sa;
                            }
                            else
                            {

                                r = versionID[lastData + (4 * i)];
                                g = versionID[lastData + (4 * i) + 1];
                                b = versionID[lastData + (4 * i) + 2];
                                s = versionID[lastData + (4 * i) + 3];

                                d = sa / 255.0;

                                if (s != 0xFF)
                                {
                                    ad = s / 255.0;
                                    ad = ad + d - ad * d;
                                    s = (byte)(ad * 255.0);
                                    d = d / ad;
                                }

                                sd = 1.0 - d;

                                b = (byte)(b * sd + blue * d);
                                g = (byte)(g * sd + green * d);
                                r = (byte)(r * sd + red * d);

                                versionID[lastData + (4 * i)] = r;
                                versionID[lastData + (4 * i) + 1] = g;
                                versionID[lastData + (4 * i) + 2] = b;
                                versionID[lastData + (4 * i) + 3] = s;
                            }
                        }
                    }
                }
            }
        }
    }
}
