/*
 * Writes and reads padding in which every pad byte holds the pad count.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class PageOptions
    {
        /// <summary>
        /// Fills from index to the end with that count and returns it; e.g. 16 bytes at index 13
        /// get three 0x03 bytes and 3 is returned.
        /// </summary>
        internal int BatchBuildLine(byte[] bytes, int index)
        {
            //pkcs7 padding
            var paddingValue = (byte)((bytes.Length - index));
            for(; index < bytes.Length;  index++)
            {
                bytes[index] = paddingValue;
            }

            return paddingValue;
        }

        internal int NavigateProcess(byte[] bytes)
        {
            //pkcs7
            int len = bytes[bytes.Length - 1] & 0xFF;

            if (len < bytes.Length)
            {
                for (int i = 1; i <= len; i++)
                {
                    if (bytes[bytes.Length - i] != len)
                    {
                        len = bytes.Length - i;
                    }
                }
            }
            else
            {
                // A count not below the array length returns the whole length.
                len = bytes.Length;
            }

            return len;
        }
    }
}
