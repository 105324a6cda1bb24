/*
 * Decodes bits from a byte array with an adaptive binary arithmetic decoder, and builds integer
 * decoders on top of it. RegisterClient sets up a decoder state over the data at an offset.
 * SelectSolution decodes one bit against a one-byte context, updates that context from the lookup
 * table, and renormalizes through OrderDockingPane, which pulls in new bytes with ConnectActivity.
 * DiskType reads fixed-width values by walking a binary tree of contexts, and ComponentDictionary
 * reads signed integers whose prefix picks a width and offset. The context arrays live in Assembly
 * and ConnectionTree and must be kept between calls so they go on adapting.
 */
using System.Collections.Generic;

namespace MivaFen.Win
{
    class OutlineCollection
    {
        public OutlineCollection()
        {
        }
        /// <summary>
        /// Read as triples indexed by the low 7 bits of a context byte: entry 3*i is subtracted
        /// from the interval, and entries 3*i+1 and 3*i+2 are XORed into the context after a
        /// more-probable or a less-probable decision.
        /// </summary>
        internal static short[] lastFont = {
			0x5601, 0x1, 0x81, 0x3401, 0x3, 0x7, 0x1801, 0x1, 0xb, 0xac1, 0x7, 0xf, 0x521, 0x1, 0x19, 0x221, 0x23, 0x24, 
			0x5601, 0x1, 0x80, 0x5401, 0xf, 0x9, 0x4801, 0x1, 0x6, 0x3801, 0x3, 0x7, 0x3001, 0x1, 0x1b, 0x2401, 0x7, 0x19, 
			0x1c01, 0x1, 0x18, 0x1601, 0x10, 0x18, 0x5601, 0x1, 0x80, 0x5401, 0x1f, 0x1, 0x5101, 0x1, 0x1f, 0x4801, 0x3, 0x1, 
			0x3801, 0x1, 0x3, 0x3401, 0x7, 0x1, 0x3001, 0x1, 0x7, 0x2801, 0x3, 0x6, 0x2401, 0x1, 0x2, 0x2201, 0xf, 0x2, 
			0x1c01, 0x1, 0xe, 0x1801, 0x3, 0xe, 0x1601, 0x1, 0x2, 0x1401, 0x7, 0x2, 0x1201, 0x1, 0x6, 0x1101, 0x3, 0x6, 
			0xac1, 0x1, 0x2, 0x9c1, 0x3f, 0x2, 0x8a1, 0x1, 0x3e, 0x521, 0x3, 0x3e, 0x441, 0x1, 0x2, 0x2a1, 0x7, 0x2, 
			0x221, 0x1, 0x6, 0x141, 0x3, 0x6, 0x111, 0x1, 0x2, 0x85, 0xf, 0x2, 0x49, 0x1, 0xe, 0x25, 0x3, 0xe, 
			0x15, 0x1, 0x2, 0x9, 0x7, 0x2, 0x5, 0x1, 0x6, 0x1, 0x0, 0x6, 0x5601, 0x0, 0x0
        };
        /// <summary>
        /// Adds the next input byte to the code register, which is fed from words fetched four
        /// bytes at a time; handlerHandle counts the bytes still unused in the buffered word, and
        /// wrapperCount is set to the number of shifts before the next call.
        /// </summary>
        internal static void ConnectActivity(ActivatorToken decoder)
        {
            byte current = (byte)(decoder.propStoreHeader >> 24 & 0xff);
            // After a 0xff byte, a following byte above 0x8f is not consumed: 0xff00 is added as
            // padding with count 8. Otherwise the byte goes in shifted by 9 with count 7, because
            // one bit of it is absorbed.
            if (current == 0xff)
            {
                byte next;
                // The byte after the 0xff sits in the next word, so that word is fetched first.
                if (decoder.handlerHandle == 1)
                {
                    decoder.propStoreHeader = (uint)ActionFactory.ConnectActivity(decoder.wrapperMap, decoder.rootUrl);
                    decoder.rootUrl += 4;
                    next = (byte)(decoder.propStoreHeader >> 24 & 0xff);
                    if (next > 0x8f)
                    {
                        decoder.lastFont += 0xff00;
                        decoder.wrapperCount = 8;
                        // The buffer is rebuilt as 0xff followed by the unconsumed byte, so later
                        // calls again see 0xff and then a byte above 0x8f, and keep padding
                        // instead of reading past it.
                        decoder.propStoreHeader = (0xff00u | next) << 16;
                        decoder.handlerHandle = 2;
                    }
                    else
                    {
                        decoder.lastFont += (uint)((next << 9));
                        decoder.wrapperCount = 7;
                        decoder.handlerHandle = 4;
                    }
                }
                else
                {
                    // The byte after the 0xff is the second byte of the buffered word.
                    next = (byte)(decoder.propStoreHeader >> 16 & 0xff);
                    if (next > 0x8f)
                    {
                        decoder.lastFont += 0xff00;
                        decoder.wrapperCount = 8;
                    }
                    else
                    {
                        decoder.handlerHandle--;
                        decoder.propStoreHeader <<= 8;
                        decoder.lastFont += (uint)((next << 9));
                        decoder.wrapperCount = 7;
                    }
                }
            }
            else
            {
                // Normal case: move the next byte to the top, refetching when the word is used up,
                // and add it shifted by 8.
                decoder.wrapperCount = 8;
                decoder.propStoreHeader <<= 8;
                decoder.handlerHandle--;
                if (decoder.handlerHandle == 0)
                {
                    decoder.propStoreHeader = (uint)ActionFactory.ConnectActivity(decoder.wrapperMap, decoder.rootUrl);
                    decoder.rootUrl += 4;
                    decoder.handlerHandle = 4;
                }
                current = (byte)(decoder.propStoreHeader >> 24 & 0xff);
                decoder.lastFont += (uint)(current << 8);
            }
        }
        /// <summary>
        /// Loads the first word at offset and puts its top byte into bits 16–23 of the code
        /// register. It then pulls in one more byte, shifts by 7 and sets the interval to 0x8000;
        /// with count 8 from ConnectActivity, count ends at 1.
        /// </summary>
        internal static ActivatorToken RegisterClient(byte[] data, int offset)
        {
            ActivatorToken decoder = new ActivatorToken();
            decoder.wrapperMap = data;
            decoder.propStoreHeader = (uint)ActionFactory.ConnectActivity(data, offset);
            decoder.handlerHandle = 4;
            decoder.rootUrl = offset + 4;
            decoder.lastFont = decoder.propStoreHeader >> 8 & 0xff0000;
            ConnectActivity(decoder);
            decoder.lastFont <<= 7;
            decoder.wrapperCount -= 7;
            decoder.lastPath = 0x8000;
            return decoder;
        }
        /// <summary>
        /// Doubles the interval and code register until bit 15 of the interval is set, refilling a
        /// byte whenever the count reaches zero; for example an interval of 0x2000 takes two
        /// doublings.
        /// </summary>
        internal static void OrderDockingPane(ActivatorToken decoder)
        {
            do
            {
                if (decoder.wrapperCount == 0)
                {
                    ConnectActivity(decoder);
                }
                decoder.lastPath <<= 1;
                decoder.lastFont <<= 1;
                decoder.wrapperCount--;
            }
            while ((decoder.lastPath & 0x8000) == 0);
        }
        /// <summary>
        /// Bit 7 of the context byte is the currently more-probable bit value, and its low 7 bits
        /// are the table index; the decoded bit is returned and the context is updated in place.
        /// </summary>
        internal static int SelectSolution(ActivatorToken decoder, ref byte context)
        {
            int state = context;
            int index = state & 0x7f;

            // probability
            short qe = lastFont[3 * index];
            short mpsSwitch = lastFont[3 * index + 1];
            short lpsSwitch = lastFont[3 * index + 2];
            decoder.lastPath -= qe;
            int bit;
            // The code lies in the upper subinterval.
            if ((decoder.lastFont >> 16) >= qe)
            {
                decoder.lastFont -= ((uint)(qe << 16));
                // The interval fell below 0x8000, so it is renormalized, and the roles swap when
                // the reduced interval is smaller than qe.
                if ((decoder.lastPath & 0x8000) == 0)
                {
                    if (decoder.lastPath < qe)
                    {
                        bit = 1 - (state >> 7);
                        context ^= (byte)lpsSwitch;
                    }
                    else
                    {
                        bit = (state >> 7);
                        context ^= (byte)mpsSwitch;
                    }
                    OrderDockingPane(decoder);
                    return bit;
                }
                // The interval is still at least 0x8000, so the more-probable bit is returned with
                // no renormalization and no context change.
                return (state >> 7);
            }
            // Lower subinterval: the interval becomes qe, and the bit is the more-probable one
            // only if the reduced interval was smaller than qe.
            if (decoder.lastPath < qe)
            {
                decoder.lastPath = qe;
                bit = (state >> 7);
                context ^= (byte)mpsSwitch;
            }
            else
            {
                decoder.lastPath = qe;
                bit = 1 - (state >> 7);
                context ^= (byte)lpsSwitch;
            }
            OrderDockingPane(decoder);
            return bit;
        }
    }
    /// <summary>
    /// lastFont holds a bit count and lastPath a context array of 2^lastFont bytes, as built by
    /// DiskType.InsertMethod.
    /// </summary>
    class Assembly
    {
        internal int lastFont;
        internal byte[] lastPath;
        public Assembly()
        {
        }
    }
    class DiskType
    {
        public DiskType()
        {
        }
        /// <summary>
        /// Index 0 of the array is never used, because the tree walk starts at node 1.
        /// </summary>
        internal static Assembly InsertMethod(int bitCount)
        {
            Assembly stats = new Assembly();
            int size = 1 << bitCount;
            stats.lastFont = bitCount;
            stats.lastPath = new byte[size];
            return stats;
        }

