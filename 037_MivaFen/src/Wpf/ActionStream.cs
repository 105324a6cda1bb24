/*
 * Defines ten integer constants in one static class: generator and currentManager both equal 15,
 * parentAddress is 0, three are negative, and two are large positive values.
 */
using System;

namespace MivaFen.Wpf
{
    internal static class ActionStream
    {
        internal const Int32 generator = 15;
        internal const Int32 currentManager = 15;
        internal const Int32 parentAddress = 0;
        internal const Int32 syncObjectLength = 1;
        internal const Int32 childName = 2;
        internal const Int32 keywordsHandle = -2;
        internal const Int32 rootGenerator = -3;
        internal const Int32 nodeInstance = -5;
        internal const Int32 syncObjectList = 16384;
        internal const Int32 wrapperCount = 1024;
    }
}
