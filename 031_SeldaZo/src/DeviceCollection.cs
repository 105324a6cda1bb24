/*
 * Sets a run of bytes in a buffer to one repeated value.
 */
namespace SeldaZo
{
    class DeviceCollection
    {
        public DeviceCollection()
        {
        }

        internal static void EditStore(byte[] buffer, int offset, byte value, int count)
        {
            // A count of zero or less writes nothing; offset 2 with count 3 sets indices 2, 3 and
            // 4.
            for (int i = 0; i < count; i++)
                buffer[offset + i] = value;
        }
    }
}
