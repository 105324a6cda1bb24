/*
 * Holds one mesh vertex: its transformed position and its RGB color channels, each in 0 to 1.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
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
