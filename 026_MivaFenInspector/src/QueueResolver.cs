/*
 * Stores a code as a TeltanexFactory, adding a fixed offset unless the flag is false, and exposes
 * a masked part of SortEmulator.
 */
namespace MivaFen.Inspector
{
    public class QueueResolver : NetworkAttribute
    {
        internal QueueResolver(int reasonMap, bool childGenerator = true)
        {
            // With the flag set, a value of 5 is stored as the offset plus 5; with it cleared, 5
            // is stored unchanged.
            previousId = (TeltanexFactory) (childGenerator ? AssemblyTypePageScope.ToggleSolution(1410908) + reasonMap : reasonMap);
        }

        internal QueueResolver() : this(AssemblyTypePageScope.ToggleSolution(1410912), AssemblyTypePageScope.ToggleSolution(1410916) != 0)
        {
        }

        internal int EditPage
        {
            get => (int) SortEmulator & AssemblyTypePageScope.ToggleSolution(1410904);
        }
    }
}
