/*
 * Sets count consecutive bytes of a buffer, starting at offset, to one value.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class SolutionLoader
    {
        public SolutionLoader()
        {
        }

        internal static void ConnectForm(byte[] buffer, int offset, byte value, int count)
        {
            // Count zero or below writes nothing; offset 4, count 3 sets indexes 4, 5 and 6.
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
