/*
 * Holds one vertex's transformed position and its 0-to-1 color values, filled in by
 * MeshShadingReader.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    internal class MeshVertex
    {
        internal double x;
        internal double y;

        internal double red;

        internal double green;

        internal double blue;
    }
}
