/*
 * Orders page render contexts by lastAccess ascending, so sorting puts the smallest value first;
 * equal values compare as 0 and null arguments throw.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
    internal class RenderContextComparer : IComparer<PageRenderContext>
    {
        #region Public Methods

        public int Compare(PageRenderContext x, PageRenderContext y)
        {
            if (x.lastAccess < y.lastAccess)
            {
                return -1;
            }
            else if (x.lastAccess > y.lastAccess)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        #endregion Public Methods
    }
}
