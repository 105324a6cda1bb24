/*
 * Decodes single bits from a byte array using adaptive per-context states. StubService holds the
 * registers and the read position, MenuOptions.SortTeltanex sets one up at an offset, and
 * MenuOptions.SearchQueue returns one bit per call while updating the caller's context byte.
 * JoinLine feeds the next input byte into the registers, and CloneStore shifts them back into
 * range, pulling in bytes as needed. NodeManager reads fixed-width values bit by bit through
 * SearchQueue, giving each prefix of bits already read its own context.
 */
namespace MivaFen.Win
{
    /// <summary>
    /// reasonSet is compared with qe in its upper 16 bits, and wrapperSet is kept with bit 15 set.
    /// queryID counts bits left before a new byte is needed. containerHeader is a 4-byte window
    /// whose top byte is current, valuesSet counts the bytes left in it, and messageMap is the
    /// offset of the next window.
    /// </summary>
    internal class StubService
    {
        internal uint reasonSet;

        internal int wrapperSet;

        internal int queryID;

        internal uint containerHeader;

        internal int valuesSet;

        internal byte[] dataPosition;

        internal int messageMap;
    }
    internal class MenuOptions
    {
        /// <summary>
        /// Read as triples per state index: entry 3*i is qe, 3*i+1 is XORed into the context when
        /// the likely value is returned, and 3*i+2 when the other value is returned.
        /// </summary>
        internal static short[] reasonSet = new short[]
        {
        22017, 1, 129, 13313, 3, 7, 6145, 1, 11, 2753,
        7, 15, 1313, 1, 25, 545, 35, 36, 22017, 1,
        128, 21505, 15, 9, 18433, 1, 6, 14337, 3, 7,
        12289, 1, 27, 9217, 7, 25, 7169, 1, 24, 5633,
        16, 24, 22017, 1, 128, 21505, 31, 1, 20737, 1,
        31, 18433, 3, 1, 14337, 1, 3, 13313, 7, 1,
        12289, 1, 7, 10241, 3, 6, 9217, 1, 2, 8705,
        15, 2, 7169, 1, 14, 6145, 3, 14, 5633, 1,
        2, 5121, 7, 2, 4609, 1, 6, 4353, 3, 6,
        2753, 1, 2, 2497, 63, 2, 2209, 1, 62, 1313,
        3, 62, 1089, 1, 2, 673, 7, 2, 545, 1,
        6, 321, 3, 6, 273, 1, 2, 133, 15, 2,
        73, 1, 14, 37, 3, 14, 21, 1, 2, 9,
        7, 2, 5, 1, 6, 1, 0, 6, 22017, 0,
        0
        };

        /// <summary>
        /// Feeds in the next byte. An ordinary byte is added shifted by 8 and gives 8 bits. A byte
        /// after 0xFF that is at most 143 is added shifted by 9 and gives 7 bits. A byte after 0xFF
        /// above 143 is never consumed: 65280 is added with 8 bits instead, and the same 0xFF stays
        /// current, so every later call repeats this.
        /// </summary>
        internal static void JoinLine(StubService decoder)
        {
            byte currentByte = (byte)((decoder.containerHeader >> 24) & 0xFF);
            if (currentByte == 255)
            {
                // The 0xFF is the last byte of the window, so the next 4-byte window is loaded to
                // see the byte that follows it.
                if (decoder.valuesSet == 1)
                {
                    decoder.containerHeader = (uint)ComponentFactory.JoinLine(decoder.dataPosition, decoder.messageMap);
                    decoder.messageMap += 4;
                    byte nextByte = (byte)((decoder.containerHeader >> 24) & 0xFF);
                    if (nextByte > 143)
                    {
                        decoder.reasonSet += 65280;
                        decoder.queryID = 8;
                        // The window is rebuilt with 0xFF and the following byte on top and 2
                        // bytes counted, so the next call takes the other 0xFF branch and stops
                        // there again.
                        decoder.containerHeader = (0xFF00u | nextByte) << 16;
                        decoder.valuesSet = 2;
                    }
                    else
                    {
                        decoder.reasonSet += (uint)(nextByte << 9);
                        decoder.queryID = 7;
                        decoder.valuesSet = 4;
                    }
                }
                else
                {
                    byte nextByte = (byte)((decoder.containerHeader >> 16) & 0xFF);
                    if (nextByte > 143)
                    {
                        decoder.reasonSet += 65280;
                        decoder.queryID = 8;
                    }
                    else
                    {
                        decoder.valuesSet--;
                        decoder.containerHeader <<= 8;
                        decoder.reasonSet += (uint)(nextByte << 9);
                        decoder.queryID = 7;
                    }
                }
            }
            else
            {
                decoder.queryID = 8;
                decoder.containerHeader <<= 8;
                decoder.valuesSet--;
                // The window refills four bytes at a time, and ComponentFactory.JoinLine pads with
                // zeros at the end of data.
                if (decoder.valuesSet == 0)
                {
                    decoder.containerHeader = (uint)ComponentFactory.JoinLine(decoder.dataPosition, decoder.messageMap);
                    decoder.messageMap += 4;
                    decoder.valuesSet = 4;
                }
                currentByte = (byte)((decoder.containerHeader >> 24) & 0xFF);
                decoder.reasonSet += (uint)(currentByte << 8);
            }
        }

