/*
 * Blends a source into a run of destination pixels in place, one pixel per loop step, after
 * weighting the source alpha by a mask byte at the same index. Each of five layouts has two
 * overloads: one reads a per-pixel source buffer and one takes a single packed int color. The
 * layouts are packed 32-bit ints with alpha in the top byte, 4-byte pixels with alpha last, 3-byte
 * pixels with no alpha, 1-byte values, and 2-byte value-and-alpha pairs. Each color channel uses a
 * two-branch formula. Where alpha is stored, it becomes Sa + Da − Sa·Da/255. No bounds are
 * checked, so offsets plus length must stay inside the arrays.
 */
namespace SeldaZo
{
    /// <summary>
    /// Has no fields and an empty constructor, so each call depends only on its arguments and the
    /// arrays it is handed.
    /// </summary>
    internal class CommandList : ConfigLayout
    {
        public CommandList()
        {

        }

        /// <summary>
        /// Blends logLength packed ints from timerCount, starting at wrapperInstance, onto
        /// activeColor, starting at firstCancel. The mask byte for pixel i is
        /// windowHeader[activeName + i]. Alpha sits in bits 24-31 and the colors in bits 16-23,
        /// 8-15 and 0-7, and each field is paired with the same field of the other pixel.
        /// </summary>
        internal override void ClonePlugin(int[] activeColor, int firstCancel, int logLength, int[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
            byte cachedPartition, cachedStage, cachedProgress, cachedManager, cachedDetail, cachedModal, cachedData, cachedMedia;

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was.
                if (windowHeader[activeName + windowTable] != 0)
                {
                    cachedManager = (byte)(timerCount[wrapperInstance + windowTable] >> 24 & 255);
                    cachedDetail = (byte)(timerCount[wrapperInstance + windowTable] >> 16 & 255);
                    cachedModal = (byte)(timerCount[wrapperInstance + windowTable] >> 8 & 255);
                    cachedData = (byte)(timerCount[wrapperInstance + windowTable] & 255);

                    // A mask of 255 keeps the source alpha unchanged. A smaller mask scales it by
                    // (a·m + 255) >> 8, which rounds up: alpha 200 under mask 128 gives (25600 +
                    // 255) >> 8 = 100.
                    if (windowHeader[activeName + windowTable] < 255)
                    {
                        cachedManager = (byte)((cachedManager * windowHeader[activeName + windowTable] + 255) >> 8);
                    }

                    // Because the scaling rounds up, any nonzero alpha under a nonzero mask stays
                    // at least 1. This skip therefore fires only for source pixels whose own alpha
                    // is zero.
                    if (cachedManager == 0)
                    {
                        continue;
                    }

                    cachedPartition = (byte)(activeColor[firstCancel + windowTable] >> 24 & 255);
                    cachedStage = (byte)(activeColor[firstCancel + windowTable] >> 16 & 255);
                    cachedProgress = (byte)(activeColor[firstCancel + windowTable] >> 8 & 255);
                    cachedMedia = (byte)(activeColor[firstCancel + windowTable] & 255);

                    // These are the weights for the parts each pixel covers alone: 255 minus the
                    // destination alpha, and 255 minus the scaled source alpha.
                    byte copyBuilder = (byte)(255 - cachedPartition);
                    byte activeUsage = (byte)(255 - cachedManager);

                    // All products are taken before any channel is overwritten, because the lines
                    // below reuse cachedStage, cachedProgress, cachedMedia and cachedPartition to
                    // hold results. Each product is two bytes multiplied, so it is at most 65025
                    // and the int sums cannot overflow.
                    int methodBlock = cachedStage * cachedManager;
                    int paneHandler = cachedProgress * cachedManager;
                    int typeValue = cachedMedia * cachedManager;
                    int windowEvent = cachedDetail * cachedPartition;
                    int formatName = cachedModal * cachedPartition;
                    int columnStart = cachedData * cachedPartition;
                    int appContent = cachedManager * cachedPartition;

                    // When source*dstAlpha + dest*srcAlpha stays within srcAlpha*dstAlpha the
                    // blend reduces to the plain cross terms; otherwise the excess is scaled by
                    // srcAlpha divided by the source channel. A zero source channel
                    // takes the cross terms instead. The sum, capped at 0xFFFF, is shifted right
                    // by 8 and truncated to a byte.
                    cachedStage = (byte)(((cachedDetail == 0 || windowEvent + methodBlock <= appContent) ? (cachedDetail * copyBuilder + cachedStage * activeUsage) : System.Math.Min(cachedManager * (windowEvent + methodBlock - appContent) / cachedDetail + cachedDetail * copyBuilder + cachedStage * activeUsage + 255, 0xffff)) >> 8);
                    // Worked case with both pixels opaque: source 50 on destination 100 gives
                    // 12750 + 25500 ≤ 65025, so the first branch applies and yields 0. Source 100
                    // on destination 200 gives 76500 > 65025, so the second branch applies:
                    // 255·11475/100 = 29261, plus 255 makes 29516, and 29516 >> 8 = 115.
                    cachedProgress = (byte)(((cachedModal == 0 || formatName + paneHandler <= appContent) ? (cachedModal * copyBuilder + cachedProgress * activeUsage) : System.Math.Min(cachedManager * (formatName + paneHandler - appContent) / cachedModal + cachedModal * copyBuilder + cachedProgress * activeUsage + 255, 0xffff)) >> 8);
                    // The cap matters when the destination alpha is low. For source 1, destination
                    // alpha 10, destination 255 and source alpha 255, the quotient is about 15.9
                    // million. Math.Min cuts it to 0xFFFF, which shifts to 255 instead of wrapping
                    // in the byte cast.
                    cachedMedia = (byte)(((cachedData == 0 || columnStart + typeValue <= appContent) ? (cachedData * copyBuilder + cachedMedia * activeUsage) : System.Math.Min(cachedManager * (columnStart + typeValue - appContent) / cachedData + cachedData * copyBuilder + cachedMedia * activeUsage + 255, 0xffff)) >> 8);
                    // Updates the alpha last because it is the only channel still holding its
                    // original value. Example: source alpha 128 over destination alpha 128 gives
                    // 128 + 128 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                    cachedPartition = (byte)(cachedManager + cachedPartition - ((cachedManager * cachedPartition + 255) >> 8));

                    // The four fields do not overlap, so + acts like |. An alpha of 128 or more
                    // sets the sign bit and stores a negative int, which the >> 24 & 255
                    // extraction reads back correctly.
                    activeColor[firstCancel + windowTable] = (cachedPartition << 24) + (cachedStage << 16) + (cachedProgress << 8) + cachedMedia;
                }
            }

        }

