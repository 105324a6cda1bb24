/*
 * Applies a color-burn blend to a span of pixels, using the same pixel layouts and parameter
 * shapes as the other ServerTable subclass shown. Each method scales the source alpha by a
 * per-pixel coverage byte with (a*c+255)>>8 and skips pixels where that comes out zero. Each
 * channel is then worked in integers scaled by 255. When sc*Da+dc*Sa is at most Sa*Da, the result
 * is sc*(255-Da)+dc*(255-Sa). Otherwise Sa*(sc*Da+dc*Sa-Sa*Da)/sc plus 255 is added, and the sum
 * is shifted right by 8. Where the destination has alpha, its new alpha is the union Sa+Da-Sa*Da;
 * forms without destination alpha fix it at 255.
 */
namespace MivaFen.Render.Mono
{
    using System;

    class PackageTable : ServerTable
    {
        public PackageTable()
        {

        }

        /// <summary>
        /// Packed-int span with alpha in bits 24-31 on both sides, but the locals are named out of
        /// step with that layout. red1 and blue2 hold the source and destination alphas.
        /// green1/green2, blue1/red2 and alpha1/alpha2 pair up as the red, green and blue channels.
        /// </summary>
        internal override void SortPane(Int32[] activeUserData, int generatorHandle, int filterList, Int32[] optionsToken, int uriMap, Byte[] rootVersion, int syncObjectCount)
        {
            byte blue1;
            byte green1;
            byte red1;
            byte alpha1;
            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;

            for (int i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    red1 = (byte)((optionsToken[uriMap + i] >> 24) & 0xFF);
                    green1 = (byte)((optionsToken[uriMap + i] >> 16) & 0xFF);
                    blue1 = (byte)((optionsToken[uriMap + i] >> 8) & 0xFF);
                    alpha1 = (byte)(optionsToken[uriMap + i] & 0xFF);

                    // Only the alpha is scaled by coverage. At coverage 255, (a*255+255)>>8
                    // returns a unchanged, so that case is skipped. For alpha 100 at coverage 128,
                    // it gives 13055>>8 = 50.
                    if (rootVersion[syncObjectCount + i] < 255)
                    {
                        red1 = (byte)((red1 * rootVersion[syncObjectCount + i] + 255) >> 8);
                    }

                    if (red1 != 0)
                    {
                        blue2 = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xFF);
                        green2 = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xFF);
                        red2 = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xFF);
                        alpha2 = (byte)(activeUserData[generatorHandle + i] & 0xFF);

                        // neg_sa is 255 minus the destination alpha, and neg_da is 255 minus the
                        // source alpha. The first branch below is therefore source*(255-Da) +
                        // destination*(255-Sa).
                        byte neg_sa = (byte)(255 - blue2);
                        byte neg_da = (byte)(255 - red1);

                        // The *_src products are destination channel times source alpha, and the
                        // *_dst products are source channel times destination alpha. addend is
                        // Sa*Da, and all of these stay within 0..65025.
                        int blue_src = green2 * red1, green_src = red2 * red1, red_src = alpha2 * red1;
                        int blue_dst = green1 * blue2, green_dst = blue1 * blue2, red_dst = alpha1 * blue2;
                        int addend = red1 * blue2;

                        // The zero test on the source channel keeps the division from running on
                        // zero, and Math.Min caps that branch so the shift yields at most 255.
                        // Example with both alphas 255, source 128 and destination 200:
                        // 32640+51000 exceeds 65025, so 255*18615/128 = 37084; adding 255 gives
                        // 37339, and >>8 gives 145. With destination 64 instead, 48960 takes the
                        // first branch, which is 0 for opaque pixels.
                        green2 = (byte)(((green1 == 0 || blue_dst + blue_src <= addend) ? green1 * neg_sa + green2 * neg_da : System.Math.Min(red1 * (blue_dst + blue_src - addend) / green1 + green1 * neg_sa + green2 * neg_da + 255, 0xffff)) >> 8);
                        red2 = (byte)(((blue1 == 0 || green_dst + green_src <= addend) ? blue1 * neg_sa + red2 * neg_da : System.Math.Min(red1 * (green_dst + green_src - addend) / blue1 + blue1 * neg_sa + red2 * neg_da + 255, 0xffff)) >> 8);
                        alpha2 = (byte)(((alpha1 == 0 || red_dst + red_src <= addend) ? alpha1 * neg_sa + alpha2 * neg_da : System.Math.Min(red1 * (red_dst + red_src - addend) / alpha1 + alpha1 * neg_sa + alpha2 * neg_da + 255, 0xffff)) >> 8);
                        // Union alpha Sa+Da-((Sa*Da+255)>>8). Two alphas of 128 give 128+128-64 =
                        // 192, and an opaque side always gives 255.
                        blue2 = (byte)(red1 + blue2 - ((red1 * blue2 + 255) >> 8));

