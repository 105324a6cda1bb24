/*
 * Blends one source row into a destination row in place, with one override family per destination
 * layout. ChangeGroup writes four-channel pixels with alpha, either packed in ints or as four
 * bytes. QuotePlugin writes three-byte pixels and ConnectView one-byte values, both taken as
 * opaque, while CloseEmulator writes value-and-alpha byte pairs. Each family has one form that
 * reads a source pixel per position and one that spreads a single packed color across the row. In
 * every form the filterParams byte at a position scales the source alpha, 0 skips that position,
 * and channels go through the same two-branch integer formula.
 */
namespace MivaFen.Render.Uwp
{
    //https://www.w3.org/TR/compositing-1/
    internal class ConditionScope : RegistryLayout
    {
        public ConditionScope() : base()
        {
        }

        /// <summary>
        /// Packed-int form with a per-pixel source. In both channelCaps (the backdrop, overwritten)
        /// and pixelsPerRowLayer (the source), bits 24–31 hold alpha and bits 16–23, 8–15 and 0–7
        /// hold the three color channels. pixelsPerRow positions are processed, each counted from
        /// its own array's index. A position whose scaled source alpha comes out 0 keeps its
        /// backdrop untouched.
        /// </summary>
        internal override void ChangeGroup(int[] channelCaps, int channelCapsIndex, int pixelsPerRow, int[] pixelsPerRowLayer, int pixelsPerRowLayerIndex, byte[] filterParams, int filterPropsIndex)
        {
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue, a, r, g, b;

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                // A zero mask byte means the source does not reach this position, so the backdrop
                // is left as is.
                if (filterParams[filterPropsIndex + rowIndex] != 0)
                {
                    sourceAlpha = (byte)((pixelsPerRowLayer[pixelsPerRowLayerIndex + rowIndex] >> 24) & 0xFF);
                    sourceRed = (byte)((pixelsPerRowLayer[pixelsPerRowLayerIndex + rowIndex] >> 16) & 0xFF);
                    sourceGreen = (byte)((pixelsPerRowLayer[pixelsPerRowLayerIndex + rowIndex] >> 8) & 0xFF);
                    sourceBlue = (byte)((pixelsPerRowLayer[pixelsPerRowLayerIndex + rowIndex]) & 0xFF);

                    // Scaling by 255 would not change the alpha, since (α·255+255)>>8 equals α for
                    // every byte (128 gives 32895>>8 = 128), so this test only saves work.
                    if (filterParams[filterPropsIndex + rowIndex] < 255)
                    {
                        // (x·y+255)>>8 approximates x·y/255 and is 0 only when a factor is 0:
                        // source alpha 200 under mask 128 gives (25600+255)>>8 = 100, and 1 under
                        // 1 gives 256>>8 = 1.
                        sourceAlpha = (byte)((sourceAlpha * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
                    }

                    // A fully transparent source would leave the backdrop unchanged, so skipping
                    // it avoids the arithmetic and the division below.
                    if (sourceAlpha == 0)
                    {
                        continue;
                    }

                    // Backdrop channels come from the same bit ranges as the source, so the
                    // formula pairs them range by range.
                    a = (byte)((channelCaps[channelCapsIndex + rowIndex] >> 24) & 0xFF);
                    r = (byte)((channelCaps[channelCapsIndex + rowIndex] >> 16) & 0xFF);
                    g = (byte)((channelCaps[channelCapsIndex + rowIndex] >> 8) & 0xFF);
                    b = (byte)((channelCaps[channelCapsIndex + rowIndex]) & 0xFF);

                    // The complements 255−αb and 255−αs weight the part of the source lying
                    // outside the backdrop and the part of the backdrop lying outside the source.
                    byte iA = (byte)(0xFF - a);
                    byte iSourceAlpha = (byte)(0xFF - sourceAlpha);

                    // Cross products in the 0–65025 range: backdrop color times source alpha,
                    // source color times backdrop alpha, and the two alphas multiplied. The
                    // Src/Dst names do not follow the usual source and destination roles.
                    int SrcRa = r * sourceAlpha;
                    int SrcGa = g * sourceAlpha;
                    int SrcBa = b * sourceAlpha;
                    int DstRa = sourceRed * a;
                    int DstGa = sourceGreen * a;
                    int DstBa = sourceBlue * a;
                    int DstA = sourceAlpha * a;

                    // Each channel takes one of two branches. When Cs·αb + Cb·αs ≤ αs·αb, or Cs is
                    // 0, the result is just Cs·(255−αb) + Cb·(255−αs). Otherwise αs·(Cs·αb + Cb·αs
                    // − αs·αb)/Cs is added, plus 255 for rounding. The Cs = 0 test keeps the
                    // division off zero; the comparison alone would not, because a backdrop
                    // channel larger than the backdrop alpha makes Cb·αs exceed αs·αb. Math.Min
                    // caps the sum at 0xFFFF so that >>8 yields at most 255.
                    r = (byte)(((sourceRed == 0 || DstRa + SrcRa <= DstA ? (sourceRed * iA) + (r * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstRa + SrcRa - DstA) / sourceRed + (sourceRed * iA) + (r * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                    g = (byte)(((sourceGreen == 0 || DstGa + SrcGa <= DstA ? (sourceGreen * iA) + (g * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstGa + SrcGa - DstA) / sourceGreen + (sourceGreen * iA) + (g * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                    b = (byte)(((sourceBlue == 0 || DstBa + SrcBa <= DstA ? (sourceBlue * iA) + (b * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstBa + SrcBa - DstA) / sourceBlue + (sourceBlue * iA) + (b * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                    // Alpha union αs + αb − αs·αb in bytes: 128 over 128 gives 128 + 128 −
                    // ((16384+255)>>8) = 192.
                    a = (byte)(sourceAlpha + a - ((sourceAlpha * a + 0xFF) >> 8));

                    //https://www.w3.org/TR/compositing-1/#blending
                    channelCaps[channelCapsIndex + rowIndex] = (a << 24) + (r << 16) + (g << 8) + b;
                }
            }
        }

        /// <summary>
        /// Packed-int form with one source color. layerAlphaValue uses the same bit layout as the
        /// backdrop ints, and only its alpha is scaled per position by the mask byte, so the color
        /// channels stay fixed across the row.
        /// </summary>
        internal override void ChangeGroup(int[] channelCaps, int channelCapsIndex, int pixelsPerRow, int layerAlphaValue, byte[] filterParams, int filterPropsIndex)
        {
            byte r, g, b, a;

            //Source
            r = (byte)((layerAlphaValue >> 16) & 0xFF);
            g = (byte)((layerAlphaValue >> 8) & 0xFF);
            b = (byte)((layerAlphaValue) & 0xFF);
            a = (byte)((layerAlphaValue >> 24) & 0xFF);

            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                //Source
                sourceAlpha = (byte)((a * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
                // The color is the same at every position; only the alpha changes.
                sourceRed = r;
                sourceGreen = g;
                sourceBlue = b;

                if (sourceAlpha == 0)
                {
                    //ignore source
                    continue;
                }

                // Shift binds tighter than &, so each line reads (pixel >> n) & 0xFF. The & also
                // strips the sign bits that >> 24 copies in when the stored alpha is 128 or more
                // and the int is negative. These locals are ints, not bytes.
                var chnialpha = channelCaps[channelCapsIndex + rowIndex] >> 24 & 0xFF;
                var chnibr = channelCaps[channelCapsIndex + rowIndex] >> 16 & 0xFF;
                var chnibg = channelCaps[channelCapsIndex + rowIndex] >> 8 & 0xFF;
                var chnibb = channelCaps[channelCapsIndex + rowIndex] & 0xFF;

                byte iBackdropAlpha = (byte)(0xFF - chnialpha);
                byte iSourceAlpha = (byte)(0xFF - sourceAlpha);

                int SrcRa = chnibr * sourceAlpha;
                int SrcGa = chnibg * sourceAlpha;
                int SrcBa = chnibb * sourceAlpha;
                int DstRa = sourceRed * chnialpha;
                int DstGa = sourceGreen * chnialpha;
                int DstBa = sourceBlue * chnialpha;
                int DstA = sourceAlpha * chnialpha;

                // This is the same guarded, clamped formula as the per-pixel form, with the fixed
                // color as Cs. The byte cast keeps the reused int local within 0–255.
                chnibr = (byte)(((sourceRed == 0 || DstRa + SrcRa <= DstA ? (sourceRed * iBackdropAlpha) + (chnibr * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstRa + SrcRa - DstA) / sourceRed + (sourceRed * iBackdropAlpha) + (chnibr * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                chnibg = (byte)(((sourceGreen == 0 || DstGa + SrcGa <= DstA ? (sourceGreen * iBackdropAlpha) + (chnibg * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstGa + SrcGa - DstA) / sourceGreen + (sourceGreen * iBackdropAlpha) + (chnibg * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                chnibb = (byte)(((sourceBlue == 0 || DstBa + SrcBa <= DstA ? (sourceBlue * iBackdropAlpha) + (chnibb * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstBa + SrcBa - DstA) / sourceBlue + (sourceBlue * iBackdropAlpha) + (chnibb * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                // No byte cast is needed here: the union of two byte alphas stays within 0–255, so
                // the shift below still lands in bits 24–31.
                chnialpha = sourceAlpha + chnialpha - ((sourceAlpha * chnialpha + 0xFF) >> 8);

                //https://www.w3.org/TR/compositing-1/#blending
                channelCaps[channelCapsIndex + rowIndex] = (chnialpha << 24) + (chnibr << 16) + (chnibg << 8) + chnibb;
            }
        }

        /// <summary>
        /// Byte-array form with a per-pixel source. Both arrays hold four bytes per pixel, read as
        /// red, green, blue and alpha at offsets 0–3 from index + 4·position, while filterParams
        /// holds one byte per position. The skipping rules and the formula match the packed-int
        /// form.
        /// </summary>
        internal override void ChangeGroup(byte[] channelCaps, int channelCapsIndex, int pixelsPerRow, byte[] pixelsPerRowLayer, int pixelsPerRowLayerIndex, byte[] filterParams, int filterPropsIndex)
        {
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue, a, r, g, b;

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                if (filterParams[filterPropsIndex + rowIndex] != 0)
                {
                    // Source bytes are read in offset order, with alpha last at offset 3.
                    sourceRed = pixelsPerRowLayer[pixelsPerRowLayerIndex + 4 * rowIndex];
                    sourceGreen = pixelsPerRowLayer[pixelsPerRowLayerIndex + 4 * rowIndex + 1];
                    sourceBlue = pixelsPerRowLayer[pixelsPerRowLayerIndex + 4 * rowIndex + 2];
                    sourceAlpha = pixelsPerRowLayer[pixelsPerRowLayerIndex + 4 * rowIndex + 3];

                    // This matches the < 255 test of the int form; scaling by 255 would leave the
                    // alpha unchanged.
                    if (filterParams[filterPropsIndex + rowIndex] != 0xFF)
                    {
                        sourceAlpha = (byte)((sourceAlpha * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
                    }

                    if (sourceAlpha == 0)
                    {
                        continue;
                    }

                    // Backdrop bytes use the same offsets as the source, so each offset blends
                    // with its own counterpart.
                    r = channelCaps[channelCapsIndex + 4 * rowIndex];
                    g = channelCaps[channelCapsIndex + 4 * rowIndex + 1];
                    b = channelCaps[channelCapsIndex + 4 * rowIndex + 2];
                    a = channelCaps[channelCapsIndex + 4 * rowIndex + 3];

                    byte iA = (byte)(0xFF - a);
                    byte iSourceAlpha = (byte)(0xFF - sourceAlpha);

                    int SrcRa = r * sourceAlpha;
                    int SrcGa = g * sourceAlpha;
                    int SrcBa = b * sourceAlpha;
                    int DstRa = sourceRed * a;
                    int DstGa = sourceGreen * a;
                    int DstBa = sourceBlue * a;
                    int DstA = sourceAlpha * a;

                    // A zero source channel takes the first branch here, so it never reaches the
                    // division.
                    r = (byte)(((sourceRed == 0 || DstRa + SrcRa <= DstA ? (sourceRed * iA) + (r * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstRa + SrcRa - DstA) / sourceRed + (sourceRed * iA) + (r * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                    g = (byte)(((sourceGreen == 0 || DstGa + SrcGa <= DstA ? (sourceGreen * iA) + (g * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstGa + SrcGa - DstA) / sourceGreen + (sourceGreen * iA) + (g * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                    b = (byte)(((sourceBlue == 0 || DstBa + SrcBa <= DstA ? (sourceBlue * iA) + (b * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstBa + SrcBa - DstA) / sourceBlue + (sourceBlue * iA) + (b * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                    a = (byte)(sourceAlpha + a - ((sourceAlpha * a + 0xFF) >> 8));

                    // Results go back to the offsets they were read from, replacing the backdrop
                    // pixel.
                    channelCaps[channelCapsIndex + 4 * rowIndex] = r;
                    channelCaps[channelCapsIndex + 4 * rowIndex + 1] = g;
                    channelCaps[channelCapsIndex + 4 * rowIndex + 2] = b;
                    channelCaps[channelCapsIndex + 4 * rowIndex + 3] = a;
                }
            }
        }

        /// <summary>
        /// Byte-array form with one source color. Bits 16–23, 8–15 and 0–7 of layerAlphaValue blend
        /// into byte offsets 0, 1 and 2 of each pixel. Bits 24–31 are the alpha, scaled per
        /// position by the mask.
        /// </summary>
        internal override void ChangeGroup(byte[] channelCaps, int channelCapsIndex, int pixelsPerRow, int layerAlphaValue, byte[] filterParams, int filterPropsIndex)
        {
            byte r, g, b, a;

            //Source
            r = (byte)((layerAlphaValue >> 16) & 0xFF);
            g = (byte)((layerAlphaValue >> 8) & 0xFF);
            b = (byte)((layerAlphaValue) & 0xFF);
            a = (byte)((layerAlphaValue  >> 24) & 0xFF);

            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                //Source
               sourceAlpha = (byte)((a * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
               sourceRed = r;
               sourceGreen = g;
               sourceBlue = b;

                if (sourceAlpha == 0)
                {
                    continue;
                }

                //Backdrop
                var chnialpha = channelCaps[channelCapsIndex + 4 * rowIndex + 3];
                var chnibr = channelCaps[channelCapsIndex + 4 * rowIndex];
                var chnibg = channelCaps[channelCapsIndex + 4 * rowIndex + 1];
                var chnibb = channelCaps[channelCapsIndex + 4 * rowIndex + 2];

                byte iBackdropAlpha = (byte)(0xFF - chnialpha);
                byte iSourceAlpha = (byte)(0xFF - sourceAlpha);

                int SrcRa = chnibr * sourceAlpha;
                int SrcGa = chnibg * sourceAlpha;
                int SrcBa = chnibb * sourceAlpha;
                int DstRa = sourceRed * chnialpha;
                int DstGa = sourceGreen * chnialpha;
                int DstBa = sourceBlue * chnialpha;
                int DstA = sourceAlpha * chnialpha;

                chnibr = (byte)(((sourceRed == 0 || DstRa + SrcRa <= DstA ? (sourceRed * iBackdropAlpha) + (chnibr * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstRa + SrcRa - DstA) / sourceRed + (sourceRed * iBackdropAlpha) + (chnibr * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                chnibg = (byte)(((sourceGreen == 0 || DstGa + SrcGa <= DstA ? (sourceGreen * iBackdropAlpha) + (chnibg * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstGa + SrcGa - DstA) / sourceGreen + (sourceGreen * iBackdropAlpha) + (chnibg * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                chnibb = (byte)(((sourceBlue == 0 || DstBa + SrcBa <= DstA ? (sourceBlue * iBackdropAlpha) + (chnibb * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstBa + SrcBa - DstA) / sourceBlue + (sourceBlue * iBackdropAlpha) + (chnibb * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                // The alpha was read as a byte, so the union is cast back before it is stored at
                // offset 3.
                chnialpha = (byte)(sourceAlpha + chnialpha - ((sourceAlpha * chnialpha + 0xFF) >> 8));

                channelCaps[channelCapsIndex + 4 * rowIndex] = chnibr;
                channelCaps[channelCapsIndex + 4 * rowIndex + 1] = chnibg;
                channelCaps[channelCapsIndex + 4 * rowIndex + 2] = chnibb;
                channelCaps[channelCapsIndex + 4 * rowIndex + 3] = chnialpha;
            }
        }

        /// <summary>
        /// Three-byte destination with no alpha, and a four-byte source with alpha at offset 3. The
        /// fixed opacity of 255 stands for the backdrop alpha, so the backdrop is treated as fully
        /// opaque. The mask scales the source alpha as in ChangeGroup.
        /// </summary>
        internal override void QuotePlugin(byte[] channelCaps, int channelCapsIndex, int pixelsPerRow, byte[] pixelForFilterParams, int pixelForFilterPropsIndex, byte[] filterParams, int filterPropsIndex)
        {
            byte opacity = 0xFF;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue, r, g, b;

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                if (filterParams[filterPropsIndex + rowIndex] != 0)
                {
                    sourceRed = pixelForFilterParams[pixelForFilterPropsIndex + 4 * rowIndex];
                    sourceGreen = pixelForFilterParams[pixelForFilterPropsIndex + 4 * rowIndex + 1];
                    sourceBlue = pixelForFilterParams[pixelForFilterPropsIndex + 4 * rowIndex + 2];
                    sourceAlpha = pixelForFilterParams[pixelForFilterPropsIndex + 4 * rowIndex + 3];

                    if (filterParams[filterPropsIndex + rowIndex] != 0xFF)
                    {
                        sourceAlpha = (byte)((sourceAlpha * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
                    }

                    if (sourceAlpha == 0)
                    {
                        continue;
                    }
                    
                    // The destination stride is 3 while the source stride is 4, so the two offsets
                    // advance at different rates.
                    r = channelCaps[channelCapsIndex + 3 * rowIndex];
                    g = channelCaps[channelCapsIndex + 3 * rowIndex + 1];
                    b = channelCaps[channelCapsIndex + 3 * rowIndex + 2];

                    // With opacity 255 this complement is 0, so the source-outside-backdrop term
                    // drops out and no result alpha is needed.
                    byte iO = (byte)(0xFF - opacity);
                    byte iSourceAlpha = (byte)(0xFF - sourceAlpha);

                    int SrcRa = r * sourceAlpha;
                    int SrcGa = g * sourceAlpha;
                    int SrcBa = b * sourceAlpha;
                    // DstA is simply the source alpha times 255 here.
                    int DstRa = sourceRed * opacity;
                    int DstGa = sourceGreen * opacity;
                    int DstBa = sourceBlue * opacity;
                    int DstA = sourceAlpha * opacity;

                    // No Cs = 0 guard or clamp is used here. With the backdrop alpha fixed at 255,
                    // a zero source channel gives Cb·αs ≤ αs·255 for every byte Cb, so the first
                    // branch is taken and the division never sees 0. Example: Cs 0, Cb 200, αs 100
                    // gives 20000 ≤ 25500, so the result is (200·155)>>8 = 121.
                    r = (byte)(((DstRa + SrcRa <= DstA ? (sourceRed * iO) + (r * iSourceAlpha) : (sourceAlpha * (DstRa + SrcRa - DstA) / sourceRed + (sourceRed * iO) + (r * iSourceAlpha) + 0xFF)) >> 8));
                    g = (byte)(((DstGa + SrcGa <= DstA ? (sourceGreen * iO) + (g * iSourceAlpha) : (sourceAlpha * (DstGa + SrcGa - DstA) / sourceGreen + (sourceGreen * iO) + (g * iSourceAlpha) + 0xFF)) >> 8));
                    b = (byte)(((DstBa + SrcBa <= DstA ? (sourceBlue * iO) + (b * iSourceAlpha) : (sourceAlpha * (DstBa + SrcBa - DstA) / sourceBlue + (sourceBlue * iO) + (b * iSourceAlpha) + 0xFF)) >> 8));

                    //https://www.w3.org/TR/compositing-1/#blending
                    channelCaps[channelCapsIndex + 3 * rowIndex] = r;
                    channelCaps[channelCapsIndex + 3 * rowIndex + 1] = g;
                    channelCaps[channelCapsIndex + 3 * rowIndex + 2] = b;
                }
            }
        }

        /// <summary>
        /// Three-byte opaque destination with one source color from layerAlphaValue: alpha in bits
        /// 24–31, and offsets 0–2 from bits 16–23, 8–15 and 0–7. In this form the mask byte scales
        /// the color channels as well as the alpha before blending.
        /// </summary>
        internal override void QuotePlugin(byte[] channelCaps, int channelCapsIndex, int pixelsPerRow, int layerAlphaValue, byte[] filterParams, int filterPropsIndex)
        {
            byte opacity = 0xFF;
            byte r, g, b, sourceAlpha, sourceRed, sourceGreen, sourceBlue;

            //Source
            sourceRed = (byte)((layerAlphaValue >> 16) & 0xFF);
            sourceGreen = (byte)((layerAlphaValue >> 8) & 0xFF);
            sourceBlue = (byte)((layerAlphaValue) & 0xFF);
            sourceAlpha = (byte)((layerAlphaValue >> 24) & 0xFF);

            for (int rowIndex = 0; rowIndex < pixelsPerRow; rowIndex++)
            {
                if (filterParams[filterPropsIndex + rowIndex] != 0)
                {
                    // Mask 128 on a channel of 200 gives (25600+255)>>8 = 100. A channel scaled to
                    // 0 still takes the first branch below, since against an opaque backdrop the
                    // comparison holds for any backdrop byte.
                    var rowPixelSrcRed = (byte)((sourceRed * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
                    var rowPixelSrcGreen = (byte)((sourceGreen * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
                    var rowPixelSrcBlue = (byte)((sourceBlue * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
                    var rowPixelSourceAlpha = (byte)((sourceAlpha * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);

                    if (rowPixelSourceAlpha == 0)
                    {
                        //ignore source
                        continue;
                    }
                    
                    r = (channelCaps[channelCapsIndex + 3 * rowIndex]);
                    g = (channelCaps[channelCapsIndex + 3 * rowIndex + 1]);
                    b = (channelCaps[channelCapsIndex + 3 * rowIndex + 2]);

                    byte iO = (byte)(0xFF - opacity);
                    byte iSourceAlpha = (byte)(0xFF - rowPixelSourceAlpha);

                    int SrcRa = r * rowPixelSourceAlpha;
                    int SrcGa = g * rowPixelSourceAlpha;
                    int SrcBa = b * rowPixelSourceAlpha;
                    int DstRa = rowPixelSrcRed * opacity;
                    int DstGa = rowPixelSrcGreen * opacity;
                    int DstBa = rowPixelSrcBlue * opacity;
                    int DstA = rowPixelSourceAlpha * opacity;

                    r = (byte)(((DstRa + SrcRa <= DstA ? (rowPixelSrcRed * iO) + (r * iSourceAlpha) : (rowPixelSourceAlpha * (DstRa + SrcRa - DstA) / rowPixelSrcRed + (rowPixelSrcRed * iO) + (r * iSourceAlpha) + 0xFF)) >> 8));
                    g = (byte)(((DstGa + SrcGa <= DstA ? (rowPixelSrcGreen * iO) + (g * iSourceAlpha) : (rowPixelSourceAlpha * (DstGa + SrcGa - DstA) / rowPixelSrcGreen + (rowPixelSrcGreen * iO) + (g * iSourceAlpha) + 0xFF)) >> 8));
                    b = (byte)(((DstBa + SrcBa <= DstA ? (rowPixelSrcBlue * iO) + (b * iSourceAlpha) : (rowPixelSourceAlpha * (DstBa + SrcBa - DstA) / rowPixelSrcBlue + (rowPixelSrcBlue * iO) + (b * iSourceAlpha) + 0xFF)) >> 8));

                    //https://www.w3.org/TR/compositing-1/#blending
                    channelCaps[channelCapsIndex + 3 * rowIndex] = r;
                    channelCaps[channelCapsIndex + 3 * rowIndex + 1] = g;
                    channelCaps[channelCapsIndex + 3 * rowIndex + 2] = b;
                }
            }
        }

        /// <summary>
        /// Single-channel destination, one byte per pixel and no alpha, fed by a source of
        /// value-and-alpha byte pairs. As in QuotePlugin, a fixed opacity of 255 treats the
        /// backdrop as opaque, so only the value is rewritten.
        /// </summary>
        internal override void ConnectView(byte[] connectionList, int connectionListIndex, int useArea, byte[] shellTxt, int shellTxtIndex, byte[] filterParams, int filterPropsIndex)
        {
            byte opacity = 0xFF;
            byte sourceAlpha, sourceValue, backdrop;

            for (int rowIndex = 0; rowIndex < useArea; rowIndex++)
            {
                if (filterParams[filterPropsIndex + rowIndex] != 0)
                {
                    // Source pairs sit at index + 2·position, value first and alpha second, while
                    // the destination advances one byte per position.
                    sourceValue = shellTxt[shellTxtIndex + 2 * rowIndex];
                    sourceAlpha = shellTxt[shellTxtIndex + 2 * rowIndex + 1];

                    if (filterParams[filterPropsIndex + rowIndex] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
                    }

                    //ignore source
                    if (sourceAlpha == 0)
                    {
                        continue;
                    }
                    
                    backdrop = connectionList[connectionListIndex + rowIndex];

                    byte iO = (byte)(0xFF - opacity);
                    byte iSourceAlpha = (byte)(0xFF - sourceAlpha);

                    int SrcRa = backdrop * sourceAlpha;
                    int DstRa = sourceValue * opacity;
                    int DstA = sourceAlpha * opacity;

                    // This is the one-channel form of the opaque formula. A zero source value
                    // forces the first branch, so the division is reached only with a nonzero
                    // value.
                    backdrop = (byte)(((DstRa + SrcRa <= DstA ? (sourceValue * iO) + (backdrop * iSourceAlpha) : (sourceAlpha * (DstRa + SrcRa - DstA) / sourceValue + (sourceValue * iO) + (backdrop * iSourceAlpha) + 0xFF)) >> 8));
                    
                    connectionList[connectionListIndex + rowIndex] = backdrop;
                }
            }
        }

        /// <summary>
        /// Single-channel opaque destination with one source: bits 8–15 of layerAlphaValue are the
        /// alpha and bits 0–7 the value, and higher bits are ignored.
        /// </summary>
        internal override void ConnectView(byte[] connectionList, int connectionListIndex, int useArea, int layerAlphaValue, byte[] filterParams, int filterPropsIndex)
        {
            byte opacity = 0xFF;
            byte sourceAlpha, sourceValue, backdrop;

            sourceAlpha = (byte)((layerAlphaValue >> 8) & 0xFF);
            sourceValue = (byte)(layerAlphaValue & 0xFF);

            for (int rowIndex = 0; rowIndex < useArea; rowIndex++)
            {
                if (filterParams[filterPropsIndex + rowIndex] != 0)
                {
                    // The alpha is scaled per position; alpha 255 under mask 255 gives
                    // (65025+255)>>8 = 255.
                    var rowPixelAlpha = (byte)((sourceAlpha * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);

                    //ignore source
                    if (rowPixelAlpha == 0)
                    {
                        continue;
                    }
                    
                    backdrop = connectionList[connectionListIndex + rowIndex];

                    byte iO = (byte)(0xFF - opacity);
                    byte iSourceAlpha = (byte)(0xFF - rowPixelAlpha);

                    int SrcRa = backdrop * rowPixelAlpha;
                    int DstRa = sourceValue * opacity;
                    int DstA = rowPixelAlpha * opacity;

                    backdrop = (byte)(((DstRa + SrcRa <= DstA ? (sourceValue * iO) + (backdrop * iSourceAlpha) : (rowPixelAlpha * (DstRa + SrcRa - DstA) / sourceValue + (sourceValue * iO) + (backdrop * iSourceAlpha) + 0xFF)) >> 8));
                    
                    connectionList[connectionListIndex + rowIndex] = backdrop;
                }
            }
        }

        /// <summary>
        /// Value-and-alpha destination: connectionList and shellTxt both hold two bytes per pixel,
        /// value first. This is the one-channel form of ChangeGroup. It keeps the Cs = 0 guard and
        /// the 0xFFFF clamp because the backdrop alpha varies here.
        /// </summary>
        internal override void CloseEmulator(byte[] connectionList, int connectionListIndex, int useArea, byte[] shellTxt, int shellTxtIndex, byte[] filterParams, int filterPropsIndex)
        {
            byte sourceAlpha, sourceValue, backdrop, backdropAlpha;

            for (int rowIndex = 0; rowIndex < useArea; rowIndex++)
            {
                if (filterParams[filterPropsIndex + rowIndex] != 0)
                {
                    sourceValue = (shellTxt[shellTxtIndex + 2 * rowIndex]);
                    sourceAlpha = (shellTxt[shellTxtIndex + 2 * rowIndex + 1]);

                    if (filterParams[filterPropsIndex + rowIndex] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);
                    }

                    //ignore source
                    if (sourceAlpha == 0)
                    {
                        continue;
                    }
                    
                    // Destination pairs use the same two-byte stride and order as the source.
                    backdrop = connectionList[connectionListIndex + 2 * rowIndex];
                    backdropAlpha = connectionList[connectionListIndex + 2 * rowIndex + 1];

                    byte iBackdropAlpha = (byte)(0xFF - backdropAlpha);
                    byte iSourceAlpha = (byte)(0xFF - sourceAlpha);

                    int SrcRa = backdrop * sourceAlpha;
                    int DstRa = sourceValue * backdropAlpha;
                    int DstA = sourceAlpha * backdropAlpha;

                    // The guard is needed here: with a backdrop alpha below 255, a backdrop value
                    // above that alpha makes the comparison fail even for a zero source value.
                    backdrop = (byte)(((sourceValue == 0 || DstRa + SrcRa <= DstA ? (sourceValue * iBackdropAlpha) + (backdrop * iSourceAlpha) : System.Math.Min(sourceAlpha * (DstRa + SrcRa - DstA) / sourceValue + (sourceValue * iBackdropAlpha) + (backdrop * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                    // Union of the two alphas. An opaque source keeps the result opaque: 255 + αb
                    // − ((255·αb+255)>>8) = 255 + αb − αb = 255.
                    backdropAlpha = (byte)(sourceAlpha + backdropAlpha - ((sourceAlpha * backdropAlpha + 0xFF) >> 8));
                    
                    connectionList[connectionListIndex + 2 * rowIndex] = backdrop;
                    connectionList[connectionListIndex + 2 * rowIndex + 1] = backdropAlpha;
                }
            }
        }

        /// <summary>
        /// Value-and-alpha destination with one source taken from the low two bytes of
        /// layerAlphaValue: alpha in bits 8–15, value in bits 0–7. Only the alpha is scaled by the
        /// mask.
        /// </summary>
        internal override void CloseEmulator(byte[] connectionList, int connectionListIndex, int useArea, int layerAlphaValue, byte[] filterParams, int filterPropsIndex)
        {
            byte sourceAlpha, sourceValue, backdrop, backdropAlpha;

            sourceAlpha = (byte)((layerAlphaValue >> 8) & 0xFF);
            sourceValue = (byte)(layerAlphaValue & 0xFF);

            for (int rowIndex = 0; rowIndex < useArea; rowIndex++)
            {
                if (filterParams[filterPropsIndex + rowIndex] != 0)
                {
                    var rowPixelAlpha = (byte)((sourceAlpha * filterParams[filterPropsIndex + rowIndex] + 0xFF) >> 8);

                    //ignore source
                    if (rowPixelAlpha == 0)
                    {
                        continue;
                    }
                    
                    backdrop = connectionList[connectionListIndex + 2 * rowIndex];
                    backdropAlpha = connectionList[connectionListIndex + 2 * rowIndex + 1];

                    byte iBackdropAlpha = (byte)(0xFF - backdropAlpha);
                    byte iSourceAlpha = (byte)(0xFF - rowPixelAlpha);

                    int SrcRa = backdrop * rowPixelAlpha;
                    int DstRa = sourceValue * backdropAlpha;
                    int DstA = rowPixelAlpha * backdropAlpha;

                    // The guarded formula runs with the fixed source value as Cs; a zero value
                    // never reaches the division.
                    backdrop = (byte)(((sourceValue == 0 || DstRa + SrcRa <= DstA ? (sourceValue * iBackdropAlpha) + (backdrop * iSourceAlpha) : System.Math.Min(rowPixelAlpha * (DstRa + SrcRa - DstA) / sourceValue + (sourceValue * iBackdropAlpha) + (backdrop * iSourceAlpha) + 0xFF, 0xffff)) >> 8));
                    backdropAlpha = (byte)(rowPixelAlpha + backdropAlpha - ((rowPixelAlpha * backdropAlpha + 0xFF) >> 8));
                    
                    connectionList[connectionListIndex + 2 * rowIndex] = backdrop;
                    connectionList[connectionListIndex + 2 * rowIndex + 1] = backdropAlpha;
                }
            }
        }
    }
}
