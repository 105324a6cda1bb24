/*
 * Blends source pixels onto a destination in place with an exclusion rule, using one coverage byte
 * per pixel. Overloads handle packed ints or four-byte arrays, from either a source array or a
 * single packed colour. Coverage first scales all source bytes. Each colour channel then becomes
 * roughly S + D - 2*S*D/255, and alpha becomes the union of both alphas. Pixels with zero
 * coverage, or a source alpha that scales to zero, are skipped.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DeviceEditor : IconFactory
    {
        /// <summary>
        /// Blends addressDisposed packed ints from sessionList at nextOptions onto firstGenerator
        /// at childData, with coverage bytes from currentNames at childManager. h1 holds the source
        /// alpha from bits 24-31.
        /// </summary>
        internal override void ReplaceSelection(
            int[] firstGenerator,
            int childData,
            int addressDisposed,
            int[] sessionList,
            int nextOptions,
            byte[] currentNames,
            int childManager)
        {
            int i = 0;

            for (; i < addressDisposed; i++)
            {
                if (currentNames[childManager + i] != 0)
                {
                    byte h1 = (byte)((sessionList[nextOptions + i] >> 24) & 0xFF);
                    byte g1 = (byte)((sessionList[nextOptions + i] >> 16) & 0xFF);
                    byte f1 = (byte)((sessionList[nextOptions + i] >> 8) & 0xFF);
                    byte e1 = (byte)((sessionList[nextOptions + i]) & 0xFF);

                    // Coverage below 255 scales every source byte by (x * c + 255) >> 8. At 255
                    // that formula would leave each byte as it is.
                    if (currentNames[childManager + i] < 255)
                    {
                        g1 = (byte)((((g1 * currentNames[childManager + i]) + 255) >> 8));
                        f1 = (byte)((((f1 * currentNames[childManager + i]) + 255) >> 8));
                        e1 = (byte)((((e1 * currentNames[childManager + i]) + 255) >> 8));
                        h1 = (byte)((((h1 * currentNames[childManager + i]) + 255) >> 8));
                    }

                    if (h1 != 0)
                    {
                        byte a2 = (byte)((firstGenerator[childData + i] >> 24) & 0xFF);
                        byte r2 = (byte)((firstGenerator[childData + i] >> 16) & 0xFF);
                        byte g2 = (byte)((firstGenerator[childData + i] >> 8) & 0xFF);
                        byte b2 = (byte)((firstGenerator[childData + i]) & 0xFF);

                        // a2H and h1H are the complements of the destination and source alphas.
                        byte a2H = (byte)(255 - a2);
                        byte h1H = (byte)(255 - h1);

                        // The alpha terms cancel. S*Da + S*(255-Da) is 255*S and D*Sa + D*(255-Sa)
                        // is 255*D, so the sum is 255*(S+D) - 2*S*D, rounded by +255 >> 8. Source
                        // 200 over destination 50 gives (63750 - 20000 + 255) >> 8 = 171. The sum
                        // runs from 0 to 65025, so the result always fits a byte.
                        r2 = (byte)((g1 * a2 + r2 * h1 - (2 * g1 * r2) + g1 * a2H + r2 * h1H + 255) >> 8);
                        g2 = (byte)((f1 * a2 + g2 * h1 - (2 * f1 * g2) + f1 * a2H + g2 * h1H + 255) >> 8);
                        b2 = (byte)((e1 * a2 + b2 * h1 - (2 * e1 * b2) + e1 * a2H + b2 * h1H + 255) >> 8);
                        // Alpha is the rounded union Sa + Da - Sa*Da/255.
                        a2 = (byte)(h1 + a2 - ((h1 * a2 + 255) >> 8));

                        firstGenerator[childData + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the same blend over packed ints, with coverage from nextOptions at
        /// currentNames.
        /// </summary>
        internal override void ReplaceSelection(
            int[] firstGenerator,
            int childData,
            int addressDisposed,
            int sessionList,
            byte[] nextOptions,
            int currentNames)
        {
            int i = 0;

            for (; i < addressDisposed; i++)
            {
                if (nextOptions[currentNames + i] != 0)
                {
                    // The colour is unpacked on every pixel because the coverage scaling
                    // overwrites these locals.
                    byte h1 = (byte)((sessionList >> 24) & 0xFF);
                    byte g1 = (byte)((sessionList >> 16) & 0xFF);
                    byte f1 = (byte)((sessionList >> 8) & 0xFF);
                    byte e1 = (byte)((sessionList) & 0xFF);

                    if (nextOptions[currentNames + i] < 255)
                    {
                        g1 = (byte)((((g1 * nextOptions[currentNames + i]) + 255) >> 8));
                        f1 = (byte)((((f1 * nextOptions[currentNames + i]) + 255) >> 8));
                        e1 = (byte)((((e1 * nextOptions[currentNames + i]) + 255) >> 8));
                        h1 = (byte)((((h1 * nextOptions[currentNames + i]) + 255) >> 8));
                    }

                    if (h1 != 0)
                    {
                        byte a2 = (byte)((firstGenerator[childData + i] >> 24) & 0xFF);
                        byte r2 = (byte)((firstGenerator[childData + i] >> 16) & 0xFF);
                        byte g2 = (byte)((firstGenerator[childData + i] >> 8) & 0xFF);
                        byte b2 = (byte)((firstGenerator[childData + i]) & 0xFF);

                        byte a2H = (byte)(255 - a2);
                        byte h1H = (byte)(255 - h1);

                        // Same exclusion sum as the per-pixel form. The colour result depends on
                        // the alphas only through the coverage scaling and the zero check.
                        r2 = (byte)((g1 * a2 + r2 * h1 - (2 * g1 * r2) + g1 * a2H + r2 * h1H + 255) >> 8);
                        g2 = (byte)((f1 * a2 + g2 * h1 - (2 * f1 * g2) + f1 * a2H + g2 * h1H + 255) >> 8);
                        b2 = (byte)((e1 * a2 + b2 * h1 - (2 * e1 * b2) + e1 * a2H + b2 * h1H + 255) >> 8);
                        a2 = (byte)(h1 + a2 - ((h1 * a2 + 255) >> 8));

                        firstGenerator[childData + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form, red, green, blue, alpha per pixel in both arrays, pixel i at offset +
        /// 4*i.
        /// </summary>
        internal override void ReplaceSelection(
            byte[] firstGenerator,
            int childData,
            int addressDisposed,
            byte[] sessionList,
            int nextOptions,
            byte[] currentNames,
            int childManager)
        {
            int i = 0;

            for (; i < addressDisposed; i++)
            {
                if (currentNames[childManager + i] != 0)
                {
                    byte r1 = sessionList[nextOptions + (i * 4)];       // r
                    byte g1 = sessionList[nextOptions + (i * 4) + 1];   // g
                    byte b1 = sessionList[nextOptions + (i * 4) + 2];   // b
                    byte a1 = sessionList[nextOptions + (i * 4) + 3];   // a

                    if (currentNames[childManager + i] < 255)
                    {
                        r1 = (byte)((((r1 * currentNames[childManager + i]) + 255) >> 8));
                        g1 = (byte)((((g1 * currentNames[childManager + i]) + 255) >> 8));
                        b1 = (byte)((((b1 * currentNames[childManager + i]) + 255) >> 8));
                        a1 = (byte)((((a1 * currentNames[childManager + i]) + 255) >> 8));
                    }

                    if (a1 != 0)
                    {
                        byte r2 = firstGenerator[childData + (i * 4)];       // r
                        byte g2 = firstGenerator[childData + (i * 4) + 1];   // g
                        byte b2 = firstGenerator[childData + (i * 4) + 2];   // b
                        byte a2 = firstGenerator[childData + (i * 4) + 3];   // a

                        byte a2H = (byte)(255 - a2);
                        byte a1H = (byte)(255 - a1);

                        // Exclusion per channel, 255*(S+D) - 2*S*D rounded down by 8 bits. Source
                        // 255 over destination 0 gives (65025 + 255) >> 8 = 255.
                        r2 = (byte)((r1 * a2 + r2 * a1 - (2 * r1 * r2) + r1 * a2H + r2 * a1H + 255) >> 8);
                        g2 = (byte)((g1 * a2 + g2 * a1 - (2 * g1 * g2) + g1 * a2H + g2 * a1H + 255) >> 8);
                        b2 = (byte)((b1 * a2 + b2 * a1 - (2 * b1 * b2) + b1 * a2H + b2 * a1H + 255) >> 8);
                        a2 = (byte)(a1 + a2 - ((a1 * a2 + 255) >> 8));

                        // The result is stored in red, green, blue, alpha order.
                        firstGenerator[childData + (i * 4)] = r2;
                        firstGenerator[childData + (i * 4) + 1] = g2;
                        firstGenerator[childData + (i * 4) + 2] = b2;
                        firstGenerator[childData + (i * 4) + 3] = a2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour onto four-byte pixels. r1 takes bits 24-31 and serves as alpha, while g1,
        /// b1 and a1 take bits 16, 8 and 0 and mix into red, green and blue.
        /// </summary>
        internal override void ReplaceSelection(
            byte[] firstGenerator,
            int childData,
            int addressDisposed,
            int sessionList,
            byte[] nextOptions,
            int currentNames)
        {
            int i = 0;

            for (; i < addressDisposed; i++)
            {
                if (nextOptions[currentNames + i] != 0)
                {
                    // These are re-read per pixel because coverage scaling overwrites them.
                    byte r1 = (byte)((sessionList >> 24) & 0xFF);
                    byte g1 = (byte)((sessionList >> 16) & 0xFF);
                    byte b1 = (byte)((sessionList >> 8) & 0xFF);
                    byte a1 = (byte)((sessionList) & 0xFF);

                    if (nextOptions[currentNames + i] < 255)
                    {
                        g1 = (byte)((((g1 * nextOptions[currentNames + i]) + 255) >> 8));
                        b1 = (byte)((((b1 * nextOptions[currentNames + i]) + 255) >> 8));
                        a1 = (byte)((((a1 * nextOptions[currentNames + i]) + 255) >> 8));
                        r1 = (byte)((((r1 * nextOptions[currentNames + i]) + 255) >> 8));
                    }

                    if (r1 != 0)
                    {
                        byte r2 = firstGenerator[childData + (i * 4)];       // r
                        byte g2 = firstGenerator[childData + (i * 4) + 1];   // g
                        byte b2 = firstGenerator[childData + (i * 4) + 2];   // b
                        byte a2 = firstGenerator[childData + (i * 4) + 3];   // a

                        byte a2H = (byte)(255 - a2);
                        byte r1H = (byte)(255 - r1);

                        // Red pairs with the bits 16-23 byte, green with bits 8-15 and blue with
                        // bits 0-7. r1 acts as the source alpha in the zero check and the alpha
                        // union.
                        r2 = (byte)((g1 * a2 + r2 * r1 - (2 * g1 * r2) + g1 * a2H + r2 * r1H + 255) >> 8);
                        g2 = (byte)((b1 * a2 + g2 * r1 - (2 * b1 * g2) + b1 * a2H + g2 * r1H + 255) >> 8);
                        b2 = (byte)((a1 * a2 + b2 * r1 - (2 * a1 * b2) + a1 * a2H + b2 * r1H + 255) >> 8);
                        a2 = (byte)(r1 + a2 - ((r1 * a2 + 255) >> 8));

                        firstGenerator[childData + (i * 4)] = r2;
                        firstGenerator[childData + (i * 4) + 1] = g2;
                        firstGenerator[childData + (i * 4) + 2] = b2;
                        firstGenerator[childData + (i * 4) + 3] = a2;
                    }
                }
            }
        }
    }
}
