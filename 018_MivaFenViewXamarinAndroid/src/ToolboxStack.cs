/*
 * Orders SelectionInvoker instances by ascending nameCount; equal values compare as equal.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    class ToolboxStack : IComparer<SelectionInvoker >
    {
        public int Compare(SelectionInvoker  x, SelectionInvoker  y)
        {
            if (x.nameCount < y.nameCount) return -1;
            if (x.nameCount > y.nameCount) return 1;
            return 0;
        }
    }
}
