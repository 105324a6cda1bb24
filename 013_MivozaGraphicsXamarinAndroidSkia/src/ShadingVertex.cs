/*
 * Holds one mesh vertex: its transformed position and RGB colour, each channel from 0 to 1.
 */
#region


#endregion

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ShadingVertex
    {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
    }
}
