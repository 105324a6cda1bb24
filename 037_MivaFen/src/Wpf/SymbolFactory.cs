/*
 * Fills a buffer tail with a byte equal to the count written, and reads such a trailing count
 * back.
 */
namespace MivaFen.Wpf
{
    class SymbolFactory
    {

        /// <summary>
        /// Length 16 with offset 13 writes 03 03 03 and returns 3.
        /// </summary>
        internal int ConnectTemplate(byte[] data, int offset)
        {
            byte pad = (byte)(data.Length - offset);

            while (offset < data.Length)
            {
                data[offset] = pad;

                offset++;
            }

            return pad;
        }

        /// <summary>
        /// Returns the trailing byte's value when it is below the buffer length; a value at or
        /// above it returns the whole length.
        /// </summary>
        internal int BatchBuildMethod(byte[] data)
        {
            int hashLength = data[data.Length - 1] & 0XFF;

            if (hashLength < data.Length)
            {
                for (int i = 1; i <= hashLength; ++i)
                {
                    if (data[data.Length - i] != hashLength)
                    {
                        hashLength = data.Length - i;
                    }
                }
            }
            else
            {
                hashLength = data.Length;
            }

            return hashLength;
        }
    }
}
