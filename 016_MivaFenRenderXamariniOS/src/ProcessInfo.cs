/*
 * Fills count bytes of buffer, starting at offset, with value; a count of zero or less writes
 * nothing.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ProcessInfo
    {
        public ProcessInfo() { }

        internal static void QuoteProcess(byte[] buffer, int offset, byte value, int count)
        {
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
