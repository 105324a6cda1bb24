/*
 * Six named integer constants, descending from 1 to -4, with no other members or logic.
 */
namespace MivaFen.Wpf
{
    internal class BookmarkFactory
    {
        internal const int handlerHeader = 1;

        internal const int timerID = 0;

        internal const int uriMap = -1;

        internal const int reasonHeader = -2;

        internal const int messageToken = -3;

        internal const int firstVersion = -4;
    }
}
