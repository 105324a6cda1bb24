/*
 * Fills count bytes of buffer with one value, starting at offset; a count of zero or less writes
 * nothing.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class FunctionContext
    {
        public FunctionContext()
        {
        }

        internal static void ResolveMemory(byte[] buffer, int offset, byte value, int count)
        {
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
