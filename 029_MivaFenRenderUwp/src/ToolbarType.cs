/*
 * Blends a source into a destination span in place with integer arithmetic and a two-branch
 * formula per colour channel. Source alpha is first scaled by a per-pixel byte mask, and a pixel
 * is skipped when the mask or the scaled alpha is zero. Each channel either saturates, once s·da +
 * d·sa reaches sa·da, or divides the destination by a factor that shrinks as s nears sa, then adds
 * the terms each side contributes where the other is transparent. Layouts without destination
 * alpha treat it as 255 and store no alpha.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Overrides the SplitResource, CleanSymbol and DisconnectActivity variants; all share the same
    /// per-channel formula and differ only in how pixels are laid out.
    /// </summary>
    internal class ToolbarType : DialogManager
    {
        public ToolbarType()
        {
        }

        /// <summary>
        /// Packed-int source and destination, alpha in bits 24 to 31 and channels in the bytes
        /// below, one element per pixel: pathMap from handlerList, nameMap from currentHandler, and
        /// the mask timerList from currentOutput.
        /// </summary>
        internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte invDestAlpha;
            byte invSrcAlpha;
            int destRedScaled;
            int destGreenScaled;
            int destBlueScaled;
            int srcRedScaled;
            int srcGreenScaled;
            int srcBlueScaled;
            int alphaProduct;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                // A zero mask byte leaves the destination pixel untouched.
                if (timerList[currentOutput + i] != 0)
                {
                    srcAlpha = (byte)(pathMap[handlerList + i] >> 24 & 0xFF);
                    srcRed = (byte)(pathMap[handlerList + i] >> 16 & 0xFF);
                    srcGreen = (byte)(pathMap[handlerList + i] >> 8 & 0xFF);
                    srcBlue = (byte)(pathMap[handlerList + i] & 0xFF);
                    // Scaling by a mask of 255 would return the same alpha, for instance (200·255
                    // + 255) >> 8 = 200, so this test only saves the multiply.
                    if (timerList[currentOutput + i] < byte.MaxValue)
                    {
                        // Mask scaling rounds by adding 255 before dividing by 256: alpha 200 with
                        // mask 128 gives (25600 + 255) >> 8 = 100.
                        srcAlpha = (byte)((srcAlpha * timerList[currentOutput + i] + 255) >> 8);
                    }
                    // With a nonzero mask the rounding never turns a nonzero alpha into 0, since
                    // a·m + 255 ≥ 256, so this catches only a transparent source; it also keeps
                    // the division by srcAlpha in the channel formulas defined.
                    if (srcAlpha != 0)
                    {
                        destAlpha = (byte)(nameMap[currentHandler + i] >> 24 & 0xFF);
                        destRed = (byte)(nameMap[currentHandler + i] >> 16 & 0xFF);
                        destGreen = (byte)(nameMap[currentHandler + i] >> 8 & 0xFF);
                        destBlue = (byte)(nameMap[currentHandler + i] & 0xFF);
                        // invDestAlpha and invSrcAlpha weight the parts of each pixel not covered
                        // by the other's alpha; with an opaque destination invDestAlpha is 0 and
                        // the source-only term vanishes.
                        invDestAlpha = (byte)(255 - destAlpha);
                        invSrcAlpha = (byte)(255 - srcAlpha);
                        // These products choose the branch per channel: the saturated branch once
                        // srcScaled + destScaled reaches alphaProduct.
                        destRedScaled = destRed * srcAlpha;
                        destGreenScaled = destGreen * srcAlpha;
                        destBlueScaled = destBlue * srcAlpha;
                        srcRedScaled = srcRed * destAlpha;
                        srcGreenScaled = srcGreen * destAlpha;
                        srcBlueScaled = srcBlue * destAlpha;
                        alphaProduct = srcAlpha * destAlpha;
                        // Example with both alphas 255: destination 100 and source 100 give 25500
                        // + 25500 < 65025, so the division branch runs; (100 << 8) / 255 = 100,
                        // 25500 / (255 − 100) = 164, and the trailing term is (0 + 0 + 255) >> 8 =
                        // 0, giving 164. A source of 200 instead gives 51000 + 25500 ≥ 65025 and
                        // the saturated value (65025 + 255) >> 8 = 255.
                        destRed = (byte)(srcRedScaled + destRedScaled >= alphaProduct ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8 : destRedScaled / (255 - (srcRed << 8) / srcAlpha) + ((srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8));
                        // The division branch runs only when da > 0 and s < sa (with da = 0 the
                        // left side can never fall below 0), so 255 − (s << 8) / sa is at least 1;
                        // green and blue repeat red's formula on their own channels.
                        destGreen = (byte)(srcGreenScaled + destGreenScaled >= alphaProduct ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8 : destGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + ((srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8));
                        destBlue = (byte)(srcBlueScaled + destBlueScaled >= alphaProduct ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8 : destBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + ((srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8));
                        // New alpha is the union sa + da − sa·da / 256 with the same rounding: 128
                        // over 128 gives 256 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                        destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
                        nameMap[currentHandler + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed colour pathMap in place of a source array; handlerList is the
        /// mask array and timerList its offset.
        /// </summary>
        internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte invDestAlpha;
            byte invSrcAlpha;
            int destRedScaled;
            int destGreenScaled;
            int destBlueScaled;
            int srcRedScaled;
            int srcGreenScaled;
            int srcBlueScaled;
            int alphaProduct;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                if (handlerList[timerList + i] != 0)
                {
                    // The colour is unpacked inside the loop because srcAlpha is overwritten by
                    // the mask-scaled value and must start from the colour's own alpha for each
                    // pixel.
                    srcAlpha = (byte)(pathMap >> 24 & 0xFF);
                    srcRed = (byte)(pathMap >> 16 & 0xFF);
                    srcGreen = (byte)(pathMap >> 8 & 0xFF);
                    srcBlue = (byte)(pathMap & 0xFF);
                    if (handlerList[timerList + i] < byte.MaxValue)
                    {
                        srcAlpha = (byte)((srcAlpha * handlerList[timerList + i] + 255) >> 8);
                    }
                    // As in the array variant, a zero scaled alpha skips the pixel and keeps the
                    // division by srcAlpha defined.
                    if (srcAlpha != 0)
                    {
                        destAlpha = (byte)(nameMap[currentHandler + i] >> 24 & 0xFF);
                        destRed = (byte)(nameMap[currentHandler + i] >> 16 & 0xFF);
                        destGreen = (byte)(nameMap[currentHandler + i] >> 8 & 0xFF);
                        destBlue = (byte)(nameMap[currentHandler + i] & 0xFF);
                        invDestAlpha = (byte)(255 - destAlpha);
                        invSrcAlpha = (byte)(255 - srcAlpha);
                        destRedScaled = destRed * srcAlpha;
                        destGreenScaled = destGreen * srcAlpha;
                        destBlueScaled = destBlue * srcAlpha;
                        srcRedScaled = srcRed * destAlpha;
                        srcGreenScaled = srcGreen * destAlpha;
                        srcBlueScaled = srcBlue * destAlpha;
                        alphaProduct = srcAlpha * destAlpha;
                        destRed = (byte)(srcRedScaled + destRedScaled >= alphaProduct ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8 : destRedScaled / (255 - (srcRed << 8) / srcAlpha) + ((srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8));
                        destGreen = (byte)(srcGreenScaled + destGreenScaled >= alphaProduct ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8 : destGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + ((srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8));
                        destBlue = (byte)(srcBlueScaled + destBlueScaled >= alphaProduct ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8 : destBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + ((srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8));
                        destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
                        nameMap[currentHandler + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte layout, channels at 0 to 2 and alpha at 3, for both nameMap from
        /// currentHandler and pathMap from handlerList; the mask advances one byte per pixel from
        /// currentOutput.
        /// </summary>
        internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte invDestAlpha;
            byte invSrcAlpha;
            int destRedScaled;
            int destGreenScaled;
            int destBlueScaled;
            int srcRedScaled;
            int srcGreenScaled;
            int srcBlueScaled;
            int alphaProduct;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                if (timerList[currentOutput + i] != 0)
                {
                    srcRed = pathMap[handlerList + 4 * i];
                    srcGreen = pathMap[handlerList + 4 * i + 1];
                    srcBlue = pathMap[handlerList + 4 * i + 2];
                    srcAlpha = pathMap[handlerList + 4 * i + 3];
                    if (timerList[currentOutput + i] < byte.MaxValue)
                    {
                        srcAlpha = (byte)((srcAlpha * timerList[currentOutput + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // The destination's own alpha byte takes part in the formula, so a
                        // transparent destination pixel (alpha 0) sends every channel to the
                        // saturated branch.
                        destRed = nameMap[currentHandler + 4 * i];
                        destGreen = nameMap[currentHandler + 4 * i + 1];
                        destBlue = nameMap[currentHandler + 4 * i + 2];
                        destAlpha = nameMap[currentHandler + 4 * i + 3];
                        invDestAlpha = (byte)(255 - destAlpha);
                        invSrcAlpha = (byte)(255 - srcAlpha);
                        destRedScaled = destRed * srcAlpha;
                        destGreenScaled = destGreen * srcAlpha;
                        destBlueScaled = destBlue * srcAlpha;
                        srcRedScaled = srcRed * destAlpha;
                        srcGreenScaled = srcGreen * destAlpha;
                        srcBlueScaled = srcBlue * destAlpha;
                        alphaProduct = srcAlpha * destAlpha;
                        // Same branch test and formula as the packed-int variant, applied to bytes
                        // 0, 1 and 2.
                        destRed = (byte)(srcRedScaled + destRedScaled >= alphaProduct ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8 : destRedScaled / (255 - (srcRed << 8) / srcAlpha) + ((srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8));
                        destGreen = (byte)(srcGreenScaled + destGreenScaled >= alphaProduct ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8 : destGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + ((srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8));
                        destBlue = (byte)(srcBlueScaled + destBlueScaled >= alphaProduct ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8 : destBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + ((srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8));
                        // Same alpha union as the packed-int variant, stored in byte 3.
                        destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
                        nameMap[currentHandler + 4 * i] = destRed;
                        nameMap[currentHandler + 4 * i + 1] = destGreen;
                        nameMap[currentHandler + 4 * i + 2] = destBlue;
                        nameMap[currentHandler + 4 * i + 3] = destAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte destination with one packed colour: bits 16 to 23, 8 to 15 and 0 to 7 supply
        /// bytes 0, 1 and 2, and bits 24 to 31 the alpha for byte 3; handlerList is the mask array
        /// read from timerList.
        /// </summary>
        internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte invDestAlpha;
            byte invSrcAlpha;
            int destRedScaled;
            int destGreenScaled;
            int destBlueScaled;
            int srcRedScaled;
            int srcGreenScaled;
            int srcBlueScaled;
            int alphaProduct;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                if (handlerList[timerList + i] != 0)
                {
                    // Unpacked per pixel because the mask scaling below replaces srcAlpha.
                    srcAlpha = (byte)(pathMap >> 24 & 0xFF);
                    srcRed = (byte)(pathMap >> 16 & 0xFF);
                    srcGreen = (byte)(pathMap >> 8 & 0xFF);
                    srcBlue = (byte)(pathMap & 0xFF);
                    if (handlerList[timerList + i] < byte.MaxValue)
                    {
                        srcAlpha = (byte)((srcAlpha * handlerList[timerList + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destRed = nameMap[currentHandler + 4 * i];
                        destGreen = nameMap[currentHandler + 4 * i + 1];
                        destBlue = nameMap[currentHandler + 4 * i + 2];
                        destAlpha = nameMap[currentHandler + 4 * i + 3];
                        invDestAlpha = (byte)(255 - destAlpha);
                        invSrcAlpha = (byte)(255 - srcAlpha);
                        destRedScaled = destRed * srcAlpha;
                        destGreenScaled = destGreen * srcAlpha;
                        destBlueScaled = destBlue * srcAlpha;
                        srcRedScaled = srcRed * destAlpha;
                        srcGreenScaled = srcGreen * destAlpha;
                        srcBlueScaled = srcBlue * destAlpha;
                        alphaProduct = srcAlpha * destAlpha;
                        destRed = (byte)(srcRedScaled + destRedScaled >= alphaProduct ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8 : destRedScaled / (255 - (srcRed << 8) / srcAlpha) + ((srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8));
                        destGreen = (byte)(srcGreenScaled + destGreenScaled >= alphaProduct ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8 : destGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + ((srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8));
                        destBlue = (byte)(srcBlueScaled + destBlueScaled >= alphaProduct ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8 : destBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + ((srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8));
                        destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
                        nameMap[currentHandler + 4 * i] = destRed;
                        nameMap[currentHandler + 4 * i + 1] = destGreen;
                        nameMap[currentHandler + 4 * i + 2] = destBlue;
                        nameMap[currentHandler + 4 * i + 3] = destAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination at currentHandler + 3·i with no alpha channel, blended from a
        /// four-byte source at handlerList + 4·i whose byte 3 is alpha. Only the three colour bytes
        /// are written; the source alpha shapes the result but is not stored.
        /// </summary>
        internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // The destination is treated as opaque: destAlpha stays 255 for every pixel, which
            // zeroes invDestAlpha and makes alphaProduct equal srcAlpha × 255.
            byte destAlpha = byte.MaxValue;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte invDestAlpha;
            byte invSrcAlpha;
            int destRedScaled;
            int destGreenScaled;
            int destBlueScaled;
            int srcRedScaled;
            int srcGreenScaled;
            int srcBlueScaled;
            int alphaProduct;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                if (timerList[currentOutput + i] != 0)
                {
                    srcRed = pathMap[handlerList + 4 * i];
                    srcGreen = pathMap[handlerList + 4 * i + 1];
                    srcBlue = pathMap[handlerList + 4 * i + 2];
                    srcAlpha = pathMap[handlerList + 4 * i + 3];
                    if (timerList[currentOutput + i] < byte.MaxValue)
                    {
                        // Mask scaling as in the other variants; the division by srcAlpha below
                        // relies on the zero test that follows.
                        srcAlpha = (byte)((srcAlpha * timerList[currentOutput + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destRed = nameMap[currentHandler + 3 * i];
                        destGreen = nameMap[currentHandler + 3 * i + 1];
                        destBlue = nameMap[currentHandler + 3 * i + 2];
                        invDestAlpha = (byte)(255 - destAlpha);
                        invSrcAlpha = (byte)(255 - srcAlpha);
                        destRedScaled = destRed * srcAlpha;
                        destGreenScaled = destGreen * srcAlpha;
                        destBlueScaled = destBlue * srcAlpha;
                        srcRedScaled = srcRed * destAlpha;
                        srcGreenScaled = srcGreen * destAlpha;
                        srcBlueScaled = srcBlue * destAlpha;
                        alphaProduct = srcAlpha * destAlpha;
                        // Example with source alpha 128, source 50 and destination 100: 12750 +
                        // 12800 < 32640, so the division branch gives 12800 / (255 − 100) = 82
                        // plus (100·127 + 255) >> 8 = 50, storing 132.
                        destRed = (byte)(srcRedScaled + destRedScaled >= alphaProduct ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8 : destRedScaled / (255 - (srcRed << 8) / srcAlpha) + ((srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8));
                        destGreen = (byte)(srcGreenScaled + destGreenScaled >= alphaProduct ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8 : destGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + ((srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8));
                        destBlue = (byte)(srcBlueScaled + destBlueScaled >= alphaProduct ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8 : destBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + ((srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8));
                        nameMap[currentHandler + 3 * i] = destRed;
                        nameMap[currentHandler + 3 * i + 1] = destGreen;
                        nameMap[currentHandler + 3 * i + 2] = destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination blended with one packed colour: bits 16 to 23, 8 to 15 and 0 to 7
        /// go to bytes 0, 1 and 2, with bits 24 to 31 as alpha; handlerList is the mask array read
        /// from timerList.
        /// </summary>
        internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // Held at 255 as in the array variant, since the destination has no alpha to read.
            byte destAlpha = byte.MaxValue;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte srcAlpha;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            byte invDestAlpha;
            byte invSrcAlpha;
            int destRedScaled;
            int destGreenScaled;
            int destBlueScaled;
            int srcRedScaled;
            int srcGreenScaled;
            int srcBlueScaled;
            int alphaProduct;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                if (handlerList[timerList + i] != 0)
                {
                    srcAlpha = (byte)(pathMap >> 24 & 0xFF);
                    srcRed = (byte)(pathMap >> 16 & 0xFF);
                    srcGreen = (byte)(pathMap >> 8 & 0xFF);
                    srcBlue = (byte)(pathMap & 0xFF);
                    if (handlerList[timerList + i] < byte.MaxValue)
                    {
                        srcAlpha = (byte)((srcAlpha * handlerList[timerList + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destRed = nameMap[currentHandler + 3 * i];
                        destGreen = nameMap[currentHandler + 3 * i + 1];
                        destBlue = nameMap[currentHandler + 3 * i + 2];
                        invDestAlpha = (byte)(255 - destAlpha);
                        invSrcAlpha = (byte)(255 - srcAlpha);
                        destRedScaled = destRed * srcAlpha;
                        destGreenScaled = destGreen * srcAlpha;
                        destBlueScaled = destBlue * srcAlpha;
                        srcRedScaled = srcRed * destAlpha;
                        srcGreenScaled = srcGreen * destAlpha;
                        srcBlueScaled = srcBlue * destAlpha;
                        alphaProduct = srcAlpha * destAlpha;
                        destRed = (byte)(srcRedScaled + destRedScaled >= alphaProduct ? (alphaProduct + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8 : destRedScaled / (255 - (srcRed << 8) / srcAlpha) + ((srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8));
                        destGreen = (byte)(srcGreenScaled + destGreenScaled >= alphaProduct ? (alphaProduct + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8 : destGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + ((srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8));
                        destBlue = (byte)(srcBlueScaled + destBlueScaled >= alphaProduct ? (alphaProduct + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8 : destBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + ((srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8));
                        nameMap[currentHandler + 3 * i] = destRed;
                        nameMap[currentHandler + 3 * i + 1] = destGreen;
                        nameMap[currentHandler + 3 * i + 2] = destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte destination without alpha, blended from a two-byte source at handlerList +
        /// 2·i holding value then alpha; the mask advances one byte per pixel from currentOutput.
        /// </summary>
        internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // Fixed at 255 because the destination bytes carry no alpha, so the source-only term
            // drops out of the formula.
            byte destAlpha = byte.MaxValue;
            byte destGray;
            byte srcAlpha;
            byte srcGray;
            byte invDestAlpha;
            byte invSrcAlpha;
            int destScaled;
            int srcScaled;
            int alphaProduct;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                if (timerList[currentOutput + i] != 0)
                {
                    srcGray = pathMap[handlerList + 2 * i];
                    srcAlpha = pathMap[handlerList + 2 * i + 1];
                    if (timerList[currentOutput + i] < byte.MaxValue)
                    {
                        // Same rounding as elsewhere: alpha 255 with mask 64 gives (16320 + 255)
                        // >> 8 = 64.
                        srcAlpha = (byte)((srcAlpha * timerList[currentOutput + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destGray = nameMap[currentHandler + i];
                        invDestAlpha = (byte)(255 - destAlpha);
                        invSrcAlpha = (byte)(255 - srcAlpha);
                        destScaled = destGray * srcAlpha;
                        srcScaled = srcGray * destAlpha;
                        alphaProduct = srcAlpha * destAlpha;
                        // With an opaque destination a black source leaves the value unchanged:
                        // value 100 under source alpha 255 gives 25500 / 255 = 100 plus 0. A
                        // source of 255 meets the saturated test and gives (65025 + 255) >> 8 =
                        // 255.
                        destGray = (byte)(srcScaled + destScaled >= alphaProduct ? (alphaProduct + srcGray * invDestAlpha + destGray * invSrcAlpha + 255) >> 8 : destScaled / (255 - (srcGray << 8) / srcAlpha) + ((srcGray * invDestAlpha + destGray * invSrcAlpha + 255) >> 8));
                        nameMap[currentHandler + i] = destGray;
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte destination with one packed colour whose bits 8 to 15 are alpha and bits 0
        /// to 7 the value; handlerList is the mask array read from timerList.
        /// </summary>
        internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            byte destAlpha = byte.MaxValue;
            byte destGray;
            byte srcAlpha;
            byte srcGray;
            byte invDestAlpha;
            byte invSrcAlpha;
            int destScaled;
            int srcScaled;
            int alphaProduct;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                if (handlerList[timerList + i] != 0)
                {
                    // Re-read each pixel because srcAlpha is replaced by the mask-scaled value
                    // below.
                    srcAlpha = (byte)(pathMap >> 8 & 0xFF);
                    srcGray = (byte)(pathMap & 0xFF);
                    if (handlerList[timerList + i] < byte.MaxValue)
                    {
                        srcAlpha = (byte)((srcAlpha * handlerList[timerList + i] + 255) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destGray = nameMap[currentHandler + i];
                        invDestAlpha = (byte)(255 - destAlpha);
                        invSrcAlpha = (byte)(255 - srcAlpha);
                        destScaled = destGray * srcAlpha;
                        srcScaled = srcGray * destAlpha;
                        alphaProduct = srcAlpha * destAlpha;
                        destGray = (byte)(srcScaled + destScaled >= alphaProduct ? (alphaProduct + srcGray * invDestAlpha + destGray * invSrcAlpha + 255) >> 8 : destScaled / (255 - (srcGray << 8) / srcAlpha) + ((srcGray * invDestAlpha + destGray * invSrcAlpha + 255) >> 8));
                        nameMap[currentHandler + i] = destGray;
                    }
                }
            }
        }
    }
}
