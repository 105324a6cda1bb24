/*
 * One mesh vertex: its transformed position plus red, green and blue in 0..1.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class MeshVertex
    {
        internal double X;

        internal double Y;

        internal double Red;

        internal double Green;

        internal double Blue;
    }
}
