/*
 * Declares integer constants numbered 0 through 8. filterCache and wrapperCache both equal 3, so
 * the two cannot be told apart by value.
 */
namespace MivaFen.Uwp
{
    internal class AssemblyConverter
    {
        internal const int captionPosition = 0;

        internal const int syncObject = 1;

        internal const int nextTimer = 2;

        internal const int filterCache = 3;

        internal const int wrapperCache = 3;

        internal const int uriList = 4;

        internal const int activeQuery = 5;

        internal const int currentOutput = 6;

        internal const int versionInstance = 7;

        internal const int lastHandler = 8;
    }
}
