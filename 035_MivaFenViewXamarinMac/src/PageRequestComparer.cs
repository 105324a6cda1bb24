using System.Collections.Generic;
using System.Collections;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Compares page render requests by their request time.
    /// </summary>
    internal class PageRequestComparer : IComparer<PageRenderRequest>
    {
        /// <summary>
        /// Initializes an instance of <see cref="PageRequestComparer"/> class.
        /// </summary>
        public PageRequestComparer() { }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>A signed number indicating the relative values of x and y.</returns>
        public int Compare(PageRenderRequest x, PageRenderRequest y)
        {
            // Older requests sort first. Requests with equal times compare as 0, so a sort leaves
            // their order unspecified.
            if (x.requestTime < y.requestTime)
            {
                return -1;
            }
            else if (x.requestTime > y.requestTime)
            {
                return 1;
            }

            return 0;
        }
    }
}
