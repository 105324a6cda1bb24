/*
 * Implements an adaptive binary arithmetic decoder whose whole state lives in a ReferenceStack.
 * PrintTextFile creates that state over a byte array, and PrintBookmark then decodes one binary
 * decision per call and updates the caller's context byte. PrintBookmark calls OpenDrive to
 * renormalize, and OpenDrive calls RegisterOutline whenever the bit counter runs out.
 * RegisterOutline pulls input bytes from a 4-byte word buffered through
 * PluginAttribute.RegisterOutline.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class ContextSite
    {
        /// <summary>
        /// Holds one triple per state index: a probability value, an XOR value applied to the
        /// context byte after a most-probable outcome, and an XOR value applied after a
        /// least-probable one. An XOR value with bit 7 set also flips the stored most-probable
        /// symbol.
        /// </summary>
        internal static short[] firstGenerator = new short[] {22017, 1, 129, 13313, 3, 7, 6145, 1, 11, 2753, 7, 15, 1313, 1, 25, 545, 35, 36, 22017, 1, 128, 21505, 15, 9, 18433, 1, 6, 14337, 3, 7, 12289, 1, 27, 9217, 7, 25, 7169, 1, 24, 5633, 16, 24, 22017, 1, 128, 21505, 31, 1, 20737, 1, 31, 18433, 3, 1, 14337, 1, 3, 13313, 7, 1, 12289, 1, 7, 10241, 3, 6, 9217, 1, 2, 8705, 15, 2, 7169, 1, 14, 6145, 3, 14, 5633, 1, 2, 5121, 7, 2, 4609, 1, 6, 4353, 3, 6, 2753, 1, 2, 2497, 63, 2, 2209, 1, 62, 1313, 3, 62, 1089, 1, 2, 673, 7, 2, 545, 1, 6, 321, 3, 6, 273, 1, 2, 133, 15, 2, 73, 1, 14, 37, 3, 14, 21, 1, 2, 9, 7, 2, 5, 1, 6, 1, 0, 6, 22017, 0, 0};
        /// <summary>
        /// Feeds the next input byte into the code register firstGenerator and sets the bit counter
        /// addressDisposed. sessionList holds the buffered word with its current byte in the top 8
        /// bits, and nextOptions counts how many of its bytes remain.
        /// </summary>
        internal static void RegisterOutline(ReferenceStack ListHelper)
        {
            byte childData = (byte)(ListHelper.sessionList >> 24 & 255U);
            // After a 0xFF byte the next byte decides what happens: a value above 143 is not
            // consumed, and 0xFF00 is added instead with 8 bits.
            if (childData == 255)
            {
                if (ListHelper.nextOptions == 1)
                {
                    ListHelper.sessionList = (uint)PluginAttribute.RegisterOutline(ListHelper.currentNames, ListHelper.childManager);
                    ListHelper.childManager += 4;
                    byte nextByte = (byte)(ListHelper.sessionList >> 24 & 255U);
                    // Once a byte above 143 follows 0xFF, the buffer is rebuilt with 0xFF still in
                    // its top byte. Every later call therefore takes the same branch, adding
                    // 0xFF00 without advancing the input.
                    if (nextByte > 143)
                    {
                        ListHelper.firstGenerator += 65280U;
                        ListHelper.addressDisposed = 8;
                        ListHelper.sessionList = (65280U | nextByte) << 16;
                        ListHelper.nextOptions = 2;
                    }
                    else
                    {
                        // Any other byte after 0xFF is added one bit higher (shift 9) and gives
                        // only 7 bits to the counter.
                        ListHelper.firstGenerator += (uint)nextByte << 9;
                        ListHelper.addressDisposed = 7;
                        ListHelper.nextOptions = 4;
                    }
                }
                else
                {
                    // The byte after 0xFF is still inside the buffered word, so it is read from
                    // bits 16..23 without loading new input.
                    byte followingByte = (byte)(ListHelper.sessionList >> 16 & 255U);
                    if (followingByte > 143)
                    {
                        ListHelper.firstGenerator += 65280U;
                        ListHelper.addressDisposed = 8;
                    }
                    else
                    {
                        ListHelper.nextOptions--;
                        ListHelper.sessionList <<= 8;
                        ListHelper.firstGenerator += (uint)followingByte << 9;
                        ListHelper.addressDisposed = 7;
                    }
                }
            }
            else
            {
                // This is the normal case: shift the next buffered byte to the top, reload 4 more
                // bytes when the word is used up, and add the byte at bit 8.
                ListHelper.addressDisposed = 8;
                ListHelper.sessionList <<= 8;
                ListHelper.nextOptions--;
                if (ListHelper.nextOptions == 0)
                {
                    ListHelper.sessionList = (uint)PluginAttribute.RegisterOutline(ListHelper.currentNames, ListHelper.childManager);
                    ListHelper.childManager += 4;
                    ListHelper.nextOptions = 4;
                }
                childData = (byte)(ListHelper.sessionList >> 24 & 255U);
                ListHelper.firstGenerator += (uint)childData << 8;
            }
        }
        /// <summary>
        /// Starts decoding at offset MemberCompact of the byte array. The first 4 bytes are loaded
        /// at once, which is why childManager starts at MemberCompact + 4.
        /// </summary>
        internal static ReferenceStack PrintTextFile(byte[] ListHelper, int MemberCompact)
        {
            ReferenceStack state = new ReferenceStack()
            {
                currentNames = ListHelper,
                sessionList = (uint)PluginAttribute.RegisterOutline(ListHelper, MemberCompact),
                nextOptions = 4,
                childManager = MemberCompact + 4
            };
            // Places the first input byte in bits 16..23 of the code register before the second
            // byte is fed in.
            state.firstGenerator = state.sessionList >> 8 & 16711680U;
            RegisterOutline(state);
            // This shift by 7, together with subtracting 7 from the counter, aligns the register
            // for the first decision. The interval register childData starts at 32768.
            state.firstGenerator = state.firstGenerator << 7;
            state.addressDisposed = state.addressDisposed - 7;
            state.childData = 32768;
            return state;
        }
        /// <summary>
        /// Renormalizes: it doubles the interval and code registers until bit 15 of the interval is
        /// set, and feeds a new byte each time the bit counter reaches zero.
        /// </summary>
        internal static void OpenDrive(ReferenceStack ListHelper)
        {
            do
            {
                if (ListHelper.addressDisposed == 0)
                {
                    RegisterOutline(ListHelper);
                }
                ListHelper.childData <<= 1;
                ListHelper.firstGenerator <<= 1;
                ListHelper.addressDisposed--;
            }
            while ((ListHelper.childData & 32768) == 0);
        }
        /// <summary>
        /// Returns the decoded bit (0 or 1) and may change MemberCompact in place, so callers pass
        /// a reference into their context array.
        /// </summary>
        internal static int PrintBookmark(ReferenceStack ListHelper, ref byte MemberCompact)
        {
            byte context = MemberCompact;
            // The low 7 bits of the context byte select a table triple, and bit 7 holds the
            // current most-probable symbol, returned as context >> 7.
            int index = context & 127;
            short probability = ContextSite.firstGenerator[3 * index];
            short mpsSwitch = ContextSite.firstGenerator[3 * index + 1];
            short lpsSwitch = ContextSite.firstGenerator[3 * index + 2];
            ListHelper.childData -= probability;
            // This compares the upper 16 bits of the code register with the probability to find
            // which part of the shrunken interval the code falls in.
            if (ListHelper.firstGenerator >> 16 >= probability)
            {
                ListHelper.firstGenerator -= (uint)(probability << 16);
                // If the interval still has bit 15 set, the most-probable symbol is returned
                // without renormalizing and without changing the context.
                if ((ListHelper.childData & 32768) == 0)
                {
                    int decision;
                    // When the remaining interval is smaller than the probability, the two
                    // subintervals are swapped. The least-probable symbol is then returned, and
                    // the context takes the LPS transition.
                    if (ListHelper.childData < probability)
                    {
                        decision = 1 - (context >> 7);
                        MemberCompact = (byte)(MemberCompact ^ lpsSwitch);
                    }
                    else
                    {
                        decision = context >> 7;
                        MemberCompact = (byte)(MemberCompact ^ mpsSwitch);
                    }
                    OpenDrive(ListHelper);
                    return decision;
                }
                return context >> 7;
            }
            else
            {
                int decision;
                // Here too a swap can occur: if the interval is below the probability, the
                // most-probable symbol wins instead. In both branches the interval is reset to the
                // probability.
                if (ListHelper.childData < probability)
                {
                    ListHelper.childData = probability;
                    decision = context >> 7;
                    MemberCompact = (byte)(MemberCompact ^ mpsSwitch);
                }
                else
                {
                    ListHelper.childData = probability;
                    decision = 1 - (context >> 7);
                    MemberCompact = (byte)(MemberCompact ^ lpsSwitch);
                }
                OpenDrive(ListHelper);
                return decision;
            }
        }
    }
}
