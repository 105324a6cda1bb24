/*
 * Decodes one signed integer with the adaptive binary arithmetic decoder in ContextSite. It reads
 * a sign bit, then prefix bits that pick a range, then that range's payload bits. Every decision
 * updates a context byte in the caller's 512-entry LineType array, so the same LineType must be
 * passed for every value of one stream.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class AssistantProvider
    {
        public AssistantProvider()
        {

        }
        /// <summary>
        /// Writes the decoded value to KeyName. It returns 1 only when the sign bit was set and the
        /// magnitude is zero, which callers can treat as an out-of-band result, and 0 otherwise.
        /// </summary>
        internal static int ReplaceSelection(LineType ListHelper, ReferenceStack MemberCompact, ref int KeyName)
        {
            byte[] contexts = ListHelper.firstGenerator;
            // prev is the context index. It starts at 1, and each decoded bit is shifted in, so
            // each prefix position and outcome uses its own context.
            int prev = 1;
            int sign = ContextSite.PrintBookmark(MemberCompact, ref contexts[prev]);
            prev = prev << 1 | sign;
            int bit = ContextSite.PrintBookmark(MemberCompact, ref contexts[prev]);
            prev = prev << 1 | bit;
            int bitCount, offset;
            // Each further 1 in the prefix moves to a larger range. The pairs give value ranges
            // 0..3, 4..19, 20..83, 84..339 and 340..4435, and 4436 or more for 32 payload bits.
            if (bit != 0)
            {
                bit = ContextSite.PrintBookmark(MemberCompact, ref contexts[prev]);
                prev = prev << 1 | bit;
                if (bit != 0)
                {
                    bit = ContextSite.PrintBookmark(MemberCompact, ref contexts[prev]);
                    prev = prev << 1 | bit;
                    if (bit != 0)
                    {
                        bit = ContextSite.PrintBookmark(MemberCompact, ref contexts[prev]);
                        prev = prev << 1 | bit;
                        if (bit != 0)
                        {
                            bit = ContextSite.PrintBookmark(MemberCompact, ref contexts[prev]);
                            prev = prev << 1 | bit;
                            if (bit != 0)
                            {
                                // Reached after five prefix 1s. Example: prefix 1,1,0 instead
                                // picks 6 bits with offset 20, so payload 000101 (5) decodes to
                                // 25, or -25 if the sign bit was 1.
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
            for (int index = 0; index < bitCount; index++)
            {
                bit = ContextSite.PrintBookmark(MemberCompact, ref contexts[prev]);
                // Once prev grows past 8 bits, this keeps bit 8 set and shifts only the low bits,
                // so the index stays below 512 and within the LineType array.
                prev = (prev << 1 & 511) | (prev & 256) | bit;
                value = (value << 1) | bit;
            }
            // The payload is read most significant bit first and then shifted up by the range
            // start.
            value += offset;
            value = sign != 0 ? -value : value;
            KeyName = value;
            if (sign != 0 && value == 0)
            {
                return 1;
            }
            return 0;
        }
    }
}
