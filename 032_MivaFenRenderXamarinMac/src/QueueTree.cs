/*
 * Fills count bytes of buffer from offset with value; a zero or negative count writes nothing.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class QueueTree
    {

        internal static void OrderNetwork(byte[] buffer, int offset, byte value, int count)
        {
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
    }
}
