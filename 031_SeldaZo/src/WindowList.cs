/*
 * Blends sources into destination buffers in place using straight-color source-over in floating
 * point, overriding every member of the compositing base class. For each pixel, the source alpha
 * is multiplied by a coverage byte. If the destination is not opaque, the combined alpha is
 * computed first and the source weight is divided by it. Each channel then becomes a weighted mean
 * of destination and source, truncated to a byte. The buffer layouts are the same as in
 * AspectResolver.
 */
namespace SeldaZo
{
    internal class WindowList : MenuItemContext
    {
        /// <summary>
        /// Array form over packed ARGB ints. Coverage is not tested separately: a coverage of 0
        /// yields Ca = (0 + 255) &gt;&gt; 8 = 0, and the pixel is skipped.
        /// </summary>
        internal override void QuoteSymbol(int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            byte a, r, g, b, Ca, G, R, B;
            for (int i = 0; i < valuesAvailable; i++)
            {

                Ca = (byte)(((colorHandle[timerDisposed + i] >> 24 & 0xFF) * activePath[rootHandler + i] + 0xFF) >> 8);
                if (Ca != 0)
                {
                    // Ca reaches 255 only when source alpha and coverage are both 255 (255*255 +
                    // 255 = 65280). In that case the source pixel, already opaque, is copied
                    // whole.
                    if (Ca == 0xFF)
                        userDataAvailable[userDataInitialized + i] = colorHandle[timerDisposed + i];
                    else
                    {
                        R = (byte)(colorHandle[timerDisposed + i] >> 16 & 0xFF);
                        G = (byte)(colorHandle[timerDisposed + i] >> 8 & 0xFF);
                        B = (byte)(colorHandle[timerDisposed + i] & 0xFF);

                        a = (byte)(userDataAvailable[userDataInitialized + i] >> 24 & 0xFF);
                        r = (byte)(userDataAvailable[userDataInitialized + i] >> 16 & 0xFF);
                        g = (byte)(userDataAvailable[userDataInitialized + i] >> 8 & 0xFF);
                        b = (byte)(userDataAvailable[userDataInitialized + i] & 0xFF);

                        // Cs is the effective source alpha as a fraction. For an opaque
                        // destination it is used unchanged, because the result alpha stays 255.
                        double Cs = (double)Ca / 255d;
                        // Takes the union of the two alphas, then re-expresses the source weight
                        // as its share of that union. Since Cb >= Cs > 0, the division is defined
                        // and Cs stays within 0..1. Example: a = 128 and Ca = 128 give Cb ≈ 0.752,
                        // a = 191 and Cs ≈ 0.668. With a = 0, Cb equals Cs, so Cs becomes 1 and
                        // the old destination color is dropped.
                        if (a != 0xFF)
                        {
                            double Cb = (double)a / 255d;
                            Cb = Cb + Cs - Cb * Cs;
                            a = (byte)(Cb * 255d);
                            // After this division the mix below equals (S*Sa + D*Da*(1 - Sa)) /
                            // Cb, because Cb - Sa = Da*(1 - Sa).
                            Cs = Cs / Cb;
                        }

                        // Each channel is a weighted mean of the old and new color with weights
                        // summing to 1, so it stays within 0..255. The byte cast truncates, e.g.
                        // 127.9 becomes 127.
                        double iCs = 1d - Cs;
                        b = (byte)(b * iCs + B * Cs);
                        g = (byte)(g * iCs + G * Cs);
                        r = (byte)(r * iCs + R * Cs);

                        // Repacked with alpha in the top byte, matching how it was read.
                        userDataAvailable[userDataInitialized + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form. R, G and B are unpacked once before the loop because nothing in the
        /// loop changes them; only Ca depends on each pixel's coverage.
        /// </summary>
        internal override void QuoteSymbol(int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte a, r, g, b, Ca;
            byte R = (byte)(colorHandle >> 16 & 0xFF);
            byte G = (byte)(colorHandle >> 8 & 0xFF);
            byte B = (byte)(colorHandle & 0xFF);
            for (int i = 0; i < valuesAvailable; i++)
            {
                Ca = (byte)(((byte)(colorHandle >> 24 & 0xFF)) * timerDisposed[activePath + i] + 0xFF >> 8);
                if (Ca != 0)
                {
                    // An effective alpha of 255 means the color's own alpha is 255, so writing
                    // colorHandle unchanged is the blend result.
                    if (Ca == 0xFF)
                        userDataAvailable[userDataInitialized + i] = colorHandle;
                    else
                    {
                        a = (byte)(userDataAvailable[userDataInitialized + i] >> 24 & 0xFF);
                        r = (byte)(userDataAvailable[userDataInitialized + i] >> 16 & 0xFF);
                        g = (byte)(userDataAvailable[userDataInitialized + i] >> 8 & 0xFF);
                        b = (byte)(userDataAvailable[userDataInitialized + i] & 0xFF);

                        double Cs = (double)Ca / 255d;
                        if (a != 0xFF)
                        {
                            double Cb = (double)a / 255d;
                            Cb = Cb + Cs - Cb * Cs;
                            a = (byte)(Cb * 255d);
                            Cs = Cs / Cb;
                        }

                        double iCs = 1d - Cs;
                        b = (byte)(b * iCs + B * Cs);
                        g = (byte)(g * iCs + G * Cs);
                        r = (byte)(r * iCs + R * Cs);

                        userDataAvailable[userDataInitialized + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte R, G, B, A form. Coverage and source alpha are combined in double precision as
        /// coverage * Ca / 65025 instead of the integer shift. There is no opaque shortcut, so even
        /// full coverage goes through the blend.
        /// </summary>
        internal override void QuoteSymbol(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            byte a, r, g, b, Ca, G, R, B;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] != 0)
                {
                    Ca = colorHandle[timerDisposed + 4 * i + 3];
                    if (Ca != 0)
                    {
                        R = colorHandle[timerDisposed + 4 * i];
                        G = colorHandle[timerDisposed + 4 * i + 1];
                        B = colorHandle[timerDisposed + 4 * i + 2];

                        r = userDataAvailable[userDataInitialized + 4 * i];
                        g = userDataAvailable[userDataInitialized + 4 * i + 1];
                        b = userDataAvailable[userDataInitialized + 4 * i + 2];
                        a = userDataAvailable[userDataInitialized + 4 * i + 3];

                        // Example: coverage 128 and source alpha 255 give Cs = 32640 / 65025 ≈
                        // 0.502.
                        double Cs = (double)activePath[rootHandler + i] * (double)Ca / 255d / 255d;
                        if (a != 0xFF)
                        {
                            double Cb = (double)a / 255d;
                            Cb = Cb + Cs - Cb * Cs;
                            a = (byte)(Cb * 255d);
                            Cs = Cs / Cb;
                        }

                        double iCs = 1d - Cs;
                        b = (byte)(b * iCs + B * Cs);
                        g = (byte)(g * iCs + G * Cs);
                        r = (byte)(r * iCs + R * Cs);

                        userDataAvailable[userDataInitialized + 4 * i] = r;
                        userDataAvailable[userDataInitialized + 4 * i + 1] = g;
                        userDataAvailable[userDataInitialized + 4 * i + 2] = b;
                        userDataAvailable[userDataInitialized + 4 * i + 3] = a;
                    }
                }
            }
        }


        /// <summary>
        /// Single-color 4-byte form. Its opaque shortcut writes R, G, B and an alpha of 255
        /// straight into the pixel.
        /// </summary>
        internal override void QuoteSymbol(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte a, r, g, b, Ca;
            byte R = (byte)(colorHandle >> 16 & 0xFF);
            byte G = (byte)(colorHandle >> 8 & 0xFF);
            byte B = (byte)(colorHandle & 0xFF);

            for (int i = 0; i < valuesAvailable; i++)
            {

                if (timerDisposed[activePath + i] != 0)
                {
                    Ca = (byte)(colorHandle >> 24 & 0xFF);
                    if (Ca != 0)
                    {
                        // Integer scaling as in the packed forms. Only full alpha with full
                        // coverage yields 255 here.
                        Ca = (byte)(Ca * timerDisposed[activePath + i] + 0xFF >> 8);
                        if (Ca == 0xFF)
                        {
                            userDataAvailable[userDataInitialized + 4 * i] = R;
                            userDataAvailable[userDataInitialized + 4 * i + 1] = G;
                            userDataAvailable[userDataInitialized + 4 * i + 2] = B;
                            userDataAvailable[userDataInitialized + 4 * i + 3] = Ca;
                        }
                        else
                        {
                            r = userDataAvailable[userDataInitialized + 4 * i];
                            g = userDataAvailable[userDataInitialized + 4 * i + 1];
                            b = userDataAvailable[userDataInitialized + 4 * i + 2];
                            a = userDataAvailable[userDataInitialized + 4 * i + 3];

                            double Cs = (double)Ca / 255d;
                            if (a != 0xFF)
                            {
                                double Cb = (double)a / 255d;
                                Cb = Cb + Cs - Cb * Cs;
                                a = (byte)(Cb * 255d);
                                Cs = Cs / Cb;
                            }

                            double iCs = 1d - Cs;
                            b = (byte)(b * iCs + B * Cs);
                            g = (byte)(g * iCs + G * Cs);
                            r = (byte)(r * iCs + R * Cs);

                            userDataAvailable[userDataInitialized + 4 * i] = r;
                            userDataAvailable[userDataInitialized + 4 * i + 1] = g;
                            userDataAvailable[userDataInitialized + 4 * i + 2] = b;
                            userDataAvailable[userDataInitialized + 4 * i + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a one-byte channel destination with a 2-byte value-and-alpha source. The
        /// destination has no alpha, so the result is a plain mix a * (1 - Cs) + R * Cs with no
        /// union step.
        /// </summary>
        internal override void CloneMenu(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            byte a, R, Ca;
            for (int i = 0; i < valuesAvailable; i++)
            {

                if (activePath[rootHandler + i] != 0)
                {
                    Ca = colorHandle[timerDisposed + 2 * i + 1];
                    if (Ca != 0)
                    {
                        R = colorHandle[timerDisposed + 2 * i];

                        a = userDataAvailable[userDataInitialized + i];

                        double Cs = (double)activePath[rootHandler + i] * (double)Ca / 255d / 255d;
                        double iCs = 1d - Cs;
                        // Example: coverage 128, source alpha 255, R = 40 and a = 90 give Cs ≈
                        // 0.502 and 44.8 + 20.1 ≈ 64.9, which truncates to 64.
                        a = (byte)(a * iCs + R * Cs);

                        userDataAvailable[userDataInitialized + i] = a;
                    }

                }
            }
        }

        /// <summary>
        /// Single-color form of the channel mix. R holds bits 8-15 of colorHandle and serves as the
        /// alpha; B holds bits 0-7 and is the value blended in. A zero R skips every pixel.
        /// </summary>
        internal override void CloneMenu(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte a, Ca;
            byte R = (byte)(colorHandle >> 8 & 0xFF);
            byte B = (byte)(colorHandle & 0xFF);

            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] != 0 && R != 0)
                {
                    a = userDataAvailable[userDataInitialized + i];

                    double Cs = (double)timerDisposed[activePath + i] * (double)R / 255d / 255d;
                    double iCs = 1d - Cs;
                    a = (byte)(a * iCs + B * Cs);

                    userDataAvailable[userDataInitialized + i] = a;
                }
            }
        }

        /// <summary>
        /// Blends into a 2-byte destination (value, then alpha) from a 2-byte source laid out the
        /// same way. It uses the same alpha-union step as the color forms, so the destination alpha
        /// is updated too.
        /// </summary>
        internal override void BatchBuild(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            byte g, a, Cr, Ca;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] != 0)
                {
                    Ca = colorHandle[timerDisposed + 2 * i + 1];
                    if (Ca != 0)
                    {
                        Cr = colorHandle[timerDisposed + 2 * i];

                        g = userDataAvailable[userDataInitialized + 2 * i];
                        a = userDataAvailable[userDataInitialized + 2 * i + 1];

                        double Cs = (double)activePath[rootHandler + i] * (double)Ca / 255d / 255d;
                        if (a != 0xFF)
                        {
                            double Cb = (double)a / 255d;
                            Cb = Cb + Cs - Cb * Cs;
                            a = (byte)(Cb * 255d);
                            Cs = Cs / Cb;
                        }

                        double iCs = 1d - Cs;
                        g = (byte)(g * iCs + Cr * Cs);

                        userDataAvailable[userDataInitialized + 2 * i] = g;
                        userDataAvailable[userDataInitialized + 2 * i + 1] = a;
                    }

                }
            }
        }

        /// <summary>
        /// Single-color 2-byte form: alpha comes from bits 8-15 of colorHandle (held in R) and the
        /// value from bits 0-7 (held in B).
        /// </summary>
        internal override void BatchBuild(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte g, a;
            byte R = (byte)(colorHandle >> 8 & 0xFF);
            byte B = (byte)(colorHandle & 0xFF);
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] != 0 && R != 0)
                {
                    g = userDataAvailable[userDataInitialized + 2 * i];
                    a = userDataAvailable[userDataInitialized + 2 * i + 1];

                    double Cs = (double)timerDisposed[activePath + i] * (double)R / 255d / 255d;
                    if (a != 0xFF)
                    {
                        double Cb = (double)a / 255d;
                        Cb = Cb + Cs - Cb * Cs;
                        a = (byte)(Cb * 255d);
                        Cs = Cs / Cb;
                    }

                    double iCs = 1d - Cs;
                    g = (byte)(g * iCs + B * Cs);

                    userDataAvailable[userDataInitialized + 2 * i] = g;
                    userDataAvailable[userDataInitialized + 2 * i + 1] = a;
                }
            }
        }

        /// <summary>
        /// The 3-byte R, G, B destination is treated as opaque. Each channel is a plain mix
        /// weighted by coverage times source alpha over 65025, and no alpha is stored.
        /// </summary>
        internal override void SortOutline(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            byte b, r, g, Ca, R, G, B;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] != 0)
                {
                    Ca = colorHandle[timerDisposed + 4 * i + 3];
                    if (Ca != 0)
                    {
                        R = colorHandle[timerDisposed + 4 * i];
                        G = colorHandle[timerDisposed + 4 * i + 1];
                        B = colorHandle[timerDisposed + 4 * i + 2];

                        r = userDataAvailable[userDataInitialized + 3 * i];
                        g = userDataAvailable[userDataInitialized + 3 * i + 1];
                        b = userDataAvailable[userDataInitialized + 3 * i + 2];

                        double lCs = (double)activePath[rootHandler + i] * (double)Ca / 255d / 255d;
                        double iCs = 1d - lCs;
                        b = (byte)(b * iCs + B * lCs);
                        g = (byte)(g * iCs + G * lCs);
                        r = (byte)(r * iCs + R * lCs);

                        userDataAvailable[userDataInitialized + 3 * i] = r;
                        userDataAvailable[userDataInitialized + 3 * i + 1] = g;
                        userDataAvailable[userDataInitialized + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color 3-byte form. The bytes of colorHandle are named from the top down: R (bits
        /// 24-31) is the alpha weight, and G, B and A are the red, green and blue values mixed into
        /// r, g and b.
        /// </summary>
        internal override void SortOutline(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte r, g, b;
            byte R = (byte)(colorHandle >> 24 & 0xFF);
            byte G = (byte)(colorHandle >> 16 & 0xFF);
            byte B = (byte)(colorHandle >> 8 & 0xFF);
            byte A = (byte)(colorHandle & 0xFF);

            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] != 0 && R != 0)
                {
                    r = userDataAvailable[userDataInitialized + 3 * i];
                    g = userDataAvailable[userDataInitialized + 3 * i + 1];
                    b = userDataAvailable[userDataInitialized + 3 * i + 2];

                    // In this method iCs holds the source weight and Cs its complement, the
                    // reverse of their roles in the other overloads.
                    double iCs = (double)timerDisposed[activePath + i] * (double)R / 255d / 255d;
                    double Cs = 1d - iCs;
                    b = (byte)(b * Cs + A * iCs);
                    g = (byte)(g * Cs + B * iCs);
                    r = (byte)(r * Cs + G * iCs);

                    userDataAvailable[userDataInitialized + 3 * i] = r;
                    userDataAvailable[userDataInitialized + 3 * i + 1] = g;
                    userDataAvailable[userDataInitialized + 3 * i + 2] = b;
                }
            }
        }
    }
}
