/*
 * Orders LineTable instances by ascending outputInstance, returning -1, 1 or 0, so it can be
 * passed to list sorting or any other IComparer consumer.
 */
using System.Collections.Generic;
namespace MivaFen.View.Xamarin.Android
{
    class MemorySerializer : System.Collections.Generic.IComparer<LineTable>
    {
        public MemorySerializer() { }
        public int Compare(LineTable x, LineTable y)
        {
            if (x.outputInstance < y.outputInstance)
            {
                return -1;
            }
            else if (x.outputInstance > y.outputInstance)
            {
                return 1;
            }
            return 0;
        }
    }
}
