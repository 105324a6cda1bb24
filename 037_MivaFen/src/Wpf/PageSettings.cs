/*
 * Chunk-type codes that ProcessResolver compares with each 32-bit chunk type it reads.
 */
namespace MivaFen.Wpf
{
    class PageSettings
    {
        internal const int handlerHeader = 1229472850;
        internal const int timerID = 1347179589;
        internal const int uriMap = 1229209940;

        internal const int reasonHeader = 1229278788;
        internal const int messageToken = 1951551059;
    }
}
