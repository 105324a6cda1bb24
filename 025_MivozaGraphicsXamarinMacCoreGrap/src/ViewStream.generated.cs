/*
 * Holds one mesh vertex: its transformed position and RGB components from 0 to 1.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    
    
    internal class MeshVertex
    {
        
        #region Fields (Public, Internal)
        internal double X;
        internal double Y;
        internal double Red;
        internal double Green;
        internal double Blue;
        #endregion
    }
}
