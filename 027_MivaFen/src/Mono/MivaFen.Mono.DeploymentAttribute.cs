/*
 * Decodes one signed integer from a StubTable bit by bit, using the byte context table in
 * ConfigLayout; ResourceStream.CleanMethod receives one entry of that table by reference for each
 * bit. A sign bit and up to five prefix bits choose a width and a base offset. That many magnitude
 * bits are then read, most significant first, and added to the offset. The result goes out through
 * the ref parameter, and the return value flags the one case of a negative zero.
 */
namespace MivaFen.Mono {
	
    internal class DeploymentAttribute {
        
        public DeploymentAttribute() {
        }
        
        internal static int ReplaceVector(ConfigLayout parentOptions, StubTable valuesPosition, ref int addressCollection) {
            unchecked {
                byte[] contexts;
                contexts = parentOptions.parentOptions;
                int context;
                // The context index starts at 1 and takes each decoded bit into its low end, so
                // each position on the prefix path uses its own table entry.
                context = 1;
                int sign;
                sign = ResourceStream.CleanMethod(valuesPosition, ref contexts[context]);
                context = (((context << 1) 
                            | sign));
                int bit;
                bit = ResourceStream.CleanMethod(valuesPosition, ref contexts[context]);
                context = (((context << 1) 
                            | bit));
                int bitCount;
                int index;
                int offset;
                // Each further 1 bit moves to a wider range. The offsets add up, each being the
                // previous offset plus 2 to the previous width: 0+4=4, 4+16=20, 20+64=84,
                // 84+256=340, 340+4096=4436, so the ranges never overlap.
                if ((bit != 0)) {
                    bit = ResourceStream.CleanMethod(valuesPosition, ref contexts[context]);
                    context = (((context << 1) 
                                | bit));
                    if ((bit != 0)) {
                        bit = ResourceStream.CleanMethod(valuesPosition, ref contexts[context]);
                        context = (((context << 1) 
                                    | bit));
                        if ((bit != 0)) {
                            bit = ResourceStream.CleanMethod(valuesPosition, ref contexts[context]);
                            context = (((context << 1) 
                                        | bit));
                            if ((bit != 0)) {
                                bit = ResourceStream.CleanMethod(valuesPosition, ref contexts[context]);
                                context = (((context << 1) 
                                            | bit));
                                if ((bit != 0)) {
                                    bitCount = 32;
                                    offset = 4436;
                                }
                                else {
                                    bitCount = 12;
                                    offset = 340;
                                }
                            }
                            else {
                                bitCount = 8;
                                offset = 84;
                            }
                        }
                        else {
                            bitCount = 6;
                            offset = 20;
                        }
                    }
                    else {
                        bitCount = 4;
                        offset = 4;
                    }
                }
                else {
                    bitCount = 2;
                    offset = 0;
                }
                int value;
                value = 0;
                index = 0;
                System.Int32 count = bitCount;
                for (; (index < count); index = (index + 1)) {
                    bit = ResourceStream.CleanMethod(valuesPosition, ref contexts[context]);
                    // Keeps the index below 512 by dropping bits above the ninth, while bit 256
                    // stays set once reached; contexts therefore needs at least 512 entries.
                    context = ((((((context << 1) 
                                        & 511) 
                                        | (context & 256)) 
                                        | bit)));
                    value = (((value << 1) 
                                | bit));
                }
                // Example: sign 0 and prefix 1,0 give width 4 and offset 4, and magnitude bits
                // 0101 give 5, so the result is 9, or -9 with sign 1. In the 32-bit branch, the
                // unchecked block lets the shifts and this addition wrap instead of throwing.
                value += offset;
                value = ((sign != 0) 
                            ? -value
                            : value);
                addressCollection = value;
                // Returns 1 only for sign 1 with a value of 0, which requires the 2-bit range and
                // all-zero magnitude bits; addressCollection is then 0.
                return (((sign != 0) 
                                && (value == 0)) ? 1 : 0);
            }
        }
    }
}
