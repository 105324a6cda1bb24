/*
 * Groups three int constants, reasonSet, wrapperSet and queryID, valued 0, 1 and 2.
 */
namespace MivaFen.Win
{
    internal class DatabaseCollection
    {
        internal const int reasonSet = 0;

        internal const int wrapperSet = 1;

        internal const int queryID = 2;
    }
}
