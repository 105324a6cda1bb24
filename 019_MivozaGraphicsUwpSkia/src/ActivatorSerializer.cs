/*
 * Holds one vertex: transformed x and y, then red, green, blue in 0..1.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ActivatorSerializer
    {
        internal double rootPath;
        internal double activeTimer;
        internal double wrapperMap;
        internal double variableSet;
        internal double idToken;
    }
}
