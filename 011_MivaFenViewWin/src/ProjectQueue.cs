/*
 * Orders XmlFileService objects by ascending mflgIncluded, and equal values compare as 0. It is
 * suitable for sorting with List.Sort or similar IComparer consumers.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class ProjectQueue : IComparer<XmlFileService>
    {
        #region IComparer<XmlFileService> Members

        public int Compare(XmlFileService x, XmlFileService y)
        {
            if (x.mflgIncluded < y.mflgIncluded)
            {
                return -1;
            }

            if (x.mflgIncluded > y.mflgIncluded)
            {
                return 1;
            }

            return 0;
        }

        #endregion
    }
}
