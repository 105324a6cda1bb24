/*
 * Keeps a reusable chain of ResourceResolver nodes behind a sentinel. AllocateDirectory hands out
 * the node after the cursor, either refilling an existing node or linking a new one, and advances
 * the cursor. ResolveCommand rewinds to the sentinel so the next pass reuses nodes without
 * allocating, and ChangeDatabase starts a fresh chain.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class FileStream
    {
        private ResourceResolver second;
        private ResourceResolver sorting;

        internal FileStream()
        {
            this.ChangeDatabase();
        }

        internal ResourceResolver AllocateDirectory(double scanStart, double clipStart, int increment)
        {
            var n = this.sorting.userDataEnabled;

            if (n == null)
            {
                n = new ResourceResolver(scanStart, clipStart, increment);
                this.sorting.userDataEnabled = n;
            }
            else
            {
                n.syncObjectCollection = scanStart;
                n.nodeInitialized = clipStart;
                n.categoryToken = increment;
            }

            this.sorting = this.sorting.userDataEnabled;

            return n;
        }

        internal void ResolveCommand()
        {
            this.sorting = this.second;
        }

        internal void ChangeDatabase()
        {
            this.sorting = this.second = new ResourceResolver(0d, 0d, 0);
        }
    }
}
