/*
 * Fills count bytes of data, starting at offset, with value; a count of zero or less writes
 * nothing.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    class ReferenceList
    {
        public ReferenceList()
        {
        }

        static internal void SearchFunction(byte[] data, int offset, byte value, int count)
        {
            for (int x = 0; x < count; x++)
            {
                data[offset + x] = value;
            }
        }
    }
}
