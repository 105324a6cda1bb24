/*
 * A mesh point's transformed position and its RGB colour, each channel 0 to 1.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
    internal class MeshVertex {
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
    }
}
