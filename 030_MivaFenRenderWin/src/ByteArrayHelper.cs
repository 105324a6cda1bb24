/*
 * Sets count bytes of buffer, from offset onward, to one value; array indexing checks bounds.
 */
namespace MivaFen.Render.Win
{
    internal class ByteArrayHelper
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
