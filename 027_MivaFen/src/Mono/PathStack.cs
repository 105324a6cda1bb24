/*
 * Groups nine ushort constants numbered 1 through 9; as compile-time constants their values are
 * embedded at each use, and the class holds no state.
 */
namespace MivaFen.Mono
{
    internal class PathStack
    {
        internal const ushort rootManager = 1;

        internal const ushort fontHeader = 2;

        internal const ushort fontList = 3;

        internal const ushort lastHandler = 4;

        internal const ushort colorSet = 5;

        internal const ushort activeTimer = 6;

        internal const ushort dataCollection = 7;

        internal const ushort nodeDisposed = 8;

        internal const ushort cancelCollection = 9;
    }
}