        /// <summary>
        /// Same blend as the per-pixel overload, but every pixel receives the one packed color
        /// timerCount. The mask comes from wrapperInstance[windowHeader + i].
        /// </summary>
        internal override void ClonePlugin(int[] activeColor, int firstCancel, int logLength, int timerCount, byte[] wrapperInstance, int windowHeader)
        {
            byte cachedPartition, cachedStage, cachedProgress, cachedMedia, cachedManager;
            // The three color fields do not change between pixels, so they are extracted once
            // before the loop.
            byte cachedDetail = (byte)(timerCount >> 16 & 255);
            byte cachedModal = (byte)(timerCount >> 8 & 255);
            byte cachedData = (byte)(timerCount & 255);

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (wrapperInstance[windowHeader + windowTable] != 0)
                {
                    // The alpha is re-extracted for every pixel because the mask scaling below
                    // overwrites cachedManager. Hoisting it would carry one pixel's scaled alpha
                    // into the next.
                    cachedManager = (byte)(timerCount >> 24 & 255);

                    if (wrapperInstance[windowHeader + windowTable] < 255)
                    {
                        // Only the alpha is scaled by the mask; the color fields keep their full
                        // values.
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

                    // This weight depends on the destination alpha, which varies per pixel, so it
                    // is recomputed inside the loop even though the source is constant.
                    byte patternCreator = (byte)(255 - cachedPartition);
                    byte activeUsage = (byte)(255 - cachedManager);

                    // The source-side products use the unchanging color fields, but they must
                    // still be rebuilt each step because the destination alpha changes.
                    int backupWatcher = cachedStage * cachedManager;
                    int ruleMethod = cachedProgress * cachedManager;
                    int typeValue = cachedMedia * cachedManager;
                    int windowEvent = cachedDetail * cachedPartition;
                    int formatName = cachedModal * cachedPartition;
                    int columnStart = cachedData * cachedPartition;
                    int appContent = cachedManager * cachedPartition;

                    // The zero test on the color field keeps the division from running. For a
                    // color with a zero channel, that channel always takes the first branch, for
                    // every pixel.
                    cachedStage = (byte)(((cachedDetail == 0 || windowEvent + backupWatcher <= appContent) ? (cachedDetail * patternCreator + cachedStage * activeUsage) : System.Math.Min(cachedManager * (windowEvent + backupWatcher - appContent) / cachedDetail + cachedDetail * patternCreator + cachedStage * activeUsage + 255, 0xffff)) >> 8);
                    cachedProgress = (byte)(((cachedModal == 0 || formatName + ruleMethod <= appContent) ? (cachedModal * patternCreator + cachedProgress * activeUsage) : System.Math.Min(cachedManager * (formatName + ruleMethod - appContent) / cachedModal + cachedModal * patternCreator + cachedProgress * activeUsage + 255, 0xffff)) >> 8);
                    cachedMedia = (byte)(((cachedData == 0 || columnStart + typeValue <= appContent) ? (cachedData * patternCreator + cachedMedia * activeUsage) : System.Math.Min(cachedManager * (columnStart + typeValue - appContent) / cachedData + cachedData * patternCreator + cachedMedia * activeUsage + 255, 0xffff)) >> 8);
                    // This is the same union of alphas as in the per-pixel overload: Sa + Da −
                    // (Sa·Da + 255) >> 8.
                    cachedPartition = (byte)(cachedManager + cachedPartition - ((cachedManager * cachedPartition + 255) >> 8));

                    // The result overwrites the destination pixel in place; the source color is
                    // left untouched.
                    activeColor[firstCancel + windowTable] = (cachedPartition << 24) + (cachedStage << 16) + (cachedProgress << 8) + cachedMedia;
                }
            }

        }

