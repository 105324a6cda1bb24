/*
 * Base for curve tables of rootContainer doubles. EnableMenu picks the subclass from the
 * MenuEventArgs entry count, and RebuildToolbar reads one entry of the finished table.
 */
using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal abstract class StubOptions : GroupInvoker
    {
        #region Instance Fields
        
        internal double[] outputList;
        #endregion
        
        #region Constructors
        protected internal StubOptions(MenuEventArgs versionCache, int rootContainer) : base(versionCache, rootContainer)
        {
            outputList = new double[rootContainer];
        }
        #endregion
        
        #region Static Methods
        internal static StubOptions EnableMenu(MenuEventArgs versionCache, int rootContainer)
        {
            // A count of exactly 1 is read as a single exponent, so FunctionEditor builds a power
            // curve; any other count goes to CommandSettings interpolation.
            if (versionCache.rootContainer == 1)
                return new FunctionEditor(versionCache, rootContainer);
            else
                return new CommandSettings(versionCache, rootContainer);
        }
        #endregion
        
        #region Instance Methods
        /// <summary>
        /// A plain array index, so valid inputs are 0 to rootContainer − 1.
        /// </summary>
        internal double RebuildToolbar(int versionCache)
        {
            return outputList[versionCache];
        }
        #endregion
    }
}
