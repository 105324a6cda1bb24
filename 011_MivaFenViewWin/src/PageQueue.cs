/*
 * Holds two integers: the first constructor argument goes into filterHandle and the second into
 * dataInstance.
 */
namespace MivaFen.View.Win
{
    internal class PageQueue
    {
        internal int dataInstance;
        internal int filterHandle;

        internal PageQueue(int first, int second)
        {
            this.filterHandle = first;
            this.dataInstance = second;
        }
    }
}