                        activeUserData[generatorHandle + i] = (blue2 << 24) + (green2 << 16) + (red2 << 8) + alpha2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form: optionsToken packs alpha in bits 24-31 above red, green and blue. The color
        /// bytes are unpacked once, while the alpha is reloaded into red for each pixel because
        /// coverage scaling overwrites it.
        /// </summary>
        internal override void SortPane(Int32[] activeUserData, int generatorHandle, int filterList, Int32 optionsToken, Byte[] uriMap, Int32 rootVersion)
        {
            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;
            byte red;

            byte green = (byte)((optionsToken >> 16) & 0xFF);
            byte blue = (byte)((optionsToken >> 8) & 0xFF);
            byte alpha = (byte)(optionsToken & 0xFF);

            for (int i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0)
                {
                    red = (byte)((optionsToken >> 24) & 0xFF);

                    if (uriMap[rootVersion + i] < 255)
                    {
                        red = (byte)((red * uriMap[rootVersion + i] + 255) >> 8);
                    }

                    if (red != 0)
                    {
                        blue2 = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xFF);
                        green2 = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xFF);
                        red2 = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xFF);
                        alpha2 = (byte)(activeUserData[generatorHandle + i] & 0xFF);

                        byte neg_sa = (byte)(255 - blue2);
                        byte neg_da = (byte)(255 - red);

                        int blue_src = green2 * red, green_src = red2 * red, red_src = alpha2 * red;
                        int blue_dst = green * blue2, green_dst = blue * blue2, red_dst = alpha * blue2;
                        int addend = red * blue2;

                        // Same branch rule as the array form, with green, blue and alpha serving
                        // as the source red, green and blue.
                        green2 = (byte)(((green == 0 || blue_dst + blue_src <= addend) ? green * neg_sa + green2 * neg_da : System.Math.Min(red * (blue_dst + blue_src - addend) / green + green * neg_sa + green2 * neg_da + 255, 0xffff)) >> 8);
                        red2 = (byte)(((blue == 0 || green_dst + green_src <= addend) ? blue * neg_sa + red2 * neg_da : System.Math.Min(red * (green_dst + green_src - addend) / blue + blue * neg_sa + red2 * neg_da + 255, 0xffff)) >> 8);
                        alpha2 = (byte)(((alpha == 0 || red_dst + red_src <= addend) ? alpha * neg_sa + alpha2 * neg_da : System.Math.Min(red * (red_dst + red_src - addend) / alpha + alpha * neg_sa + alpha2 * neg_da + 255, 0xffff)) >> 8);
                        blue2 = (byte)(red + blue2 - ((red * blue2 + 255) >> 8));

