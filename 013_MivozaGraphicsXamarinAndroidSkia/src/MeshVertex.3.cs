/*
 * Holds one mesh vertex: its transformed position and an RGB color in 0..1.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class MeshVertex
    {
        internal double x;

        internal double y;

        internal double red;

        internal double green;

        internal double blue;
    }
}
