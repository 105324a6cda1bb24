/*
 * Sets count consecutive bytes of buffer, starting at offset, to one value in place.
 */
namespace SeldaZo
{
    internal class ByteArrayHelper
    {
        internal static void Fill(byte[] buffer, int offset, byte value, int count)
        {
            // A count of zero or less writes nothing; running past the array end throws after
            // partial writes.
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
