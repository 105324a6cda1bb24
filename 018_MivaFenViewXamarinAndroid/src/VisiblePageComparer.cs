/*
 * Orders visible pages by ascending sortOrder and treats equal values as ties.
 */
using System.Collections.Generic;
using MivaFen.View.Xamarin.Android;

namespace MivaFen.View.Xamarin.Android {
    internal class VisiblePageComparer : IComparer<VisiblePage> {

        public int Compare(VisiblePage x, VisiblePage y) {
            if (x.sortOrder < y.sortOrder) { return -1; }
            if (x.sortOrder > y.sortOrder) { return 1; }
            return 0;
        }
    }
}
