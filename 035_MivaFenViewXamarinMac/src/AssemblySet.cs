/*
 * Orders FunctionTable objects by ascending sortLevel, and equal levels compare as zero.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System.Collections.Generic;

    internal class AssemblySet : IComparer<FunctionTable>
    {
        public int Compare(FunctionTable x, FunctionTable y)
        {
            if (x.sortLevel < y.sortLevel)
            {
                return -1;
            }
            else if (x.sortLevel > y.sortLevel)
            {
                return 1;
            }

            return 0;
        }
    }
}