        /// <summary>
        /// The first byte goes into bits 16-23 of reasonSet and the next byte is fed in. Everything
        /// then shifts left by 7, the bit count drops by 7 to match, and wrapperSet starts at
        /// 0x8000.
        /// </summary>
        internal static StubService SortTeltanex(byte[] data, int offset)
        {
            StubService decoder = new StubService();
            decoder.dataPosition = data;
            decoder.containerHeader = (uint)ComponentFactory.JoinLine(data, offset);
            decoder.valuesSet = 4;
            decoder.messageMap = offset + 4;
            decoder.reasonSet = (decoder.containerHeader >> 8) & 0xFF0000u;
            JoinLine(decoder);
            decoder.reasonSet <<= 7;
            decoder.queryID -= 7;
            decoder.wrapperSet = 32768;
            return decoder;
        }

        /// <summary>
        /// Doubles both registers at least once, and until bit 15 of wrapperSet is set, fetching a
        /// byte whenever the bit count reaches zero.
        /// </summary>
        internal static void CloneStore(StubService decoder)
        {
            do
            {
                if (decoder.queryID == 0)
                {
                    JoinLine(decoder);
                }
                decoder.wrapperSet <<= 1;
                decoder.reasonSet <<= 1;
                decoder.queryID--;
            }
            while ((decoder.wrapperSet & 0x8000) == 0);
        }

        /// <summary>
        /// The low 7 bits of the context select a table row, and bit 7 is the current likely value.
        /// After wrapperSet is reduced by qe, the path is chosen by comparing the top 16 bits of
        /// reasonSet with qe. The upper path normally gives the likely value and the lower path the
        /// other one, and on either path the result flips when the reduced wrapperSet is below qe.
        /// The context is then XORed with the row entry for the value returned.
        /// </summary>
        internal static int SearchQueue(StubService decoder, ref byte context)
        {
            byte state = context;
            int index = state & 0x7F;
            short qe = reasonSet[3 * index];
            short mpsSwitch = reasonSet[3 * index + 1];
            short lpsSwitch = reasonSet[3 * index + 2];
            decoder.wrapperSet -= qe;
            if (decoder.reasonSet >> 16 >= qe)
            {
                decoder.reasonSet -= (uint)(qe << 16);
                if ((decoder.wrapperSet & 0x8000) == 0)
                {
                    int bit;
                    if (decoder.wrapperSet < qe)
                    {
                        bit = 1 - (state >> 7);
                        context ^= (byte)lpsSwitch;
                    }
                    else
                    {
                        bit = state >> 7;
                        context ^= (byte)mpsSwitch;
                    }
                    CloneStore(decoder);
                    return bit;
                }
                // wrapperSet still has bit 15 set, so the likely value is returned with no
                // renormalisation and no context change.
                return state >> 7;
            }
            int exchangedBit;
            if (decoder.wrapperSet < qe)
            {
                decoder.wrapperSet = qe;
                exchangedBit = state >> 7;
                context ^= (byte)mpsSwitch;
            }
            else
            {
                decoder.wrapperSet = qe;
                exchangedBit = 1 - (state >> 7);
                context ^= (byte)lpsSwitch;
            }
            CloneStore(decoder);
            return exchangedBit;
        }
    }
    internal class NodeManager
    {
        /// <summary>
        /// Allocates 2^bitCount zeroed context bytes; bitCount 3 gives 8 entries, of which index 0
        /// is never used.
        /// </summary>
        internal static ResourceSerializer AttachEditor(int bitCount)
        {
            ResourceSerializer resourceSerializer = new ResourceSerializer();
            int contextCount = 1 << bitCount;
            resourceSerializer.reasonSet = bitCount;
            resourceSerializer.wrapperSet = new byte[contextCount];
            return resourceSerializer;
        }

        /// <summary>
        /// Reads bitCount bits, most significant first. prev starts at 1 and gains each bit, so
        /// every prefix gets its own context; the leading 1 is removed at the end. With bitCount 3
        /// and bits 1,0,1, prev goes 1, 3, 6, 13, and value is 13 - 8 = 5. Always returns 0.
        /// </summary>
        internal static int JoinLine(ResourceSerializer contexts, StubService decoder, ref int value)
        {
            byte[] contextBytes = contexts.wrapperSet;
            int bitCount = contexts.reasonSet;
            int prev = 1;
            for (int i = 0; i < bitCount; i++)
            {
                int bit = MenuOptions.SearchQueue(decoder, ref contextBytes[prev]);
                prev = (prev << 1) | bit;
            }
            prev -= 1 << bitCount;
            value = prev;
            return 0;
        }
    }
}