                        activeUserData[generatorHandle + i] = (blue2 << 24) + (green2 << 16) + (red2 << 8) + alpha2;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte red, green, blue, alpha span. red2 reads the destination alpha at +3, and
        /// green2, blue2 and alpha2 read bytes 0, 1 and 2. Each of those is blended with the source
        /// byte at the same position.
        /// </summary>
        internal override void SortPane(Byte[] activeUserData, int generatorHandle, int filterList, Byte[] optionsToken, int uriMap, Byte[] rootVersion, int syncObjectCount)
        {
            byte blue1;
            byte green1;
            byte red1;
            byte alpha1;
            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;

            for (int i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    red1 = optionsToken[uriMap + 4 * i];
                    green1 = optionsToken[uriMap + 4 * i + 1];
                    blue1 = optionsToken[uriMap + 4 * i + 2];
                    alpha1 = optionsToken[uriMap + 4 * i + 3];

                    if (rootVersion[syncObjectCount + i] < 255)
                    {
                        alpha1 = (byte)((alpha1 * rootVersion[syncObjectCount + i] + 255) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red2 = activeUserData[generatorHandle + 4 * i + 3];
                        green2 = activeUserData[generatorHandle + 4 * i];
                        blue2 = activeUserData[generatorHandle + 4 * i + 1];
                        alpha2 = activeUserData[generatorHandle + 4 * i + 2];

                        // neg_sa is 255 minus the destination alpha, and neg_da is 255 minus the
                        // coverage-scaled source alpha.
                        byte neg_sa = (byte)(255 - red2);
                        byte neg_da = (byte)(255 - alpha1);

                        int blue_src = blue2 * alpha1, green_src = alpha2 * alpha1, red_src = green2 * alpha1;
                        int blue_dst = green1 * red2, green_dst = blue1 * red2, red_dst = red1 * red2;
                        int addend = alpha1 * red2;

                        blue2 = (byte)(((green1 == 0 || blue_dst + blue_src <= addend) ? green1 * neg_sa + blue2 * neg_da : System.Math.Min(alpha1 * (blue_dst + blue_src - addend) / green1 + green1 * neg_sa + blue2 * neg_da + 255, 0xffff)) >> 8);
                        alpha2 = (byte)(((blue1 == 0 || green_dst + green_src <= addend) ? blue1 * neg_sa + alpha2 * neg_da : System.Math.Min(alpha1 * (green_dst + green_src - addend) / blue1 + blue1 * neg_sa + alpha2 * neg_da + 255, 0xffff)) >> 8);
                        green2 = (byte)(((red1 == 0 || red_dst + red_src <= addend) ? red1 * neg_sa + green2 * neg_da : System.Math.Min(alpha1 * (red_dst + red_src - addend) / red1 + red1 * neg_sa + green2 * neg_da + 255, 0xffff)) >> 8);
                        red2 = (byte)(alpha1 + red2 - (alpha1 * red2 + 255 >> 8));

                        // Bytes go back to the positions they were read from, with the union alpha
                        // at +3.
                        activeUserData[generatorHandle + 4 * i] = green2;
                        activeUserData[generatorHandle + 4 * i + 1] = blue2;
                        activeUserData[generatorHandle + 4 * i + 2] = alpha2;
                        activeUserData[generatorHandle + 4 * i + 3] = red2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color onto four-byte pixels. Bits 16-23, 8-15 and 0-7 of optionsToken go to bytes
        /// 0, 1 and 2. Bits 24-31 are reloaded as the alpha for each pixel before coverage scales
        /// it.
        /// </summary>
        internal override void SortPane(Byte[] activeUserData, int generatorHandle, int filterList, Int32 optionsToken, Byte[] uriMap, Int32 rootVersion)
        {
            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;

            byte red = (byte)((optionsToken >> 16) & 0xFF);
            byte green = (byte)((optionsToken >> 8) & 0xFF);
            byte blue = (byte)(optionsToken & 0xFF);
            byte alpha;

            for (int i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0)
                {
                    alpha = (byte)((optionsToken >> 24) & 0xFF);

                    if (uriMap[rootVersion + i] < 255)
                    {
                        alpha = (byte)((alpha * uriMap[rootVersion + i] + 255) >> 8);
                    }

                    if (alpha != 0)
                    {
                        red2 = activeUserData[generatorHandle + 4 * i + 3];
                        green2 = activeUserData[generatorHandle + 4 * i];
                        blue2 = activeUserData[generatorHandle + 4 * i + 1];
                        alpha2 = activeUserData[generatorHandle + 4 * i + 2];

                        byte neg_sa = (byte)(255 - red2);
                        byte neg_da = (byte)(255 - alpha);

                        int blue_src = blue2 * alpha, green_src = alpha2 * alpha, red_src = green2 * alpha;
                        int blue_dst = green * red2, green_dst = blue * red2, red_dst = red * red2;
                        int addend = alpha * red2;

                        blue2 = (byte)(((green == 0 || blue_dst + blue_src <= addend) ? (green * neg_sa + blue2 * neg_da) : System.Math.Min(alpha * (blue_dst + blue_src - addend) / green + green * neg_sa + blue2 * neg_da + 255, 0xffff)) >> 8);
                        alpha2 = (byte)(((blue == 0 || green_dst + green_src <= addend) ? (blue * neg_sa + alpha2 * neg_da) : System.Math.Min(alpha * (green_dst + green_src - addend) / blue + blue * neg_sa + alpha2 * neg_da + 255, 0xffff)) >> 8);
                        green2 = (byte)(((red == 0 || red_dst + red_src <= addend) ? (red * neg_sa + green2 * neg_da) : System.Math.Min(alpha * (red_dst + red_src - addend) / red + red * neg_sa + green2 * neg_da + 255, 0xffff)) >> 8);
                        red2 = (byte)(alpha + red2 - (alpha * red2 + 255 >> 8));

                        activeUserData[generatorHandle + 4 * i] = green2;
                        activeUserData[generatorHandle + 4 * i + 1] = blue2;
                        activeUserData[generatorHandle + 4 * i + 2] = alpha2;
                        activeUserData[generatorHandle + 4 * i + 3] = red2;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination with no alpha, blended with a four-byte source, and alpha1 fixed
        /// at 255 so the destination counts as opaque. Despite the names, source byte k pairs with
        /// destination byte k for k = 0, 1 and 2.
        /// </summary>
        internal override void OpenPackage(Byte[] activeUserData, int generatorHandle, int filterList, Byte[] optionsToken, int uriMap, Byte[] rootVersion, int syncObjectCount)
        {
            byte alpha1 = 255;

            byte blue1;
            byte green1;
            byte red1;
            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;

            for (int i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    red1 = optionsToken[uriMap + 4 * i];
                    green1 = optionsToken[uriMap + 4 * i + 1];
                    blue1 = optionsToken[uriMap + 4 * i + 2];
                    alpha2 = optionsToken[uriMap + 4 * i + 3];

                    if (rootVersion[syncObjectCount + i] < 255)
                    {
                        alpha2 = (byte)((alpha2 * rootVersion[syncObjectCount + i] + 255) >> 8);
                    }

                    if (alpha2 != 0)
                    {
                        blue2 = activeUserData[generatorHandle + 3 * i];
                        green2 = activeUserData[generatorHandle + 3 * i + 1];
                        red2 = activeUserData[generatorHandle + 3 * i + 2];

                        // With the destination opaque, neg_sa is 0. The source term of the first
                        // branch therefore drops out, leaving destination*(255-Sa).
                        byte neg_sa = (byte)(255 - alpha1);
                        byte neg_da = (byte)(255 - alpha2);

                        int blue_src = blue2 * alpha2, green_src = green2 * alpha2, red_src = red2 * alpha2;
                        int blue_dst = red1 * alpha1, green_dst = green1 * alpha1, red_dst = blue1 * alpha1;
                        int addend = alpha2 * alpha1;

                        // No zero test is needed here. When the source channel is 0, the *_dst
                        // product is 0 and the *_src product is at most 255*Sa = addend. The first
                        // branch is then taken, so the division is never reached.
                        blue2 = (byte)(((blue_dst + blue_src <= addend) ? red1 * neg_sa + blue2 * neg_da : alpha2 * (blue_dst + blue_src - addend) / red1 + red1 * neg_sa + blue2 * neg_da + 255) >> 8);
                        green2 = (byte)(((green_dst + green_src <= addend) ? green1 * neg_sa + green2 * neg_da : alpha2 * (green_dst + green_src - addend) / green1 + green1 * neg_sa + green2 * neg_da + 255) >> 8);
                        red2 = (byte)(((red_dst + red_src <= addend) ? blue1 * neg_sa + red2 * neg_da : alpha2 * (red_dst + red_src - addend) / blue1 + blue1 * neg_sa + red2 * neg_da + 255) >> 8);

                        activeUserData[generatorHandle + 3 * i] = blue2;
                        activeUserData[generatorHandle + 3 * i + 1] = green2;
                        activeUserData[generatorHandle + 3 * i + 2] = red2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color onto three-byte pixels. All four color bytes are reloaded for each pixel
        /// because coverage below 255 scales the color bytes as well as the alpha.
        /// </summary>
        internal override void OpenPackage(Byte[] activeUserData, int generatorHandle, int filterList, Int32 optionsToken, Byte[] uriMap, Int32 rootVersion)
        {
            byte alpha1 = 255;

            byte blue2;
            byte green2;
            byte red2;
            byte alpha2;

            byte red = (byte)((optionsToken >> 16) & 0xFF);
            byte green = (byte)((optionsToken >> 8) & 0xFF);
            byte blue = (byte)(optionsToken & 0xFF);

            for (int i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0)
                {
                    alpha2 = (byte)((optionsToken >> 24) & 0xFF);
                    red = (byte)((optionsToken >> 16) & 0xFF);
                    green = (byte)((optionsToken >> 8) & 0xFF);
                    blue = (byte)(optionsToken & 0xFF);

                    // Coverage scales the color bytes too; for example, a channel of 200 at
                    // coverage 128 becomes (25600+255)>>8 = 100.
                    if (uriMap[rootVersion + i] < 255)
                    {
                        red = (byte)((red * uriMap[rootVersion + i] + 255) >> 8);
                        green = (byte)((green * uriMap[rootVersion + i] + 255) >> 8);
                        blue = (byte)((blue * uriMap[rootVersion + i] + 255) >> 8);
                        alpha2 = (byte)((alpha2 * uriMap[rootVersion + i] + 255) >> 8);
                    }

                    if (alpha2 != 0)
                    {
                        blue2 = activeUserData[generatorHandle + 3 * i];
                        green2 = activeUserData[generatorHandle + 3 * i + 1];
                        red2 = activeUserData[generatorHandle + 3 * i + 2];

                        byte neg_sa = (byte)(255 - alpha1);
                        byte neg_da = (byte)(255 - alpha2);

                        int blue_src = blue2 * alpha2, green_src = green2 * alpha2, red_src = red2 * alpha2;
                        int blue_dst = red * alpha1, green_dst = green * alpha1, red_dst = blue * alpha1;
                        int addend = alpha2 * alpha1;

                        // A channel that is zero, including one rounded to zero by coverage, still
                        // satisfies the first-branch test, so the division is never reached with
                        // it.
                        blue2 = (byte)(((blue_dst + blue_src <= addend) ? red * neg_sa + blue2 * neg_da : alpha2 * (blue_dst + blue_src - addend) / red + red * neg_sa + blue2 * neg_da + 255) >> 8);
                        green2 = (byte)(((green_dst + green_src <= addend) ? green * neg_sa + green2 * neg_da : alpha2 * (green_dst + green_src - addend) / green + green * neg_sa + green2 * neg_da + 255) >> 8);
                        red2 = (byte)(((red_dst + red_src <= addend) ? blue * neg_sa + red2 * neg_da : alpha2 * (red_dst + red_src - addend) / blue + blue * neg_sa + red2 * neg_da + 255) >> 8);

                        activeUserData[generatorHandle + 3 * i] = blue2;
                        activeUserData[generatorHandle + 3 * i + 1] = green2;
                        activeUserData[generatorHandle + 3 * i + 2] = red2;
                    }
                }
            }
        }

        /// <summary>
        /// One byte per destination pixel with no alpha. The source has two bytes per pixel, value
        /// then alpha, and alpha1 = 255 treats the destination as opaque.
        /// </summary>
        internal override void EditComponent(Byte[] activeUserData, int generatorHandle, int filterList, Byte[] optionsToken, int uriMap, Byte[] rootVersion, int syncObjectCount)
        {
            byte alpha1 = 255;

            byte red;
            byte alpha;

            for (int i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    red = optionsToken[uriMap + 2 * i];
                    alpha = optionsToken[uriMap + 2 * i + 1];

                    if (rootVersion[syncObjectCount + i] < 255)
                    {
                        alpha = (byte)((alpha * rootVersion[syncObjectCount + i] + 255) >> 8);
                    }

                    if (alpha != 0)
                    {
                        byte blue = activeUserData[generatorHandle + i];

                        byte neg_sa = (byte)(255 - alpha1);
                        byte neg_da = (byte)(255 - alpha);

                        int blue_src = blue * alpha;
                        int blue_dst = red * alpha1;
                        int addend = alpha * alpha1;

                        // With the destination opaque, the first branch reduces to
                        // destination*(255-Sa). A zero source value always lands there, so the
                        // division never runs on zero.
                        blue = (byte)(((blue_dst + blue_src <= addend) ? red * neg_sa + blue * neg_da : alpha * (blue_dst + blue_src - addend) / red + red * neg_sa + blue * neg_da + 255) >> 8);

                        activeUserData[generatorHandle + i] = blue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid one-byte form: the value sits in bits 0-7 (alpha) and its alpha in bits 8-15
        /// (blue). That alpha is reloaded for each pixel before coverage scaling.
        /// </summary>
        internal override void EditComponent(Byte[] activeUserData, int generatorHandle, int filterList, Int32 optionsToken, Byte[] uriMap, Int32 rootVersion)
        {
            byte alpha1 = 255;

            byte red2;
            byte blue = (byte)((optionsToken >> 8) & 0xFF);
            byte alpha = (byte)(optionsToken & 0xFF);

            for (int i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0)
                {
                    blue = (byte)((optionsToken >> 8) & 0xFF);

                    if (uriMap[rootVersion + i] < 255)
                    {
                        blue = (byte)((blue * uriMap[rootVersion + i] + 255) >> 8);
                    }

                    if (blue != 0)
                    {
                        red2 = activeUserData[generatorHandle + i];

                        byte neg_sa = (byte)(255 - alpha1);
                        byte neg_da = (byte)(255 - blue);

                        int blue_src = red2 * blue;
                        int blue_dst = alpha * alpha1;
                        int addend = blue * alpha1;

                        // Same branch rule as the array form, with alpha as the source value; a
                        // zero value always takes the first branch.
                        red2 = (byte)(((blue_dst + blue_src <= addend) ? alpha * neg_sa + red2 * neg_da : blue * (blue_dst + blue_src - addend) / alpha + alpha * neg_sa + red2 * neg_da + 255) >> 8);

                        activeUserData[generatorHandle + i] = red2;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte value-and-alpha pixels on both sides. Because the destination alpha can be
        /// below 255, a zero source value is caught by the explicit test instead of by the branch
        /// condition. The second branch is also capped at 0xffff.
        /// </summary>
        internal override void ClearPlugin(Byte[] activeUserData, int generatorHandle, int filterList, Byte[] optionsToken, int uriMap, Byte[] rootVersion, int syncObjectCount)
        {
            byte red1;
            byte alpha1;
            byte red2;
            byte alpha2;

            for (int i = 0; i < filterList; i++)
            {
                if (rootVersion[syncObjectCount + i] != 0)
                {
                    red1 = optionsToken[uriMap + 2 * i];
                    alpha1 = optionsToken[uriMap + 2 * i + 1];

                    if (rootVersion[syncObjectCount + i] < 255)
                    {
                        alpha1 = (byte)((alpha1 * rootVersion[syncObjectCount + i] + 255) >> 8);
                    }

                    if (alpha1 != 0)
                    {
                        red2 = activeUserData[generatorHandle + 2 * i];
                        alpha2 = activeUserData[generatorHandle + 2 * i + 1];

                        byte neg_sa = (byte)(255 - alpha2);
                        byte neg_da = (byte)(255 - alpha1);

                        int blue_src = red2 * alpha1;
                        int blue_dst = red1 * alpha2;
                        int addend = alpha1 * alpha2;

                        red2 = (byte)(((red1 == 0 || blue_dst + blue_src <= addend) ? red1 * neg_sa + red2 * neg_da : System.Math.Min(alpha1 * (blue_dst + blue_src - addend) / red1 + red1 * neg_sa + red2 * neg_da + 255, 0xffff)) >> 8);
                        // Union alpha, computed as in the four-channel forms.
                        alpha2 = (byte)(alpha1 + alpha2 - (alpha1 * alpha2 + 255 >> 8));

                        activeUserData[generatorHandle + 2 * i] = red2;
                        activeUserData[generatorHandle + 2 * i + 1] = alpha2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid two-byte form: bits 8-15 of optionsToken are the alpha, reloaded into red for each
        /// pixel before coverage scaling. Bits 0-7 are the value, kept in alpha.
        /// </summary>
        internal override void ClearPlugin(Byte[] activeUserData, int generatorHandle, int filterList, Int32 optionsToken, Byte[] uriMap, Int32 rootVersion)
        {
            byte red2;
            byte alpha2;
            byte red = (byte)((optionsToken >> 8) & 0xFF);
            byte alpha = (byte)(optionsToken & 0xFF);

            for (int i = 0; i < filterList; i++)
            {
                if (uriMap[rootVersion + i] != 0)
                {
                    red = (byte)((optionsToken >> 8) & 0xFF);

                    if (uriMap[rootVersion + i] < 255)
                    {
                        red = (byte)((red * uriMap[rootVersion + i] + 255) >> 8);
                    }

                    if (red != 0)
                    {
                        red2 = activeUserData[generatorHandle + 2 * i];
                        alpha2 = activeUserData[generatorHandle + 2 * i + 1];

                        byte neg_sa = (byte)(255 - alpha2);
                        byte neg_da = (byte)(255 - red);

                        int blue_src = red2 * red;
                        int blue_dst = alpha * alpha2;
                        int addend = red * alpha2;

                        red2 = (byte)(((alpha == 0 || blue_dst + blue_src <= addend) ? alpha * neg_sa + red2 * neg_da : System.Math.Min(red * (blue_dst + blue_src - addend) / alpha + alpha * neg_sa + red2 * neg_da + 255, 0xffff)) >> 8);
                        alpha2 = (byte)(red + alpha2 - (red * alpha2 + 255 >> 8));

                        activeUserData[generatorHandle + 2 * i] = red2;
                        activeUserData[generatorHandle + 2 * i + 1] = alpha2;
                    }
                }
            }
        }
    }
}
