/*
 * Writes one byte value into a run of consecutive array slots, starting at a given offset.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Graphics.Drawables;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MethodOptions
    {
        public MethodOptions()
        {
        }

        internal static void PublishEditor(byte[] buffer, int offset, byte value, int count)
        {
            // A count of zero or less writes nothing.
            for (int i = 0; i < count; i++)
            {
                // If offset + count runs past the array, earlier slots are written before
                // IndexOutOfRangeException is thrown.
                buffer[offset + i] = value;
            }
        }
    }
}
