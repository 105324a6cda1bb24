/*
 * Sets a run of bytes in an array to one value.
 */
namespace MivaFen.Render.Win {
  internal class ByteBufferHelper {
    public ByteBufferHelper() {}

    /// <summary>
    /// A count of zero or less writes nothing, and indices past the array's end throw
    /// IndexOutOfRangeException.
    /// </summary>
    internal static void Fill(byte[] buffer, int offset, byte value, int count) {
      for (int i = 0; i < count; i++) {
        buffer[offset + i] = value;
      }
    }
  }
}
