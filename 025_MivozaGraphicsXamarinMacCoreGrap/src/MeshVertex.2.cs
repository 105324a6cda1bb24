/*
 * Holds one mesh vertex: a transformed position and an RGB color from 0 to 1.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class MeshVertex
    {
        internal double X;
        internal double Y;
        internal double R;

        internal double G;
        internal double B;
    }
}
