/*
 * Mutable vertex record: ComponentStack writes x, y into timerList, reasonLength and red, green,
 * blue into the rest.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    class SelectionConverter
    {
        internal double timerList;
        internal double reasonLength;
        internal double categoryAvailable;
        internal double nameSet;
        internal double previousUri;
    }
}
