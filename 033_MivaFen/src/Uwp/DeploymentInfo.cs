/*
 * Decodes single bits from a byte buffer with a binary arithmetic decoder whose registers live in
 * a QueueResolver. EnableClient builds the state at a buffer offset. UnregisterClient feeds the
 * next input byte into the code register, ToggleView renormalises, and CloseConnection decodes one
 * bit. CloseConnection works from a context byte passed by reference, which it updates in place
 * from the static table.
 */
namespace MivaFen.Uwp
{
    class DeploymentInfo
    {
        /// <summary>
        /// Rows of three values indexed by 3 × state. The first is subtracted from the interval.
        /// The second is XORed into the context byte when the returned bit equals the context's bit
        /// 7. The third is XORed in when the bit differs.
        /// </summary>
        internal static short[] versionID =
            {
                0x5601, 1, 0x81, 0x3401, 3, 7, 0x1801, 1, 11, 0x0AC1, 7, 15, 0x0521, 1, 25, 0x0221, 35, 36,
                0x5601, 1, 0x80, 0x5401, 15, 9, 0x4801, 1, 6, 0x3801, 3, 7, 0x3001, 1, 27, 0x2401, 7, 25, 0x1C01,
                1, 24, 0x1601, 16, 24, 0x5601, 1, 0x80, 0x5401, 31, 1, 0x5101, 1, 31, 0x4801, 3, 1, 0x3801, 1,
                3, 0x3401, 7, 1, 0x3001, 1, 7, 0x2801, 3, 6, 0x2401, 1, 2, 0x2201, 15, 2, 0x1C01, 1, 14, 0x1801,
                3, 14, 0x1601, 1, 2, 0x1401, 7, 2, 0x1201, 1, 6, 0x1101, 3, 6, 0x0AC1, 1, 2, 0x09C1, 63, 2, 0x08A1,
                1, 62, 0x0521, 3, 62, 0x0441, 1, 2, 0x02A1, 7, 2, 0x0221, 1, 6, 0x0141, 3, 6, 0x0111, 1, 2, 0x0085,
                15, 2, 0x0049, 1, 14, 0x0025, 3, 14, 0x0015, 1, 2, 0x0009, 7, 2, 0x0005, 1, 6, 0x0001, 0, 6,
                0x5601, 0, 0
            };

        /// <summary>
        /// The top byte of reasonHeader is always the byte last fed, and currentData counts the
        /// bytes of that word still in view, including it. A new four-byte word is fetched from
        /// pathInstance at firstOptions only when the word runs out.
        /// </summary>
        internal static void UnregisterClient(QueueResolver memberManager) {
            var tagList = (byte) ((memberManager.reasonHeader >> 24) & 0xff);

            // After a 0xFF byte, the following byte is peeked. If it is above 0x8F, it is not
            // consumed: 0xFF00 is added and eight bits are counted, so later calls repeat this.
            // Otherwise it is consumed and added shifted by 9, with only seven bits counted.
            if (tagList == 0xff)
            {
                byte id;
                if (memberManager.currentData == 1)
                {
                    memberManager.reasonHeader = (uint) WindowEventArgs.UnregisterClient(memberManager.pathInstance,
                                                                                 memberManager.firstOptions);

                    memberManager.firstOptions += 4;
                    id = (byte) ((memberManager.reasonHeader >> 24) & 0xff);
                    if (id > 0x8F)
                    {
                        memberManager.versionID += 0xFF00;
                        memberManager.colorInitialized = 8;
                        memberManager.reasonHeader = (0xFF00u | id) << 16;
                        memberManager.currentData = 2;
                    }
                    else
                    {
                        memberManager.versionID += (uint) (id << 9);
                        memberManager.colorInitialized = 7;
                        memberManager.currentData = 4;
                    }
                }
                else
                {
                    id = (byte) ((memberManager.reasonHeader >> 16) & 0xff);
                    if (id > 0x8F)
                    {
                        memberManager.versionID += 0xFF00;
                        memberManager.colorInitialized = 8;
                    }
                    else
                    {
                        memberManager.currentData--;
                        memberManager.reasonHeader <<= 8;
                        memberManager.versionID += (uint) (id << 9);
                        memberManager.colorInitialized = 7;
                    }
                }
            }
            else
            {
                // Ordinary byte: shift the next byte to the top, refilling when the word is used
                // up, then add it at bits 8–15 with eight bits counted.
                memberManager.colorInitialized = 8;
                memberManager.reasonHeader <<= 8;

                memberManager.currentData--;
                if (memberManager.currentData == 0)
                {
                    memberManager.reasonHeader = (uint) WindowEventArgs.UnregisterClient(memberManager.pathInstance,
                                                                                 memberManager.firstOptions);

                    memberManager.firstOptions += 4;
                    memberManager.currentData = 4;
                }

                tagList = (byte) ((memberManager.reasonHeader >> 24) & 0xff);
                memberManager.versionID += (uint) (tagList << 8);
            }
        }