        /// <summary>
        /// Works on byte arrays with four bytes per pixel, so pixel i starts at offset + 4·i in
        /// both activeColor and timerCount, with alpha at byte 3. The mask array windowHeader still
        /// holds one byte per pixel, indexed at activeName + i.
        /// </summary>
        internal override void ClonePlugin(byte[] activeColor, int firstCancel, int logLength, byte[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
            byte cachedPartition, cachedStage, cachedProgress, cachedManager, cachedDetail, cachedModal, cachedData, cachedMedia;

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (windowHeader[activeName + windowTable] != 0)
                {
                    // Source byte 0 is paired with destination byte 0, byte 1 with byte 1, and
                    // byte 2 with byte 2.
                    cachedModal = timerCount[wrapperInstance + 4 * windowTable];
                    cachedData = timerCount[wrapperInstance + 4 * windowTable + 1];
                    cachedMedia = timerCount[wrapperInstance + 4 * windowTable + 2];
                    cachedManager = timerCount[wrapperInstance + 4 * windowTable + 3];

                    if (windowHeader[activeName + windowTable] < 255)
                    {
                        cachedManager = (byte)((cachedManager * windowHeader[activeName + windowTable] + 255) >> 8);
                    }

                    if (cachedManager == 0)
                    {
                        continue;
                    }

                    // The destination is read only after the skip test, so masked-out or fully
                    // transparent pixels cost no reads of activeColor.
                    cachedStage = activeColor[firstCancel + 4 * windowTable];
                    cachedProgress = activeColor[firstCancel + 4 * windowTable + 1];
                    cachedDetail = activeColor[firstCancel + 4 * windowTable + 2];
                    cachedPartition = activeColor[firstCancel + 4 * windowTable + 3];

                    byte tableTab = (byte)(255 - cachedPartition);
                    byte durationUtility = (byte)(255 - cachedManager);

                    int columnMessage = cachedStage * cachedManager;
                    int linkedUser = cachedProgress * cachedManager;
                    int paneCounter = cachedDetail * cachedManager;
                    int propertyCapability = cachedModal * cachedPartition;
                    int connectController = cachedData * cachedPartition;
                    int modelErrors = cachedMedia * cachedPartition;
                    int portCallback = cachedManager * cachedPartition;

                    // The zero guard and the 0xFFFF cap serve the same purpose as in the int
                    // version: the destination alpha at byte 3 can be anything from 0 to 255.
                    // Without the cap, the quotient can exceed what the byte cast can hold.
                    cachedStage = (byte)(((cachedModal == 0 || propertyCapability + columnMessage <= portCallback) ? (cachedModal * tableTab + cachedStage * durationUtility) : System.Math.Min(cachedManager * (propertyCapability + columnMessage - portCallback) / cachedModal + cachedModal * tableTab + cachedStage * durationUtility + 255, 0xffff)) >> 8);
                    cachedProgress = (byte)(((cachedData == 0 || connectController + linkedUser <= portCallback) ? (cachedData * tableTab + cachedProgress * durationUtility) : System.Math.Min(cachedManager * (connectController + linkedUser - portCallback) / cachedData + cachedData * tableTab + cachedProgress * durationUtility + 255, 0xffff)) >> 8);
                    cachedDetail = (byte)(((cachedMedia == 0 || modelErrors + paneCounter <= portCallback) ? (cachedMedia * tableTab + cachedDetail * durationUtility) : System.Math.Min(cachedManager * (modelErrors + paneCounter - portCallback) / cachedMedia + cachedMedia * tableTab + cachedDetail * durationUtility + 255, 0xffff)) >> 8);
                    // The new alpha goes back to byte 3, so later blends onto this pixel see the
                    // accumulated coverage.
                    cachedPartition = (byte)(cachedManager + cachedPartition - ((cachedManager * cachedPartition + 255) >> 8));

                    activeColor[firstCancel + 4 * windowTable] = cachedStage;
                    activeColor[firstCancel + 4 * windowTable + 1] = cachedProgress;
                    activeColor[firstCancel + 4 * windowTable + 2] = cachedDetail;
                    activeColor[firstCancel + 4 * windowTable + 3] = cachedPartition;
                }
            }

        }

