/*
 * Orders DirectoryService objects by generatorDisposed, smallest first; equal values compare as 0
 * and may end up in any order.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class StoreConverter : IComparer<DirectoryService>
    {
        public int Compare(DirectoryService x, DirectoryService y)
        {
            if (x.generatorDisposed < y.generatorDisposed)
                return -1;
            if (x.generatorDisposed > y.generatorDisposed)
                return 1;
            return 0;
        }
    }
}
