/*
 * Blends coverage-weighted source pixels into a destination buffer in place, writing the same
 * combined colour into the colour channels and the alpha channel of each pixel. Four ToggleControl
 * overrides cover two destination formats and two sources. A destination is either packed ints
 * with alpha in the high byte, or four bytes per pixel with alpha at offset 3. A source is either
 * a parallel array or one packed colour. Each pixel goes through the same steps: skip it on zero
 * coverage, scale the source by coverage, and skip it if the scaled source alpha is zero.
 * Otherwise colour becomes S + D - 2SD/255 and alpha becomes Sa + Da - SaDa/255.
 */
using System.Diagnostics.CodeAnalysis;
using MivaFen.Render;
using CoreGraphics;
using Foundation;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields, so every call depends only on its arguments. A call writes only destination
    /// elements from the start offset through the given pixel count.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1407", Justification = "Easier to read")]
    internal class ClientInvoker : TemplateStream
    {
        public ClientInvoker()
        {
        }
        /// <summary>
        /// Packed-int source onto packed-int destination. messageHandle from idLength is the
        /// destination, previousCancel from childWrapper is the source, and wrapperAvailable from
        /// keywordsMap is the coverage, with fontPosition entries read from each. All three arrays
        /// share the index nItem, so each must hold fontPosition entries past its offset. If one is
        /// short, the loop throws partway and leaves the earlier pixels already written.
        /// </summary>
        internal override void ToggleControl(int[] messageHandle, int idLength, int fontPosition, int[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
        {
            // top is destination alpha and topBlocks, heightValue and heightCheck are its colour
            // channels; colorFiller is source alpha and upperPool, blocksFiller and blocksCheck
            // are the source colour channels.
            byte top, topBlocks, heightValue, heightCheck, colorFiller, upperPool, blocksFiller, blocksCheck;

            for (int nItem = 0; nItem < fontPosition; nItem++)
            {
                // Zero coverage leaves the destination pixel untouched, so fully masked pixels
                // cost one byte read.
                if (wrapperAvailable[keywordsMap + nItem] != 0)
                {
                    // Alpha is in bits 24-31 and the three colour channels follow in descending
                    // bytes; the result is packed back in the same layout.
                    colorFiller = (byte)((previousCancel[childWrapper + nItem] >> 24) & 0xFF);
                    upperPool = (byte)((previousCancel[childWrapper + nItem] >> 16) & 0xFF);
                    blocksFiller = (byte)((previousCancel[childWrapper + nItem] >> 8) & 0xFF);
                    blocksCheck = (byte)(previousCancel[childWrapper + nItem] & 0xFF);

                    // (c * m + 255) >> 8 divides by 255 quickly; c = 255 and m = 128 gives 32895
                    // >> 8 = 128. For m = 255 it returns c for every byte c, so skipping full
                    // coverage gives the same result.
                    if (wrapperAvailable[keywordsMap + nItem] < 255)
                    {
                        upperPool = (byte)(((upperPool * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                        blocksFiller = (byte)(((blocksFiller * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                        blocksCheck = (byte)(((blocksCheck * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                        colorFiller = (byte)(((colorFiller * wrapperAvailable[keywordsMap + nItem]) + 0xFF) >> 8);
                    }

                    // The pixel is left unchanged whenever the scaled source alpha is zero,
                    // whatever the source colour bytes hold.
                    if (colorFiller != 0)
                    {
                        top = (byte)((messageHandle[idLength + nItem] >> 24) & 0xFF);
                        topBlocks = (byte)((messageHandle[idLength + nItem] >> 16) & 0xFF);
                        heightValue = (byte)((messageHandle[idLength + nItem] >> 8) & 0xFF);
                        heightCheck = (byte)(messageHandle[idLength + nItem] & 0xFF);

                        // The inverted alphas make the sum reduce exactly to 255S + 255D - 2SD,
                        // since S * Da + S * (255 - Da) = 255S. That equals S(255 - D) + D(255 -
                        // S), so it is never negative, and after >> 8 it is at most 255.
                        byte inversedTop = (byte)(0xFF - top);
                        byte inversedColorFiller = (byte)(0xFF - colorFiller);
                        // Addition binds tighter than >> in C#, so the +0xFF rounding term is part
                        // of the shifted sum. For S = 200, D = 100 the sum is 36500, and (36500 +
                        // 255) >> 8 gives 143.
                        topBlocks = (byte)((upperPool * top) + (topBlocks * colorFiller) - (2 * upperPool * topBlocks) + (upperPool * inversedTop) + (topBlocks * inversedColorFiller) + 0xFF >> 8);
                        heightValue = (byte)((blocksFiller * top) + (heightValue * colorFiller) - (2 * blocksFiller * heightValue) + (blocksFiller * inversedTop) + (heightValue * inversedColorFiller) + 0xFF >> 8);
                        heightCheck = (byte)((blocksCheck * top) + (heightCheck * colorFiller) - (2 * blocksCheck * heightCheck) + (blocksCheck * inversedTop) + (heightCheck * inversedColorFiller) + 0xFF >> 8);

                        // Alpha is computed only after the channels because their formulas need
                        // the old destination alpha still in top. With Sa = Da = 128 the result is
                        // 256 - (16639 >> 8) = 256 - 64 = 192.
                        top = (byte)((colorFiller + top) - (((colorFiller * top) + 0xFF) >> 8));
                        // Alpha of 128 or more makes the packed int negative. The & 0xFF after
                        // each shift reads it back correctly.
                        messageHandle[idLength + nItem] = (top << 24) + (topBlocks << 16) + (heightValue << 8) + heightCheck;
                    }
                }
            }
        }
        /// <summary>
        /// Same blend, but previousCancel is one packed colour applied to every pixel, childWrapper
        /// is the coverage array and wrapperAvailable is its offset. Only the destination and the
        /// coverage advance with nItem.
        /// </summary>
        internal override void ToggleControl(int[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
        {
            byte top, topBlocks, heightValue, heightCheck, colorFiller, upperPool, blocksFiller, blocksCheck;

            for (int nItem = 0; nItem < fontPosition; nItem++)
            {
                if (childWrapper[wrapperAvailable + nItem] != 0)
                {
                    // The colour is unpacked again on each covered pixel because the coverage
                    // scaling below overwrites these locals.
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

                        byte inversedTop = (byte)(0xFF - top);
                        byte inversedColorFiller = (byte)(0xFF - colorFiller);
                        topBlocks = (byte)((upperPool * top) + (topBlocks * colorFiller) - (2 * upperPool * topBlocks) + (upperPool * inversedTop) + (topBlocks * inversedColorFiller) + 0xFF >> 8);
                        heightValue = (byte)((blocksFiller * top) + (heightValue * colorFiller) - (2 * blocksFiller * heightValue) + (blocksFiller * inversedTop) + (heightValue * inversedColorFiller) + 0xFF >> 8);
                        heightCheck = (byte)((blocksCheck * top) + (heightCheck * colorFiller) - (2 * blocksCheck * heightCheck) + (blocksCheck * inversedTop) + (heightCheck * inversedColorFiller) + 0xFF >> 8);

                        top = (byte)((colorFiller + top) - (((colorFiller * top) + 0xFF) >> 8));
                        // Written back to the same element it was read from, so each pixel is read
                        // and written once.
                        messageHandle[idLength + nItem] = (top << 24) + (topBlocks << 16) + (heightValue << 8) + heightCheck;
                    }
                }
            }
        }
        /// <summary>
        /// Byte-buffer form. Each pixel spans four bytes, so the destination and source offsets
        /// step by 4 * nItem while the coverage steps by one byte per pixel. idLength and
        /// childWrapper are byte offsets, and fontPosition counts pixels, not bytes.
        /// </summary>
        internal override void ToggleControl(byte[] messageHandle, int idLength, int fontPosition, byte[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
        {
            byte top, topBlocks, heightValue, heightCheck, colorFiller, upperPool, blocksFiller, blocksCheck;

            for (int nItem = 0; nItem < fontPosition; nItem++)
            {
                if (wrapperAvailable[keywordsMap + nItem] != 0)
                {
                    // Colour bytes are at offsets 0-2 and alpha is at offset 3, whereas the
                    // packed-int overloads keep alpha in the high byte.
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

                        byte inversedTop = (byte)(0xFF - top);
                        byte inversedColorFiller = (byte)(0xFF - colorFiller);
                        topBlocks = (byte)((upperPool * top) + (topBlocks * colorFiller) - (2 * upperPool * topBlocks) + (upperPool * inversedTop) + (topBlocks * inversedColorFiller) + 0xFF >> 8);
                        heightValue = (byte)((blocksFiller * top) + (heightValue * colorFiller) - (2 * blocksFiller * heightValue) + (blocksFiller * inversedTop) + (heightValue * inversedColorFiller) + 0xFF >> 8);
                        heightCheck = (byte)((blocksCheck * top) + (heightCheck * colorFiller) - (2 * blocksCheck * heightCheck) + (blocksCheck * inversedTop) + (heightCheck * inversedColorFiller) + 0xFF >> 8);

                        top = (byte)((colorFiller + top) - (((colorFiller * top) + 0xFF) >> 8));

                        // All four results are computed before any store, so every formula reads
                        // the original destination bytes.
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
                    // Bits 24-31 feed the alpha at offset 3. Bits 16-23, 8-15 and 0-7 feed the
                    // bytes at offsets 0, 1 and 2 respectively.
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

                        byte inversedTop = (byte)(0xFF - top);
                        byte inversedColorFiller = (byte)(0xFF - colorFiller);
                        topBlocks = (byte)((upperPool * top) + (topBlocks * colorFiller) - (2 * upperPool * topBlocks) + (upperPool * inversedTop) + (topBlocks * inversedColorFiller) + 0xFF >> 8);
                        heightValue = (byte)((blocksFiller * top) + (heightValue * colorFiller) - (2 * blocksFiller * heightValue) + (blocksFiller * inversedTop) + (heightValue * inversedColorFiller) + 0xFF >> 8);
                        heightCheck = (byte)((blocksCheck * top) + (heightCheck * colorFiller) - (2 * blocksCheck * heightCheck) + (blocksCheck * inversedTop) + (heightCheck * inversedColorFiller) + 0xFF >> 8);

                        // The new alpha is stored last, at offset 3, after the colour bytes that
                        // were computed from the old alpha.
                        top = (byte)((colorFiller + top) - (((colorFiller * top) + 0xFF) >> 8));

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
