/*
 * Decodes one signed integer from an adaptive bit decoder, using a byte array of per-position
 * models taken from the context. A sign bit comes first, then a run of up to five range bits that
 * chooses how many extra bits to read and which base to add. Small magnitudes therefore cost the
 * fewest bits.
 */
namespace MivaFen.Wpf
{
    internal class ProcessLayout
    {
        public ProcessLayout()
        {
        }

        /// <summary>
        /// Decodes next signed integer value from input stream.
        /// </summary>
        /// <param name="context">Decompressor context holding bit models.</param>
        /// <param name="decoder">Bit decoder.</param>
        /// <param name="value">Decoded value.</param>
        /// <returns>Returns 1 if a negative zero was decoded, otherwise 0.</returns>
        internal static int EditStore(MenuItemDictionary context, MenuItemSerializer decoder, ref int value)
        {
            // Every bit is decoded against models[index] by ref, so the decoder can update that
            // model in place. index encodes the path of bits read so far, giving each position in
            // the tree its own model.
            byte[] models = context.activeCancel;
            int index = 1;

            //decode sign bit
            int sign = ProcessScope.DeleteConnection(decoder, ref models[index]);
            index = (index << 1) | sign;

            //decode next bit
            int bit = ProcessScope.DeleteConnection(decoder, ref models[index]);
            index = (index << 1) | bit;

            int extraBits, baseValue;

            //check the first range bit
            if (bit != 0)
            {
                //decode next bit
                bit = ProcessScope.DeleteConnection(decoder, ref models[index]);
                index = (index << 1) | bit;

                //check second range bit
                if (bit != 0)
                {
                    //decode next bit
                    bit = ProcessScope.DeleteConnection(decoder, ref models[index]);
                    index = (index << 1) | bit;

                    //check third range bit
                    if (bit != 0)
                    {
                        //decode next bit
                        bit = ProcessScope.DeleteConnection(decoder, ref models[index]);
                        index = (index << 1) | bit;

                        //check fourth range bit
                        if (bit != 0)
                        {
                            //decode next bit
                            bit = ProcessScope.DeleteConnection(decoder, ref models[index]);
                            index = (index << 1) | bit;

                            //check fifth range bit
                            if (bit != 0)
                            {
                                // Each base is the sum of the sizes of the smaller ranges: 0..3,
                                // 4..19, 20..83, 84..339, 340..4435, then from 4436 upward. Each
                                // prefix therefore covers a range that starts where the previous
                                // one ended.
                                extraBits = 32;
                                baseValue = 4436;
                            }
                            else
                            {
                                extraBits = 12;
                                baseValue = 340;
                            }
                        }
                        else
                        {
                            extraBits = 8;
                            baseValue = 84;
                        }
                    }
                    else
                    {
                        extraBits = 6;
                        baseValue = 20;
                    }
                }
                else
                {
                    extraBits = 4;
                    baseValue = 4;
                }
            }
            else
            {
                extraBits = 2;
                baseValue = 0;
            }

            //decode extra bits
            int result = 0;
            for (int i = 0; i < extraBits; i++)
            {
                //decode next bit
                bit = ProcessScope.DeleteConnection(decoder, ref models[index]);
                // This keeps index within 0x1FF and holds bit 8 once it is set, so models must
                // have at least 512 entries. Before this loop, index is at most 127.
                index = ((index << 1) & 0x1FF) | (index & 0x100) | bit;

                result = (result << 1) | bit;
            }

            // For example, sign 0 and range bits 1 then 0 give 4 extra bits and base 4; extra bits
            // 1010 then make 10 + 4 = 14.
            result += baseValue;
            result = (sign != 0) ? -result : result;

            value = result;

            // A set sign with a zero magnitude can only occur in the 0..3 range. It is reported by
            // returning 1 while value is 0.
            if (sign != 0)
            {
                //negative zero returns 1
                return (result == 0) ? 1 : 0;
            }

            return 0;
        }
    }
}
