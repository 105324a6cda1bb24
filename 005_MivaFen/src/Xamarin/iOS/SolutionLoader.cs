/*
 * State for the chunked parser in BitmapConverter: the buffer with its capacity, read offset and
 * write offset, the current parse state, the header flag byte and value, the parsed segments with
 * their count and next data index, and four WindowCollection slots.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal class SolutionLoader
    {
        internal GroupTable sessionCount;
        internal SolutionLoader activePath;
        internal byte[] filterInitialized;
        internal int parentQuery;
        internal uint optionsCollection;
        internal uint parentFilter;
        internal MenuItemType logToken;
        internal byte urlSet;
        internal int lastNames;
        internal int wrapper;
        internal List<MemoryCollection> nextPropStore;
        internal int colorToken;
        internal int previousGenerator;
        internal int propStoreHandle;
        internal int childLine;
        internal List<WindowCollection> managerList;
    }
}
