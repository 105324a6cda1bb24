/*
 * Sets count bytes of buffer from offset onward to value; a count of 0 or less writes nothing.
 */
namespace MivaFen.Render.Uwp
{
    internal class ByteArrayFill
    {
        internal static void Fill(byte[] buffer, int offset, byte value, int count)
        {
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
