/*
 * Internal enum of five members numbered consecutively from zero to four.
 */
namespace MivaFen.View.Wpf
{
    internal enum ActionLoader
    {
        handlerHeader = 0,
        timerID = 1,
        uriMap = 2,
        reasonHeader = 3,
        messageToken = 4
    }
}
