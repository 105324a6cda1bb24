/*
 * Composites pixels onto a destination in place using a premultiplied screen blend, for packed
 * ARGB ints, R-G-B-A bytes, opaque R-G-B bytes and opaque gray bytes, each fed by a source buffer
 * or by one packed color. Every override walks count pixels and skips those whose mask byte is 0.
 * It then scales each source channel and its alpha by the mask and skips again when the scaled
 * alpha is 0. The rest premultiplies both sides and combines each channel as S + D - S·D/255
 * before writing back. No state is kept between calls; (x * y + 255) >> 8 is the byte multiply
 * throughout.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Has no fields; each of its eight overrides reads and writes only the arrays it is given.
    /// </summary>
    class EmulatorStack : PartitionSet
    {
        /// <summary>
        /// Initialize a new instance of the EmulatorStack class.
        /// </summary>
        public EmulatorStack()
        {
        }

        /// <summary>
        /// Perform the screen blend operation for a 
        /// 32-bit (A)(R)(G)(B) incoming pixel and a 32-bit (A)(R)(G)(B) destination pixel.
        /// </summary>
        internal override void ViewPage(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // h, i and j hold the destination channels premultiplied by destination alpha, which
            // is why the loop counter is named l.
            byte h, i, j;
            byte aS, rS, gS, bS, aD, rD, gD, bD;

            // A count of zero or less runs no iteration; otherwise every array must reach count
            // entries past its offset or the indexer throws IndexOutOfRangeException.
            for (int l = 0; l < count; l++)
            {
                if (mask[maskOffset + l] != 0)
                {
                    aS = (byte)((source[sourceOffset + l] >> 24) & 0xff);
                    rS = (byte)((source[sourceOffset + l] >> 16) & 0xff);
                    gS = (byte)((source[sourceOffset + l] >> 8) & 0xff);
                    bS = (byte)((source[sourceOffset + l]) & 0xff);

                    // Here the mask scales the colors as well as the alpha, and the colors are
                    // then multiplied by that scaled alpha, so a partial mask enters them twice.
                    // Red 200, alpha 255 and mask 128 give red 100 and alpha 128, then (100 * 128
                    // + 255) >> 8 = 50. A mask of 255 is skipped because (x * 255 + 255) >> 8
                    // returns x.
                    if (mask[maskOffset + l] < 255)
                    {
                        rS = (byte)((rS * mask[maskOffset + l] + 255) >> 8);
                        gS = (byte)((gS * mask[maskOffset + l] + 255) >> 8);
                        bS = (byte)((bS * mask[maskOffset + l] + 255) >> 8);
                        aS = (byte)((aS * mask[maskOffset + l] + 255) >> 8);
                    }
                    // A source whose scaled alpha is 0 leaves the pixel as it was.
                    if (aS != 0)
                    {
                        rS = (byte)((rS * aS + 255) >> 8);
                        gS = (byte)((gS * aS + 255) >> 8);
                        bS = (byte)((bS * aS + 255) >> 8);

                        aD = (byte)((destination[destinationOffset + l] >> 24) & 0xff);
                        rD = (byte)((destination[destinationOffset + l] >> 16) & 0xff);
                        gD = (byte)((destination[destinationOffset + l] >> 8) & 0xff);
                        bD = (byte)((destination[destinationOffset + l]) & 0xff);

                        // Destination colors are read unpremultiplied and are premultiplied here
                        // by their own alpha.
                        h = (byte)((rD * aD + 255) >> 8);
                        i = (byte)((gD * aD + 255) >> 8);
                        j = (byte)((bD * aD + 255) >> 8);

                        // Screen on premultiplied values: an S of 0 returns D unchanged, an S of
                        // 255 returns 255, and S 100 over D 100 gives 100 + 100 - ((10000 + 255)
                        // >> 8) = 160.
                        rD = (byte)(rS + h - ((rS * h + 255) >> 8));
                        gD = (byte)(gS + i - ((gS * i + 255) >> 8));
                        bD = (byte)(bS + j - ((bS * j + 255) >> 8));

                        // aD is replaced only after h, i and j, which need the old value, have
                        // been computed; the union gives 192 for two alphas of 128.
                        aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

                        // Repack as ARGB; an alpha of 128 or more sets the sign bit, which the
                        // shift and & 0xff on the next read remove.
                        destination[destinationOffset + l] = ((int)(aD << 24)) |
                            ((int)(rD << 16)) |
                            ((int)(gD << 8)) |
                            ((int)(bD));
                    }
                }
            }
        }

        /// <summary>
        /// Perform the screen blend operation for a 
        /// solid color and a 32-bit (A)(R)(G)(B) destination pixel.
        /// </summary>
        internal override void ViewPage(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c;
            byte aS, rS, gS, bS, aD, rD, gD, bD;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset +  i] != 0)
                {
                    // All four source channels are re-read from color on every pixel, because the
                    // mask step below overwrites them with per-pixel values.
                    aS = (byte)((color >> 24) & 0xff);
                    rS = (byte)((color >> 16) & 0xff);
                    gS = (byte)((color >> 8) & 0xff);
                    bS = (byte)((color & 0xff));

                    if (mask[maskOffset + i] < 255)
                    {
                        rS = (byte)((rS * mask[maskOffset + i] + 255) >> 8);
                        gS = (byte)((gS * mask[maskOffset + i] + 255) >> 8);
                        bS = (byte)((bS * mask[maskOffset + i] + 255) >> 8);
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        rS = (byte)((rS * aS + 255) >> 8);
                        gS = (byte)((gS * aS + 255) >> 8);
                        bS = (byte)((bS * aS + 255) >> 8);

                        aD = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        rD = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        gD = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        bD = (byte)((destination[destinationOffset + i]) & 0xff);

                        // a, b and c are the destination channels premultiplied by aD, playing the
                        // role of h, i and j in the per-pixel overload.
                        a = (byte)((rD * aD + 255) >> 8);
                        b = (byte)((gD * aD + 255) >> 8);
                        c = (byte)((bD * aD + 255) >> 8);

                        rD = (byte)(rS + a - ((rS * a + 255) >> 8));
                        gD = (byte)(gS + b - ((gS * b + 255) >> 8));
                        bD = (byte)(bS + c - ((bS * c + 255) >> 8));

                        aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

                        destination[destinationOffset + i] = ((int)(aD << 24)) | ((int)(rD << 16)) | 
                            ((int)(gD << 8)) | ((int)(bD));
                    }
                }
            }
        }

        /// <summary>
        /// Perform the screen blend operation for a 
        /// 32-bit (R)(G)(B)(A) incoming pixel and a 32-bit (R)(G)(B)(A) destination pixel.
        /// </summary>
        internal override void ViewPage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte f, g, h;
            byte aS, rS, gS, bS, aD, rD, gD, bD;

            for (int l = 0; l < count; l++)
            {
                if (mask[maskOffset + l] != 0)
                {
                    // Four bytes per pixel, R, G, B, A, at offset + 4 * l in both buffers, while
                    // the mask advances one byte per pixel.
                    rS = source[sourceOffset + 4 * l];
                    gS = source[sourceOffset + 4 * l + 1];
                    bS = source[sourceOffset + 4 * l + 2];
                    aS = source[sourceOffset + 4 * l + 3];

                    if (mask[maskOffset + l] < 255)
                    {
                        rS = (byte)((rS * mask[maskOffset + l] + 255) >> 8);
                        gS = (byte)((gS * mask[maskOffset + l] + 255) >> 8);
                        bS = (byte)((bS * mask[maskOffset + l] + 255) >> 8);
                        aS = (byte)((aS * mask[maskOffset + l] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        rS = (byte)((rS * aS + 255) >> 8);
                        gS = (byte)((gS * aS + 255) >> 8);
                        bS = (byte)((bS * aS + 255) >> 8);

                        rD = destination[destinationOffset + 4 * l];
                        gD = destination[destinationOffset + 4 * l + 1];
                        bD = destination[destinationOffset + 4 * l + 2];
                        aD = destination[destinationOffset + 4 * l + 3];

                        // Premultiply the destination colors by their alpha before the screen sum.
                        f = (byte)((rD * aD + 255) >> 8);
                        g = (byte)((gD * aD + 255) >> 8);
                        h = (byte)((bD * aD + 255) >> 8);

                        rD = (byte)(rS + f - ((rS * f + 255) >> 8));
                        gD = (byte)(gS + g - ((gS * g + 255) >> 8));
                        bD = (byte)(bS + h - ((bS * h + 255) >> 8));

                        aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

                        // The four bytes go back in place in the order they were read, with alpha
                        // last.
                        destination[destinationOffset + 4 * l] = rD;
                        destination[destinationOffset + 4 * l + 1] = gD;
                        destination[destinationOffset + 4 * l + 2] = bD;
                        destination[destinationOffset + 4 * l + 3] = aD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the screen blend operation for a 
        /// solid color and a 32-bit (R)(G)(B)(A) destination pixel.
        /// </summary>
        internal override void ViewPage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte f, g, h;
            byte aS, rS, gS, bS, aD, rD, gD, bD;

            for (int l = 0; l < count; l++)
            {
                if (mask[maskOffset + l] != 0)
                {
                    // The packed color keeps alpha in the top byte and red, green and blue below
                    // it, independent of the R, G, B, A byte order of the destination.
                    aS = (byte)((color >> 24) & 0xff);
                    rS = (byte)((color >> 16) & 0xff);
                    gS = (byte)((color >> 8) & 0xff);
                    bS = (byte)(color & 0xff);

                    // The mask scales colors and alpha alike, just as in the per-pixel overloads.
                    if (mask[maskOffset + l] < 255)
                    {
                        rS = (byte)((rS * mask[maskOffset + l] + 255) >> 8);
                        gS = (byte)((gS * mask[maskOffset + l] + 255) >> 8);
                        bS = (byte)((bS * mask[maskOffset + l] + 255) >> 8);
                        aS = (byte)((aS * mask[maskOffset + l] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        rS = (byte)((rS * aS + 255) >> 8);
                        gS = (byte)((gS * aS + 255) >> 8);
                        bS = (byte)((bS * aS + 255) >> 8);

                        rD = destination[destinationOffset + 4 * l];
                        gD = destination[destinationOffset + 4 * l + 1];
                        bD = destination[destinationOffset + 4 * l + 2];
                        aD = destination[destinationOffset + 4 * l + 3];

                        f = (byte)((rD * aD + 255) >> 8);
                        g = (byte)((gD * aD + 255) >> 8);
                        h = (byte)((bD * aD + 255) >> 8);

                        rD = (byte)(rS + f - ((rS * f + 255) >> 8));
                        gD = (byte)(gS + g - ((gS * g + 255) >> 8));
                        bD = (byte)(bS + h - ((bS * h + 255) >> 8));

                        aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));

                        destination[destinationOffset + 4 * l] = rD;
                        destination[destinationOffset + 4 * l + 1] = gD;
                        destination[destinationOffset + 4 * l + 2] = bD;
                        destination[destinationOffset + 4 * l + 3] = aD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the screen blend operation for a 
        /// 32-bit (R)(G)(B)(A) incoming pixel and a 24-bit opaque (R)(G)(B) pixel.
        /// </summary>
        internal override void RebuildTreeNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The R-G-B destination has no alpha byte, so it is taken as opaque with aD fixed at
            // 255, and no alpha is written.
            byte aD = 0xff;
            byte f, g, h;
            byte aS, rS, gS, bS;
            byte rD, gD, bD;

            for (int l = 0; l < count; l++)
            {
                if (mask[maskOffset + l] != 0)
                {
                    rS = source[sourceOffset + 4 * l];
                    gS = source[sourceOffset + 4 * l + 1];
                    bS = source[sourceOffset + 4 * l + 2];
                    aS = source[sourceOffset + 4 * l + 3];

                    if (mask[maskOffset + l] < 255)
                    {
                        rS = (byte)((rS * mask[maskOffset + l] + 255) >> 8);
                        gS = (byte)((gS * mask[maskOffset + l] + 255) >> 8);
                        bS = (byte)((bS * mask[maskOffset + l] + 255) >> 8);
                        aS = (byte)((aS * mask[maskOffset + l] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        rS = (byte)((rS * aS + 255) >> 8);
                        gS = (byte)((gS * aS + 255) >> 8);
                        bS = (byte)((bS * aS + 255) >> 8);

                        // Three bytes per destination pixel at offset + 3 * l, against four per
                        // source pixel at offset + 4 * l.
                        rD = destination[destinationOffset + 3 * l];
                        gD = destination[destinationOffset + 3 * l + 1];
                        bD = destination[destinationOffset + 3 * l + 2];

                        // With aD at 255 these products return each channel unchanged, so f, g and
                        // h equal rD, gD and bD.
                        f = (byte)((rD * aD + 255) >> 8);
                        g = (byte)((gD * aD + 255) >> 8);
                        h = (byte)((bD * aD + 255) >> 8);

                        rD = (byte)(rS + f - ((rS * f + 255) >> 8));
                        gD = (byte)(gS + g - ((gS * g + 255) >> 8));
                        bD = (byte)(bS + h - ((bS * h + 255) >> 8));

                        // Only the color bytes are stored; the pixel remains opaque.
                        destination[destinationOffset + 3 * l] = rD;
                        destination[destinationOffset + 3 * l + 1] = gD;
                        destination[destinationOffset + 3 * l + 2] = bD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the screen blend operation for a 
        /// solid color and a 24-bit opaque (R)(G)(B) destination pixel.
        /// </summary>
        internal override void RebuildTreeNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte aD = 0xff;
            byte f, g, h;
            byte aS, rS, gS, bS;
            byte rD, gD, bD;

            for (int l = 0; l < count; l++)
            {
                if (mask[maskOffset + l] != 0)
                {
                    // The color is unpacked inside the loop because the mask step rewrites all
                    // four values per pixel.
                    aS = (byte)((color >> 24) & 0xff);
                    rS = (byte)((color >> 16) & 0xff);
                    gS = (byte)((color >> 8) & 0xff);
                    bS = (byte)(color & 0xff);

                    if (mask[maskOffset + l] < 255)
                    {
                        rS = (byte)((rS * mask[maskOffset + l] + 255) >> 8);
                        gS = (byte)((gS * mask[maskOffset + l] + 255) >> 8);
                        bS = (byte)((bS * mask[maskOffset + l] + 255) >> 8);
                        aS = (byte)((aS * mask[maskOffset + l] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        rS = (byte)((rS * aS + 255) >> 8);
                        gS = (byte)((gS * aS + 255) >> 8);
                        bS = (byte)((bS * aS + 255) >> 8);

                        rD = destination[destinationOffset + 3 * l];
                        gD = destination[destinationOffset + 3 * l + 1];
                        bD = destination[destinationOffset + 3 * l + 2];

                        f = (byte)((rD * aD + 255) >> 8);
                        g = (byte)((gD * aD + 255) >> 8);
                        h = (byte)((bD * aD + 255) >> 8);

                        rD = (byte)(rS + f - ((rS * f + 255) >> 8));
                        gD = (byte)(gS + g - ((gS * g + 255) >> 8));
                        bD = (byte)(bS + h - ((bS * h + 255) >> 8));

                        destination[destinationOffset + 3 * l] = rD;
                        destination[destinationOffset + 3 * l + 1] = gD;
                        destination[destinationOffset + 3 * l + 2] = bD;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the screen blend operation for an 
        /// 8-bit (G)(A) incoming pixel and an 8-bit(G) destination pixel.
        /// </summary>
        internal override void UpdateDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The gray destination is taken as opaque, with aD fixed at 255.
            byte aD = 0xff;
            byte b, c;
            byte aS, aaS, rD;

            for (int l = 0; l < count; l++)
            {
                if (mask[maskOffset + l] != 0)
                {
                    // Source pixels are two bytes, gray then alpha; aaS holds the raw gray, then
                    // the masked gray, then the premultiplied gray.
                    aaS = source[sourceOffset + 2 * l];
                    aS = source[sourceOffset + 2 * l + 1];

                    if (mask[maskOffset + l] < 255)
                    {
                        aaS = (byte)((aaS * mask[maskOffset + l] + 255) >> 8);
                        aS = (byte)((aS * mask[maskOffset + l] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        aaS = (byte)((aaS * aS + 255) >> 8);
                        rD = destination[destinationOffset + l];

                        // b equals rD because aD is 255.
                        b = (byte)((rD * aD + 255) >> 8);

                        // Screen for the single gray channel: source gray 100 at alpha 255 over
                        // gray 100 gives 100 + 100 - 40 = 160.
                        c = (byte)(aaS + b - ((aaS * b + 255) >> 8));

                        destination[destinationOffset + l] = c;
                    }
                }
            }
        }

        /// <summary>
        /// Perform the screen blend operation for a 
        /// solid color and an 8-bit(G) destination pixel.
        /// </summary>
        internal override void UpdateDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte aD = 0xff;
            byte b, c;
            byte aS, aaS, rD;
            byte rgbaG;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha comes from the byte above the low gray byte; both are re-read for each
                    // pixel because masking overwrites them.
                    aS = (byte)((color >> 8) & 0xff);
                    rgbaG = (byte)(color & 0xff);
                    
                    if (mask[maskOffset + i] < 255)
                    {
                        // The mask scales the gray as well as the alpha, and the gray is then
                        // multiplied by the scaled alpha again.
                        rgbaG = (byte)((rgbaG * mask[maskOffset + i] + 255) >> 8);
                        aS = (byte)((aS * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (aS != 0)
                    {
                        aaS = (byte)((rgbaG * aS + 255) >> 8);
                        rD = destination[destinationOffset + i];

                        b = (byte)((rD * aD + 255) >> 8);

                        // Same screen sum as the per-pixel gray overload; with aaS at 0 the
                        // destination keeps its value.
                        c = (byte)(aaS + b - ((aaS * b + 255) >> 8));

                        destination[destinationOffset + i] = c;
                    }
                }
            }
        }
    }
}
