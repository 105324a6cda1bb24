/*
 * Defines five integer constants, 0 through 4, with no behaviour of their own.
 */
namespace MivaFen.Win
{
    class ViewToken
    {
        internal const int lastFont = 0;

        internal const int lastPath = 1;

        internal const int wrapperCount = 2;

        internal const int propStoreHeader = 3;

        internal const int handlerHandle = 4;
    }
}
