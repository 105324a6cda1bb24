/*
 * Defines two sets of bit-flag constants; in each set the last constant ORs others together, so
 * one mask tests for any of them.
 */
namespace MivaFen.Win
{
    internal class ConditionProvider
    {
        internal const int lastFont = 1 << 1;
        internal const int lastPath = 1 << 2;
        internal const int wrapperCount = 1 << 3;
        internal const int propStoreHeader = 1 << 4;
        internal const int handlerHandle = 1 << 5;
        internal const int wrapperMap = 1 << 6;
        /// <summary>
        /// Combines bits 4 through 6, giving 0x70.
        /// </summary>
        internal const int rootUrl = propStoreHeader | handlerHandle | wrapperMap;
    }

    internal class BuilderStream
    {
        internal const int lastFont = 1 << 0;
        internal const int lastPath = 1 << 1;
        internal const int wrapperCount = 1 << 2;
        internal const int propStoreHeader = lastFont | lastPath | wrapperCount;
    }
}
