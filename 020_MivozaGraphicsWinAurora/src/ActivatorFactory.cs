/*
 * Holds one decoded shading vertex: a matrix-transformed position and red, green, blue fractions.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    class ActivatorFactory
    {
        internal double nodeCount;
        internal double colorHeader;
        internal double parentPropStore;
        internal double managerCount;
        internal double parentTimer;
    }
}
