/*
 * Extends ToolbarConverter with an Int32 table that HideDrive reads by index, returning a
 * looked-up fallback for positions outside the accepted range.
 */
using System;


namespace MivaFen.Inspector
{
    internal class ResourceResolver : ToolbarConverter
    {
        #region Fields

        private Int32[] wrapperAvailable;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// All eleven arguments go unchanged to ToolbarConverter; the table is allocated at a
        /// looked-up length with every entry starting at 0.
        /// </summary>
        internal ResourceResolver(String reasonMap, Double childGenerator, Double propStoreAvailable, Double previousId, Double outputMap, Double optionsMap, Double lastUri, Double cancelPosition, Double managerSet, Double pathCollection, Double[] userDataAvailable) : base(reasonMap, childGenerator, propStoreAvailable, previousId, outputMap, optionsMap, lastUri, cancelPosition, managerSet, pathCollection, userDataAvailable)
        {
            this.wrapperAvailable = new Int32[AssemblyTypePageScope.ToggleSolution(1332065)];
        }

        #endregion Constructors

        #region Internal members

        /// <summary>
        /// Exposes the array itself, so callers can change entries in place; assigning null makes
        /// HideDrive throw NullReferenceException for indices that reach the length test.
        /// </summary>
        internal Int32[] IncreaseNetwork
        {
            get
            {
                return wrapperAvailable;
            }
            set
            {
                wrapperAvailable = value;
            }
        }

        internal override Int32 HideDrive(Int32 reasonMap)
        {
            Int32 value = AssemblyTypePageScope.ToggleSolution(1332053);

            // Indices below a looked-up lower limit are decided by a looked-up flag instead of the
            // array length; all others must be under the length, so an index equal to the length
            // gets the fallback.
            if (reasonMap < AssemblyTypePageScope.ToggleSolution(1332057) ? AssemblyTypePageScope.ToggleSolution(1332061) != 0 : reasonMap < wrapperAvailable.Length)
            {
                value = wrapperAvailable[reasonMap];
            }

            return value;
        }

        #endregion Internal members
    }
}
