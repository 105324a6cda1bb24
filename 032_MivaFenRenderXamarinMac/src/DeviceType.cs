/*
 * Offers a static helper that fills count bytes of a buffer, starting at offset, with one value.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DeviceType
    {
        public DeviceType()
        {
        }

        internal static void GenerateContext(byte[] buffer, int offset, byte value, int count)
        {
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
