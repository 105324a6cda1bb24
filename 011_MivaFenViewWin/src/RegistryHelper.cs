/*
 * Orders ReferenceInfo objects by ascending rootQuery, and equal values compare as 0. Both
 * arguments must be non-null, since their fields are read directly.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    class RegistryHelper : IComparer<ReferenceInfo>
    {

        #region IComparer Members

        public int Compare(ReferenceInfo x, ReferenceInfo y)
        {
            if (x.rootQuery < y.rootQuery)
            {
                return -1;
            }
            else if (x.rootQuery > y.rootQuery)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        #endregion
    }
}
