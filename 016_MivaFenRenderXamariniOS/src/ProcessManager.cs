/*
 * Blends coverage-weighted source pixels into a destination buffer in place. Each colour channel
 * becomes S + D - 2 * min(S * Da, D * Sa) / 255, and alpha becomes Sa + Da - SaDa/255. Four
 * ToggleControl overrides pair a packed-int or four-byte-per-pixel destination with either a
 * parallel source array or one packed colour. Each pixel skips zero coverage, scales the source by
 * coverage, and skips if the scaled source alpha is zero. It then combines and writes back. Only
 * the colour formula differs from ClientInvoker.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MivaFen.Render;
using CoreGraphics;
using Foundation;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Keeps no state between calls; each call writes only the destination range it is given.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1407", Justification = "Easier to read")]
    internal class ProcessManager : TemplateStream
    {
        public ProcessManager()
        {
        }
        /// <summary>
        /// Packed-int source onto packed-int destination. The destination starts at idLength, the
        /// source at childWrapper and the coverage at keywordsMap, and fontPosition pixels are read
        /// from each. All three are indexed by the same nItem, so a short array throws after
        /// earlier pixels are already written.
        /// </summary>
        internal override void ToggleControl(int[] messageHandle, int idLength, int fontPosition, int[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
        {
            byte top, topBlocks, heightValue, heightCheck, colorFiller, upperPool, blocksFiller, blocksCheck;

            for (int nItem = 0; nItem < fontPosition; nItem++)
            {
                if (wrapperAvailable[keywordsMap + nItem] != 0)
                {
                    // Alpha is in the high byte and the colour channels are in the three bytes
                    // below it, matching how the result is repacked.
                    colorFiller = (byte)((previousCancel[childWrapper + nItem] >> 24) & 0xFF);
                    upperPool = (byte)((previousCancel[childWrapper + nItem] >> 16) & 0xFF);
                    blocksFiller = (byte)((previousCancel[childWrapper + nItem] >> 8) & 0xFF);
                    blocksCheck = (byte)(previousCancel[childWrapper + nItem] & 0xFF);

                    // Coverage scales every source component, alpha included, with (c * m + 255)
                    // >> 8; c = 100 and m = 64 gives 6655 >> 8 = 25.
                    if (wrapperAvailable[keywordsMap + nItem] < 255)
                    {
                        upperPool = (byte)(((upperPool * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                        blocksFiller = (byte)(((blocksFiller * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                        blocksCheck = (byte)(((blocksCheck * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                        colorFiller = (byte)(((colorFiller * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                    }

                    // A zero scaled source alpha leaves the pixel unchanged even when the source
                    // colour bytes are non-zero.
                    if (colorFiller != 0)
                    {
                        top = (byte)((messageHandle[idLength + nItem] >> 24) & 0xFF);
                        topBlocks = (byte)((messageHandle[idLength + nItem] >> 16) & 0xFF);
                        heightValue = (byte)((messageHandle[idLength + nItem] >> 8) & 0xFF);
                        heightCheck = (byte)(messageHandle[idLength + nItem] & 0xFF);

                        // For S = 200, D = 100 and both alphas 255, the min is 25500, so the
                        // channel is 300 - (51255 >> 8) = 100. With opaque alphas this is close to
                        // |S - D|, but the rounding is not exact: S = D = 255 gives 510 - 509 = 1.
                        topBlocks = (byte)((upperPool + topBlocks) - (((2 * Math.Min(upperPool * top, topBlocks * colorFiller)) + 0xFF) >> 8));
                        heightValue = (byte)((blocksFiller + heightValue) - (((2 * Math.Min(blocksFiller * top, heightValue * colorFiller)) + 0xFF) >> 8));
                        heightCheck = (byte)((blocksCheck + heightCheck) - (((2 * Math.Min(blocksCheck * top, heightCheck * colorFiller)) + 0xFF) >> 8));

                        // Computed after the channels because they read the old destination alpha.
                        // An opaque source gives 255 for any destination alpha, since (255 * Da +
                        // 255) >> 8 equals Da.
                        top = (byte)((colorFiller + top) - (((colorFiller * top) + 0xFF) >> 8));
                        messageHandle[idLength + nItem] = (top << 24) + (topBlocks << 16) + (heightValue << 8) + heightCheck;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form: previousCancel is one packed colour, childWrapper holds coverage and
        /// wrapperAvailable is its offset. Only the destination and coverage advance per pixel.
        /// </summary>
        internal override void ToggleControl(int[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
        {
            byte top, topBlocks, heightValue, heightCheck, colorFiller, upperPool, blocksFiller, blocksCheck;

            for (int nItem = 0; nItem < fontPosition; nItem++)
            {
                if (childWrapper[wrapperAvailable + nItem] != 0)
                {
                    // Re-read on each covered pixel because the coverage step overwrites these
                    // locals.
                    colorFiller = (byte)((previousCancel >> 24) & 0xFF);
                    upperPool = (byte)((previousCancel >> 16) & 0xFF);
                    blocksFiller = (byte)((previousCancel >> 8) & 0xFF);
                    blocksCheck = (byte)(previousCancel & 0xFF);

                    if (childWrapper[wrapperAvailable + nItem] < 255)
                    {
                        upperPool = (byte)(((upperPool * childWrapper[wrapperAvailable + nItem]) + 0xFF) >> 8);
                        blocksFiller = (byte)(((blocksFiller * childWrapper[wrapperAvailable + nItem]) + 0xFF) >> 8);
                        blocksCheck = (byte)(((blocksCheck * childWrapper[wrapperAvailable + nItem]) + 0xFF) >> 8);
                        colorFiller = (byte)(((colorFiller * childWrapper[wrapperAvailable + nItem]) + 0xFF) >> 8);
                    }

                    if (colorFiller != 0)
                    {
                        top = (byte)((messageHandle[idLength + nItem] >> 24) & 0xFF);
                        topBlocks = (byte)((messageHandle[idLength + nItem] >> 16) & 0xFF);
                        heightValue = (byte)((messageHandle[idLength + nItem] >> 8) & 0xFF);
                        heightCheck = (byte)(messageHandle[idLength + nItem] & 0xFF);

                        topBlocks = (byte)((upperPool + topBlocks) - (((2 * Math.Min(upperPool * top, topBlocks * colorFiller)) + 0xFF) >> 8));
                        heightValue = (byte)((blocksFiller + heightValue) - (((2 * Math.Min(blocksFiller * top, heightValue * colorFiller)) + 0xFF) >> 8));
                        heightCheck = (byte)((blocksCheck + heightCheck) - (((2 * Math.Min(blocksCheck * top, heightCheck * colorFiller)) + 0xFF) >> 8));

                        top = (byte)((colorFiller + top) - (((colorFiller * top) + 0xFF) >> 8));
                        messageHandle[idLength + nItem] = (top << 24) + (topBlocks << 16) + (heightValue << 8) + heightCheck;
                    }
                }
            }
        }
        /// <summary>
        /// Byte-buffer form with four bytes per pixel. Destination and source offsets advance by 4
        /// * nItem, while coverage advances one byte per pixel, so fontPosition counts pixels.
        /// </summary>
        internal override void ToggleControl(byte[] messageHandle, int idLength, int fontPosition, byte[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
        {
            byte top, topBlocks, heightValue, heightCheck, colorFiller, upperPool, blocksFiller, blocksCheck;

            for (int nItem = 0; nItem < fontPosition; nItem++)
            {
                if (wrapperAvailable[keywordsMap + nItem] != 0)
                {
                    // Colour bytes come from offsets 0-2 and alpha from offset 3.
                    upperPool = previousCancel[childWrapper + (4 * nItem)];
                    blocksFiller = previousCancel[childWrapper + (4 * nItem) + 1];
                    blocksCheck = previousCancel[childWrapper + (4 * nItem) + 2];
                    colorFiller = previousCancel[childWrapper + (4 * nItem) + 3];

                    if (wrapperAvailable[keywordsMap + nItem] < 255)
                    {
                        upperPool = (byte)(((upperPool * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                        blocksFiller = (byte)(((blocksFiller * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                        blocksCheck = (byte)(((blocksCheck * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                        colorFiller = (byte)(((colorFiller * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                    }

                    if (colorFiller != 0)
                    {
                        topBlocks = messageHandle[idLength + (4 * nItem)];
                        heightValue = messageHandle[idLength + (4 * nItem) + 1];
                        heightCheck = messageHandle[idLength + (4 * nItem) + 2];
                        top = messageHandle[idLength + (4 * nItem) + 3];

                        // The Math.Min operands are at most 255 * 255, so the products and their
                        // doubling fit easily in an int before the shift.
                        topBlocks = (byte)((upperPool + topBlocks) - (((2 * Math.Min(upperPool * top, topBlocks * colorFiller)) + 0xFF) >> 8));
                        heightValue = (byte)((blocksFiller + heightValue) - (((2 * Math.Min(blocksFiller * top, heightValue * colorFiller)) + 0xFF) >> 8));
                        heightCheck = (byte)((blocksCheck + heightCheck) - (((2 * Math.Min(blocksCheck * top, heightCheck * colorFiller)) + 0xFF) >> 8));

                        top = (byte)((colorFiller + top) - (((colorFiller * top) + 0xFF) >> 8));

                        // Stores happen only after all four results exist, so no formula sees a
                        // partly updated pixel.
                        messageHandle[idLength + (4 * nItem)] = topBlocks;
                        messageHandle[idLength + (4 * nItem) + 1] = heightValue;
                        messageHandle[idLength + (4 * nItem) + 2] = heightCheck;
                        messageHandle[idLength + (4 * nItem) + 3] = top;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour byte-buffer form: one packed colour is blended into four-byte destination
        /// pixels under per-pixel coverage.
        /// </summary>
        internal override void ToggleControl(byte[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
        {
            byte top, topBlocks, heightValue, heightCheck, colorFiller, upperPool, blocksFiller, blocksCheck;

            for (int nItem = 0; nItem < fontPosition; nItem++)
            {
                if (childWrapper[wrapperAvailable + nItem] != 0)
                {
                    // Bits 16-23, 8-15 and 0-7 of the colour pair with destination offsets 0, 1
                    // and 2. Bits 24-31 pair with the alpha at offset 3.
                    colorFiller = (byte)((previousCancel >> 24) & 0xFF);
                    upperPool = (byte)((previousCancel >> 16) & 0xFF);
                    blocksFiller = (byte)((previousCancel >> 8) & 0xFF);
                    blocksCheck = (byte)(previousCancel & 0xFF);

                    if (childWrapper[wrapperAvailable + nItem] < 255)
                    {
                        upperPool = (byte)(((upperPool * childWrapper[wrapperAvailable + nItem]) + 0xFF) >> 8);
                        blocksFiller = (byte)(((blocksFiller * childWrapper[wrapperAvailable + nItem]) + 0xFF) >> 8);
                        blocksCheck = (byte)(((blocksCheck * childWrapper[wrapperAvailable + nItem]) + 0xFF) >> 8);
                        colorFiller = (byte)(((colorFiller * childWrapper[wrapperAvailable + nItem]) + 0xFF) >> 8);
                    }

                    if (colorFiller != 0)
                    {
                        topBlocks = messageHandle[idLength + (4 * nItem)];
                        heightValue = messageHandle[idLength + (4 * nItem) + 1];
                        heightCheck = messageHandle[idLength + (4 * nItem) + 2];
                        top = messageHandle[idLength + (4 * nItem) + 3];

                        topBlocks = (byte)((upperPool + topBlocks) - (((2 * Math.Min(upperPool * top, topBlocks * colorFiller)) + 0xFF) >> 8));
                        heightValue = (byte)((blocksFiller + heightValue) - (((2 * Math.Min(blocksFiller * top, heightValue * colorFiller)) + 0xFF) >> 8));
                        heightCheck = (byte)((blocksCheck + heightCheck) - (((2 * Math.Min(blocksCheck * top, heightCheck * colorFiller)) + 0xFF) >> 8));

                        top = (byte)((colorFiller + top) - (((colorFiller * top) + 0xFF) >> 8));

                        // The new alpha goes to offset 3 last, computed from the old destination
                        // alpha.
                        messageHandle[idLength + (4 * nItem)] = topBlocks;
                        messageHandle[idLength + (4 * nItem) + 1] = heightValue;
                        messageHandle[idLength + (4 * nItem) + 2] = heightCheck;
                        messageHandle[idLength + (4 * nItem) + 3] = top;
                    }
                }
            }
        }
    }
}
