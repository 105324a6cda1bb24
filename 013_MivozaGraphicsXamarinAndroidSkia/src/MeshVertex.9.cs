/*
 * Mutable vertex holding a transformed position and RGB in 0 to 1.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia {
	internal class MeshVertex
    {
	    internal double X;
        internal double Y;
        internal double Red;

        internal double Green;
        internal double Blue;
    }
}
