/*
 * Orders PageDisplayPosition objects by ascending SortIndex, so a sort with this comparer puts
 * lower indexes first. Equal indexes compare as 0, and all other fields are ignored.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    internal class PageDisplayPositionComparer : System.Collections.Generic.IComparer<MivaFen.View.Xamarin.Android.PageDisplayPosition>
    {
        public int Compare(MivaFen.View.Xamarin.Android.PageDisplayPosition x, MivaFen.View.Xamarin.Android.PageDisplayPosition y)
        {
            if (x.SortIndex < y.SortIndex) { return -1; }
            else if (x.SortIndex > y.SortIndex) { return 1; }
            else { return 0; }
        }
    }
}
