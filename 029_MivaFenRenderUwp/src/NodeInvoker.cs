/*
 * Blends source pixels into a destination buffer in place, under a coverage mask of one byte per
 * pixel, using one channel formula on 0..255 values: where Sc*Da + Dc*Sa <= Sa*Da the result is
 * Sc*(1-Da) + Dc*(1-Sa), otherwise Sa*(Sc*Da + Dc*Sa - Sa*Da)/Sc is added to that sum. It
 * overrides the StoreTable hooks for five layouts: packed ARGB ints, four-byte RGBA, three-byte
 * opaque RGB, one-byte opaque gray, and two-byte gray plus alpha. Each layout has one overload
 * that reads a parallel source array and one that takes a single packed color. Every method
 * follows the same steps: skip a zero mask, scale the source by the mask, skip a zero alpha,
 * blend, and write back.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of calls; all data comes in through the
    /// arguments.
    /// </summary>
    class NodeInvoker : StoreTable
    {
        /// <summary>
        /// Blends pathAvailable packed ints from handler, starting at nodeMap, into keywordsToken,
        /// starting at idInitialized, with one mask byte per pixel read from wrapperAvailable at
        /// childGenerator + i. Each int holds alpha in bits 24-31, red in 16-23, green in 8-15 and
        /// blue in 0-7. A count of zero or less does nothing. Offset + count must lie within each
        /// array, or the indexing throws.
        /// </summary>
        internal override void ConnectPlugin(Int32[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32[] handler, Int32 nodeMap, Byte[] wrapperAvailable, Int32 childGenerator)
        {
            Int32 elementMapping = pathAvailable;
            Int32 keywordsIndex = idInitialized;
            Int32 handlerIndex = nodeMap;
            Int32 maskIndex = childGenerator;
            Byte oneMinusSourceAlpha;
            Byte pixelAlpha;
            Byte pixelRed;
            Byte pixelGreen;
            Byte pixelBlue;
            Byte sourceAlpha;
            Byte sourceRed;
            Byte sourceGreen;
            Byte sourceBlue;
            Byte oneMinusPixelAlpha;
            Int32 pixelRedTmp;
            Int32 pixelGreenTmp;
            Int32 pixelBlueTmp;
            Int32 sourceRedTmp;
            Int32 sourceGreenTmp;
            Int32 sourceBlueTmp;
            Int32 pixelAlphaTmp;
            Int32 i = 0;
            while (i < elementMapping)
            {
                // A zero mask byte leaves the destination pixel untouched.
                if (wrapperAvailable[maskIndex + i] != 0)
                {
                    sourceAlpha = (Byte)((handler[handlerIndex + i] >> 24) & 0xff);
                    sourceRed = (Byte)((handler[handlerIndex + i] >> 16) & 0xff);
                    sourceGreen = (Byte)((handler[handlerIndex + i] >> 8) & 0xff);
                    sourceBlue = (Byte)(handler[handlerIndex + i] & 0xff);
                    // Mask 255 is full coverage, so the multiply is skipped. Otherwise alpha*mask
                    // is divided by 256 after adding 255: alpha 200 with mask 100 gives
                    // (20000+255)>>8 = 79. Because of the +255, a nonzero alpha under a nonzero
                    // mask never drops to 0, so the zero test below only catches a source alpha
                    // that was already 0.
                    if (wrapperAvailable[maskIndex + i] < 255)
                    {
                        sourceAlpha = (Byte)((sourceAlpha * wrapperAvailable[maskIndex + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        pixelAlpha = (Byte)((keywordsToken[keywordsIndex + i] >> 24) & 0xff);
                        pixelRed = (Byte)((keywordsToken[keywordsIndex + i] >> 16) & 0xff);
                        pixelGreen = (Byte)((keywordsToken[keywordsIndex + i] >> 8) & 0xff);
                        pixelBlue = (Byte)(keywordsToken[keywordsIndex + i] & 0xff);
                        // oneMinusSourceAlpha holds 255 minus the destination alpha, which weights
                        // the source term. oneMinusPixelAlpha holds 255 minus the source alpha,
                        // which weights the destination term.
                        oneMinusSourceAlpha = (Byte)(255 - pixelAlpha);
                        oneMinusPixelAlpha = (Byte)(255 - sourceAlpha);
                        // The products Dc*Sa, Sc*Da and Sa*Da each lie in 0..65025, so their sums
                        // fit easily in Int32. Comparing Sc*Da + Dc*Sa with Sa*Da picks the branch
                        // for each channel.
                        pixelRedTmp = pixelRed * sourceAlpha;
                        pixelGreenTmp = pixelGreen * sourceAlpha;
                        pixelBlueTmp = pixelBlue * sourceAlpha;
                        sourceRedTmp = sourceRed * pixelAlpha;
                        sourceGreenTmp = sourceGreen * pixelAlpha;
                        sourceBlueTmp = sourceBlue * pixelAlpha;
                        pixelAlphaTmp = sourceAlpha * pixelAlpha;
                        // Opaque pixels with Sc 128 and Dc 200 give 32640 + 51000 = 83640 > 65025,
                        // so the second branch runs: 255*18615/128 = 37084, plus 0 + 0 + 255 =
                        // 37339, and >>8 gives 145. With Sc 50 and Dc 100 the sum is 38250 <=
                        // 65025, so the first branch gives 0. A zero source channel always takes
                        // the first branch, so it is never used as a divisor.
                        pixelRed = (Byte)(((sourceRed == 0 || sourceRedTmp + pixelRedTmp <= pixelAlphaTmp) ? (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceRedTmp + pixelRedTmp - pixelAlphaTmp) / sourceRed) + (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelGreen = (Byte)(((sourceGreen == 0 || sourceGreenTmp + pixelGreenTmp <= pixelAlphaTmp) ? (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceGreenTmp + pixelGreenTmp - pixelAlphaTmp) / sourceGreen) + (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelBlue = (Byte)(((sourceBlue == 0 || sourceBlueTmp + pixelBlueTmp <= pixelAlphaTmp) ? (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceBlueTmp + pixelBlueTmp - pixelAlphaTmp) / sourceBlue) + (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        // The result alpha is Sa + Da - Sa*Da/255, with the product rounded the
                        // same way as the mask scaling: Sa 128 over Da 128 gives 128 + 128 - 64 =
                        // 192.
                        pixelAlpha = (Byte)(sourceAlpha + pixelAlpha - ((sourceAlpha * pixelAlpha + 255) >> 8));
                        // Repacks in the same ARGB bit layout. The fields do not overlap, so +
                        // acts like bitwise OR, and an alpha of 128 or more yields a negative
                        // Int32 with the expected bit pattern.
                        keywordsToken[keywordsIndex + i] = (Int32)((pixelAlpha << 24) + (pixelRed << 16) + (pixelGreen << 8) + pixelBlue);
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Same blend as the array overload, but every pixel uses the one packed ARGB color in
        /// handler. nodeMap is the mask array, and wrapperAvailable is its start offset, copied
        /// into handlerIndex.
        /// </summary>
        internal override void ConnectPlugin(Int32[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32 handler, Byte[] nodeMap, Int32 wrapperAvailable)
        {
            Int32 selectedIndex = pathAvailable;
            Int32 keywordsIndex = idInitialized;
            Int32 handlerIndex = wrapperAvailable;
            Byte oneMinusSourceAlpha;
            Byte pixelAlpha;
            Byte pixelRed;
            Byte pixelGreen;
            Byte pixelBlue;
            Byte sourceAlpha;
            // The color channels are the same for every pixel, so they are unpacked once before
            // the loop.
            Byte sourceRed = (Byte)((handler >> 16) & 0xff);
            Byte sourceGreen = (Byte)((handler >> 8) & 0xff);
            Byte sourceBlue = (Byte)(handler & 0xff);
            Byte oneMinusPixelAlpha;
            Int32 pixelRedTmp;
            Int32 pixelGreenTmp;
            Int32 pixelBlueTmp;
            Int32 sourceRedTmp;
            Int32 sourceGreenTmp;
            Int32 sourceBlueTmp;
            Int32 pixelAlphaTmp;
            for (Int32 i = 0; i < selectedIndex; i++)
            {
                if (nodeMap[handlerIndex + i] != 0)
                {
                    // Alpha is read from handler again for each pixel because the mask scaling
                    // below overwrites sourceAlpha.
                    sourceAlpha = (Byte)((handler >> 24) & 0xff);
                    if (nodeMap[handlerIndex + i] < 255)
                    {
                        // Color alpha 255 under mask 128 becomes (32640+255)>>8 = 128.
                        sourceAlpha = (Byte)((sourceAlpha * nodeMap[handlerIndex + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        pixelAlpha = (Byte)((keywordsToken[keywordsIndex + i] >> 24) & 0xff);
                        pixelRed = (Byte)((keywordsToken[keywordsIndex + i] >> 16) & 0xff);
                        pixelGreen = (Byte)((keywordsToken[keywordsIndex + i] >> 8) & 0xff);
                        pixelBlue = (Byte)(keywordsToken[keywordsIndex + i] & 0xff);
                        oneMinusSourceAlpha = (Byte)(255 - pixelAlpha);
                        oneMinusPixelAlpha = (Byte)(255 - sourceAlpha);
                        pixelRedTmp = pixelRed * sourceAlpha;
                        pixelGreenTmp = pixelGreen * sourceAlpha;
                        pixelBlueTmp = pixelBlue * sourceAlpha;
                        sourceRedTmp = sourceRed * pixelAlpha;
                        sourceGreenTmp = sourceGreen * pixelAlpha;
                        sourceBlueTmp = sourceBlue * pixelAlpha;
                        pixelAlphaTmp = sourceAlpha * pixelAlpha;
                        // Onto a fully transparent destination (Da 0, Dc 0) the test is 0 <= 0, so
                        // the first branch copies the source: Sc 100 with Sa 255 gives 25500>>8 =
                        // 99, and the alpha becomes 255. The truncating shift loses one step here.
                        pixelRed = (Byte)(((sourceRed == 0 || sourceRedTmp + pixelRedTmp <= pixelAlphaTmp) ? (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceRedTmp + pixelRedTmp - pixelAlphaTmp) / sourceRed) + (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelGreen = (Byte)(((sourceGreen == 0 || sourceGreenTmp + pixelGreenTmp <= pixelAlphaTmp) ? (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceGreenTmp + pixelGreenTmp - pixelAlphaTmp) / sourceGreen) + (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelBlue = (Byte)(((sourceBlue == 0 || sourceBlueTmp + pixelBlueTmp <= pixelAlphaTmp) ? (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceBlueTmp + pixelBlueTmp - pixelAlphaTmp) / sourceBlue) + (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelAlpha = (Byte)(sourceAlpha + pixelAlpha - ((sourceAlpha * pixelAlpha + 255) >> 8));
                        keywordsToken[keywordsIndex + i] = (Int32)((pixelAlpha << 24) + (pixelRed << 16) + (pixelGreen << 8) + pixelBlue);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the blend. Source and destination pixels are each four bytes in R,
        /// G, B, A order, so pixel i starts at its offset + 4*i. The mask still has one byte per
        /// pixel, at childGenerator + i.
        /// </summary>
        internal override void ConnectPlugin(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Byte[] handler, Int32 nodeMap, Byte[] wrapperAvailable, Int32 childGenerator)
        {
            Int32 elementMapping = pathAvailable;
            Int32 keywordsIndex = idInitialized;
            Int32 handlerIndex = nodeMap;
            Int32 maskIndex = childGenerator;
            Byte oneMinusSourceAlpha;
            Byte pixelAlpha;
            Byte pixelRed;
            Byte pixelGreen;
            Byte pixelBlue;
            Byte sourceAlpha;
            Byte sourceRed;
            Byte sourceGreen;
            Byte sourceBlue;
            Byte oneMinusPixelAlpha;
            Int32 pixelRedTmp;
            Int32 pixelGreenTmp;
            Int32 pixelBlueTmp;
            Int32 sourceRedTmp;
            Int32 sourceGreenTmp;
            Int32 sourceBlueTmp;
            Int32 pixelAlphaTmp;
            Int32 i = 0;
            while (i < elementMapping)
            {
                if (wrapperAvailable[maskIndex + i] != 0)
                {
                    // Bytes are read in R, G, B, A order, which differs from the ARGB bit order of
                    // the Int32 overloads.
                    sourceRed = handler[handlerIndex + (4 * i)];
                    sourceGreen = handler[handlerIndex + (4 * i) + 1];
                    sourceBlue = handler[handlerIndex + (4 * i) + 2];
                    sourceAlpha = handler[handlerIndex + (4 * i) + 3];
                    if (wrapperAvailable[maskIndex + i] < 255)
                    {
                        sourceAlpha = (Byte)((sourceAlpha * wrapperAvailable[maskIndex + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        pixelRed = keywordsToken[keywordsIndex + (4 * i)];
                        pixelGreen = keywordsToken[keywordsIndex + (4 * i) + 1];
                        pixelBlue = keywordsToken[keywordsIndex + (4 * i) + 2];
                        pixelAlpha = keywordsToken[keywordsIndex + (4 * i) + 3];
                        oneMinusSourceAlpha = (Byte)(255 - pixelAlpha);
                        oneMinusPixelAlpha = (Byte)(255 - sourceAlpha);
                        pixelRedTmp = pixelRed * sourceAlpha;
                        pixelGreenTmp = pixelGreen * sourceAlpha;
                        pixelBlueTmp = pixelBlue * sourceAlpha;
                        sourceRedTmp = sourceRed * pixelAlpha;
                        sourceGreenTmp = sourceGreen * pixelAlpha;
                        sourceBlueTmp = sourceBlue * pixelAlpha;
                        pixelAlphaTmp = sourceAlpha * pixelAlpha;
                        // A half-covered source on an opaque pixel, Sa 128, Da 255, Sc 200, Dc
                        // 100, gives 51000 + 12800 = 63800 > 32640. So 128*31160/200 = 19942 is
                        // added to 200*0 + 100*127 = 12700 and to 255, and 32897>>8 = 128.
                        pixelRed = (Byte)(((sourceRed == 0 || sourceRedTmp + pixelRedTmp <= pixelAlphaTmp) ? (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceRedTmp + pixelRedTmp - pixelAlphaTmp) / sourceRed) + (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelGreen = (Byte)(((sourceGreen == 0 || sourceGreenTmp + pixelGreenTmp <= pixelAlphaTmp) ? (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceGreenTmp + pixelGreenTmp - pixelAlphaTmp) / sourceGreen) + (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelBlue = (Byte)(((sourceBlue == 0 || sourceBlueTmp + pixelBlueTmp <= pixelAlphaTmp) ? (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceBlueTmp + pixelBlueTmp - pixelAlphaTmp) / sourceBlue) + (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelAlpha = (Byte)(sourceAlpha + pixelAlpha - ((sourceAlpha * pixelAlpha + 255) >> 8));
                        // All four bytes are written back in the same R, G, B, A order, with alpha
                        // at +3.
                        keywordsToken[keywordsIndex + (4 * i)] = pixelRed;
                        keywordsToken[keywordsIndex + (4 * i) + 1] = pixelGreen;
                        keywordsToken[keywordsIndex + (4 * i) + 2] = pixelBlue;
                        keywordsToken[keywordsIndex + (4 * i) + 3] = pixelAlpha;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Solid-color form of the RGBA byte blend. The packed ARGB int in handler is split into
        /// bytes, while the destination stays four R, G, B, A bytes per pixel. nodeMap is the mask
        /// and wrapperAvailable its offset.
        /// </summary>
        internal override void ConnectPlugin(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32 handler, Byte[] nodeMap, Int32 wrapperAvailable)
        {
            Int32 selectedIndex = pathAvailable;
            Int32 keywordsIndex = idInitialized;
            Int32 handlerIndex = wrapperAvailable;
            Byte oneMinusSourceAlpha;
            Byte pixelAlpha;
            Byte pixelRed;
            Byte pixelGreen;
            Byte pixelBlue;
            Byte sourceAlpha;
            Byte sourceRed = (Byte)((handler >> 16) & 0xff);
            Byte sourceGreen = (Byte)((handler >> 8) & 0xff);
            Byte sourceBlue = (Byte)(handler & 0xff);
            Byte oneMinusPixelAlpha;
            Int32 pixelRedTmp;
            Int32 pixelGreenTmp;
            Int32 pixelBlueTmp;
            Int32 sourceRedTmp;
            Int32 sourceGreenTmp;
            Int32 sourceBlueTmp;
            Int32 pixelAlphaTmp;
            for (Int32 i = 0; i < selectedIndex; i++)
            {
                if (nodeMap[handlerIndex + i] != 0)
                {
                    sourceAlpha = (Byte)((handler >> 24) & 0xff);
                    if (nodeMap[handlerIndex + i] < 255)
                    {
                        // Even the faintest coverage keeps some alpha: color alpha 255 under mask
                        // 1 gives (255+255)>>8 = 1.
                        sourceAlpha = (Byte)((sourceAlpha * nodeMap[handlerIndex + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        pixelRed = keywordsToken[keywordsIndex + (4 * i)];
                        pixelGreen = keywordsToken[keywordsIndex + (4 * i) + 1];
                        pixelBlue = keywordsToken[keywordsIndex + (4 * i) + 2];
                        pixelAlpha = keywordsToken[keywordsIndex + (4 * i) + 3];
                        oneMinusSourceAlpha = (Byte)(255 - pixelAlpha);
                        oneMinusPixelAlpha = (Byte)(255 - sourceAlpha);
                        pixelRedTmp = pixelRed * sourceAlpha;
                        pixelGreenTmp = pixelGreen * sourceAlpha;
                        pixelBlueTmp = pixelBlue * sourceAlpha;
                        sourceRedTmp = sourceRed * pixelAlpha;
                        sourceGreenTmp = sourceGreen * pixelAlpha;
                        sourceBlueTmp = sourceBlue * pixelAlpha;
                        pixelAlphaTmp = sourceAlpha * pixelAlpha;
                        // The 0xffff cap keeps the shifted value at 255 or below. For example Da
                        // 0, Dc 10, Sa 255, Sc 1 gives 255*2550/1 = 650250, plus 1*255 + 10*0 +
                        // 255 = 650760; this is capped to 65535, which shifts to 255.
                        pixelRed = (Byte)(((sourceRed == 0 || sourceRedTmp + pixelRedTmp <= pixelAlphaTmp) ? (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceRedTmp + pixelRedTmp - pixelAlphaTmp) / sourceRed) + (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelGreen = (Byte)(((sourceGreen == 0 || sourceGreenTmp + pixelGreenTmp <= pixelAlphaTmp) ? (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceGreenTmp + pixelGreenTmp - pixelAlphaTmp) / sourceGreen) + (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelBlue = (Byte)(((sourceBlue == 0 || sourceBlueTmp + pixelBlueTmp <= pixelAlphaTmp) ? (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceBlueTmp + pixelBlueTmp - pixelAlphaTmp) / sourceBlue) + (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelAlpha = (Byte)(sourceAlpha + pixelAlpha - ((sourceAlpha * pixelAlpha + 255) >> 8));
                        keywordsToken[keywordsIndex + (4 * i)] = pixelRed;
                        keywordsToken[keywordsIndex + (4 * i) + 1] = pixelGreen;
                        keywordsToken[keywordsIndex + (4 * i) + 2] = pixelBlue;
                        keywordsToken[keywordsIndex + (4 * i) + 3] = pixelAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto a three-byte R, G, B destination that has
        /// no alpha. Destination pixel i starts at idInitialized + 3*i, the source pixel at nodeMap
        /// + 4*i, and the mask byte at childGenerator + i.
        /// </summary>
        internal override void CheckLine(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Byte[] handler, Int32 nodeMap, Byte[] wrapperAvailable, Int32 childGenerator)
        {
            // The destination counts as opaque, so oneMinusSourceAlpha is 0, the Sc*(1-Da) term
            // drops out, and no result alpha is computed or stored.
            Byte pixelAlpha = 0xff;
            Int32 elementMapping = pathAvailable;
            Int32 keywordsIndex = idInitialized;
            Int32 handlerIndex = nodeMap;
            Int32 maskIndex = childGenerator;
            Byte oneMinusSourceAlpha;
            Byte pixelRed;
            Byte pixelGreen;
            Byte pixelBlue;
            Byte sourceAlpha;
            Byte sourceRed;
            Byte sourceGreen;
            Byte sourceBlue;
            Byte oneMinusPixelAlpha;
            Int32 pixelRedTmp;
            Int32 pixelGreenTmp;
            Int32 pixelBlueTmp;
            Int32 sourceRedTmp;
            Int32 sourceGreenTmp;
            Int32 sourceBlueTmp;
            Int32 pixelAlphaTmp;
            Int32 i = 0;
            while (i < elementMapping)
            {
                if (wrapperAvailable[maskIndex + i] != 0)
                {
                    sourceRed = handler[handlerIndex + (4 * i)];
                    sourceGreen = handler[handlerIndex + (4 * i) + 1];
                    sourceBlue = handler[handlerIndex + (4 * i) + 2];
                    sourceAlpha = handler[handlerIndex + (4 * i) + 3];
                    if (wrapperAvailable[maskIndex + i] < 255)
                    {
                        sourceAlpha = (Byte)((sourceAlpha * wrapperAvailable[maskIndex + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        pixelRed = keywordsToken[keywordsIndex + (3 * i)];
                        pixelGreen = keywordsToken[keywordsIndex + (3 * i) + 1];
                        pixelBlue = keywordsToken[keywordsIndex + (3 * i) + 2];
                        oneMinusSourceAlpha = (Byte)(255 - pixelAlpha);
                        oneMinusPixelAlpha = (Byte)(255 - sourceAlpha);
                        pixelRedTmp = pixelRed * sourceAlpha;
                        pixelGreenTmp = pixelGreen * sourceAlpha;
                        pixelBlueTmp = pixelBlue * sourceAlpha;
                        sourceRedTmp = sourceRed * pixelAlpha;
                        sourceGreenTmp = sourceGreen * pixelAlpha;
                        sourceBlueTmp = sourceBlue * pixelAlpha;
                        pixelAlphaTmp = sourceAlpha * pixelAlpha;
                        // With Da fixed at 255, a source channel of 0 makes the test 0 + Dc*Sa <=
                        // 255*Sa, which always holds, so the division is never reached with a zero
                        // divisor. In the second branch the sum is at most 255*Sa + Dc*(255-Sa) +
                        // 255 <= 65280, so the byte cast does not wrap.
                        pixelRed = (Byte)(((sourceRedTmp + pixelRedTmp <= pixelAlphaTmp) ? (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) : ((sourceAlpha * (sourceRedTmp + pixelRedTmp - pixelAlphaTmp) / sourceRed) + (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) + 255)) >> 8);
                        pixelGreen = (Byte)(((sourceGreenTmp + pixelGreenTmp <= pixelAlphaTmp) ? (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) : ((sourceAlpha * (sourceGreenTmp + pixelGreenTmp - pixelAlphaTmp) / sourceGreen) + (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) + 255)) >> 8);
                        pixelBlue = (Byte)(((sourceBlueTmp + pixelBlueTmp <= pixelAlphaTmp) ? (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) : ((sourceAlpha * (sourceBlueTmp + pixelBlueTmp - pixelAlphaTmp) / sourceBlue) + (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) + 255)) >> 8);
                        // Only the three color bytes are written, since the destination keeps no
                        // alpha.
                        keywordsToken[keywordsIndex + (3 * i)] = pixelRed;
                        keywordsToken[keywordsIndex + (3 * i) + 1] = pixelGreen;
                        keywordsToken[keywordsIndex + (3 * i) + 2] = pixelBlue;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Blends a single packed ARGB color onto three-byte opaque RGB pixels. nodeMap is the mask
        /// and wrapperAvailable its offset.
        /// </summary>
        internal override void CheckLine(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32 handler, Byte[] nodeMap, Int32 wrapperAvailable)
        {
            Byte pixelAlpha = 0xff;
            Int32 selectedIndex = pathAvailable;
            Int32 keywordsIndex = idInitialized;
            Int32 handlerIndex = wrapperAvailable;
            Byte oneMinusSourceAlpha;
            Byte pixelRed;
            Byte pixelGreen;
            Byte pixelBlue;
            Byte sourceAlpha;
            Byte sourceRed;
            Byte sourceGreen;
            Byte sourceBlue;
            Byte oneMinusPixelAlpha;
            Int32 pixelRedTmp;
            Int32 pixelGreenTmp;
            Int32 pixelBlueTmp;
            Int32 sourceRedTmp;
            Int32 sourceGreenTmp;
            Int32 sourceBlueTmp;
            Int32 pixelAlphaTmp;
            for (Int32 i = 0; i < selectedIndex; i++)
            {
                if (nodeMap[handlerIndex + i] != 0)
                {
                    // All four channels are unpacked again for each pixel because a partial mask
                    // below scales red, green and blue as well as alpha, unlike the other
                    // solid-color overloads.
                    sourceAlpha = (Byte)((handler >> 24) & 0xff);
                    sourceRed = (Byte)((handler >> 16) & 0xff);
                    sourceGreen = (Byte)((handler >> 8) & 0xff);
                    sourceBlue = (Byte)(handler & 0xff);
                    if (nodeMap[handlerIndex + i] < 255)
                    {
                        // Mask 128 on red 200 gives (25600+255)>>8 = 100.
                        sourceRed = (Byte)((sourceRed * nodeMap[handlerIndex + i] + 255) >> 8);
                        sourceGreen = (Byte)((sourceGreen * nodeMap[handlerIndex + i] + 255) >> 8);
                        sourceBlue = (Byte)((sourceBlue * nodeMap[handlerIndex + i] + 255) >> 8);
                        sourceAlpha = (Byte)((sourceAlpha * nodeMap[handlerIndex + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        pixelRed = keywordsToken[keywordsIndex + (3 * i)];
                        pixelGreen = keywordsToken[keywordsIndex + (3 * i) + 1];
                        pixelBlue = keywordsToken[keywordsIndex + (3 * i) + 2];
                        oneMinusSourceAlpha = (Byte)(255 - pixelAlpha);
                        oneMinusPixelAlpha = (Byte)(255 - sourceAlpha);
                        pixelRedTmp = pixelRed * sourceAlpha;
                        pixelGreenTmp = pixelGreen * sourceAlpha;
                        pixelBlueTmp = pixelBlue * sourceAlpha;
                        sourceRedTmp = sourceRed * pixelAlpha;
                        sourceGreenTmp = sourceGreen * pixelAlpha;
                        sourceBlueTmp = sourceBlue * pixelAlpha;
                        pixelAlphaTmp = sourceAlpha * pixelAlpha;
                        // A scaled color with Sc 100 and Sa 128 over Dc 50 gives 25500 + 6400 =
                        // 31900 <= 32640, so the first branch yields (0 + 50*127)>>8 = 24.
                        pixelRed = (Byte)(((sourceRedTmp + pixelRedTmp <= pixelAlphaTmp) ? (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) : ((sourceAlpha * (sourceRedTmp + pixelRedTmp - pixelAlphaTmp) / sourceRed) + (sourceRed * oneMinusSourceAlpha + pixelRed * oneMinusPixelAlpha) + 255)) >> 8);
                        pixelGreen = (Byte)(((sourceGreenTmp + pixelGreenTmp <= pixelAlphaTmp) ? (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) : ((sourceAlpha * (sourceGreenTmp + pixelGreenTmp - pixelAlphaTmp) / sourceGreen) + (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) + 255)) >> 8);
                        pixelBlue = (Byte)(((sourceBlueTmp + pixelBlueTmp <= pixelAlphaTmp) ? (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) : ((sourceAlpha * (sourceBlueTmp + pixelBlueTmp - pixelAlphaTmp) / sourceBlue) + (sourceBlue * oneMinusSourceAlpha + pixelBlue * oneMinusPixelAlpha) + 255)) >> 8);
                        keywordsToken[keywordsIndex + (3 * i)] = pixelRed;
                        keywordsToken[keywordsIndex + (3 * i) + 1] = pixelGreen;
                        keywordsToken[keywordsIndex + (3 * i) + 2] = pixelBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel form. The destination has one byte per pixel with no alpha and counts as
        /// opaque. The source has two bytes per pixel, value then alpha, starting at nodeMap + 2*i,
        /// and the mask byte is at childGenerator + i.
        /// </summary>
        internal override void Disable(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Byte[] handler, Int32 nodeMap, Byte[] wrapperAvailable, Int32 childGenerator)
        {
            Byte pixelAlpha = 0xff;
            Int32 elementMapping = pathAvailable;
            Int32 keywordsIndex = idInitialized;
            Int32 handlerIndex = nodeMap;
            Int32 maskIndex = childGenerator;
            Byte oneMinusSourceAlpha;
            Byte pixelGreen;
            Byte sourceAlpha;
            Byte sourceGreen;
            Byte oneMinusPixelAlpha;
            Int32 pixelRedTmp;
            Int32 sourceGreenTmp;
            Int32 pixelAlphaTmp;
            Int32 i = 0;
            while (i < elementMapping)
            {
                if (wrapperAvailable[maskIndex + i] != 0)
                {
                    // The source is read as value-then-alpha pairs, so pixel i starts at 2*i.
                    sourceGreen = handler[handlerIndex + (2 * i)];
                    sourceAlpha = handler[handlerIndex + (2 * i) + 1];
                    if (wrapperAvailable[maskIndex + i] < 255)
                    {
                        sourceAlpha = (Byte)((sourceAlpha * wrapperAvailable[maskIndex + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        pixelGreen = keywordsToken[keywordsIndex + i];
                        oneMinusSourceAlpha = (Byte)(255 - pixelAlpha);
                        oneMinusPixelAlpha = (Byte)(255 - sourceAlpha);
                        // pixelRedTmp here holds the destination value times the source alpha
                        // (Dc*Sa). The single gray value passes through the pixelGreen and
                        // sourceGreen variables.
                        pixelRedTmp = pixelGreen * sourceAlpha;
                        sourceGreenTmp = sourceGreen * pixelAlpha;
                        pixelAlphaTmp = sourceAlpha * pixelAlpha;
                        // A white source leaves the value almost unchanged: Sc 255, Sa 255 over Dc
                        // 77 gives 65025 + 19635 > 65025, then 255*19635/255 = 19635, plus 255 is
                        // 19890, and >>8 gives 77.
                        pixelGreen = (Byte)(((sourceGreenTmp + pixelRedTmp <= pixelAlphaTmp) ? (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) : ((sourceAlpha * (sourceGreenTmp + pixelRedTmp - pixelAlphaTmp) / sourceGreen) + (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) + 255)) >> 8);
                        keywordsToken[keywordsIndex + i] = pixelGreen;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Solid gray form. handler packs the value in its low byte and the alpha in bits 8-15, and
        /// the destination is one opaque byte per pixel. nodeMap is the mask and wrapperAvailable
        /// its offset.
        /// </summary>
        internal override void Disable(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32 handler, Byte[] nodeMap, Int32 wrapperAvailable)
        {
            Byte pixelAlpha = 0xff;
            Int32 selectedIndex = pathAvailable;
            Int32 keywordsIndex = idInitialized;
            Int32 handlerIndex = wrapperAvailable;
            Byte oneMinusSourceAlpha;
            Byte pixelGreen;
            Byte sourceAlpha;
            // The value is the same for all pixels, so it is unpacked once.
            Byte sourceGreen = (Byte)(handler & 0xff);
            Byte oneMinusPixelAlpha;
            Int32 pixelRedTmp;
            Int32 sourceGreenTmp;
            Int32 pixelAlphaTmp;
            for (Int32 i = 0; i < selectedIndex; i++)
            {
                if (nodeMap[handlerIndex + i] != 0)
                {
                    // Alpha is taken from bits 8-15 again for each pixel since the mask may have
                    // scaled it for the previous one.
                    sourceAlpha = (Byte)((handler >> 8) & 0xff);
                    if (nodeMap[handlerIndex + i] < 255)
                    {
                        sourceAlpha = (Byte)((sourceAlpha * nodeMap[handlerIndex + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        pixelGreen = keywordsToken[keywordsIndex + i];
                        oneMinusSourceAlpha = (Byte)(255 - pixelAlpha);
                        oneMinusPixelAlpha = (Byte)(255 - sourceAlpha);
                        pixelRedTmp = pixelGreen * sourceAlpha;
                        sourceGreenTmp = sourceGreen * pixelAlpha;
                        pixelAlphaTmp = sourceAlpha * pixelAlpha;
                        // A black destination stays black unless Sc exceeds Sa. With Sa 128 and Sc
                        // 255 the second branch gives 128*32385/255 = 16256, plus 255, and >>8
                        // yields 64.
                        pixelGreen = (Byte)(((sourceGreenTmp + pixelRedTmp <= pixelAlphaTmp) ? (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) : ((sourceAlpha * (sourceGreenTmp + pixelRedTmp - pixelAlphaTmp) / sourceGreen) + (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) + 255)) >> 8);
                        keywordsToken[keywordsIndex + i] = pixelGreen;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-plus-alpha form. Destination and source both store two bytes per pixel, value then
        /// alpha, starting at their offset + 2*i, and the mask is one byte per pixel at
        /// childGenerator + i. Unlike Disable, the destination alpha is read, used in the blend and
        /// updated.
        /// </summary>
        internal override void ResolveSymbol(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Byte[] handler, Int32 nodeMap, Byte[] wrapperAvailable, Int32 childGenerator)
        {
            Int32 elementMapping = pathAvailable;
            Int32 keywordsIndex = idInitialized;
            Int32 handlerIndex = nodeMap;
            Int32 maskIndex = childGenerator;
            Byte oneMinusSourceAlpha;
            Byte pixelAlpha;
            Byte pixelGreen;
            Byte sourceAlpha;
            Byte sourceGreen;
            Byte oneMinusPixelAlpha;
            Int32 pixelRedTmp;
            Int32 sourceGreenTmp;
            Int32 pixelAlphaTmp;
            Int32 i = 0;
            while (i < elementMapping)
            {
                if (wrapperAvailable[maskIndex + i] != 0)
                {
                    sourceGreen = handler[handlerIndex + (2 * i)];
                    sourceAlpha = handler[handlerIndex + (2 * i) + 1];
                    if (wrapperAvailable[maskIndex + i] < 255)
                    {
                        sourceAlpha = (Byte)((sourceAlpha * wrapperAvailable[maskIndex + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        pixelGreen = keywordsToken[keywordsIndex + (2 * i)];
                        pixelAlpha = keywordsToken[keywordsIndex + (2 * i) + 1];
                        // Destination alpha varies here, so the Sc*(1-Da) term can contribute.
                        // With Da 0, Dc 0, Sc 255 and Sa 255 the first branch gives 65025>>8 =
                        // 254.
                        oneMinusSourceAlpha = (Byte)(255 - pixelAlpha);
                        oneMinusPixelAlpha = (Byte)(255 - sourceAlpha);
                        pixelRedTmp = pixelGreen * sourceAlpha;
                        sourceGreenTmp = sourceGreen * pixelAlpha;
                        pixelAlphaTmp = sourceAlpha * pixelAlpha;
                        // Keeps the zero-channel guard and the 0xffff cap of the color overloads.
                        // With Sc 0 the test becomes Dc*Sa <= Sa*Da, which fails whenever Dc > Da,
                        // so the guard is what keeps 0 from being used as a divisor.
                        pixelGreen = (Byte)(((sourceGreen == 0 || sourceGreenTmp + pixelRedTmp <= pixelAlphaTmp) ? (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceGreenTmp + pixelRedTmp - pixelAlphaTmp) / sourceGreen) + (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        // A fully opaque source always yields alpha 255: Sa 255 gives
                        // (255*Da+255)>>8 = Da, so the result is 255 + Da - Da.
                        pixelAlpha = (Byte)(sourceAlpha + pixelAlpha - ((sourceAlpha * pixelAlpha + 255) >> 8));
                        keywordsToken[keywordsIndex + (2 * i)] = pixelGreen;
                        keywordsToken[keywordsIndex + (2 * i) + 1] = pixelAlpha;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Solid gray-plus-alpha form. handler holds the value in bits 0-7 and the alpha in bits
        /// 8-15, and it is blended onto two-byte value-then-alpha destination pixels under the mask
        /// in nodeMap, starting at wrapperAvailable.
        /// </summary>
        internal override void ResolveSymbol(Byte[] keywordsToken, Int32 idInitialized, Int32 pathAvailable, Int32 handler, Byte[] nodeMap, Int32 wrapperAvailable)
        {
            Int32 selectedIndex = pathAvailable;
            Int32 keywordsIndex = idInitialized;
            Int32 handlerIndex = wrapperAvailable;
            Byte oneMinusSourceAlpha;
            Byte pixelAlpha;
            Byte pixelGreen;
            Byte sourceAlpha;
            Byte sourceGreen = (Byte)(handler & 0xff);
            Byte oneMinusPixelAlpha;
            Int32 pixelRedTmp;
            Int32 sourceGreenTmp;
            Int32 pixelAlphaTmp;
            for (Int32 i = 0; i < selectedIndex; i++)
            {
                if (nodeMap[handlerIndex + i] != 0)
                {
                    sourceAlpha = (Byte)((handler >> 8) & 0xff);
                    if (nodeMap[handlerIndex + i] < 255)
                    {
                        sourceAlpha = (Byte)((sourceAlpha * nodeMap[handlerIndex + i] + 255) >> 8);
                    }

                    if (sourceAlpha != 0)
                    {
                        pixelGreen = keywordsToken[keywordsIndex + (2 * i)];
                        pixelAlpha = keywordsToken[keywordsIndex + (2 * i) + 1];
                        oneMinusSourceAlpha = (Byte)(255 - pixelAlpha);
                        oneMinusPixelAlpha = (Byte)(255 - sourceAlpha);
                        pixelRedTmp = pixelGreen * sourceAlpha;
                        sourceGreenTmp = sourceGreen * pixelAlpha;
                        pixelAlphaTmp = sourceAlpha * pixelAlpha;
                        // Sa 255 and Sc 200 over Da 128 and Dc 100 give 25600 + 25500 = 51100 >
                        // 32640. So 255*18460/200 = 23536 plus 200*127 = 25400 plus 255 makes
                        // 49191, which shifts to 192, and the alpha becomes 255 + 128 - 128 = 255.
                        pixelGreen = (Byte)(((sourceGreen == 0 || sourceGreenTmp + pixelRedTmp <= pixelAlphaTmp) ? (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) : System.Math.Min((sourceAlpha * (sourceGreenTmp + pixelRedTmp - pixelAlphaTmp) / sourceGreen) + (sourceGreen * oneMinusSourceAlpha + pixelGreen * oneMinusPixelAlpha) + 255, 0xffff)) >> 8);
                        pixelAlpha = (Byte)(sourceAlpha + pixelAlpha - ((sourceAlpha * pixelAlpha + 255) >> 8));
                        keywordsToken[keywordsIndex + (2 * i)] = pixelGreen;
                        keywordsToken[keywordsIndex + (2 * i) + 1] = pixelAlpha;
                    }
                }
            }
        }
    }
}
