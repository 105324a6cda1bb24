/*
 * Decodes one signed integer bit by bit. Each bit comes from SolutionEventArgs.SplitStore, given
 * activeLock and one entry of the caller's context table passed by reference. A sign bit comes
 * first, then up to five prefix bits pick a range, then a fixed count of magnitude bits is added
 * to that range's base.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ActionTree
    {
        /// <summary>
        /// Writes the decoded value to lastNames. Returns 1 only when the sign bit is set and the
        /// magnitude is zero, a pattern no ordinary number produces, and 0 otherwise.
        /// </summary>
        internal static int FindView(ToolboxCollection previousOutput, ResourceAttribute activeLock, ref int lastNames)
        {
            byte[] contexts = previousOutput.previousOutput;
            // The index starts at 1 and each bit is shifted in, so it encodes the bits read so far
            // and stays below 128 until the magnitude loop.
            int context = 1;
            int sign = SolutionEventArgs.SplitStore(activeLock, ref contexts[context]);
            context = context << 1 | sign;
            int bitCount, offset, value;
            int bit = SolutionEventArgs.SplitStore(activeLock, ref contexts[context]);
            context = context << 1 | bit;
            // The ranges are 0–3, 4–19, 20–83, 84–339, 340–4435 and 4436 up. Each base is the
            // previous base plus 2 to the previous bit count, for example 20 + 64 = 84.
            if (bit != 0)
            {
                bit = SolutionEventArgs.SplitStore(activeLock, ref contexts[context]);
                context = context << 1 | bit;
                if (bit != 0)
                {
                    bit = SolutionEventArgs.SplitStore(activeLock, ref contexts[context]);
                    context = context << 1 | bit;
                    if (bit != 0)
                    {
                        bit = SolutionEventArgs.SplitStore(activeLock, ref contexts[context]);
                        context = context << 1 | bit;
                        if (bit != 0)
                        {
                            bit = SolutionEventArgs.SplitStore(activeLock, ref contexts[context]);
                            context = context << 1 | bit;
                            if (bit != 0)
                            {
                                bitCount = 32;
                                offset = 0x1154;
                            }
                            else
                            {
                                bitCount = 12;
                                offset = 0x154;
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
            value = 0;
            for (int l = 0; l < bitCount; l++)
            {
                bit = SolutionEventArgs.SplitStore(activeLock, ref contexts[context]);
                // Masks the index to 0..511 and keeps bit 8 once it is set, so the contexts array
                // needs at least 512 entries.
                context = ((context << 1) & 0x1ff) | (context & 0x100) | bit;
                value = value << 1 | bit;
            }
            // Example: sign 0 and prefix bits 1,0 select 4 bits over base 4. Bits 0101 then give 5
            // + 4 = 9.
            value = value + offset;
            value = sign != 0 ? -value : value;
            lastNames = value;
            if (sign == 0 || value != 0)
                return 0;
            return 1;
        }
    }
}
