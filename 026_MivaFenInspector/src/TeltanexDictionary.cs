/*
 * Mutable record of public counters and arrays. Its one method, reasonMap, makes sure
 * pathCollection is allocated for the size held in wrapperSet, and wrapperAvailable records the
 * size last allocated.
 */
using System;

namespace MivaFen.Inspector
{
    class TeltanexDictionary
    {
        public int nu;
        public int childGenerator;
        public int propStoreAvailable;
        public int previousId;
        public UInt32 outputMap;
        public UInt32 optionsMap;
        public UInt32 lastUri;
        public RegistryHelper[] cancelPosition;
        public UInt32 managerSet;
        public int[] pathCollection;
        public bool userDataAvailable;
        public UInt32 wrapperSet;
        public UInt32 wrapperAvailable;
        public int[] firstGenerator;
        public UInt32 logAvailable;
        public UInt32 filterHandle;
        public UInt32 userData;
        public UInt32 variableCount;
        public int generatorSet;

        public TeltanexDictionary() { }

        public void reasonMap()
        {
            // Allocates when there is no array yet, or when the requested size exceeds the
            // recorded one. For example, with wrapperAvailable 1000, a wrapperSet of 800 keeps the
            // existing array and a wrapperSet of 1200 replaces it. Old contents are not copied.
            if (pathCollection == null || (wrapperSet > wrapperAvailable && !userDataAvailable))
            {
                // The element count is wrapperSet divided by a ToggleSolution value, computed as
                // long because the operands are uint and int; a zero divisor throws
                // DivideByZeroException.
                pathCollection = new int[wrapperSet / AssemblyTypePageScope.ToggleSolution(2489283)];
                wrapperAvailable = wrapperSet;
                userDataAvailable = (AssemblyTypePageScope.ToggleSolution(2489287) != 0);
            }
            else if (wrapperSet > wrapperAvailable)
            {
                pathCollection = new int[wrapperSet / AssemblyTypePageScope.ToggleSolution(2489291)];
                wrapperAvailable = wrapperSet;
                userDataAvailable = (AssemblyTypePageScope.ToggleSolution(2489295) != 0);
            }
        }

    }
}
