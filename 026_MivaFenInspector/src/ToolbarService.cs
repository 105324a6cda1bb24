/*
 * Public-field record whose reasonMap tests two differences. When propStoreAvailable differs from
 * mt, it returns whether previousId minus childGenerator equals a ToggleSolution value; otherwise
 * it returns a ToggleSolution value compared to zero.
 */
using System;

namespace MivaFen.Inspector
{
    class ToolbarService
    {
        public int mt;
        public int childGenerator;
        public int propStoreAvailable;
        public int previousId;
        public UInt32 outputMap;
        public WindowDictionary[] optionsMap;
        public UInt32 lastUri;
        public int cancelPosition;
        public float managerSet;

        public ToolbarService() { }
        
        public bool reasonMap()
        {
            // For example, with mt 2 and propStoreAvailable 5, the result depends on previousId
            // minus childGenerator. Int subtraction wraps on overflow instead of throwing, unless
            // compiled as checked.
            if ((propStoreAvailable - mt != 0))
                return (previousId - childGenerator == AssemblyTypePageScope.ToggleSolution(2486155));

            return (AssemblyTypePageScope.ToggleSolution(2486159) != 0);
        }

    }
}
