/*
 * Sets count consecutive bytes of an array to one value, starting at offset.
 */
namespace SeldaZo {
    internal class ByteArrayHelper {
        public ByteArrayHelper() {
        }
        internal static void Fill(byte[] buffer, int offset, byte value, int count) {
            for (int i = 0; i < count; i++) {
                // A range past the array's end throws midway and keeps the bytes already written;
                // a count of zero or less writes nothing.
                buffer[offset + i] = value;
            }
        }
    }
}