        /// <summary>
        /// Blends one packed int color onto 4-byte destination pixels. Int bits 16-23 pair with
        /// destination byte 0, bits 8-15 with byte 1, bits 0-7 with byte 2, and the alpha in bits
        /// 24-31 with byte 3. For example, color 0x80FF0000 blends 255 into byte 0 at source alpha
        /// 128.
        /// </summary>
        internal override void ClonePlugin(byte[] activeColor, int firstCancel, int logLength, int timerCount, byte[] wrapperInstance, int windowHeader)
        {
            byte cachedPartition, cachedStage, cachedProgress, cachedMedia, cachedManager;
            byte cachedDetail = (byte)(timerCount >> 16 & 255);
            byte cachedModal = (byte)(timerCount >> 8 & 255);
            byte cachedData = (byte)(timerCount & 255);

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (wrapperInstance[windowHeader + windowTable] != 0)
                {
                    // The alpha is re-read each pixel because the mask step below overwrites the
                    // value.
                    cachedManager = (byte)(timerCount >> 24 & 255);

                    if (wrapperInstance[windowHeader + windowTable] < 255)
                    {
                        cachedManager = (byte)((cachedManager * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                    }

                    if (cachedManager == 0)
                    {
                        continue;
                    }

                    cachedStage = activeColor[firstCancel + 4 * windowTable];
                    cachedProgress = activeColor[firstCancel + 4 * windowTable + 1];
                    cachedMedia = activeColor[firstCancel + 4 * windowTable + 2];
                    cachedPartition = activeColor[firstCancel + 4 * windowTable + 3];

                    byte tableTab = (byte)(255 - cachedPartition);
                    byte durationUtility = (byte)(255 - cachedManager);

                    int columnMessage = cachedStage * cachedManager;
                    int linkedUser = cachedProgress * cachedManager;
                    int paneCounter = cachedMedia * cachedManager;
                    int propertyCapability = cachedDetail * cachedPartition;
                    int connectController = cachedModal * cachedPartition;
                    int modelErrors = cachedData * cachedPartition;
                    int portCallback = cachedManager * cachedPartition;

                    // The pairing stays fixed: cachedDetail, from bits 16-23, always blends with
                    // byte 0 of the destination pixel.
                    cachedStage = (byte)(((cachedDetail == 0 || propertyCapability + columnMessage <= portCallback) ? (cachedDetail * tableTab + cachedStage * durationUtility) : System.Math.Min(cachedManager * (propertyCapability + columnMessage - portCallback) / cachedDetail + cachedDetail * tableTab + cachedStage * durationUtility + 255, 0xffff)) >> 8);
                    cachedProgress = (byte)(((cachedModal == 0 || connectController + linkedUser <= portCallback) ? (cachedModal * tableTab + cachedProgress * durationUtility) : System.Math.Min(cachedManager * (connectController + linkedUser - portCallback) / cachedModal + cachedModal * tableTab + cachedProgress * durationUtility + 255, 0xffff)) >> 8);
                    cachedMedia = (byte)(((cachedData == 0 || modelErrors + paneCounter <= portCallback) ? (cachedData * tableTab + cachedMedia * durationUtility) : System.Math.Min(cachedManager * (modelErrors + paneCounter - portCallback) / cachedData + cachedData * tableTab + cachedMedia * durationUtility + 255, 0xffff)) >> 8);
                    // The combined alpha is written to byte 3, in the same position it was read
                    // from.
                    cachedPartition = (byte)(cachedManager + cachedPartition - ((cachedManager * cachedPartition + 255) >> 8));

                    activeColor[firstCancel + 4 * windowTable] = cachedStage;
                    activeColor[firstCancel + 4 * windowTable + 1] = cachedProgress;
                    activeColor[firstCancel + 4 * windowTable + 2] = cachedMedia;
                    activeColor[firstCancel + 4 * windowTable + 3] = cachedPartition;
                }
            }

        }

        /// <summary>
        /// The destination has three bytes per pixel (offset + 3·i) and no stored alpha. lMaster is
        /// fixed at 255, so every destination pixel is treated as opaque. The source has four bytes
        /// per pixel with alpha at byte 3.
        /// </summary>
        internal override void FreeBuilder(byte[] activeColor, int firstCancel, int logLength, byte[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
            byte lMaster = 255;
            byte cachedStage, cachedProgress, cachedDetail, cachedManager, cachedModal, cachedData, cachedMedia;

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (windowHeader[activeName + windowTable] != 0)
                {
                    cachedModal = timerCount[wrapperInstance + 4 * windowTable];
                    cachedData = timerCount[wrapperInstance + 4 * windowTable + 1];
                    cachedMedia = timerCount[wrapperInstance + 4 * windowTable + 2];
                    cachedManager = timerCount[wrapperInstance + 4 * windowTable + 3];

                    if (windowHeader[activeName + windowTable] < 255)
                    {
                        cachedManager = (byte)((cachedManager * windowHeader[activeName + windowTable] + 255) >> 8);
                    }

                    if (cachedManager == 0)
                    {
                        continue;
                    }

                    cachedStage = activeColor[firstCancel + windowTable * 3];
                    cachedProgress = activeColor[firstCancel + windowTable * 3 + 1];
                    cachedDetail = activeColor[firstCancel + windowTable * 3 + 2];

                    // powerBuddy is 255 − 255 = 0, so each source·powerBuddy term drops out. No
                    // alpha is written back because the layout has no slot for it.
                    byte powerBuddy = (byte)(255 - lMaster);
                    byte gatewayBuddy = (byte)(255 - cachedManager);

                    int gatewayAnalysis = cachedStage * cachedManager;
                    int memoryDebug = cachedProgress * cachedManager;
                    int driverUser = cachedDetail * cachedManager;
                    int taskPermission = cachedModal * lMaster;
                    int operationHandler = cachedData * lMaster;
                    int outputHandler = cachedMedia * lMaster;
                    int actionUser = cachedManager * lMaster;

                    // No zero guard is needed here. With destination alpha 255, the second branch
                    // requires src·255 + dst·Sa > Sa·255, which is impossible when src is 0
                    // because dst is at most 255. No cap is needed either: the quotient cannot
                    // exceed Sa·255, so the sum stays at or below 65280 and shifts to at most 255.
                    cachedStage = (byte)(((taskPermission + gatewayAnalysis <= actionUser) ? (cachedModal * powerBuddy + cachedStage * gatewayBuddy) : (cachedManager * (taskPermission + gatewayAnalysis - actionUser) / cachedModal + cachedModal * powerBuddy + cachedStage * gatewayBuddy + 255)) >> 8);
                    // Worked case: source 200, destination 100, source alpha 128. The test is
                    // 51000 + 12800 = 63800 > 32640, so the second branch applies. That gives
                    // 128·31160/200 = 19942, plus 100·127 = 12700, plus 255, for 32897, and 32897
                    // >> 8 = 128.
                    cachedProgress = (byte)(((operationHandler + memoryDebug <= actionUser) ? (cachedData * powerBuddy + cachedProgress * gatewayBuddy) : (cachedManager * (operationHandler + memoryDebug - actionUser) / cachedData + cachedData * powerBuddy + cachedProgress * gatewayBuddy + 255)) >> 8);
                    cachedDetail = (byte)(((outputHandler + driverUser <= actionUser) ? (cachedMedia * powerBuddy + cachedDetail * gatewayBuddy) : (cachedManager * (outputHandler + driverUser - actionUser) / cachedMedia + cachedMedia * powerBuddy + cachedDetail * gatewayBuddy + 255)) >> 8);

                    // Only the three color bytes are written; bytes outside each 3-byte slot are
                    // untouched.
                    activeColor[firstCancel + windowTable * 3] = cachedStage;
                    activeColor[firstCancel + windowTable * 3 + 1] = cachedProgress;
                    activeColor[firstCancel + windowTable * 3 + 2] = cachedDetail;
                }
            }

        }

        /// <summary>
        /// Blends one packed int color onto 3-byte destination pixels that are taken as opaque.
        /// Bits 16-23, 8-15 and 0-7 pair with bytes 0, 1 and 2, and bits 24-31 give the source
        /// alpha.
        /// </summary>
        internal override void FreeBuilder(byte[] activeColor, int firstCancel, int logLength, int timerCount, byte[] wrapperInstance, int windowHeader)
        {
            byte lMaster = 255;
            byte cachedPartition, cachedStage, cachedProgress, cachedManager;
            byte cachedDetail, cachedModal, cachedData;

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (wrapperInstance[windowHeader + windowTable] != 0)
                {
                    // All four fields are re-extracted every pixel, because the mask step below
                    // can overwrite each of them.
                    cachedManager = (byte)(timerCount >> 24 & 255);
                    cachedDetail = (byte)(timerCount >> 16 & 255);
                    cachedModal = (byte)(timerCount >> 8 & 255);
                    cachedData = (byte)(timerCount & 255);

                    // Unlike the other overloads in this class, a partial mask here scales the
                    // color fields as well as the alpha. A channel of 255 under mask 128 becomes
                    // (32640 + 255) >> 8 = 128.
                    if (wrapperInstance[windowHeader + windowTable] < 255)
                    {
                        cachedDetail = (byte)((cachedDetail * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                        cachedModal = (byte)((cachedModal * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                        cachedData = (byte)((cachedData * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                        cachedManager = (byte)((cachedManager * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                    }

                    // After scaling, the alpha reaches zero only when the color's own alpha is
                    // zero, so this skip depends on the color, not on the mask.
                    if (cachedManager == 0)
                    {
                        continue;
                    }

                    cachedStage = activeColor[firstCancel + windowTable * 3];
                    cachedProgress = activeColor[firstCancel + windowTable * 3 + 1];
                    cachedPartition = activeColor[firstCancel + windowTable * 3 + 2];

                    byte powerBuddy = (byte)(255 - lMaster);
                    byte gatewayBuddy = (byte)(255 - cachedManager);

                    int gatewayAnalysis = cachedStage * cachedManager;
                    int memoryDebug = cachedProgress * cachedManager;
                    int driverUser = cachedPartition * cachedManager;
                    int taskPermission = cachedDetail * lMaster;
                    int operationHandler = cachedModal * lMaster;
                    int outputHandler = cachedData * lMaster;
                    int actionUser = cachedManager * lMaster;

                    // The zero-source and no-overflow arguments from the buffer overload still
                    // hold. Scaled channels remain bytes and the destination alpha is still 255.
                    cachedStage = (byte)(((taskPermission + gatewayAnalysis <= actionUser) ? (cachedDetail * powerBuddy + cachedStage * gatewayBuddy) : (cachedManager * (taskPermission + gatewayAnalysis - actionUser) / cachedDetail + cachedDetail * powerBuddy + cachedStage * gatewayBuddy + 255)) >> 8);
                    cachedProgress = (byte)(((operationHandler + memoryDebug <= actionUser) ? (cachedModal * powerBuddy + cachedProgress * gatewayBuddy) : (cachedManager * (operationHandler + memoryDebug - actionUser) / cachedModal + cachedModal * powerBuddy + cachedProgress * gatewayBuddy + 255)) >> 8);
                    cachedPartition = (byte)(((outputHandler + driverUser <= actionUser) ? (cachedData * powerBuddy + cachedPartition * gatewayBuddy) : (cachedManager * (outputHandler + driverUser - actionUser) / cachedData + cachedData * powerBuddy + cachedPartition * gatewayBuddy + 255)) >> 8);

                    activeColor[firstCancel + windowTable * 3] = cachedStage;
                    activeColor[firstCancel + windowTable * 3 + 1] = cachedProgress;
                    activeColor[firstCancel + windowTable * 3 + 2] = cachedPartition;
                }
            }

        }

        /// <summary>
        /// The destination has one byte per pixel and is treated as opaque through lMaster = 255.
        /// The source has two bytes per pixel: the value at 2·i and its alpha at 2·i + 1.
        /// </summary>
        internal override void RemoveMethod(byte[] activeColor, int firstCancel, int logLength, byte[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
            byte lMaster = 255;
            byte cachedPartition, cachedStage, cachedModal;

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (windowHeader[activeName + windowTable] != 0)
                {
                    cachedModal = timerCount[wrapperInstance + 2 * windowTable];
                    cachedStage = timerCount[wrapperInstance + 2 * windowTable + 1];

                    // Only the source alpha, held in cachedStage here, is scaled by the mask.
                    if (windowHeader[activeName + windowTable] < 255)
                    {
                        cachedStage = (byte)((cachedStage * windowHeader[activeName + windowTable] + 255) >> 8);
                    }

                    if (cachedStage == 0)
                    {
                        continue;
                    }

                    cachedPartition = activeColor[firstCancel + windowTable];

                    // quoteFunctionality is always 0, because the destination alpha is fixed at
                    // 255.
                    byte quoteFunctionality = (byte)(255 - lMaster);
                    byte actionUser = (byte)(255 - cachedStage);

                    int eventObject = cachedPartition * cachedStage;
                    int columnStart = cachedModal * lMaster;
                    int formatName = cachedStage * lMaster;

                    // A source value of 0 always takes the first branch, because dst·Sa ≤ Sa·255,
                    // so the division by cachedModal is never reached. For example, source 0 at
                    // alpha 255 on destination 200 gives 0·0 + 200·0 = 0.
                    cachedPartition = (byte)(((columnStart + eventObject <= formatName) ? (cachedModal * quoteFunctionality + cachedPartition * actionUser) : (cachedStage * (columnStart + eventObject - formatName) / cachedModal + cachedModal * quoteFunctionality + cachedPartition * actionUser + 255)) >> 8);

                    // Only the single value byte is written; the destination has no alpha byte to
                    // update.
                    activeColor[firstCancel + windowTable] = cachedPartition;
                }
            }

        }

        /// <summary>
        /// Blends one packed int onto 1-byte opaque destination values. Bits 0-7 are the value,
        /// bits 8-15 are its alpha, and any higher bits are ignored.
        /// </summary>
        internal override void RemoveMethod(byte[] activeColor, int firstCancel, int logLength, int timerCount, byte[] wrapperInstance, int windowHeader)
        {
            byte lMaster = 255;
            byte cachedPartition;
            byte cachedStage;
            // The value never changes between pixels, so it is read once outside the loop.
            byte cachedModal = (byte)(timerCount & 255);

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (wrapperInstance[windowHeader + windowTable] != 0)
                {
                    // The alpha is read again each pixel because the mask scaling overwrites
                    // cachedStage.
                    cachedStage = (byte)(timerCount >> 8 & 255);

                    if (wrapperInstance[windowHeader + windowTable] < 255)
                    {
                        cachedStage = (byte)((cachedStage * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                    }

                    if (cachedStage == 0)
                    {
                        continue;
                    }

                    cachedPartition = activeColor[firstCancel + windowTable];

                    byte quoteFunctionality = (byte)(255 - lMaster);
                    byte actionUser = (byte)(255 - cachedStage);

                    int eventObject = cachedPartition * cachedStage;
                    int columnStart = cachedModal * lMaster;
                    int formatName = cachedStage * lMaster;

                    // The division is unreachable when cachedModal is 0, for the same reason as in
                    // the buffer overload, so no guard is needed.
                    cachedPartition = (byte)(((columnStart + eventObject <= formatName) ? (cachedModal * quoteFunctionality + cachedPartition * actionUser) : (cachedStage * (columnStart + eventObject - formatName) / cachedModal + cachedModal * quoteFunctionality + cachedPartition * actionUser + 255)) >> 8);

                    activeColor[firstCancel + windowTable] = cachedPartition;
                }
            }

        }

        /// <summary>
        /// Both activeColor and timerCount hold two bytes per pixel: the value at 2·i and the alpha
        /// at 2·i + 1. Because the destination alpha varies, this overload brings back the zero
        /// guard, the 0xFFFF cap and the alpha update.
        /// </summary>
        internal override void QuoteTeltanex(byte[] activeColor, int firstCancel, int logLength, byte[] timerCount, int wrapperInstance, byte[] windowHeader, int activeName)
        {
            byte cachedPartition, cachedStage, cachedModal, cachedData;

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (windowHeader[activeName + windowTable] != 0)
                {
                    // The source value goes into cachedModal and its alpha into cachedStage, which
                    // the mask then scales.
                    cachedModal = timerCount[wrapperInstance + 2 * windowTable];
                    cachedStage = timerCount[wrapperInstance + 2 * windowTable + 1];

                    if (windowHeader[activeName + windowTable] < 255)
                    {
                        cachedStage = (byte)((cachedStage * windowHeader[activeName + windowTable] + 255) >> 8);
                    }

                    if (cachedStage == 0)
                    {
                        continue;
                    }

                    // The destination value and alpha are read only after the skip test passes.
                    cachedPartition = activeColor[firstCancel + 2 * windowTable];
                    cachedData = activeColor[firstCancel + 2 * windowTable + 1];

                    // quoteFunctionality weights the part of the source lying outside destination
                    // coverage.
                    byte quoteFunctionality = (byte)(255 - cachedData);
                    byte actionUser = (byte)(255 - cachedStage);

                    int eventObject = cachedPartition * cachedStage;
                    int columnStart = cachedModal * cachedData;
                    int formatName = cachedStage * cachedData;

                    // Worked case with destination alpha 255 and source alpha 255: source 100 on
                    // destination 200 gives 76500 > 65025. That leads to 255·11475/100 = 29261,
                    // plus 255, for 29516, and 29516 >> 8 = 115. The cap only comes into play when
                    // the destination alpha is low.
                    cachedPartition = (byte)(((cachedModal == 0 || columnStart + eventObject <= formatName) ? (cachedModal * quoteFunctionality + cachedPartition * actionUser) : System.Math.Min(cachedStage * (columnStart + eventObject - formatName) / cachedModal + cachedModal * quoteFunctionality + cachedPartition * actionUser + 255, 0xffff)) >> 8);
                    // The alpha update uses the original destination alpha, still held in
                    // cachedData, so it must come after the value line, which also reads
                    // cachedData.
                    cachedData = (byte)(cachedStage + cachedData - ((cachedStage * cachedData + 255) >> 8));

                    // The value and the new alpha are both written back, keeping each pair
                    // consistent for later blends.
                    activeColor[firstCancel + 2 * windowTable] = cachedPartition;
                    activeColor[firstCancel + 2 * windowTable + 1] = cachedData;
                }
            }

        }

        /// <summary>
        /// Blends one packed int onto 2-byte value-and-alpha destination pixels. Bits 0-7 give the
        /// value and bits 8-15 the alpha.
        /// </summary>
        internal override void QuoteTeltanex(byte[] activeColor, int firstCancel, int logLength, int timerCount, byte[] wrapperInstance, int windowHeader)
        {
            byte cachedPartition;
            byte cachedData = 255;
            byte cachedStage;
            byte cachedModal = (byte)(timerCount & 255);

            for (int windowTable = 0; windowTable < logLength; windowTable++)
            {
                if (wrapperInstance[windowHeader + windowTable] != 0)
                {
                    // The alpha is re-extracted each pixel because the mask step overwrites
                    // cachedStage.
                    cachedStage = (byte)(timerCount >> 8 & 255);

                    if (wrapperInstance[windowHeader + windowTable] < 255)
                    {
                        cachedStage = (byte)((cachedStage * wrapperInstance[windowHeader + windowTable] + 255) >> 8);
                    }

                    if (cachedStage == 0)
                    {
                        continue;
                    }

                    cachedPartition = activeColor[firstCancel + 2 * windowTable];
                    // cachedData is replaced here by the destination pixel's own alpha, so every
                    // blend below uses that pixel's coverage.
                    cachedData = activeColor[firstCancel + 2 * windowTable + 1];

                    byte quoteFunctionality = (byte)(255 - cachedData);
                    byte actionUser = (byte)(255 - cachedStage);

                    int eventObject = cachedPartition * cachedStage;
                    int columnStart = cachedModal * cachedData;
                    int formatName = cachedStage * cachedData;

                    // The zero guard is needed here because the destination alpha varies. With a
                    // low destination alpha and a value of 0, the test could otherwise pass and
                    // divide by zero.
                    cachedPartition = (byte)(((cachedModal == 0 || columnStart + eventObject <= formatName) ? (cachedModal * quoteFunctionality + cachedPartition * actionUser) : System.Math.Min(cachedStage * (columnStart + eventObject - formatName) / cachedModal + cachedModal * quoteFunctionality + cachedPartition * actionUser + 255, 0xffff)) >> 8);
                    // The combined alpha is computed from the original destination alpha and the
                    // scaled source alpha, then stored next to the value.
                    cachedData = (byte)(cachedStage + cachedData - ((cachedStage * cachedData + 255) >> 8));

                    activeColor[firstCancel + 2 * windowTable] = cachedPartition;
                    activeColor[firstCancel + 2 * windowTable + 1] = cachedData;
                }
            }

        }

    }
}
