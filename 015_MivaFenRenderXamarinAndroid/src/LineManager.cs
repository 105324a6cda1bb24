/*
 * Holds a static helper that sets count bytes of buffer, starting at offset, to value.
 */
namespace MivaFen.Render.Xamarin.Android;

internal class LineManager
{
    public LineManager()
    {
    }
    internal static void SortStub(byte[] buffer, int offset, byte value, int count)
    {
        for (int i = 0; i < count; i++)
        {
            buffer[offset + i] = value;
        }
    }
}
