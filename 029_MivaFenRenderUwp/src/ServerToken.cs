/*
 * Blends a source over a destination span in place, one pixel at a time, with double-precision
 * linear interpolation weighted by the source alpha times a per-pixel byte mask. The overloads
 * differ only in pixel layout: packed ints or four bytes with alpha last, one value byte, a value
 * byte followed by alpha, and three colour bytes, each against a source array or one packed int
 * colour. Where the destination carries alpha, the new alpha is the union d + a - d·a and the
 * weight is divided by it before interpolating. Pixels whose mask or source alpha is zero are left
 * untouched.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Overrides all ten DialogManager routines, so none of its calls reach the base
    /// NotSupportedException.
    /// </summary>
    internal class ServerToken : DialogManager
    {
        public ServerToken()
        {
        }

        /// <summary>
        /// Packed-int source over packed-int destination, with alpha in bits 24 to 31 and the
        /// colour channels in the three bytes below. pathMap is read from handlerList, nameMap
        /// written from currentHandler and the mask timerList read from currentOutput, all
        /// advancing one element per pixel; a containerInstance of zero or less writes nothing.
        /// </summary>
        internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            byte indexOut0;
            byte indexOut1;
            byte indexOut2;
            byte indexOut3;
            byte sourceAlpha;
            byte indexOut4;
            byte sourceBlue;
            byte indexOut5;
            double indexOut6;
            double combinedAlpha;
            double inverseFactor;
            int i = default(int);
            for (i = 0; i < containerInstance; i++)
            {
                // Effective alpha is source alpha times mask, plus 255, divided by 256; it is 0
                // only when either factor is 0 and 255 only when both are 255. Example: alpha 200
                // with mask 128 gives (25600 + 255) >> 8 = 100.
                sourceAlpha = (byte)(((pathMap[handlerList + i] >> 24 & 0xFFu) * (uint)timerList[currentOutput + i] + 255) >> 8);
                if (sourceAlpha != 0)
                {
                    // A fully opaque result equals the source, so the whole packed value, alpha
                    // included, is copied without any floating-point work.
                    if (sourceAlpha == 255)
                    {
                        nameMap[currentHandler + i] = pathMap[handlerList + i];
                    }
                    else
                    {
                        indexOut4 = (byte)(pathMap[handlerList + i] >> 16 & 0xFF);
                        indexOut5 = (byte)(pathMap[handlerList + i] >> 8 & 0xFF);
                        sourceBlue = (byte)(pathMap[handlerList + i] & 0xFF);
                        indexOut0 = (byte)(nameMap[currentHandler + i] >> 24 & 0xFFu);
                        indexOut1 = (byte)(nameMap[currentHandler + i] >> 16 & 0xFF);
                        indexOut2 = (byte)(nameMap[currentHandler + i] >> 8 & 0xFF);
                        indexOut3 = (byte)(nameMap[currentHandler + i] & 0xFF);
                        // indexOut6 is the blend weight in 0..1; it is used unchanged when the
                        // destination is already opaque.
                        indexOut6 = (double)sourceAlpha / 255.0;
                        // For a translucent destination the new alpha is the union d + a - d·a,
                        // stored truncated. Example: destination alpha 128 and effective alpha 128
                        // give about 0.502 + 0.502 - 0.252 = 0.752, stored as 191, and the weight
                        // becomes 0.502 / 0.752 ≈ 0.668. A fully transparent destination gives
                        // weight 1, so its colour is replaced by the source's.
                        if (indexOut0 != (byte)byte.MaxValue)
                        {
                            combinedAlpha = (double)indexOut0 / 255.0;
                            combinedAlpha = combinedAlpha + indexOut6 - combinedAlpha * indexOut6;
                            indexOut0 = (byte)(combinedAlpha * 255.0);
                            // The division is defined because the zero-alpha skip above keeps the
                            // effective alpha, and so the union, above zero.
                            indexOut6 /= combinedAlpha;
                        }
                        // Each colour channel moves from the destination toward the source by the
                        // weight and is truncated to a byte. Example: destination 100, source 200
                        // and weight 128/255 give 49.8 + 100.4 = 150.2, stored as 150.
                        inverseFactor = 1.0 - indexOut6;
                        indexOut3 = (byte)((double)indexOut3 * inverseFactor + (double)sourceBlue * indexOut6);
                        indexOut2 = (byte)((double)indexOut2 * inverseFactor + (double)indexOut5 * indexOut6);
                        indexOut1 = (byte)((double)indexOut1 * inverseFactor + (double)indexOut4 * indexOut6);
                        // Channels are repacked in the bit positions they were read from; an alpha
                        // of 128 or more makes the packed int negative.
                        nameMap[currentHandler + i] = (indexOut0 << 24) + (indexOut1 << 16) + (indexOut2 << 8) + indexOut3;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed colour, pathMap, in place of a source array; handlerList is
        /// the mask array and timerList the offset into it.
        /// </summary>
        internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            byte destAlpha;
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte indexOut0;
            // The colour never changes, so its alpha and channels are unpacked once before the
            // loop.
            byte indexOut1 = (byte)(pathMap >> 24 & 0xFFu);
            byte indexOut2;
            byte indexOut3 = (byte)(pathMap >> 16 & 0xFF);
            byte indexOut4 = (byte)(pathMap >> 8 & 0xFF);
            byte indexOut5 = (byte)(pathMap & 0xFF);
            double indexOut6;
            double combinedAlpha;
            double inverseFactor;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                // Effective alpha for this pixel, rounded as in the array variant.
                indexOut2 = (byte)((int)(indexOut1 * handlerList[timerList + i] + 255) >> 8);
                if (indexOut2 != 0)
                {
                    if (indexOut2 == 255)
                    {
                        // Reaching 255 requires both the colour alpha and the mask byte to be 255,
                        // so writing the colour unchanged leaves an opaque pixel.
                        nameMap[currentHandler + i] = pathMap;
                    }
                    else
                    {
                        destAlpha = (byte)(nameMap[currentHandler + i] >> 24 & 0xFFu);
                        destRed = (byte)(nameMap[currentHandler + i] >> 16 & 0xFF);
                        destGreen = (byte)(nameMap[currentHandler + i] >> 8 & 0xFF);
                        destBlue = (byte)(nameMap[currentHandler + i] & 0xFF);
                        indexOut6 = (double)indexOut2 / 255.0;
                        if (destAlpha != (byte)byte.MaxValue)
                        {
                            combinedAlpha = (double)destAlpha / 255.0;
                            combinedAlpha = combinedAlpha + indexOut6 - combinedAlpha * indexOut6;
                            destAlpha = (byte)(combinedAlpha * 255.0);
                            indexOut6 /= combinedAlpha;
                        }
                        inverseFactor = 1.0 - indexOut6;
                        destBlue = (byte)((double)destBlue * inverseFactor + (double)indexOut5 * indexOut6);
                        destGreen = (byte)((double)destGreen * inverseFactor + (double)indexOut4 * indexOut6);
                        destRed = (byte)((double)destRed * inverseFactor + (double)indexOut3 * indexOut6);
                        nameMap[currentHandler + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel, colour at offsets 0 to 2 and alpha at 3, so pixel i of nameMap
        /// starts at currentHandler + 4·i and of pathMap at handlerList + 4·i, while the mask
        /// advances one byte per pixel from currentOutput. There is no opaque fast path; every
        /// visible pixel goes through the interpolation.
        /// </summary>
        internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            byte indexOut0;
            byte indexOut1;
            byte indexOut2;
            byte indexOut3;
            byte indexOut4;
            byte indexOut5;
            byte indexOut6;
            byte indexOut7;
            double indexOut8;
            double combinedAlpha;
            double inverseFactor;
            int i = default(int);
            for (i = 0; i < containerInstance; i++)
            {
                // A zero mask byte leaves the pixel alone without reading the source.
                if (timerList[currentOutput + i] != 0)
                {
                    indexOut4 = pathMap[handlerList + 4 * i + 3];
                    if (indexOut4 != 0)
                    {
                        indexOut5 = pathMap[handlerList + 4 * i];
                        indexOut6 = pathMap[handlerList + 4 * i + 1];
                        indexOut7 = pathMap[handlerList + 4 * i + 2];
                        indexOut1 = nameMap[currentHandler + 4 * i];
                        indexOut2 = nameMap[currentHandler + 4 * i + 1];
                        indexOut3 = nameMap[currentHandler + 4 * i + 2];
                        indexOut0 = nameMap[currentHandler + 4 * i + 3];
                        // Unlike the packed-int variants, the weight is the exact product mask ×
                        // alpha / 65025 rather than a shifted byte; mask 255 with alpha 255 gives
                        // exactly 1.0, so the source colour replaces the destination's.
                        indexOut8 = (double)timerList[currentOutput + i] * (double)indexOut4 / 255.0 / 255.0;
                        if (indexOut0 != (byte)byte.MaxValue)
                        {
                            combinedAlpha = (double)indexOut0 / 255.0;
                            combinedAlpha = combinedAlpha + indexOut8 - combinedAlpha * indexOut8;
                            indexOut0 = (byte)(combinedAlpha * 255.0);
                            indexOut8 /= combinedAlpha;
                        }
                        inverseFactor = 1.0 - indexOut8;
                        indexOut3 = (byte)((double)indexOut3 * inverseFactor + (double)indexOut7 * indexOut8);
                        indexOut2 = (byte)((double)indexOut2 * inverseFactor + (double)indexOut6 * indexOut8);
                        indexOut1 = (byte)((double)indexOut1 * inverseFactor + (double)indexOut5 * indexOut8);
                        // Results go back in the byte order they were read: channels at 0 to 2,
                        // the new alpha at 3.
                        nameMap[currentHandler + 4 * i] = indexOut1;
                        nameMap[currentHandler + 4 * i + 1] = indexOut2;
                        nameMap[currentHandler + 4 * i + 2] = indexOut3;
                        nameMap[currentHandler + 4 * i + 3] = indexOut0;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte destination blended with one packed colour: bits 16 to 23 go to byte 0, bits 8
        /// to 15 to byte 1, bits 0 to 7 to byte 2, and bits 24 to 31 supply the alpha for byte 3.
        /// handlerList is the mask array, read from offset timerList.
        /// </summary>
        internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            byte destRed;
            byte destGreen;
            byte destBlue;
            byte destAlpha;
            byte indexOut2;
            byte indexOut1;
            byte indexOut0 = (byte)(pathMap >> 16 & 0xFF);
            byte indexOut3 = (byte)(pathMap >> 8 & 0xFF);
            byte indexOut4 = (byte)(pathMap & 0xFF);
            double indexOut5;
            double combinedAlpha;
            double inverseFactor;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                if (handlerList[timerList + i] != 0)
                {
                    // The colour alpha is re-read each pixel because indexOut1 is overwritten with
                    // the mask-scaled value below; a transparent colour skips the pixel.
                    indexOut1 = (byte)(pathMap >> 24 & 0xFFu);
                    if (indexOut1 != 0)
                    {
                        // Byte-shift rounding as in the packed-int variants, so 255 arises only
                        // from colour alpha 255 and mask 255.
                        indexOut1 = (byte)((indexOut1 * handlerList[timerList + i] + 255) >> 8);
                        if (indexOut1 == 255)
                        {
                            // An opaque result copies the colour bytes and writes 255 as alpha.
                            nameMap[currentHandler + 4 * i] = indexOut0;
                            nameMap[currentHandler + 4 * i + 1] = indexOut3;
                            nameMap[currentHandler + 4 * i + 2] = indexOut4;
                            nameMap[currentHandler + 4 * i + 3] = indexOut1;
                        }
                        else
                        {
                            destRed = nameMap[currentHandler + 4 * i];
                            destGreen = nameMap[currentHandler + 4 * i + 1];
                            destBlue = nameMap[currentHandler + 4 * i + 2];
                            destAlpha = nameMap[currentHandler + 4 * i + 3];
                            indexOut5 = (double)indexOut1 / 255.0;
                            if (destAlpha != (byte)byte.MaxValue)
                            {
                                combinedAlpha = (double)destAlpha / 255.0;
                                combinedAlpha = combinedAlpha + indexOut5 - combinedAlpha * indexOut5;
                                destAlpha = (byte)(combinedAlpha * 255.0);
                                indexOut5 /= combinedAlpha;
                            }
                            inverseFactor = 1.0 - indexOut5;
                            destBlue = (byte)((double)destBlue * inverseFactor + (double)indexOut4 * indexOut5);
                            destGreen = (byte)((double)destGreen * inverseFactor + (double)indexOut3 * indexOut5);
                            destRed = (byte)((double)destRed * inverseFactor + (double)indexOut0 * indexOut5);
                            nameMap[currentHandler + 4 * i] = destRed;
                            nameMap[currentHandler + 4 * i + 1] = destGreen;
                            nameMap[currentHandler + 4 * i + 2] = destBlue;
                            nameMap[currentHandler + 4 * i + 3] = destAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte destination with no alpha of its own, blended from a source of two bytes per
        /// pixel: value at handlerList + 2·i and alpha at handlerList + 2·i + 1. The destination
        /// advances one byte per pixel from currentHandler.
        /// </summary>
        internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            byte indexOut0;
            byte indexOut1;
            byte indexOut2;
            double indexOut3;
            double inverseFactor;
            int i = default(int);
            for (i = 0; i < containerInstance; i++)
            {
                if (timerList[currentOutput + i] != 0)
                {
                    indexOut1 = pathMap[handlerList + 2 * i + 1];
                    if (indexOut1 != 0)
                    {
                        indexOut2 = pathMap[handlerList + 2 * i];
                        indexOut0 = nameMap[currentHandler + i];
                        // With no destination alpha there is no union step; the weight mask ×
                        // alpha / 65025 is used directly. Example: mask 255 and alpha 51 give 0.2,
                        // so destination 101 and source 203 become 80.8 + 40.6 = 121.4, stored as
                        // 121.
                        indexOut3 = (double)timerList[currentOutput + i] * (double)indexOut1 / 255.0 / 255.0;
                        inverseFactor = 1.0 - indexOut3;
                        indexOut0 = (byte)((double)indexOut0 * inverseFactor + (double)indexOut2 * indexOut3);
                        nameMap[currentHandler + i] = indexOut0;
                    }
                }
            }
        }

        /// <summary>
        /// Same single-byte blend against one packed colour whose bits 8 to 15 are the alpha and
        /// bits 0 to 7 the value; handlerList is the mask array, read from offset timerList.
        /// </summary>
        internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            byte destGray;
            byte indexOut0 = (byte)(pathMap >> 8 & 0xFF);
            byte indexOut1 = (byte)(pathMap & 0xFF);
            double indexOut2;
            double inverseFactor;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                // A zero mask byte or a transparent colour leaves the pixel unchanged; the colour
                // test gives the same answer for every pixel.
                if (handlerList[timerList + i] != 0 && indexOut0 != 0)
                {
                    destGray = nameMap[currentHandler + i];
                    indexOut2 = (double)handlerList[timerList + i] * (double)indexOut0 / 255.0 / 255.0;
                    inverseFactor = 1.0 - indexOut2;
                    destGray = (byte)((double)destGray * inverseFactor + (double)indexOut1 * indexOut2);
                    nameMap[currentHandler + i] = destGray;
                }
            }
        }

        /// <summary>
        /// Two-byte layout, value then alpha, for both nameMap and pathMap, so pixel i sits at
        /// offset 2·i from currentHandler and from handlerList; the mask advances one byte per
        /// pixel from currentOutput.
        /// </summary>
        internal override void ShowDirectory(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            byte indexOut0;
            byte indexOut1;
            byte indexOut2;
            byte indexOut3;
            double indexOut4;
            double combinedAlpha;
            double inverseFactor;
            int i = default(int);
            for (i = 0; i < containerInstance; i++)
            {
                if (timerList[currentOutput + i] != 0)
                {
                    indexOut2 = pathMap[handlerList + 2 * i + 1];
                    if (indexOut2 != 0)
                    {
                        indexOut3 = pathMap[handlerList + 2 * i];
                        indexOut0 = nameMap[currentHandler + 2 * i];
                        indexOut1 = nameMap[currentHandler + 2 * i + 1];
                        indexOut4 = (double)timerList[currentOutput + i] * (double)indexOut2 / 255.0 / 255.0;
                        // The destination alpha byte gets the same union and weight rescaling as
                        // the four-byte layout; an opaque destination keeps alpha 255 and the
                        // plain weight.
                        if (indexOut1 != (byte)byte.MaxValue)
                        {
                            combinedAlpha = (double)indexOut1 / 255.0;
                            combinedAlpha = combinedAlpha + indexOut4 - combinedAlpha * indexOut4;
                            indexOut1 = (byte)(combinedAlpha * 255.0);
                            indexOut4 /= combinedAlpha;
                        }
                        inverseFactor = 1.0 - indexOut4;
                        indexOut0 = (byte)((double)indexOut0 * inverseFactor + (double)indexOut3 * indexOut4);
                        nameMap[currentHandler + 2 * i] = indexOut0;
                        nameMap[currentHandler + 2 * i + 1] = indexOut1;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte destination blended with one packed colour whose bits 8 to 15 are the alpha and
        /// bits 0 to 7 the value, gated by the mask array handlerList from offset timerList.
        /// </summary>
        internal override void ShowDirectory(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            byte indexOut0;
            byte indexOut1;
            byte indexOut2 = (byte)(pathMap >> 8 & 0xFF);
            byte indexOut3 = (byte)(pathMap & 0xFF);
            double indexOut4;
            double combinedAlpha;
            double inverseFactor;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                if (handlerList[timerList + i] != 0 && indexOut2 != 0)
                {
                    indexOut0 = nameMap[currentHandler + 2 * i];
                    indexOut1 = nameMap[currentHandler + 2 * i + 1];
                    indexOut4 = (double)handlerList[timerList + i] * (double)indexOut2 / 255.0 / 255.0;
                    if (indexOut1 != (byte)byte.MaxValue)
                    {
                        combinedAlpha = (double)indexOut1 / 255.0;
                        combinedAlpha = combinedAlpha + indexOut4 - combinedAlpha * indexOut4;
                        indexOut1 = (byte)(combinedAlpha * 255.0);
                        indexOut4 /= combinedAlpha;
                    }
                    inverseFactor = 1.0 - indexOut4;
                    indexOut0 = (byte)((double)indexOut0 * inverseFactor + (double)indexOut3 * indexOut4);
                    nameMap[currentHandler + 2 * i] = indexOut0;
                    nameMap[currentHandler + 2 * i + 1] = indexOut1;
                }
            }
        }

        /// <summary>
        /// Three-byte destination without alpha, at currentHandler + 3·i, blended from a four-byte
        /// source at handlerList + 4·i whose fourth byte is alpha; source bytes 0 to 2 land on
        /// destination bytes 0 to 2.
        /// </summary>
        internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            byte indexOut0;
            byte indexOut1;
            byte indexOut2;
            byte srcGreen;
            byte srcBlue;
            byte srcAlpha;
            byte srcRed;
            double indexOut3;
            double inverseFactor;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                if (timerList[currentOutput + i] != 0)
                {
                    srcAlpha = pathMap[handlerList + 4 * i + 3];
                    if (srcAlpha != 0)
                    {
                        srcRed = pathMap[handlerList + 4 * i];
                        srcGreen = pathMap[handlerList + 4 * i + 1];
                        srcBlue = pathMap[handlerList + 4 * i + 2];
                        indexOut0 = nameMap[currentHandler + 3 * i];
                        indexOut1 = nameMap[currentHandler + 3 * i + 1];
                        indexOut2 = nameMap[currentHandler + 3 * i + 2];
                        // The destination has no alpha to update, so the exact weight mask × alpha
                        // / 65025 goes straight into the interpolation and the source alpha is not
                        // stored.
                        indexOut3 = (double)timerList[currentOutput + i] * (double)srcAlpha / 255.0 / 255.0;
                        inverseFactor = 1.0 - indexOut3;
                        indexOut2 = (byte)((double)indexOut2 * inverseFactor + (double)srcBlue * indexOut3);
                        indexOut1 = (byte)((double)indexOut1 * inverseFactor + (double)srcGreen * indexOut3);
                        indexOut0 = (byte)((double)indexOut0 * inverseFactor + (double)srcRed * indexOut3);
                        nameMap[currentHandler + 3 * i] = indexOut0;
                        nameMap[currentHandler + 3 * i + 1] = indexOut1;
                        nameMap[currentHandler + 3 * i + 2] = indexOut2;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination blended with one packed colour: bits 16 to 23, 8 to 15 and 0 to 7
        /// go to bytes 0, 1 and 2, and bits 24 to 31 give the alpha.
        /// </summary>
        internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            byte indexOut0;
            byte indexOut1;
            byte indexOut2;
            byte indexOut3 = (byte)(pathMap >> 24 & 0xFFu);
            byte indexOut4 = (byte)(pathMap >> 16 & 0xFF);
            byte indexOut5 = (byte)(pathMap >> 8 & 0xFF);
            byte indexOut6 = (byte)(pathMap & 0xFF);
            double indexOut7;
            double inverseFactor;
            int i;
            for (i = 0; i < containerInstance; i++)
            {
                // Skips the pixel when the mask byte is zero or the colour is transparent; the
                // colour's alpha never changes inside the loop.
                if (handlerList[timerList + i] != 0 && indexOut3 != 0)
                {
                    indexOut0 = nameMap[currentHandler + 3 * i];
                    indexOut1 = nameMap[currentHandler + 3 * i + 1];
                    indexOut2 = nameMap[currentHandler + 3 * i + 2];
                    indexOut7 = (double)handlerList[timerList + i] * (double)indexOut3 / 255.0 / 255.0;
                    inverseFactor = 1.0 - indexOut7;
                    indexOut2 = (byte)((double)indexOut2 * inverseFactor + (double)indexOut6 * indexOut7);
                    indexOut1 = (byte)((double)indexOut1 * inverseFactor + (double)indexOut5 * indexOut7);
                    indexOut0 = (byte)((double)indexOut0 * inverseFactor + (double)indexOut4 * indexOut7);
                    nameMap[currentHandler + 3 * i] = indexOut0;
                    nameMap[currentHandler + 3 * i + 1] = indexOut1;
                    nameMap[currentHandler + 3 * i + 2] = indexOut2;
                }
            }
        }
    }
}
