using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Byte buffer helpers.
    /// </summary>
    internal class DeviceHelper
    {
        /// <summary>
        /// Fills a byte range with a value.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="value">Value.</param>
        /// <param name="count">Count.</param>
        internal static void FormatComponent(byte[] buffer, int offset, byte value, int count)
        {
            // No bounds checks; offset+count must lie within the buffer and count 0 writes
            // nothing.
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
