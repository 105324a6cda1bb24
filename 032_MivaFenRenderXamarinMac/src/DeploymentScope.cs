/*
 * Blends source pixels onto a destination in place with a difference rule, using one coverage byte
 * per pixel. Overloads handle packed 32-bit ints and four-byte arrays, each taking either a source
 * array or one packed colour. Coverage below 255 first scales all four source bytes. Each colour
 * channel then becomes source plus destination minus twice the smaller of the two alpha-weighted
 * products, and alpha becomes the union of both alphas. Pixels with zero coverage, or whose scaled
 * alpha is zero, stay unchanged.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DeploymentScope : IconFactory
    {
        /// <summary>
        /// Blends addressDisposed packed ints from sessionList at nextOptions onto firstGenerator
        /// at childData, with coverage from currentNames at childManager. The source alpha, from
        /// bits 24-31, goes into h1, and the colour bytes from bits 16, 8 and 0 go into g1, f1 and
        /// e1.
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

                    // Every byte, alpha included, is scaled by coverage with (x * c + 255) >> 8,
                    // so coverage 128 turns 255 into 128. At coverage 255 the formula returns each
                    // value unchanged, so this branch only skips work.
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

                        // Each channel is S + D - 2*min(S*Da, D*Sa), rounded. Source 200 and
                        // destination 50, both opaque, give 250 - (25755 >> 8) = 250 - 100 = 150,
                        // their absolute difference.
                        r2 = (byte)(g1 + r2 - (((2 * System.Math.Min(g1 * a2, r2 * h1)) + 255) >> 8));
                        g2 = (byte)(f1 + g2 - (((2 * System.Math.Min(f1 * a2, g2 * h1)) + 255) >> 8));
                        b2 = (byte)(e1 + b2 - (((2 * System.Math.Min(e1 * a2, b2 * h1)) + 255) >> 8));
                        // Alpha is the rounded union Sa + Da - Sa*Da/255. Two opaque pixels give
                        // 510 - 255 = 255, while alpha 128 over 0 stays 128.
                        a2 = (byte)(h1 + a2 - ((h1 * a2 + 255) >> 8));

                        firstGenerator[childData + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form. sessionList is one packed colour with alpha in the top byte, applied
        /// across the span using coverage from nextOptions at currentNames.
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
                    // The colour is unpacked again on each pixel because the coverage step
                    // overwrites these locals. Unpacking once would let one pixel's scaling carry
                    // into the next.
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

                        r2 = (byte)(g1 + r2 - (((2 * System.Math.Min(g1 * a2, r2 * h1)) + 255) >> 8));
                        g2 = (byte)(f1 + g2 - (((2 * System.Math.Min(f1 * a2, g2 * h1)) + 255) >> 8));
                        b2 = (byte)(e1 + b2 - (((2 * System.Math.Min(e1 * a2, b2 * h1)) + 255) >> 8));
                        a2 = (byte)(h1 + a2 - ((h1 * a2 + 255) >> 8));

                        firstGenerator[childData + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form with red, green, blue and alpha per pixel in both arrays, pixel i at
        /// offset + 4*i.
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

                    // Coverage scales all four bytes, with the same rounding and the same
                    // unchanged result at 255.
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

                        // Same difference rule per channel, with a1 and a2 as the two alphas.
                        r2 = (byte)(r1 + r2 - (((2 * System.Math.Min(r1 * a2, r2 * a1)) + 255) >> 8));
                        g2 = (byte)(g1 + g2 - (((2 * System.Math.Min(g1 * a2, g2 * a1)) + 255) >> 8));
                        b2 = (byte)(b1 + b2 - (((2 * System.Math.Min(b1 * a2, b2 * a1)) + 255) >> 8));
                        a2 = (byte)(a1 + a2 - ((a1 * a2 + 255) >> 8));

                        // The result is written back in red, green, blue, alpha order.
                        firstGenerator[childData + (i * 4)] = r2;
                        firstGenerator[childData + (i * 4) + 1] = g2;
                        firstGenerator[childData + (i * 4) + 2] = b2;
                        firstGenerator[childData + (i * 4) + 3] = a2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour onto four-byte pixels. r1 gets bits 24-31 and is used as alpha below. g1,
        /// b1 and a1 get bits 16, 8 and 0 and are mixed into red, green and blue.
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
                    // These are re-extracted per pixel because the coverage scaling below
                    // overwrites them.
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

                    // r1, the top byte, gates the pixel: if it is zero after scaling, the pixel is
                    // skipped.
                    if (r1 != 0)
                    {
                        byte r2 = firstGenerator[childData + (i * 4)];       // r
                        byte g2 = firstGenerator[childData + (i * 4) + 1];   // g
                        byte b2 = firstGenerator[childData + (i * 4) + 2];   // b
                        byte a2 = firstGenerator[childData + (i * 4) + 3];   // a

                        // Red pairs with the bits 16-23 byte, green with bits 8-15 and blue with
                        // bits 0-7. r1 stands in as the source alpha in both the products and the
                        // alpha union.
                        r2 = (byte)(g1 + r2 - (((2 * System.Math.Min(g1 * a2, r2 * r1)) + 255) >> 8));
                        g2 = (byte)(b1 + g2 - (((2 * System.Math.Min(b1 * a2, g2 * r1)) + 255) >> 8));
                        b2 = (byte)(a1 + b2 - (((2 * System.Math.Min(a1 * a2, b2 * r1)) + 255) >> 8));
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
