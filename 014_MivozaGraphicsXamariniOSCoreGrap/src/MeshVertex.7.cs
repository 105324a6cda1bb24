/*
 * One mesh vertex: its position after the caller's matrix and its RGB colour from 0 to 1, filled
 * in place.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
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
