/*
 * Adaptive binary arithmetic decoder over a byte array, with all its state held in an ImageList: a
 * 32-bit byte buffer, a code register, an interval register and a bit counter. SortActivator loads
 * the first bytes and sets the interval to 32768. DisableBuilder then decodes one bit at a time
 * against a context byte, whose low 7 bits pick a row of categoryList and whose top bit is the
 * more likely bit value. When a decision leaves the interval without bit 15 set, ViewPath doubles
 * both registers until it is set again, and CleanServer feeds in the next byte each time the bit
 * counter runs out.
 */
namespace MivaFen.Mono
{
    internal class FunctionToken
    {
        /// <summary>
        /// Three shorts per state: the interval share of the less likely result, then the XOR masks
        /// applied to the context after a more likely and after a less likely result; a mask with
        /// bit 7 set also flips the context's likely bit.
        /// </summary>
        internal static short[] categoryList =
        {
            22017, 1, 129, 13313, 3, 7, 6145, 1, 11, 2753, 7,
            15, 1313, 1, 25, 545, 35, 36, 22017, 1, 128, 21505,
            15, 9, 18433, 1, 6, 14337, 3, 7, 12289, 1, 27,
            9217, 7, 25, 7169, 1, 24, 5633, 16, 24, 22017, 1,
            128, 21505, 31, 1, 20737, 1, 31, 18433, 3, 1, 14337,
            1, 3, 13313, 7, 1, 12289, 1, 7, 10241, 3, 6,
            9217, 1, 2, 8705, 15, 2, 7169, 1, 14, 6145, 3,
            14, 5633, 1, 2, 5121, 7, 2, 4609, 1, 6, 4353,
            3, 6, 2753, 1, 2, 2497, 63, 2, 2209, 1, 62, 1313,
            3, 62, 1089, 1, 2, 673, 7, 2, 545, 1, 6, 321,
            3, 6, 273, 1, 2, 133, 15, 2, 73, 1, 14, 37,
            3, 14, 21, 1, 2, 9, 7, 2, 5, 1, 6, 1,
            0, 6, 22017, 0, 0
        };

        internal static void CleanServer(ImageList decoder)
        {
            // The top byte of variableID is the byte fed in last, and syncObjectEnabled counts
            // buffered bytes from that one to the end of the buffer.
            byte lastByte = (byte)((decoder.variableID >> 24) & 255u);
            if (lastByte == 255)
            {
                byte nextByte;
                if (decoder.syncObjectEnabled == 1)
                {
                    // Only the 255 is left in the buffer, so four more bytes are loaded to see the
                    // byte after it.
                    decoder.variableID = (uint)GroupSite.CleanServer(decoder.pathCache, decoder.childAddress);
                    decoder.childAddress += 4;
                    nextByte = (byte)((decoder.variableID >> 24) & 255u);
                    // A byte above 143 after 255 is not taken: 65280 is added instead, and the
                    // buffer is rebuilt with 255 on top, so every later call takes this same path.
                    if (nextByte > 143)
                    {
                        decoder.categoryList += 65280u;
                        decoder.nodeCache = 8;
                        decoder.variableID = (65280u | nextByte) << 16;
                        decoder.syncObjectEnabled = 2;
                        return;
                    }
                    // Otherwise the byte after 255 is added with a 9-bit shift, one less than
                    // usual, so only 7 shifts are allowed before the next byte.
                    decoder.categoryList += (uint)nextByte << 9;
                    decoder.nodeCache = 7;
                    decoder.syncObjectEnabled = 4;
                    return;
                }
                nextByte = (byte)((decoder.variableID >> 16) & 255u);
                if (nextByte > 143)
                {
                    decoder.categoryList += 65280u;
                    decoder.nodeCache = 8;
                    return;
                }
                decoder.syncObjectEnabled--;
                decoder.variableID <<= 8;
                decoder.categoryList += (uint)nextByte << 9;
                decoder.nodeCache = 7;
                return;
            }
            // Ordinary case: move to the next buffered byte, reload four bytes when none are left,
            // and add it at bit 8 for 8 shifts.
            decoder.nodeCache = 8;
            decoder.variableID <<= 8;
            decoder.syncObjectEnabled--;
            if (decoder.syncObjectEnabled == 0)
            {
                decoder.variableID = (uint)GroupSite.CleanServer(decoder.pathCache, decoder.childAddress);
                decoder.childAddress += 4;
                decoder.syncObjectEnabled = 4;
            }
            lastByte = (byte)((decoder.variableID >> 24) & 255u);
            decoder.categoryList += (uint)lastByte << 8;
        }

        internal static ImageList SortActivator(byte[] data, int offset)
        {
            ImageList decoder = new ImageList
                {
                    pathCache = data,
                    variableID = (uint)GroupSite.CleanServer(data, offset),
                    syncObjectEnabled = 4,
                    childAddress = offset + 4
                };
            // Puts the first byte in bits 16 to 23 of the code register, since 16711680 masks
            // exactly that byte.
            decoder.categoryList = (decoder.variableID >> 8) & 16711680u;
            CleanServer(decoder);
            // The code register is shifted 7 places right after the first byte-in, and the counter
            // is lowered by the same 7.
            decoder.categoryList = decoder.categoryList << 7;
            decoder.nodeCache = decoder.nodeCache - 7;
            decoder.parentValues = 32768;
            return decoder;
        }

        internal static void ViewPath(ImageList decoder)
        {
            // Runs at least once; it is reached only after the interval lost bit 15.
            do
            {
                if (decoder.nodeCache == 0)
                {
                    CleanServer(decoder);
                }
                decoder.parentValues <<= 1;
                decoder.categoryList <<= 1;
                decoder.nodeCache--;
            }
            while ((decoder.parentValues & 32768) == 0);
        }

        /// <summary>
        /// Returns the decoded bit, 0 or 1, and updates context in place; e.g. context 129 uses row
        /// 1 with likely bit 1.
        /// </summary>
        internal static int DisableBuilder(ImageList decoder, ref byte context)
        {
            byte state = context;
            int index = state & 127;
            short probability = categoryList[3*index];
            short mpsSwitch = categoryList[3*index + 1];
            short lpsSwitch = categoryList[3*index + 2];
            decoder.parentValues -= probability;
            int bit;
            // The code lies in the upper part of the interval, so that part is removed from the
            // code.
            if (decoder.categoryList >> 16 >= probability)
            {
                decoder.categoryList -= (uint)(probability << 16);
                if ((decoder.parentValues & 32768) == 0)
                {
                    // Conditional exchange: if the part left above is smaller than the less likely
                    // share, it counts as the less likely result.
                    if (decoder.parentValues < probability)
                    {
                        bit = 1 - (state >> 7);
                        context = (byte)(context ^ lpsSwitch);
                    }
                    else
                    {
                        bit = state >> 7;
                        context = (byte)(context ^ mpsSwitch);
                    }
                    ViewPath(decoder);
                    return bit;
                }
                // The interval still has bit 15 set, so the likely bit is returned with no context
                // change and no renormalization.
                return state >> 7;
            }
            // The code lies in the lower part, which becomes the whole interval; if it was the
            // larger part it counts as the likely result.
            if (decoder.parentValues < probability)
            {
                decoder.parentValues = probability;
                bit = state >> 7;
                context = (byte)(context ^ mpsSwitch);
            }
            else
            {
                decoder.parentValues = probability;
                bit = 1 - (state >> 7);
                context = (byte)(context ^ lpsSwitch);
            }
            ViewPath(decoder);
            return bit;
        }
    }
}
