/*
 * Blends a run of source pixels into a destination buffer under an 8-bit coverage mask, in two
 * variants: BookmarkEventArgs applies the hard-light blend in integer arithmetic, and GroupList
 * applies source-over at half the source opacity using doubles. Each method walks previousReason
 * pixels, leaves unchanged any pixel whose mask byte is zero, weights the source by the mask, and
 * writes the blended result back into handlerID in place. The classes declare no fields, so calls
 * share no state and need no particular order. The overloads differ by pixel layout, and each
 * layout comes as an array-source form with its own source and mask offsets and as a single-colour
 * form whose colour is a packed int.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Blends with the premultiplied hard-light formula, using 0..255 integers and a right shift by
    /// 8 in place of a division by 255. Colour channels are treated as already multiplied by alpha,
    /// which is why the coverage step scales colour and alpha alike.
    /// </summary>
    internal class BookmarkEventArgs : AddinLayout
    {
        public BookmarkEventArgs() : base() { }

        #region Methods

        /// <summary>
        /// Packed-int form: every element of handlerID and fontHeader holds one pixel with alpha in
        /// bits 24-31, then red, green and blue. wrapperHandle, pathCount and activeOptions are
        /// element offsets into the destination, source and mask, and previousReason is the pixel
        /// count.
        /// </summary>
        internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
        {
            byte resultAlpha, resultRed, resultGreen, resultBlue;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
            byte normAlpha, deltaAlpha;
            // Destination, source and mask advance together by one element per pixel, so each
            // array must hold at least previousReason elements past its offset.
            for (int i = 0; i < previousReason; i++)
            {
                // A zero mask byte means no coverage, so the destination pixel is left exactly as
                // it was.
                if (idPosition[activeOptions + i] != 0)
                {
                    // All four source channels are unpacked before the coverage test below,
                    // because coverage scales the colour channels as well as alpha.
                    sourceAlpha = (byte)((fontHeader[pathCount + i] >> 0x18) & 0xff);
                    sourceRed = (byte)((fontHeader[pathCount + i] >> 0x10) & 0xff);
                    sourceGreen = (byte)((fontHeader[pathCount + i] >> 0x8) & 0xff);
                    sourceBlue = (byte)(fontHeader[pathCount + i] & 0xff);
                    // Partial coverage scales all four channels as (c * m + 255) >> 8. For c = 200
                    // and m = 128 this is (25600 + 255) >> 8 = 100. Full coverage (255) skips the
                    // step, so opaque spans are not darkened by the shift's 1/256 bias.
                    if (idPosition[activeOptions + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * idPosition[activeOptions + i] + 255) >> 8);
                        sourceRed = (byte)((sourceRed * idPosition[activeOptions + i] + 255) >> 8);
                        sourceGreen = (byte)((sourceGreen * idPosition[activeOptions + i] + 255) >> 8);
                        sourceBlue = (byte)((sourceBlue * idPosition[activeOptions + i] + 255) >> 8);
                    }
                    // A source that is fully transparent after coverage cannot change the
                    // destination, so the read and write are skipped.
                    if (sourceAlpha != 0)
                    {
                        resultAlpha = (byte)((handlerID[wrapperHandle + i] >> 0x18) & 0xff);
                        resultRed = (byte)((handlerID[wrapperHandle + i] >> 0x10) & 0xff);
                        resultGreen = (byte)((handlerID[wrapperHandle + i] >> 0x8) & 0xff);
                        resultBlue = (byte)(handlerID[wrapperHandle + i] & 0xff);
                        // normAlpha is 255 minus the destination alpha and deltaAlpha is 255 minus
                        // the source alpha. They weight the parts of each pixel that the other
                        // layer does not cover.
                        normAlpha = (byte)(255 - resultAlpha);
                        deltaAlpha = (byte)(255 - sourceAlpha);
                        // Sa * Da is the same for all three channels, so it is computed once for
                        // the second branch of each channel formula.
                        int tmp = sourceAlpha * resultAlpha;
                        // When 2*Sc < Sa the result is 2*Sc*Dc plus the uncovered terms, otherwise
                        // Sa*Da - 2*(Da-Dc)*(Sa-Sc) plus the same terms. The +255 sits inside the
                        // second branch only. For opaque layers with Sc=100 and Dc=50: 2*100*50 =
                        // 10000, and 10000 >> 8 = 39. With Sc=200 and Dc=50: 65025 - 2*205*55 +
                        // 255 = 42730, and 42730 >> 8 = 166.
                        resultRed = (byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * resultRed + sourceRed * normAlpha + resultRed * deltaAlpha : tmp - 2 * (resultAlpha - resultRed) * (sourceAlpha - sourceRed) + sourceRed * normAlpha + resultRed * deltaAlpha + 255) >> 8);
                        resultGreen = (byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * resultGreen + sourceGreen * normAlpha + resultGreen * deltaAlpha : tmp - 2 * (resultAlpha - resultGreen) * (sourceAlpha - sourceGreen) + sourceGreen * normAlpha + resultGreen * deltaAlpha + 255) >> 8);
                        resultBlue = (byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * resultBlue + sourceBlue * normAlpha + resultBlue * deltaAlpha : tmp - 2 * (resultAlpha - resultBlue) * (sourceAlpha - sourceBlue) + sourceBlue * normAlpha + resultBlue * deltaAlpha + 255) >> 8);
                        // Output alpha is Sa + Da - Sa*Da/255. For Sa = Da = 128: (16384 + 255) >>
                        // 8 = 64, so the result is 128 + 128 - 64 = 192.
                        resultAlpha = (byte)(sourceAlpha + resultAlpha - ((sourceAlpha * resultAlpha + 255) >> 8));
                        // Repacks the four bytes into the same ARGB bit layout that was unpacked
                        // above.
                        handlerID[wrapperHandle + i] = (resultAlpha << 0x18) + (resultRed << 0x10) + (resultGreen << 0x8) + resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form: fontHeader is one packed ARGB colour applied to every pixel.
        /// pathCount is the mask array and idPosition is the offset into it.
        /// </summary>
        internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
        {
            byte resultAlpha, resultRed, resultGreen, resultBlue;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
            byte normAlpha, deltaAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                if (pathCount[idPosition + i] != 0)
                {
                    // The colour is re-read on every pixel because the coverage scaling below
                    // overwrites it.
                    sourceAlpha = (byte)((fontHeader >> 0x18) & 0xff);
                    sourceRed = (byte)((fontHeader >> 0x10) & 0xff);
                    sourceGreen = (byte)((fontHeader >> 0x8) & 0xff);
                    sourceBlue = (byte)(fontHeader & 0xff);
                    // Same coverage scaling as the array form. It works on the freshly unpacked
                    // copy, so one pixel's scaling never leaks into the next.
                    if (pathCount[idPosition + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * pathCount[idPosition + i] + 255) >> 8);
                        sourceRed = (byte)((sourceRed * pathCount[idPosition + i] + 255) >> 8);
                        sourceGreen = (byte)((sourceGreen * pathCount[idPosition + i] + 255) >> 8);
                        sourceBlue = (byte)((sourceBlue * pathCount[idPosition + i] + 255) >> 8);
                    }
                    if (sourceAlpha != 0)
                    {
                        // Destination pixels are packed ints here too, one per element starting at
                        // wrapperHandle.
                        resultAlpha = (byte)((handlerID[wrapperHandle + i] >> 0x18) & 0xff);
                        resultRed = (byte)((handlerID[wrapperHandle + i] >> 0x10) & 0xff);
                        resultGreen = (byte)((handlerID[wrapperHandle + i] >> 0x8) & 0xff);
                        resultBlue = (byte)(handlerID[wrapperHandle + i] & 0xff);
                        normAlpha = (byte)(255 - resultAlpha);
                        deltaAlpha = (byte)(255 - sourceAlpha);
                        // The rest of the pixel math is identical to the array-source packed-int
                        // form: hard light per channel, then alpha union.
                        int tmp = sourceAlpha * resultAlpha;
                        resultRed = (byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * resultRed + sourceRed * normAlpha + resultRed * deltaAlpha : tmp - 2 * (resultAlpha - resultRed) * (sourceAlpha - sourceRed) + sourceRed * normAlpha + resultRed * deltaAlpha + 255) >> 8);
                        resultGreen = (byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * resultGreen + sourceGreen * normAlpha + resultGreen * deltaAlpha : tmp - 2 * (resultAlpha - resultGreen) * (sourceAlpha - sourceGreen) + sourceGreen * normAlpha + resultGreen * deltaAlpha + 255) >> 8);
                        resultBlue = (byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * resultBlue + sourceBlue * normAlpha + resultBlue * deltaAlpha : tmp - 2 * (resultAlpha - resultBlue) * (sourceAlpha - sourceBlue) + sourceBlue * normAlpha + resultBlue * deltaAlpha + 255) >> 8);
                        resultAlpha = (byte)(sourceAlpha + resultAlpha - ((sourceAlpha * resultAlpha + 255) >> 8));
                        // The result replaces the destination element, so the blend is in place
                        // and cumulative across calls.
                        handlerID[wrapperHandle + i] = (resultAlpha << 0x18) + (resultRed << 0x10) + (resultGreen << 0x8) + resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte form with four bytes per pixel in R, G, B, A order. wrapperHandle and pathCount are
        /// byte offsets, while activeOptions indexes the mask, which still has one byte per pixel.
        /// </summary>
        internal override void ExtractActivator(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
        {
            byte resultAlpha, resultRed, resultGreen, resultBlue;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
            byte normAlpha, deltaAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                if (idPosition[activeOptions + i] != 0)
                {
                    // Byte order here puts alpha last, unlike the packed-int forms, where alpha is
                    // the top byte.
                    sourceRed = fontHeader[pathCount + 4 * i];
                    sourceGreen = fontHeader[pathCount + 4 * i + 1];
                    sourceBlue = fontHeader[pathCount + 4 * i + 2];
                    sourceAlpha = fontHeader[pathCount + 4 * i + 3];
                    // Coverage scaling as in the packed forms: (c * m + 255) >> 8 applied to each
                    // channel.
                    if (idPosition[activeOptions + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * idPosition[activeOptions + i] + 255) >> 8);
                        sourceRed = (byte)((sourceRed * idPosition[activeOptions + i] + 255) >> 8);
                        sourceGreen = (byte)((sourceGreen * idPosition[activeOptions + i] + 255) >> 8);
                        sourceBlue = (byte)((sourceBlue * idPosition[activeOptions + i] + 255) >> 8);
                    }
                    // The destination's four bytes are read only when the scaled source alpha is
                    // non-zero.
                    if (sourceAlpha != 0)
                    {
                        resultRed = handlerID[wrapperHandle + 4 * i];
                        resultGreen = handlerID[wrapperHandle + 4 * i + 1];
                        resultBlue = handlerID[wrapperHandle + 4 * i + 2];
                        resultAlpha = handlerID[wrapperHandle + 4 * i + 3];
                        normAlpha = (byte)(255 - resultAlpha);
                        deltaAlpha = (byte)(255 - sourceAlpha);
                        int tmp = sourceAlpha * resultAlpha;
                        // Same hard-light arithmetic as the packed-int forms. Only the way bytes
                        // are fetched and stored differs.
                        resultRed = (byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * resultRed + sourceRed * normAlpha + resultRed * deltaAlpha : tmp - 2 * (resultAlpha - resultRed) * (sourceAlpha - sourceRed) + sourceRed * normAlpha + resultRed * deltaAlpha + 255) >> 8);
                        resultGreen = (byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * resultGreen + sourceGreen * normAlpha + resultGreen * deltaAlpha : tmp - 2 * (resultAlpha - resultGreen) * (sourceAlpha - sourceGreen) + sourceGreen * normAlpha + resultGreen * deltaAlpha + 255) >> 8);
                        resultBlue = (byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * resultBlue + sourceBlue * normAlpha + resultBlue * deltaAlpha : tmp - 2 * (resultAlpha - resultBlue) * (sourceAlpha - sourceBlue) + sourceBlue * normAlpha + resultBlue * deltaAlpha + 255) >> 8);
                        // Alpha union Sa + Da - Sa*Da/255, rounded through the +255 and shift.
                        resultAlpha = (byte)(sourceAlpha + resultAlpha - ((sourceAlpha * resultAlpha + 255) >> 8));
                        // The four result bytes go back in R, G, B, A order at the same byte
                        // positions they were read from.
                        handlerID[wrapperHandle + 4 * i] = resultRed;
                        handlerID[wrapperHandle + 4 * i + 1] = resultGreen;
                        handlerID[wrapperHandle + 4 * i + 2] = resultBlue;
                        handlerID[wrapperHandle + 4 * i + 3] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Single colour onto four-byte R, G, B, A pixels. The colour arrives as a packed ARGB int
        /// and is split into the byte order the destination uses.
        /// </summary>
        internal override void ExtractActivator(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
        {
            byte resultAlpha, resultRed, resultGreen, resultBlue;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
            byte normAlpha, deltaAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                if (pathCount[idPosition + i] != 0)
                {
                    // Unpacking happens per pixel because the coverage scaling below overwrites
                    // these locals.
                    sourceAlpha = (byte)((fontHeader >> 0x18) & 0xff);
                    sourceRed = (byte)((fontHeader >> 0x10) & 0xff);
                    sourceGreen = (byte)((fontHeader >> 0x8) & 0xff);
                    sourceBlue = (byte)(fontHeader & 0xff);
                    // Scaling applies only for partial coverage. A mask byte of 255 leaves the
                    // colour at full strength.
                    if (pathCount[idPosition + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * pathCount[idPosition + i] + 255) >> 8);
                        sourceRed = (byte)((sourceRed * pathCount[idPosition + i] + 255) >> 8);
                        sourceGreen = (byte)((sourceGreen * pathCount[idPosition + i] + 255) >> 8);
                        sourceBlue = (byte)((sourceBlue * pathCount[idPosition + i] + 255) >> 8);
                    }
                    if (sourceAlpha != 0)
                    {
                        // Destination bytes are read in R, G, B, A order at wrapperHandle + 4*i.
                        resultRed = handlerID[wrapperHandle + 4 * i];
                        resultGreen = handlerID[wrapperHandle + 4 * i + 1];
                        resultBlue = handlerID[wrapperHandle + 4 * i + 2];
                        resultAlpha = handlerID[wrapperHandle + 4 * i + 3];
                        normAlpha = (byte)(255 - resultAlpha);
                        deltaAlpha = (byte)(255 - sourceAlpha);
                        int tmp = sourceAlpha * resultAlpha;
                        // Hard light per channel with the same branch test 2*Sc < Sa as the other
                        // forms.
                        resultRed = (byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * resultRed + sourceRed * normAlpha + resultRed * deltaAlpha : tmp - 2 * (resultAlpha - resultRed) * (sourceAlpha - sourceRed) + sourceRed * normAlpha + resultRed * deltaAlpha + 255) >> 8);
                        resultGreen = (byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * resultGreen + sourceGreen * normAlpha + resultGreen * deltaAlpha : tmp - 2 * (resultAlpha - resultGreen) * (sourceAlpha - sourceGreen) + sourceGreen * normAlpha + resultGreen * deltaAlpha + 255) >> 8);
                        resultBlue = (byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * resultBlue + sourceBlue * normAlpha + resultBlue * deltaAlpha : tmp - 2 * (resultAlpha - resultBlue) * (sourceAlpha - sourceBlue) + sourceBlue * normAlpha + resultBlue * deltaAlpha + 255) >> 8);
                        resultAlpha = (byte)(sourceAlpha + resultAlpha - ((sourceAlpha * resultAlpha + 255) >> 8));
                        // Written back in place. The destination's alpha byte receives the union
                        // computed just above.
                        handlerID[wrapperHandle + 4 * i] = resultRed;
                        handlerID[wrapperHandle + 4 * i + 1] = resultGreen;
                        handlerID[wrapperHandle + 4 * i + 2] = resultBlue;
                        handlerID[wrapperHandle + 4 * i + 3] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Three bytes per destination pixel in R, G, B order, with no alpha byte. The destination
        /// is treated as fully opaque, while the source is still four bytes per pixel in R, G, B, A
        /// order.
        /// </summary>
        internal override void ExitTreeNode(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
        {
            byte resultRed, resultGreen, resultBlue;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
            // With destination alpha fixed at 255, invAlpha below is always 0, so every
            // Sc*invAlpha term drops out and tmp becomes Sa*255.
            byte normAlpha = 255;
            byte invAlpha, deltaAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                // Zero coverage leaves the three destination bytes untouched.
                if (idPosition[activeOptions + i] != 0)
                {
                    sourceRed = fontHeader[pathCount + 4 * i];
                    sourceGreen = fontHeader[pathCount + 4 * i + 1];
                    sourceBlue = fontHeader[pathCount + 4 * i + 2];
                    sourceAlpha = fontHeader[pathCount + 4 * i + 3];
                    // Partial coverage scales colour and alpha, as in the four-channel forms.
                    if (idPosition[activeOptions + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * idPosition[activeOptions + i] + 255) >> 8);
                        sourceRed = (byte)((sourceRed * idPosition[activeOptions + i] + 255) >> 8);
                        sourceGreen = (byte)((sourceGreen * idPosition[activeOptions + i] + 255) >> 8);
                        sourceBlue = (byte)((sourceBlue * idPosition[activeOptions + i] + 255) >> 8);
                    }
                    if (sourceAlpha != 0)
                    {
                        // The destination stride is 3, so pixel i starts at wrapperHandle + 3*i.
                        resultRed = handlerID[wrapperHandle + 3 * i];
                        resultGreen = handlerID[wrapperHandle + 3 * i + 1];
                        resultBlue = handlerID[wrapperHandle + 3 * i + 2];
                        invAlpha = (byte)(255 - normAlpha);
                        deltaAlpha = (byte)(255 - sourceAlpha);
                        int tmp = sourceAlpha * normAlpha;
                        // With Da = 255 the first branch reduces to 2*Sc*Dc + Dc*(255-Sa). For
                        // Sa=128, Sc=60, Dc=100: 12000 + 12700 = 24700, and 24700 >> 8 = 96.
                        resultRed = (byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * resultRed + sourceRed * invAlpha + resultRed * deltaAlpha : tmp - 2 * (normAlpha - resultRed) * (sourceAlpha - sourceRed) + sourceRed * invAlpha + resultRed * deltaAlpha + 255) >> 8);
                        resultGreen = (byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * resultGreen + sourceGreen * invAlpha + resultGreen * deltaAlpha : tmp - 2 * (normAlpha - resultGreen) * (sourceAlpha - sourceGreen) + sourceGreen * invAlpha + resultGreen * deltaAlpha + 255) >> 8);
                        resultBlue = (byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * resultBlue + sourceBlue * invAlpha + resultBlue * deltaAlpha : tmp - 2 * (normAlpha - resultBlue) * (sourceAlpha - sourceBlue) + sourceBlue * invAlpha + resultBlue * deltaAlpha + 255) >> 8);
                        // Only colour is written, because this layout stores no alpha and the
                        // destination stays opaque.
                        handlerID[wrapperHandle + 3 * i] = resultRed;
                        handlerID[wrapperHandle + 3 * i + 1] = resultGreen;
                        handlerID[wrapperHandle + 3 * i + 2] = resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour onto three-byte R, G, B pixels. pathCount is the mask and
        /// idPosition its offset.
        /// </summary>
        internal override void ExitTreeNode(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
        {
            byte resultRed, resultGreen, resultBlue;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
            byte normAlpha = 255;
            byte invAlpha, deltaAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                if (pathCount[idPosition + i] != 0)
                {
                    // Re-unpacked every pixel because the coverage scaling mutates these locals.
                    sourceAlpha = (byte)((fontHeader >> 0x18) & 0xff);
                    sourceRed = (byte)((fontHeader >> 0x10) & 0xff);
                    sourceGreen = (byte)((fontHeader >> 0x8) & 0xff);
                    sourceBlue = (byte)(fontHeader & 0xff);
                    // Scaling applies only for partial coverage.
                    if (pathCount[idPosition + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * pathCount[idPosition + i] + 255) >> 8);
                        sourceRed = (byte)((sourceRed * pathCount[idPosition + i] + 255) >> 8);
                        sourceGreen = (byte)((sourceGreen * pathCount[idPosition + i] + 255) >> 8);
                        sourceBlue = (byte)((sourceBlue * pathCount[idPosition + i] + 255) >> 8);
                    }
                    if (sourceAlpha != 0)
                    {
                        // Destination pixel i starts at byte wrapperHandle + 3*i.
                        resultRed = handlerID[wrapperHandle + 3 * i];
                        resultGreen = handlerID[wrapperHandle + 3 * i + 1];
                        resultBlue = handlerID[wrapperHandle + 3 * i + 2];
                        invAlpha = (byte)(255 - normAlpha);
                        deltaAlpha = (byte)(255 - sourceAlpha);
                        // normAlpha is the constant 255, so this is Sa*255, the opaque-destination
                        // case of Sa*Da.
                        int tmp = sourceAlpha * normAlpha;
                        // The same reduced hard-light formula as the array form, since invAlpha is
                        // 0.
                        resultRed = (byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * resultRed + sourceRed * invAlpha + resultRed * deltaAlpha : tmp - 2 * (normAlpha - resultRed) * (sourceAlpha - sourceRed) + sourceRed * invAlpha + resultRed * deltaAlpha + 255) >> 8);
                        resultGreen = (byte)((2 * sourceGreen < sourceAlpha ? 2 * sourceGreen * resultGreen + sourceGreen * invAlpha + resultGreen * deltaAlpha : tmp - 2 * (normAlpha - resultGreen) * (sourceAlpha - sourceGreen) + sourceGreen * invAlpha + resultGreen * deltaAlpha + 255) >> 8);
                        resultBlue = (byte)((2 * sourceBlue < sourceAlpha ? 2 * sourceBlue * resultBlue + sourceBlue * invAlpha + resultBlue * deltaAlpha : tmp - 2 * (normAlpha - resultBlue) * (sourceAlpha - sourceBlue) + sourceBlue * invAlpha + resultBlue * deltaAlpha + 255) >> 8);
                        // No alpha is stored for this layout.
                        handlerID[wrapperHandle + 3 * i] = resultRed;
                        handlerID[wrapperHandle + 3 * i + 1] = resultGreen;
                        handlerID[wrapperHandle + 3 * i + 2] = resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel blend. The source has two bytes per pixel (value, then alpha) at
        /// pathCount + 2*i. The destination has one byte per pixel, treated as opaque.
        /// </summary>
        internal override void EditDockingPane(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
        {
            byte resultAlpha;
            byte sourceAlpha, sourceRed;
            byte normAlpha = 255;
            byte invAlpha, deltaAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                if (idPosition[activeOptions + i] != 0)
                {
                    // The first source byte is the value, held in sourceRed, and the second is its
                    // alpha.
                    sourceRed = fontHeader[pathCount + 2 * i];
                    sourceAlpha = fontHeader[pathCount + 2 * i + 1];
                    if (idPosition[activeOptions + i] < 255)
                    {
                        // Coverage scales both the value and its alpha, keeping the value
                        // premultiplied.
                        sourceAlpha = (byte)((sourceAlpha * idPosition[activeOptions + i] + 255) >> 8);
                        sourceRed = (byte)((sourceRed * idPosition[activeOptions + i] + 255) >> 8);
                    }
                    if (sourceAlpha != 0)
                    {
                        // One byte per pixel, so the destination index is wrapperHandle + i.
                        resultAlpha = handlerID[wrapperHandle + i];
                        invAlpha = (byte)(255 - normAlpha);
                        deltaAlpha = (byte)(255 - sourceAlpha);
                        int tmp = sourceAlpha * normAlpha;
                        // Hard light on the one channel, with the destination as the backdrop. For
                        // Sa=255, source value 200 and destination 100: 400 is not below 255, so
                        // 65025 - 2*155*55 + 255 = 48230, and 48230 >> 8 = 188.
                        resultAlpha = (byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * resultAlpha + sourceRed * invAlpha + resultAlpha * deltaAlpha : tmp - 2 * (normAlpha - resultAlpha) * (sourceAlpha - sourceRed) + sourceRed * invAlpha + resultAlpha * deltaAlpha + 255) >> 8);
                        handlerID[wrapperHandle + i] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the one-channel blend. fontHeader carries alpha in bits 8-15 and
        /// the value in bits 0-7, and higher bits are ignored.
        /// </summary>
        internal override void EditDockingPane(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
        {
            byte resultAlpha;
            byte sourceAlpha, sourceRed;
            byte normAlpha = 255;
            byte invAlpha, deltaAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                if (pathCount[idPosition + i] != 0)
                {
                    // Unpacked inside the loop because coverage scaling overwrites these locals
                    // for each pixel.
                    sourceAlpha = (byte)((fontHeader >> 0x8) & 0xff);
                    sourceRed = (byte)(fontHeader & 0xff);
                    if (pathCount[idPosition + i] < 255)
                    {
                        sourceAlpha = (byte)((sourceAlpha * pathCount[idPosition + i] + 255) >> 8);
                        sourceRed = (byte)((sourceRed * pathCount[idPosition + i] + 255) >> 8);
                    }
                    if (sourceAlpha != 0)
                    {
                        // The destination byte is read only when there is visible source.
                        resultAlpha = handlerID[wrapperHandle + i];
                        invAlpha = (byte)(255 - normAlpha);
                        deltaAlpha = (byte)(255 - sourceAlpha);
                        int tmp = sourceAlpha * normAlpha;
                        // Same one-channel hard light as the array form, with invAlpha zero
                        // because the destination alpha is fixed at 255.
                        resultAlpha = (byte)((2 * sourceRed < sourceAlpha ? 2 * sourceRed * resultAlpha + sourceRed * invAlpha + resultAlpha * deltaAlpha : tmp - 2 * (normAlpha - resultAlpha) * (sourceAlpha - sourceRed) + sourceRed * invAlpha + resultAlpha * deltaAlpha + 255) >> 8);
                        handlerID[wrapperHandle + i] = resultAlpha;
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Blends with straight (not premultiplied) source-over at half the source opacity: every path
    /// divides the source alpha by 2 before use. The result colour is a weighted average computed
    /// in doubles and truncated to bytes.
    /// </summary>
    internal class GroupList : AddinLayout
    {
        public GroupList() : base() { }

        #region Methods

        /// <summary>
        /// Packed ARGB ints in and out. The mask byte for pixel i is idPosition[activeOptions + i].
        /// </summary>
        internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
        {
            byte resultAlpha, resultRed, resultGreen, resultBlue;
            byte sourceAlpha, sourceRed, sourceGreen, sourceBlue;
            double percent, invPercent, extAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                // The mask is folded into alpha first with rounding, and the result is then
                // halved. For alpha 255 and mask 255: (65025 + 255) >> 8 = 255, then 255 / 2 =
                // 127. A zero mask gives 255 >> 8 = 0, so the pixel is skipped.
                sourceAlpha = (byte)((((fontHeader[pathCount + i] >> 0x18) & 0xff) * idPosition[activeOptions + i] + 255) >> 8);
                sourceAlpha /= 2;
                // A halved alpha of 0, from a source alpha or coverage that is too small, leaves
                // the pixel unchanged.
                if (sourceAlpha != 0)
                {
                    if (sourceAlpha == 0xff)
                    {
                        handlerID[wrapperHandle + i] = fontHeader[pathCount + i];
                    }
                    else
                    {
                        // Colour channels are unpacked only after the alpha test has passed.
                        sourceRed = (byte)((fontHeader[pathCount + i] >> 0x10) & 0xff);
                        sourceGreen = (byte)((fontHeader[pathCount + i] >> 0x8) & 0xff);
                        sourceBlue = (byte)(fontHeader[pathCount + i] & 0xff);
                        resultAlpha = (byte)(handlerID[wrapperHandle + i] >> 0x18);
                        resultRed = (byte)((handlerID[wrapperHandle + i] >> 0x10) & 0xff);
                        resultGreen = (byte)((handlerID[wrapperHandle + i] >> 0x8) & 0xff);
                        resultBlue = (byte)(handlerID[wrapperHandle + i] & 0xff);
                        // percent is the source's share of the blend, in 0..1.
                        percent = (double)sourceAlpha / 0xff;
                        // Over a non-opaque destination, the combined alpha is Da + p - Da*p. For
                        // halved alpha 100 (p = 0.392) over Da = 128 (0.502), that gives 0.697,
                        // stored as (byte)(0.697 * 255) = 177.
                        if (resultAlpha != 0xff)
                        {
                            extAlpha = (double)resultAlpha / 0xff;
                            extAlpha = extAlpha + percent - extAlpha * percent;
                            resultAlpha = (byte)(extAlpha * 0xff);
                            // Divides by the new alpha so the colour weights match straight alpha.
                            // Over a fully transparent destination, extAlpha equals percent and
                            // percent becomes 1, so the source colour is copied outright. extAlpha
                            // is non-zero here because percent is above zero.
                            percent /= extAlpha;
                        }
                        // Each channel becomes Dc*(1-p) + Sc*p, and the byte cast truncates toward
                        // zero rather than rounding.
                        invPercent = 1.0 - percent;
                        resultBlue = (byte)(resultBlue * invPercent + sourceBlue * percent);
                        resultGreen = (byte)(resultGreen * invPercent + sourceGreen * percent);
                        resultRed = (byte)(resultRed * invPercent + sourceRed * percent);
                        // Repacked into ARGB with the new alpha on top.
                        handlerID[wrapperHandle + i] = (resultAlpha << 0x18) + (resultRed << 0x10) + (resultGreen << 0x8) + resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour. Its colour channels never change, so they are unpacked once
        /// before the loop.
        /// </summary>
        internal override void ExtractActivator(int[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
        {
            byte resultAlpha, resultRed, resultGreen, resultBlue;
            byte sourceAlpha;
            byte sourceRed = (byte)((fontHeader >> 0x10) & 0xff);
            byte sourceGreen = (byte)((fontHeader >> 0x8) & 0xff);
            byte sourceBlue = (byte)(fontHeader & 0xff);
            double percent, invPercent, extAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                // Alpha is recomputed per pixel because it depends on that pixel's mask byte.
                sourceAlpha = (byte)((((fontHeader >> 0x18) & 0xff) * pathCount[idPosition + i] + 255) >> 8);
                sourceAlpha /= 2;
                if (sourceAlpha != 0)
                {
                    if (sourceAlpha == 0xff)
                    {
                        handlerID[wrapperHandle + i] = fontHeader;
                    }
                    else
                    {
                        // Destination is a packed ARGB int per element starting at wrapperHandle.
                        resultAlpha = (byte)((handlerID[wrapperHandle + i] >> 0x18) & 0xff);
                        resultRed = (byte)((handlerID[wrapperHandle + i] >> 0x10) & 0xff);
                        resultGreen = (byte)((handlerID[wrapperHandle + i] >> 0x8) & 0xff);
                        resultBlue = (byte)(handlerID[wrapperHandle + i] & 0xff);
                        // The share of the source in this pixel, from the halved, mask-weighted
                        // alpha.
                        percent = (double)sourceAlpha / 0xff;
                        // Renormalises only for a non-opaque destination. An opaque destination
                        // keeps alpha 255 and uses percent as is.
                        if (resultAlpha != 0xff)
                        {
                            extAlpha = (double)resultAlpha / 0xff;
                            extAlpha = extAlpha + percent - extAlpha * percent;
                            resultAlpha = (byte)(extAlpha * 0xff);
                            percent /= extAlpha;
                        }
                        // Plain weighted average of destination and source per channel, truncated
                        // to bytes.
                        invPercent = 1.0 - percent;
                        resultBlue = (byte)(resultBlue * invPercent + sourceBlue * percent);
                        resultGreen = (byte)(resultGreen * invPercent + sourceGreen * percent);
                        resultRed = (byte)(resultRed * invPercent + sourceRed * percent);
                        // The repacked pixel replaces the destination element in place.
                        handlerID[wrapperHandle + i] = (resultAlpha << 0x18) + (resultRed << 0x10) + (resultGreen << 0x8) + resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte R, G, B, A pixels. Unlike the packed forms, the mask is not folded into the
        /// alpha byte: it enters as a factor in percent.
        /// </summary>
        internal override void ExtractActivator(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
        {
            byte resultAlpha, resultRed, resultGreen, resultBlue;
            byte sourceRed, sourceGreen, sourceBlue, sourceAlpha;
            double percent, invPercent, extAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                if (idPosition[activeOptions + i] != 0)
                {
                    // Alpha is halved before the mask is applied, so a source alpha of 1 already
                    // halves to 0 and skips the pixel.
                    sourceAlpha = fontHeader[pathCount + 4 * i + 3];
                    sourceAlpha /= 2;
                    if (sourceAlpha != 0)
                    {
                        sourceRed = fontHeader[pathCount + 4 * i];
                        sourceGreen = fontHeader[pathCount + 4 * i + 1];
                        sourceBlue = fontHeader[pathCount + 4 * i + 2];
                        // Destination bytes are read in R, G, B, A order at wrapperHandle + 4*i.
                        resultRed = handlerID[wrapperHandle + 4 * i];
                        resultGreen = handlerID[wrapperHandle + 4 * i + 1];
                        resultBlue = handlerID[wrapperHandle + 4 * i + 2];
                        resultAlpha = handlerID[wrapperHandle + 4 * i + 3];
                        // percent = mask * halved alpha / 255 / 255. For mask 128 and source alpha
                        // 200 (halved to 100): 12800 / 65025 ≈ 0.197.
                        percent = (double)idPosition[activeOptions + i] * sourceAlpha / 0xff / 0xff;
                        // Only a non-opaque destination needs its alpha raised and the colour
                        // weight rescaled.
                        if (resultAlpha != 0xff)
                        {
                            extAlpha = (double)resultAlpha / 0xff;
                            extAlpha = extAlpha + percent - extAlpha * percent;
                            resultAlpha = (byte)(extAlpha * 0xff);
                            // Rescales the source weight by the new combined alpha. percent is
                            // above zero here, so extAlpha is too.
                            percent /= extAlpha;
                        }
                        // Colour is the straight weighted average of destination and source.
                        invPercent = 1.0 - percent;
                        resultBlue = (byte)(resultBlue * invPercent + sourceBlue * percent);
                        resultGreen = (byte)(resultGreen * invPercent + sourceGreen * percent);
                        resultRed = (byte)(resultRed * invPercent + sourceRed * percent);
                        // The blended bytes are stored back in R, G, B, A order.
                        handlerID[wrapperHandle + 4 * i] = resultRed;
                        handlerID[wrapperHandle + 4 * i + 1] = resultGreen;
                        handlerID[wrapperHandle + 4 * i + 2] = resultBlue;
                        handlerID[wrapperHandle + 4 * i + 3] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour onto four-byte R, G, B, A pixels. Its colour channels are
        /// hoisted out of the loop because only alpha varies per pixel.
        /// </summary>
        internal override void ExtractActivator(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
        {
            byte resultAlpha, resultRed, resultGreen, resultBlue;
            byte sourceRed = (byte)((fontHeader >> 0x10) & 0xff);
            byte sourceGreen = (byte)((fontHeader >> 0x8) & 0xff);
            byte sourceBlue = (byte)(fontHeader & 0xff);
            byte sourceAlpha;
            double percent, invPercent, extAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                if (pathCount[idPosition + i] != 0)
                {
                    // Alpha is taken from the colour again on every pixel because the mask scaling
                    // below replaces it.
                    sourceAlpha = (byte)((fontHeader >> 0x18) & 0xff);
                    sourceAlpha /= 2;
                    if (sourceAlpha != 0)
                    {
                        // Here the mask scales the halved alpha with integer rounding instead of
                        // entering percent as a double. For alpha 200 (halved to 100) and mask
                        // 128: (12800 + 255) >> 8 = 50.
                        sourceAlpha = (byte)((sourceAlpha * pathCount[idPosition + i] + 255) >> 8);
                        if (sourceAlpha == 0xff)
                        {
                            handlerID[wrapperHandle + 4 * i] = sourceRed;
                            handlerID[wrapperHandle + 4 * i + 1] = sourceGreen;
                            handlerID[wrapperHandle + 4 * i + 2] = sourceBlue;
                            handlerID[wrapperHandle + 4 * i + 3] = sourceAlpha;
                        }
                        else
                        {
                            // Destination bytes are read at wrapperHandle + 4*i in R, G, B, A
                            // order.
                            resultRed = handlerID[wrapperHandle + 4 * i];
                            resultGreen = handlerID[wrapperHandle + 4 * i + 1];
                            resultBlue = handlerID[wrapperHandle + 4 * i + 2];
                            resultAlpha = handlerID[wrapperHandle + 4 * i + 3];
                            // The source share comes from the mask-scaled halved alpha, with no
                            // second mask factor.
                            percent = (double)sourceAlpha / 0xff;
                            // Alpha union and weight renormalisation apply only when the
                            // destination is not opaque.
                            if (resultAlpha != 0xff)
                            {
                                extAlpha = (double)resultAlpha / 0xff;
                                extAlpha = extAlpha + percent - extAlpha * percent;
                                resultAlpha = (byte)(extAlpha * 0xff);
                                percent /= extAlpha;
                            }
                            // Truncating weighted average per channel.
                            invPercent = 1.0 - percent;
                            resultBlue = (byte)(resultBlue * invPercent + sourceBlue * percent);
                            resultGreen = (byte)(resultGreen * invPercent + sourceGreen * percent);
                            resultRed = (byte)(resultRed * invPercent + sourceRed * percent);
                            // Written back in the same byte order it was read.
                            handlerID[wrapperHandle + 4 * i] = resultRed;
                            handlerID[wrapperHandle + 4 * i + 1] = resultGreen;
                            handlerID[wrapperHandle + 4 * i + 2] = resultBlue;
                            handlerID[wrapperHandle + 4 * i + 3] = resultAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-channel blend. The source has two bytes per pixel (value, then alpha) and the
        /// destination one byte per pixel with no alpha, so the result is a plain weighted average.
        /// </summary>
        internal override void EditDockingPane(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
        {
            byte resultAlpha;
            byte sourceRed, sourceAlpha;
            double percent, invPercent;
            for (int i = 0; i < previousReason; i++)
            {
                if (idPosition[activeOptions + i] != 0)
                {
                    // The alpha is the second byte of each two-byte source pixel, and it is halved
                    // before the mask is applied.
                    sourceAlpha = fontHeader[pathCount + 2 * i + 1];
                    sourceAlpha /= 2;
                    if (sourceAlpha != 0)
                    {
                        // The value is the first source byte. The destination byte sits at
                        // wrapperHandle + i.
                        sourceRed = fontHeader[pathCount + 2 * i];
                        resultAlpha = handlerID[wrapperHandle + i];
                        // The mask and halved alpha combine into the source weight.
                        percent = (double)idPosition[activeOptions + i] * sourceAlpha / 0xff / 0xff;
                        invPercent = 1.0 - percent;
                        // For mask 255, source alpha 200 (p = 100/255 ≈ 0.392), destination 50 and
                        // value 250: 50*0.608 + 250*0.392 ≈ 128.4, truncated to 128.
                        resultAlpha = (byte)(resultAlpha * invPercent + sourceRed * percent);
                        handlerID[wrapperHandle + i] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour one-channel blend. fontHeader holds alpha in bits 8-15 and the value in
        /// bits 0-7.
        /// </summary>
        internal override void EditDockingPane(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
        {
            byte resultAlpha;
            byte sourceAlpha = (byte)((fontHeader >> 0x8) & 0xff);
            byte sourceRed = (byte)(fontHeader & 0xff);
            double percent, invPercent;
            // Halving does not depend on the pixel, so it happens once. An alpha of 0 or 1 halves
            // to 0, and then the loop writes nothing.
            sourceAlpha /= 2;
            for (int i = 0; i < previousReason; i++)
            {
                if (pathCount[idPosition + i] != 0)
                {
                    if (sourceAlpha != 0)
                    {
                        resultAlpha = handlerID[wrapperHandle + i];
                        // Only the mask byte varies per pixel, so the source weight is mask *
                        // halved alpha / 65025.
                        percent = (double)pathCount[idPosition + i] * sourceAlpha / 0xff / 0xff;
                        invPercent = 1.0 - percent;
                        // Truncating weighted average onto the single destination byte.
                        resultAlpha = (byte)(resultAlpha * invPercent + sourceRed * percent);
                        handlerID[wrapperHandle + i] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte pixels (value, then alpha) on both sides. The destination alpha is updated with
        /// the same straight-alpha source-over used by the colour forms.
        /// </summary>
        internal override void ReplaceVector(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
        {
            byte resultRed, resultAlpha;
            byte sourceRed, sourceAlpha;
            double percent, invPercent, extAlpha;
            for (int i = 0; i < previousReason; i++)
            {
                if (idPosition[activeOptions + i] != 0)
                {
                    // The source alpha is the second byte of the pair, halved before use.
                    sourceAlpha = fontHeader[pathCount + 2 * i + 1];
                    sourceAlpha /= 2;
                    if (sourceAlpha != 0)
                    {
                        sourceRed = fontHeader[pathCount + 2 * i];
                        // The destination value and alpha sit at wrapperHandle + 2*i and the byte
                        // after it.
                        resultRed = handlerID[wrapperHandle + 2 * i];
                        resultAlpha = handlerID[wrapperHandle + 2 * i + 1];
                        // The source weight folds in the mask as a factor, as in the four-byte
                        // array form.
                        percent = (double)idPosition[activeOptions + i] * sourceAlpha / 0xff / 0xff;
                        // An opaque destination keeps alpha 255. Otherwise alpha becomes Da + p -
                        // Da*p.
                        if (resultAlpha != 0xff)
                        {
                            extAlpha = (double)resultAlpha / 0xff;
                            extAlpha = extAlpha + percent - extAlpha * percent;
                            resultAlpha = (byte)(extAlpha * 0xff);
                            // Rescales the weight by the new alpha so the value stays in
                            // straight-alpha terms.
                            percent /= extAlpha;
                        }
                        invPercent = 1.0 - percent;
                        // The value is a truncating weighted average of destination and source.
                        resultRed = (byte)(resultRed * invPercent + sourceRed * percent);
                        // Value and alpha are stored back as a pair.
                        handlerID[wrapperHandle + 2 * i] = resultRed;
                        handlerID[wrapperHandle + 2 * i + 1] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the two-byte blend. The colour's alpha is in bits 8-15 and its
        /// value in bits 0-7, and the alpha is halved once before the loop.
        /// </summary>
        internal override void ReplaceVector(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
        {
            byte resultRed, resultAlpha;
            byte sourceAlpha = (byte)((fontHeader >> 0x8) & 0xff);
            byte sourceRed = (byte)(fontHeader & 0xff);
            double percent, invPercent, extAlpha;
            sourceAlpha /= 2;
            for (int i = 0; i < previousReason; i++)
            {
                if (pathCount[idPosition + i] != 0)
                {
                    if (sourceAlpha != 0)
                    {
                        // Destination pair for pixel i at wrapperHandle + 2*i.
                        resultRed = handlerID[wrapperHandle + 2 * i];
                        resultAlpha = handlerID[wrapperHandle + 2 * i + 1];
                        // Only the mask varies per pixel. The halved alpha is fixed for the whole
                        // span.
                        percent = (double)pathCount[idPosition + i] * sourceAlpha / 0xff / 0xff;
                        // Non-opaque destinations get the alpha union and weight rescaling, as in
                        // the array form.
                        if (resultAlpha != 0xff)
                        {
                            extAlpha = (double)resultAlpha / 0xff;
                            extAlpha = extAlpha + percent - extAlpha * percent;
                            resultAlpha = (byte)(extAlpha * 0xff);
                            percent /= extAlpha;
                        }
                        invPercent = 1.0 - percent;
                        // Truncating weighted average for the value byte.
                        resultRed = (byte)(resultRed * invPercent + sourceRed * percent);
                        handlerID[wrapperHandle + 2 * i] = resultRed;
                        handlerID[wrapperHandle + 2 * i + 1] = resultAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte R, G, B destination with no alpha, and a four-byte R, G, B, A source. There
        /// is no alpha union or rescaling, just a mask-weighted average.
        /// </summary>
        internal override void ExitTreeNode(byte[] handlerID, int wrapperHandle, int previousReason, byte[] fontHeader, int pathCount, byte[] idPosition, int activeOptions)
        {
            byte resultRed, resultGreen, resultBlue;
            byte sourceRed, sourceGreen, sourceBlue, sourceAlpha;
            double percent, invPercent;
            for (int i = 0; i < previousReason; i++)
            {
                if (idPosition[activeOptions + i] != 0)
                {
                    // The source alpha is the fourth byte and is halved before the mask is
                    // applied.
                    sourceAlpha = fontHeader[pathCount + 4 * i + 3];
                    sourceAlpha /= 2;
                    if (sourceAlpha != 0)
                    {
                        sourceRed = fontHeader[pathCount + 4 * i];
                        sourceGreen = fontHeader[pathCount + 4 * i + 1];
                        sourceBlue = fontHeader[pathCount + 4 * i + 2];
                        // Destination pixel i starts at wrapperHandle + 3*i.
                        resultRed = handlerID[wrapperHandle + 3 * i];
                        resultGreen = handlerID[wrapperHandle + 3 * i + 1];
                        resultBlue = handlerID[wrapperHandle + 3 * i + 2];
                        // Source weight = mask * halved alpha / 255 / 255.
                        percent = (double)idPosition[activeOptions + i] * sourceAlpha / 0xff / 0xff;
                        invPercent = 1.0 - percent;
                        // Each channel is Dc*(1-p) + Sc*p, truncated to a byte.
                        resultBlue = (byte)(resultBlue * invPercent + sourceBlue * percent);
                        resultGreen = (byte)(resultGreen * invPercent + sourceGreen * percent);
                        resultRed = (byte)(resultRed * invPercent + sourceRed * percent);
                        // Only the three colour bytes are written.
                        handlerID[wrapperHandle + 3 * i] = resultRed;
                        handlerID[wrapperHandle + 3 * i + 1] = resultGreen;
                        handlerID[wrapperHandle + 3 * i + 2] = resultBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour onto three-byte R, G, B pixels. All source channels are
        /// hoisted because none of them depend on the pixel.
        /// </summary>
        internal override void ExitTreeNode(byte[] handlerID, int wrapperHandle, int previousReason, int fontHeader, byte[] pathCount, int idPosition)
        {
            byte resultRed, resultGreen, resultBlue;
            byte sourceAlpha = (byte)((fontHeader >> 0x18) & 0xff);
            byte sourceRed = (byte)((fontHeader >> 0x10) & 0xff);
            byte sourceGreen = (byte)((fontHeader >> 0x8) & 0xff);
            byte sourceBlue = (byte)(fontHeader & 0xff);
            double percent, invPercent;
            // Halved once. A colour alpha of 0 or 1 halves to 0 and leaves the whole span
            // unchanged.
            sourceAlpha /= 2;
            for (int i = 0; i < previousReason; i++)
            {
                if (pathCount[idPosition + i] != 0)
                {
                    if (sourceAlpha != 0)
                    {
                        // Destination pixel i starts at wrapperHandle + 3*i.
                        resultRed = handlerID[wrapperHandle + 3 * i];
                        resultGreen = handlerID[wrapperHandle + 3 * i + 1];
                        resultBlue = handlerID[wrapperHandle + 3 * i + 2];
                        // The per-pixel weight comes only from the mask byte times the fixed
                        // halved alpha.
                        percent = (double)pathCount[idPosition + i] * sourceAlpha / 0xff / 0xff;
                        invPercent = 1.0 - percent;
                        // Truncating weighted average per channel.
                        resultBlue = (byte)(resultBlue * invPercent + sourceBlue * percent);
                        resultGreen = (byte)(resultGreen * invPercent + sourceGreen * percent);
                        resultRed = (byte)(resultRed * invPercent + sourceRed * percent);
                        handlerID[wrapperHandle + 3 * i] = resultRed;
                        handlerID[wrapperHandle + 3 * i + 1] = resultGreen;
                        handlerID[wrapperHandle + 3 * i + 2] = resultBlue;
                    }
                }
            }
        }

        #endregion
    }

}
