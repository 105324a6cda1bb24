using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{

    /// <summary>
    ///  Implements IComparer for sorting PageViewInfo objects by order.
    /// </summary>
    internal class PageViewInfoComparer : IComparer<PageViewInfo>
    {
        /// <summary>
        /// Compares pages by order.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(PageViewInfo x, PageViewInfo y)
        {
            // Explicit comparisons are used instead of subtraction so large order values of
            // opposite sign cannot overflow.
            if (x.order < y.order)
            {
                return -1;
            }
            if (x.order > y.order)
            {
                return 1;
            }
            return 0;
        }
    }
}
