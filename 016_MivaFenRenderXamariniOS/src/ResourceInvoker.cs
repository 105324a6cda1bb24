/*
 * Holds a ushort lookup table and returns the entry for a given index, or zero when the index is
 * above parentQuery.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ResourceInvoker
    {

        internal uint sessionCount;

        internal ushort[] activePath;

        internal ushort[] filterInitialized;

        internal uint parentQuery;

        public ResourceInvoker()
        {
        }

        internal ushort EnableToolbar(ushort sessionCount)
        {
            ushort a = 0;

            // An index equal to parentQuery is still read, so the table needs at least parentQuery
            // + 1 entries.
            if (sessionCount <= this.parentQuery)
            {
                a = this.filterInitialized[sessionCount];
            }

            return a;
        }
    }
}
