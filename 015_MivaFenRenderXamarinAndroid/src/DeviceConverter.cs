/*
 * Sets count bytes of buffer from offset onward to one value; offset + count must stay within the
 * array, or indexing throws.
 */
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DeviceConverter
    {
        #region classes
        public DeviceConverter()
        {
        }

        internal static void UncheckDisk(byte[] buffer, int offset, byte value, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                buffer[offset + i] = value;
            }

        }
        #endregion
    }
}
