/*
 * Holds three integer constants with the values 0, 1 and 2.
 */
namespace MivaFen.Win
{
    internal class PageFactory
    {
        internal const int activeMessage = 0;

        internal const int nextReason = 1;

        internal const int activeLock = 2;
    }
}
