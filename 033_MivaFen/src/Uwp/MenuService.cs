/*
 * Decodes one signed integer bit by bit through ImageLoader.DisconnectBitmap. Each bit is read
 * with an adaptive context byte from the PathOptions array, and the bits already read choose that
 * byte. A sign bit comes first. Next comes a prefix of up to four 1 bits that sets the magnitude
 * width and offset. The magnitude bits follow.
 */
namespace MivaFen.Uwp
{
    internal class MenuService
    {
        public MenuService()
        {
        }

        /// <summary>
        /// Writes the value to result and returns 1 only when the sign is set and the value is
        /// zero, otherwise 0. Example: sign 1 and prefix 1,0 give 4 bits with offset 4; magnitude
        /// bits 0,1,0,1 make 5, so result is -(5+4) = -9.
        /// </summary>
        internal static int SaveAddin(PathOptions decoderContext, FormScope decoder, ref int result)
        {
            byte[] contexts = decoderContext.keywordsSet;
            int prev = 1;
            int sign = ImageLoader.DisconnectBitmap(decoder, ref contexts[prev]);

            prev = (prev << 1) | sign;

            int value;
            int bit = ImageLoader.DisconnectBitmap(decoder, ref contexts[prev]);

            prev = (prev << 1) | bit;

            int bitCount, offset;

            if (bit != 0)
            {
                bit = ImageLoader.DisconnectBitmap(decoder, ref contexts[prev]);
                prev = (prev << 1) | bit;

                if (bit != 0)
                {
                    bit = ImageLoader.DisconnectBitmap(decoder, ref contexts[prev]);
                    prev = (prev << 1) | bit;

                    if (bit != 0)
                    {
                        bit = ImageLoader.DisconnectBitmap(decoder, ref contexts[prev]);
                        prev = (prev << 1) | bit;

                        if (bit != 0)
                        {
                            bit = ImageLoader.DisconnectBitmap(decoder, ref contexts[prev]);
                            prev = (prev << 1) | bit;

                            if (bit != 0)
                            {
                                // Each offset is the previous offset plus 2 to the previous width:
                                // 0+4=4, 4+16=20, 20+64=84, 84+256=340, 340+4096=4436. The ranges
                                // therefore follow on without gaps.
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

            value = 0;
            for (int i = 0; i < bitCount; i++)
            {
                bit = ImageLoader.DisconnectBitmap(decoder, ref contexts[prev]);
                // Keeps prev below 512 and keeps bit 8 set once it is set, so the contexts array
                // needs at least 512 entries. Magnitude bits arrive most significant first.
                prev = ((prev << 1) & 511) | (prev & 256) | bit;
                value = (value << 1) | bit;
            }
            value += offset;
            value = (sign != 0) ? -value : value;
            result = value;

            // Negating zero still gives zero, so this fires only for sign 1, prefix 0 and
            // magnitude bits 0,0.
            if (sign != 0 && value == 0)
            {
                return 1;
            }

            return 0;
        }
    }
}
