/*
 * Holds one mesh vertex: its position after the matrix and its RGB color in 0..1.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    class MeshVertex
    {
        internal double X;
        internal double Y;
        internal double R;
        internal double G;
        internal double B;
    }
}
