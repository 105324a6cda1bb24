/*
 * Holds one mesh vertex: transformed position X, Y and color R, G, B in 0–1.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class MeshVertex
    {
        internal double X;
        internal double Y;
        internal double R;
        internal double G;
        internal double B;

        public MeshVertex()
        {
        }
    }
}
