/*
 * One shading vertex: matrix-transformed x and y, then red, green, blue from 0 to 1.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    class ActionType
    {
        internal double filterInstance;
        internal double queryList;
        internal double lastReason;
        internal double firstGenerator;
        internal double currentWrapper;
    }
}
