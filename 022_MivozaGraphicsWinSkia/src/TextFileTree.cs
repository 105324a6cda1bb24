/*
 * Holds one shading vertex: nodeCount and colorHeader are x and y, then red, green, blue.
 */
namespace Mivoza.Graphics.Win.Skia
{
    internal class TextFileTree
    {
        internal double nodeCount;
        internal double colorHeader;
        internal double parentPropStore;
        internal double managerCount;
        internal double parentTimer;
        public TextFileTree() { }
    }
}
