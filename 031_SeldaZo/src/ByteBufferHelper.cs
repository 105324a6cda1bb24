namespace SeldaZo {
    internal class ByteBufferHelper {
        public ByteBufferHelper() {
        }
        /// <summary>
        /// Sets count bytes from offset to value; a count of zero or less changes nothing.
        /// </summary>
        internal static void Fill(byte[] buffer, int offset, byte value, int count) {
            for (int i = 0; i < count; i++) {
                buffer[offset + i] = value;
            }
        }
    }
}