        /// <summary>
        /// Reads bitCount bits, most significant first; prev is a tree node that moves to
        /// 2*prev+bit, so each bit's context depends on the bits before it. For example, 3 bits of
        /// 1, 0, 1 give prev 1→3→6→13, and 13−8=5. It always returns 0.
        /// </summary>
        internal static int ConnectActivity(Assembly stats, ActivatorToken decoder, ref int result)
        {
            byte[] contexts = stats.lastPath;
            int bitCount = stats.lastFont;
            int prev = 1;
            for (int i = 0; i < bitCount; i++)
            {
                int bit = OutlineCollection.SelectSolution(decoder, ref contexts[prev]);
                prev = (prev << 1) | bit;
            }
            prev -= 1 << bitCount;
            result = prev;
            return 0;
        }
    }
    class ConnectionTree
    {
        /// <summary>
        /// 512 contexts cover every index that the 9-bit mask in ComponentDictionary.InsertMethod
        /// can produce.
        /// </summary>
        internal byte[] lastFont = new byte[512];
        public ConnectionTree()
        {
        }
    }
    class ComponentDictionary
    {
        public ComponentDictionary()
        {
        }
        /// <summary>
        /// The first bit is the sign, then up to four 1 bits and a stop bit choose width and
        /// offset, giving magnitude ranges 0–3, 4–19, 20–83, 84–339, 340–4435 and 4436 up; each
        /// offset is the previous offset plus 2^width.
        /// </summary>
        internal static int InsertMethod(ConnectionTree stats, ActivatorToken decoder, ref int result)
        {
            byte[] contexts = stats.lastFont;
            int prev = 1;
            int sign = OutlineCollection.SelectSolution(decoder, ref contexts[prev]);
            prev = (prev << 1) | sign;
            int bit = OutlineCollection.SelectSolution(decoder, ref contexts[prev]);
            prev = (prev << 1) | bit;

            int bitCount, offset;
            if (bit != 0)
            {
                bit = OutlineCollection.SelectSolution(decoder, ref contexts[prev]);
                prev = (prev << 1) | bit;
                if (bit != 0)
                {
                    bit = OutlineCollection.SelectSolution(decoder, ref contexts[prev]);
                    prev = (prev << 1) | bit;
                    if (bit != 0)
                    {
                        bit = OutlineCollection.SelectSolution(decoder, ref contexts[prev]);
                        prev = (prev << 1) | bit;
                        if (bit != 0)
                        {
                            bit = OutlineCollection.SelectSolution(decoder, ref contexts[prev]);
                            prev = (prev << 1) | bit;
                            if (bit != 0)
                            {
                                bitCount = 32;
                                offset = 4436;
                            }
                            else
                            {
                                bitCount = 12;
                                offset = 340;
                            }
                        }
                        else
                        {
                            bitCount = 8;
                            offset = 84;
                        }
                    }
                    else
                    {
                        bitCount = 6;
                        offset = 20;
                    }
                }
                else
                {
                    bitCount = 4;
                    offset = 4;
                }
            }
            else
            {
                bitCount = 2;
                offset = 0;
            }
            int value = 0;
            for (int i = 0; i < bitCount; i++)
            {
                bit = OutlineCollection.SelectSolution(decoder, ref contexts[prev]);
                // Keeps the node within 9 bits; once bit 8 is set it stays set, so the later bits
                // of long values share contexts 256–511.
                prev = ((prev << 1) & 511) | (prev & 256) | bit;
                value = (value << 1) | bit;
            }
            value += offset;
            value = (sign != 0) ? (-value) : (value);
            result = value;
            // A set sign bit with magnitude zero makes the method return 1, which lets callers
            // tell it apart from a plain 0.
            if ((sign == 0) || (value != 0))
                return (0);
            else
                return (1);
        }
    }
    class DeviceTree
    {
        internal MemorySettings lastFont;
        internal DeviceTree lastPath;
        internal byte[] wrapperCount;
        internal int propStoreHeader;
        internal uint handlerHandle;
        internal uint wrapperMap;
        internal DirectoryToken rootUrl;
        internal byte urlHandle;
        internal int previousNode;
        internal int handlerInstance;
        internal List<AspectService> nameHandle;
        internal int pathSet;
        internal int lockEnabled;
        internal int versionEnabled;
        internal int userDataCollection;
        internal List<ConditionLayout> lastManager;
        public DeviceTree()
        {
        }
    }

}
