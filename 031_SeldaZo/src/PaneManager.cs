/*
 * Blends a source into destination pixels in place, channel by channel, under a per-pixel mask
 * byte. It handles packed 32-bit ints and 4-byte pixels with alpha last, each from either a
 * per-pixel source buffer or one packed int color. A partial mask scales all four source
 * components, and a zero mask or zero scaled alpha leaves the pixel alone. Each color channel
 * becomes (S·Da + D·Sa − 2·S·D + S·(255−Da) + D·(255−Sa) + 255) >> 8. Alpha becomes Sa + Da −
 * Sa·Da/255.
 */
namespace SeldaZo
{
    /// <summary>
    /// Has no fields and an empty constructor; every override works only on the arrays and values
    /// passed in.
    /// </summary>
    internal class PaneManager : ConfigLayout
    {
        public PaneManager()
        {

        }

        /// <summary>
        /// Blends packed ints from timerCount at wrapperInstance + i onto activeColor at
        /// firstCancel + i. Alpha is in bits 24-31, and each color field is paired with the same
        /// field of the other pixel.
        /// </summary>
        internal override void ClonePlugin(int[] activeColor, int firstCancel, int logLength, int[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
            byte cachedPartition, cachedStage, cachedProgress, cachedManager, cachedDetail, cachedModal, cachedData, cachedMedia;

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (windowHeader[activeName + windowTable] != 0)
                {
                    cachedManager = (byte)(timerCount[wrapperInstance + windowTable] >> 24 & 255);
                    cachedDetail = (byte)(timerCount[wrapperInstance + windowTable] >> 16 & 255);
                    cachedModal = (byte)(timerCount[wrapperInstance + windowTable] >> 8 & 255);
                    cachedData = (byte)(timerCount[wrapperInstance + windowTable] & 255);

                    // All four source fields are scaled by the mask, not just the alpha. A channel
                    // of 200 under mask 128 becomes (25600 + 255) >> 8 = 100.
                    if (windowHeader[activeName + windowTable] < 255)
                    {
                        cachedDetail = (byte)((cachedDetail * windowHeader[activeName + windowTable] + 255) >> 8);
                        cachedModal = (byte)((cachedModal * windowHeader[activeName + windowTable] + 255) >> 8);
                        cachedData = (byte)((cachedData * windowHeader[activeName + windowTable] + 255) >> 8);
                        cachedManager = (byte)((cachedManager * windowHeader[activeName + windowTable] + 255) >> 8);
                    }

                    // Scaling rounds up, so this skip fires only when the source alpha itself is
                    // zero.
                    if (cachedManager == 0)
                    {
                        continue;
                    }

                    cachedPartition = (byte)(activeColor[firstCancel + windowTable] >> 24 & 255);
                    cachedStage = (byte)(activeColor[firstCancel + windowTable] >> 16 & 255);
                    cachedProgress = (byte)(activeColor[firstCancel + windowTable] >> 8 & 255);
                    cachedMedia = (byte)(activeColor[firstCancel + windowTable] & 255);

                    // These weights are 255 minus each alpha. In the lines below they cancel
                    // against the alpha cross terms.
                    byte copyBuilder = (byte)(255 - cachedPartition);
                    byte activeUsage = (byte)(255 - cachedManager);

                    // Algebraically, S·Da + S·(255−Da) = 255·S, and likewise for D, so the channel
                    // reduces to (255·S + 255·D − 2·S·D + 255) >> 8 and the alphas drop out. The
                    // result stays between 0 and 255. For S = D = 128 it gives (32640 + 32640 −
                    // 32768 + 255) >> 8 = 127; for S = D = 255 it gives 0; for S = 255 and D = 0
                    // it gives 255.
                    cachedStage = (byte)((cachedDetail * cachedPartition + cachedStage * cachedManager - 2 * cachedDetail * cachedStage + cachedDetail * copyBuilder + cachedStage * activeUsage + 255) >> 8);
                    cachedProgress = (byte)((cachedModal * cachedPartition + cachedProgress * cachedManager - 2 * cachedModal * cachedProgress + cachedModal * copyBuilder + cachedProgress * activeUsage + 255) >> 8);
                    cachedMedia = (byte)((cachedData * cachedPartition + cachedMedia * cachedManager - 2 * cachedData * cachedMedia + cachedData * copyBuilder + cachedMedia * activeUsage + 255) >> 8);
                    // Only the alpha depends on both coverages. Source alpha 128 over destination
                    // alpha 128 gives 256 − 64 = 192.
                    cachedPartition = (byte)(cachedManager + cachedPartition - ((cachedManager * cachedPartition + 255) >> 8));

                    // The fields are disjoint, so + packs them like |. An alpha of 128 or more
                    // makes the stored int negative.
                    activeColor[firstCancel + windowTable] = (cachedPartition << 24) + (cachedStage << 16) + (cachedProgress << 8) + cachedMedia;
                }
            }

        }

