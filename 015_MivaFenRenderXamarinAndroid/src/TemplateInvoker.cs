/*
 * Sets count bytes of a buffer, starting at offset, to one value. A count of zero or less writes
 * nothing, and a range past the end throws IndexOutOfRangeException.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class TemplateInvoker
    {
        public TemplateInvoker()
        {
        }

        internal static void Fill(byte[] buffer, int offset, byte value, int count)
        {
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
