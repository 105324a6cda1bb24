/*
 * Fills and reads PKCS#7-style padding in a fixed-size block, where each pad byte holds the pad
 * length.
 */
namespace MivaFen.NetCore
{
    internal class Pkcs7Padding
    {
        public Pkcs7Padding()
        {
        }

        internal int AddPadding(byte[] block, int offset)
        {
            // For example, length 16 and offset 13 give 3, so bytes 13 to 15 become 3 and 3 is
            // returned.
            byte padValue = (byte)(block.Length - offset);
            for (; offset < block.Length; offset++)
            {
                block[offset] = padValue;
            }
            return padValue;
        }

        internal int PadCount(byte[] block)
        {
            int length = block[block.Length - 1] & 0xff;
            if (length < block.Length)
            {
                for (int i = 1; i <= length; i++)
                {
                    if (block[block.Length - i] != length)
                    {
                        length = block.Length - i;
                    }
                }
            }
            else
            {
                // A last byte at or above the block length yields the whole block length.
                length = block.Length;
            }
            return length;
        }
    }
}
