/*
 * Fills count bytes of a buffer, starting at offset, with one value.
 */
namespace SeldaZo
{
    class DiskType
    {
        internal static void OrderMemory(byte[] buffer, int offset, byte value, int count)
        {
            // A count of zero or less writes nothing.
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