        /// <summary>
        /// Same blend, but every pixel receives the one packed color timerCount.
        /// </summary>
        internal override void ClonePlugin(int[] activeColor, int firstCancel, int logLength, int timerCount, byte[] wrapperInstance, int windowHeader)
        {
            byte cachedPartition, cachedStage, cachedProgress, cachedManager, cachedDetail, cachedModal, cachedData, cachedMedia;

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (wrapperInstance[windowHeader + windowTable] != 0)
                {
                    // All four fields are re-extracted each pixel, because a partial mask
                    // overwrites every one of them.
                    cachedManager = (byte)(timerCount >> 24 & 255);
                    cachedDetail = (byte)(timerCount >> 16 & 255);
                    cachedModal = (byte)(timerCount >> 8 & 255);
                    cachedData = (byte)(timerCount & 255);

                    if (wrapperInstance[windowHeader + windowTable] < 255)
                    {
                        cachedDetail = (byte)((cachedDetail * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                        cachedModal = (byte)((cachedModal * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                        cachedData = (byte)((cachedData * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                        cachedManager = (byte)((cachedManager * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                    }

                    if (cachedManager == 0)
                    {
                        continue;
                    }

                    cachedPartition = (byte)(activeColor[firstCancel + windowTable] >> 24 & 255);
                    cachedStage = (byte)(activeColor[firstCancel + windowTable] >> 16 & 255);
                    cachedProgress = (byte)(activeColor[firstCancel + windowTable] >> 8 & 255);
                    cachedMedia = (byte)(activeColor[firstCancel + windowTable] & 255);

                    byte copyBuilder = (byte)(255 - cachedPartition);
                    byte activeUsage = (byte)(255 - cachedManager);

                    // The color channels come out independent of both alphas, as in the buffer
                    // overload, so the mask affects them only through the scaled source channel
                    // values.
                    cachedStage = (byte)((cachedDetail * cachedPartition + cachedStage * cachedManager - 2 * cachedDetail * cachedStage + cachedDetail * copyBuilder + cachedStage * activeUsage + 255) >> 8);
                    cachedProgress = (byte)((cachedModal * cachedPartition + cachedProgress * cachedManager - 2 * cachedModal * cachedProgress + cachedModal * copyBuilder + cachedProgress * activeUsage + 255) >> 8);
                    cachedMedia = (byte)((cachedData * cachedPartition + cachedMedia * cachedManager - 2 * cachedData * cachedMedia + cachedData * copyBuilder + cachedMedia * activeUsage + 255) >> 8);
                    cachedPartition = (byte)(cachedManager + cachedPartition - ((cachedManager * cachedPartition + 255) >> 8));

                    // The result is written back in the same packed order it was read.
                    activeColor[firstCancel + windowTable] = (cachedPartition << 24) + (cachedStage << 16) + (cachedProgress << 8) + cachedMedia;
                }
            }

        }

        /// <summary>
        /// Byte version with four bytes per pixel at offset + 4·i and alpha at byte 3. The mask
        /// array holds one byte per pixel.
        /// </summary>
        internal override void ClonePlugin(byte[] activeColor, int firstCancel, int logLength, byte[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
            byte cachedPartition, cachedStage, cachedProgress, cachedManager, cachedDetail, cachedModal, cachedData, cachedMedia;

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (windowHeader[activeName + windowTable] != 0)
                {
                    // Source byte 0 pairs with destination byte 0, byte 1 with byte 1, and byte 2
                    // with byte 2.
                    cachedModal = timerCount[wrapperInstance + 4 * windowTable];
                    cachedData = timerCount[wrapperInstance + 4 * windowTable + 1];
                    cachedMedia = timerCount[wrapperInstance + 4 * windowTable + 2];
                    cachedManager = timerCount[wrapperInstance + 4 * windowTable + 3];

                    // The three colors and the alpha are all scaled by the mask, in the same way
                    // as in the int overloads.
                    if (windowHeader[activeName + windowTable] < 255)
                    {
                        cachedModal = (byte)((cachedModal * windowHeader[activeName + windowTable] + 255) >> 8);
                        cachedData = (byte)((cachedData * windowHeader[activeName + windowTable] + 255) >> 8);
                        cachedMedia = (byte)((cachedMedia * windowHeader[activeName + windowTable] + 255) >> 8);
                        cachedManager = (byte)((cachedManager * windowHeader[activeName + windowTable] + 255) >> 8);
                    }

                    if (cachedManager == 0)
                    {
                        continue;
                    }

                    cachedStage = activeColor[firstCancel + 4 * windowTable];
                    cachedProgress = activeColor[firstCancel + 4 * windowTable + 1];
                    cachedDetail = activeColor[firstCancel + 4 * windowTable + 2];
                    cachedPartition = activeColor[firstCancel + 4 * windowTable + 3];

                    byte tableTab = (byte)(255 - cachedPartition);
                    byte durationUtility = (byte)(255 - cachedManager);

                    // The alpha terms cancel here too. Only the source and destination channel
                    // bytes decide each color, for example 255 on 0 gives 255.
                    cachedStage = (byte)((cachedModal * cachedPartition + cachedStage * cachedManager - 2 * cachedModal * cachedStage + cachedModal * tableTab + cachedStage * durationUtility + 255) >> 8);
                    cachedProgress = (byte)((cachedData * cachedPartition + cachedProgress * cachedManager - 2 * cachedData * cachedProgress + cachedData * tableTab + cachedProgress * durationUtility + 255) >> 8);
                    cachedDetail = (byte)((cachedMedia * cachedPartition + cachedDetail * cachedManager - 2 * cachedMedia * cachedDetail + cachedMedia * tableTab + cachedDetail * durationUtility + 255) >> 8);
                    // Byte 3 gets the combined alpha, the only output that uses the alphas.
                    cachedPartition = (byte)(cachedManager + cachedPartition - ((cachedManager * cachedPartition + 255) >> 8));

                    activeColor[firstCancel + 4 * windowTable] = cachedStage;
                    activeColor[firstCancel + 4 * windowTable + 1] = cachedProgress;
                    activeColor[firstCancel + 4 * windowTable + 2] = cachedDetail;
                    activeColor[firstCancel + 4 * windowTable + 3] = cachedPartition;
                }
            }

        }

        /// <summary>
        /// Blends one packed int color onto 4-byte destination pixels. Bits 16-23 pair with byte 0,
        /// bits 8-15 with byte 1, bits 0-7 with byte 2, and the alpha in bits 24-31 with byte 3.
        /// </summary>
        internal override void ClonePlugin(byte[] activeColor, int firstCancel, int logLength, int timerCount, byte[] wrapperInstance, int windowHeader)
        {
            byte cachedPartition, cachedStage, cachedProgress, cachedManager, cachedDetail, cachedModal, cachedData, cachedMedia;

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (wrapperInstance[windowHeader + windowTable] != 0)
                {
                    // The fields are read again for every pixel because the mask scaling below
                    // replaces them.
                    cachedManager = (byte)(timerCount >> 24 & 255);
                    cachedModal = (byte)(timerCount >> 16 & 255);
                    cachedData = (byte)(timerCount >> 8 & 255);
                    cachedMedia = (byte)(timerCount & 255);

                    if (wrapperInstance[windowHeader + windowTable] < 255)
                    {
                        cachedModal = (byte)((cachedModal * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                        cachedData = (byte)((cachedData * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                        cachedMedia = (byte)((cachedMedia * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                        cachedManager = (byte)((cachedManager * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                    }

                    if (cachedManager == 0)
                    {
                        continue;
                    }

                    cachedStage = activeColor[firstCancel + 4 * windowTable];
                    cachedProgress = activeColor[firstCancel + 4 * windowTable + 1];
                    cachedDetail = activeColor[firstCancel + 4 * windowTable + 2];
                    cachedPartition = activeColor[firstCancel + 4 * windowTable + 3];

                    byte tableTab = (byte)(255 - cachedPartition);
                    byte durationUtility = (byte)(255 - cachedManager);

                    // With the alpha terms cancelling, a pixel under a full mask changes each
                    // color the same way regardless of either alpha.
                    cachedStage = (byte)((cachedModal * cachedPartition + cachedStage * cachedManager - 2 * cachedModal * cachedStage + cachedModal * tableTab + cachedStage * durationUtility + 255) >> 8);
                    cachedProgress = (byte)((cachedData * cachedPartition + cachedProgress * cachedManager - 2 * cachedData * cachedProgress + cachedData * tableTab + cachedProgress * durationUtility + 255) >> 8);
                    cachedDetail = (byte)((cachedMedia * cachedPartition + cachedDetail * cachedManager - 2 * cachedMedia * cachedDetail + cachedMedia * tableTab + cachedDetail * durationUtility + 255) >> 8);
                    cachedPartition = (byte)(cachedManager + cachedPartition - ((cachedManager * cachedPartition + 255) >> 8));

                    // All four bytes of the destination pixel are overwritten, the alpha included.
                    activeColor[firstCancel + 4 * windowTable] = cachedStage;
                    activeColor[firstCancel + 4 * windowTable + 1] = cachedProgress;
                    activeColor[firstCancel + 4 * windowTable + 2] = cachedDetail;
                    activeColor[firstCancel + 4 * windowTable + 3] = cachedPartition;
                }
            }

        }

    }
}
