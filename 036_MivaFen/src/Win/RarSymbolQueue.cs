/*
 * Decodes a signed integer with SearchQueue from the 512 context bytes in TeltanexQueue: first a
 * sign bit, then a run of 1 bits that picks a value range, then the bits of the value within that
 * range.
 */
namespace MivaFen.Win
{
    internal class TeltanexQueue
    {
        /// <summary>
        /// The context index built below stays under 512: the prefix reaches at most 127 and the
        /// value loop masks to 9 bits.
        /// </summary>
        internal byte[] reasonSet = new byte[512];
    }
    internal class ProjectInvoker
    {
        /// <summary>
        /// Prefixes 0, 10, 110, 1110, 11110 and 11111 select 2, 4, 6, 8, 12 or 32 value bits, with
        /// offsets 0, 4, 20, 84, 340 and 4436. Each offset is the previous one plus 2 to the
        /// previous bit count, so the ranges join: 0-3, 4-19, 20-83 and so on.
        /// </summary>
        internal static int AttachEditor(TeltanexQueue contexts, StubService decoder, ref int value)
        {
            byte[] contextBytes = contexts.reasonSet;
            int prev = 1;
            int sign = MenuOptions.SearchQueue(decoder, ref contextBytes[prev]);
            prev = (prev << 1) | sign;
            int bit = MenuOptions.SearchQueue(decoder, ref contextBytes[prev]);
            prev = (prev << 1) | bit;
            int bitCount;
            int offset;
            if (bit == 0)
            {
                bitCount = 2;
                offset = 0;
            }
            else
            {
                bit = MenuOptions.SearchQueue(decoder, ref contextBytes[prev]);
                prev = (prev << 1) | bit;
                if (bit == 0)
                {
                    bitCount = 4;
                    offset = 4;
                }
                else
                {
                    bit = MenuOptions.SearchQueue(decoder, ref contextBytes[prev]);
                    prev = (prev << 1) | bit;
                    if (bit == 0)
                    {
                        bitCount = 6;
                        offset = 20;
                    }
                    else
                    {
                        bit = MenuOptions.SearchQueue(decoder, ref contextBytes[prev]);
                        prev = (prev << 1) | bit;
                        if (bit == 0)
                        {
                            bitCount = 8;
                            offset = 84;
                        }
                        else
                        {
                            bit = MenuOptions.SearchQueue(decoder, ref contextBytes[prev]);
                            prev = (prev << 1) | bit;
                            if (bit == 0)
                            {
                                bitCount = 12;
                                offset = 340;
                            }
                            else
                            {
                                bitCount = 32;
                                offset = 4436;
                            }
                        }
                    }
                }
            }
            int result = 0;
            for (int i = 0; i < bitCount; i++)
            {
                bit = MenuOptions.SearchQueue(decoder, ref contextBytes[prev]);
                // The index shifts within 9 bits and keeps bit 8 once it is set, so after eight
                // bits it stays in 256-511 while its low bits follow the latest bits.
                prev = ((prev << 1) & 0x1FF) | (prev & 0x100) | bit;
                result = (result << 1) | bit;
            }
            // For example, sign 0, prefix 10 and bits 0110 give 6 plus offset 4, which is 10.
            result += offset;
            result = ((sign != 0) ? (-result) : result);
            value = result;
            // Returns 1 only for a set sign with magnitude 0, a case the value alone can't show;
            // every other result returns 0.
            if (sign == 0 || result != 0)
            {
                return 0;
            }
            return 1;
        }
    }
}
