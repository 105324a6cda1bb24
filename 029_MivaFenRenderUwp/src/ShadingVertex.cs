using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// One decoded vertex: position after the matrix, then RGB in the range 0 to 1.
    /// </summary>
    internal class ShadingVertex
    {
        internal double X;
        internal double Y;

        internal double Red;
        internal double Green;

        internal double Blue;

        public ShadingVertex()
        {
        }
    }
}
