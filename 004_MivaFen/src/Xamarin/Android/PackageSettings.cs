/*
 * Writes and reads trailing padding in which each pad byte holds the pad length: one method fills
 * from an offset to the array's end, the other reads the count back.
 */
namespace MivaFen.Xamarin.Android
{
    internal class PackageSettings
    {
        public PackageSettings()
        {
        }

        internal int FreeDialog(byte[] data, int offset)
        {
            // With length 8 and offset 5, three bytes of value 3 are written and 3 is returned; an
            // offset equal to the length writes nothing and returns 0.
            byte padValue = (byte)(data.Length - offset);
            for (; offset < data.Length; offset++)
            {
                data[offset] = padValue;
            }

            return padValue;
        }

        internal int OpenNode(byte[] data)
        {
            int padLength = data[data.Length - 1] & 0xFF;

            if (padLength < data.Length)
            {
                for (int i = 1; i <= padLength; i++)
                {
                    if (data[data.Length - i] != padLength)
                    {
                        padLength = data.Length - i;
                    }
                }
            }
            else
            {
                // When the final byte is not smaller than the array length, the whole length is
                // returned.
                padLength = data.Length;
            }

            return padLength;
        }
    }
}
