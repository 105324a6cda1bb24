/*
 * Holds one mesh vertex: its transformed X, Y position and R, G, B intensities from 0 to 1.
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
