/*
 * Fills a run of a byte array with a single value.
 */
namespace MivaFen.Render.Xamarin.Android {
    internal class StubType {

    internal static void AddMenu(byte[] buffer, int offset, byte value, int count)
    {
        // Writes indices offset to offset+count-1; a count of zero or less writes nothing.
        for (int p = 0; p < count; p++)
        {
            buffer[offset+ p] = value;
        }
    }

}

}
