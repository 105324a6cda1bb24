/*
 * Plain holder for one mesh vertex's position and RGB color, written field by field.
 */
namespace Mivoza.Graphics.Win.Skia
{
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
