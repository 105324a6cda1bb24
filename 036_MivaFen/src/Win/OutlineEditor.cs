/*
 * Collection of StoreInvoker items whose NavigateComponent property sums each item's
 * RemoveComponent, giving 0 for an empty collection.
 */
using System.Collections.ObjectModel;
namespace MivaFen.Win
{
    internal class OutlineEditor:Collection<StoreInvoker>
    {
        internal OutlineEditor()
        {
        }
        internal double NavigateComponent
        {
            get
            {
                double total = 0d;
                for(int index = 0; index < Count; index++)
                {
                    // The sum is recomputed on every get; nothing is cached.
                    total += base[index].RemoveComponent;
                }
                return total;
            }
        }
    }
}
