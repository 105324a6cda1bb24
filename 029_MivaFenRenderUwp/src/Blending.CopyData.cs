namespace MivaFen.Render.Uwp
{
    internal partial class ActivityTable : BlendCompositor
    {

        /// <summary>
        /// Two-byte gray-plus-alpha destination blended from a gray-plus-alpha source.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] versionID, int lastData, int colorInitialized, byte[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
        {
            byte s, g, b, sa;
            double f, sd, ad;
            int i = 0;
            for (; i < colorInitialized; i++)
            {
                if (pathInstance[firstOptions + i] != 0)
                {
                    sa = reasonHeader[currentData + (2 * i) + 1];

                    if (sa != 0)
                    {
                        s = reasonHeader[currentData + (2 * i)];
                        b = versionID[lastData + (2 * i)];
                        g = versionID[lastData + (2 * i) + 1];

                        f = (pathInstance[firstOptions + i] * sa / 255.0) / 255.0;

                        // The same alpha union and renormalisation as in the colour paths, so
                        // semi-transparent destinations keep a correct weight.
                        if (g != 0xFF)
                        {
                            ad = g / 255.0;
                            ad = ad + f - ad * f;
                            g = (byte)(ad * 255.0);
                            f = f / ad;
                        }

                        sd = 1.0 - f;

                        b = (byte)(b * sd + s * f);

                        versionID[lastData + (2 * i)] = b;
                        versionID[lastData + (2 * i) + 1] = g;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray fill packed as alpha in bits 8..15 and gray in bits 0..7, drawn into a
        /// gray-plus-alpha destination.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData, int pathInstance)
        {
            byte r, g;
            byte alpha = (byte)((reasonHeader >> 8) & 0xFF);
            byte gray = (byte)(reasonHeader & 0xFF);
            double f, sd, ad;

            for (int i = 0; i < colorInitialized; i++)
            {
                if (currentData[pathInstance + i] != 0)
                {
                    if (alpha != 0)
                    {
                        r = versionID[lastData + (2 * i)];
                        g = versionID[lastData + (2 * i) + 1];

                        f = (currentData[pathInstance + i] * alpha / 255.0) / 255.0;

                        if (g != 0xFF)
                        {
                            ad = g / 255.0;
                            ad = ad + f - ad * f;
                            g = (byte)(ad * 255.0);
                            f = f / ad;
                        }

                        sd = 1.0 - f;

                        r = (byte)(r * sd + gray * f);

                        versionID[lastData + (2 * i)] = r;
                        versionID[lastData + (2 * i) + 1] = g;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte source pixels into a 3-byte destination that has no alpha; the source
        /// alpha only weights the mix.
        /// </summary>
        internal override void BlendRgb(byte[] versionID, int lastData, int colorInitialized, byte[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
        {
            byte r, g, b, dr, dg, db, alpha;
            double a, sd;
            int i = 0;

            for (; i < colorInitialized; i++)
            {
                if (pathInstance[firstOptions + i] != 0)
                {
                    alpha = reasonHeader[currentData + (4 * i) + 3];

                    if (alpha != 0)
                    {
                        r = reasonHeader[currentData + (4 * i)];
                        g = reasonHeader[currentData + (4 * i) + 1];
                        b = reasonHeader[currentData + (4 * i) + 2];

                        dr = versionID[lastData + (3 * i)];
                        dg = versionID[lastData + (3 * i) + 1];
                        db = versionID[lastData + (3 * i) + 2];

                        a = (pathInstance[firstOptions + i] * alpha / 255.0) / 255.0;
                        sd = 1.0 - a;

                        db = (byte)(db * sd + b * a);
                        dg = (byte)(dg * sd + g * a);
                        dr = (byte)(dr * sd + r * a);

                        versionID[lastData + (3 * i)] = dr;
                        versionID[lastData + (3 * i) + 1] = dg;
                        versionID[lastData + (3 * i) + 2] = db;
                    }
                }
            }
        }

        /// <summary>
        /// Solid fill into a 3-byte opaque destination; the top byte of the packed colour is the
        /// alpha.
        /// </summary>
        internal override void BlendRgb(byte[] versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData, int pathInstance)
        {
            byte s, g, b;
            byte sourceAlpha = (byte)((reasonHeader >> 24) & 0xFF);
            byte red = (byte)((reasonHeader >> 16) & 0xFF);
            byte green = (byte)((reasonHeader >> 8) & 0xFF);
            byte source = (byte)(reasonHeader & 0xFF);
            double a, ad;

            for (int i = 0; i < colorInitialized; i++)
            {
                if (currentData[pathInstance + i] != 0)
                {
                    if (sourceAlpha != 0)
                    {

                        s = versionID[lastData + (3 * i)];
                        g = versionID[lastData + (3 * i) + 1];
                        b = versionID[lastData + (3 * i) + 2];

                        a = (currentData[pathInstance + i] * sourceAlpha / 255.0) / 255.0;
                        ad = 1.0 - a;

                        b = (byte)(b * ad + source * a);
                        g = (byte)(g * ad + green * a);
                        s = (byte)(s * ad + red * a);

                        versionID[lastData + (3 * i)] = s;
                        versionID[lastData + (3 * i) + 1] = g;
                        versionID[lastData + (3 * i) + 2] = b;
                    }
                }
            }
        }
    }
}