        /// <summary>
        /// versionID gets the first byte at bits 16–23, and UnregisterClient adds the second; bytes
        /// 0x12, 0x34 give 0x123400. The shift by 7 and the count minus 7 then align the register.
        /// The interval starts at 0x8000.
        /// </summary>
        internal static QueueResolver EnableClient(byte[] memberManager, int fileList) {
            var tagList = new QueueResolver();

            tagList.pathInstance = memberManager;
            tagList.reasonHeader = (uint) WindowEventArgs.UnregisterClient(memberManager, fileList);
            //Read in the next 4 bytes
            tagList.currentData = 4;
            tagList.firstOptions = fileList + 4;

            tagList.versionID = (tagList.reasonHeader >> 8) & 0xff0000;
            UnregisterClient(tagList);
            tagList.versionID = tagList.versionID << 7;

            tagList.colorInitialized = tagList.colorInitialized - 7;

            tagList.lastData = 0x8000;
            return tagList;
        }

        /// <summary>
        /// Shifts the interval and versionID left one bit at a time, feeding a byte whenever the
        /// count reaches zero, until bit 15 of the interval is set. The body always runs at least
        /// once.
        /// </summary>
        internal static void ToggleView(QueueResolver memberManager) {
            do
            {
                if (memberManager.colorInitialized == 0)
                {
                    UnregisterClient(memberManager);
                }
                memberManager.lastData <<= 1; //Shift to next bit
                memberManager.versionID <<= 1;
                memberManager.colorInitialized--;
            }
            while ((memberManager.lastData & 0x8000) == 0);
        }

        /// <summary>
        /// The context's low seven bits pick the table row, and its bit 7 is the value returned
        /// when the second entry applies. If versionID's upper half is at least the row value, the
        /// upper part is chosen. If the interval then still has bit 15 set, bit 7 is returned with
        /// no renormalising.
        /// </summary>
        internal static int CloseConnection(QueueResolver memberManager, ref byte fileList) {
            var lastData = fileList;
            var tagList = lastData & 0x7f;
            var pathInstance = DeploymentInfo.versionID[3*tagList];
            var currentData = DeploymentInfo.versionID[3*tagList + 1];
            var reasonHeader = DeploymentInfo.versionID[3*tagList + 2];
            memberManager.lastData -= pathInstance;
            int colorInitialized;
            if ((memberManager.versionID >> 16) >= pathInstance)
            {
                memberManager.versionID -= (uint) (pathInstance << 16);
                if ((memberManager.lastData & 0x8000) == 0)
                {
                    if (memberManager.lastData < pathInstance)
                    {
                        colorInitialized = 1 - (lastData >> 7);
                        fileList = (byte) (fileList ^ reasonHeader);
                    }
                    else
                    {
                        colorInitialized = (lastData >> 7);
                        fileList = (byte) (fileList ^ currentData);
                    }
                    ToggleView(memberManager);
                    return colorInitialized;
                }
                return (lastData >> 7);
            }
            // Lower part: the interval becomes the row value. The test, made on the already
            // reduced interval, picks outcomes the opposite way from the upper part.
            if (memberManager.lastData < pathInstance)
            {
                memberManager.lastData = pathInstance;
                colorInitialized = (lastData >> 7);
                fileList = (byte) (fileList ^ currentData);
            }
            else
            {
                memberManager.lastData = pathInstance;
                colorInitialized = 1 - (lastData >> 7);
                fileList = (byte) (fileList ^ reasonHeader);
            }
            ToggleView(memberManager);
            return colorInitialized;
        }
    }
}
