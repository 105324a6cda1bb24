/*
 * Orders ClientSite objects by their reasonCache value in ascending order, and equal values
 * compare as 0, so it can sort page placements.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    class PageConverter: IComparer<ClientSite>
    {
        #region Methods

        public PageConverter()
        {
        }

        public int Compare(ClientSite x, ClientSite y)
        {
            if (x.reasonCache < y.reasonCache)
            {
                return - 1;
            }
            if (x.reasonCache > y.reasonCache)
            {
                return 1;
            }

            
            return 0;
        }

        #endregion
    }
}
