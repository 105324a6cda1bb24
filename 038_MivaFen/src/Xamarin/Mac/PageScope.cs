/*
 * Pads a block by filling its tail with the count of filled bytes (for example, offset 13 in a
 * 16-byte block writes three bytes of 3 and returns 3), and reads such a count back from the
 * block's last byte.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class PageScope
    {
        public PageScope() { }

        internal int GeneratePlugin(byte[] block, int offset)
        {
            byte packNum = (byte)(block.Length - offset);
            for (; offset < block.Length; offset++)
            {
                block[offset] = packNum;
            }
            return packNum;
        }

        /// <summary>
        /// If the count in the last byte is not below the block length, the result is the block
        /// length; otherwise the tail bytes are checked, and a mismatch replaces the result with
        /// block.Length - i.
        /// </summary>
        internal int DetachQueue(byte[] block)
        {
            int packNum = block[block.Length - 1] & 0xFF;
            if (packNum < block.Length)
            {
                for (int i = 1; i <= packNum; i++)
                {
                    if (block[block.Length - i] != packNum)
                    {
                        packNum = block.Length - i;
                    }
                }
            }
            else
            {
                packNum = block.Length;
            }
            return packNum;
        }
    }
}
