/*
 * Fills the inherited double table with a pure power curve. Its exponent is the first
 * MenuEventArgs entry divided by 256.
 */
using System;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class FunctionEditor : StubOptions
    {
        #region Instance Fields
        /// <summary>
        /// Starts at −1 and is always replaced in the constructor by the exponent read from the
        /// table.
        /// </summary>
        internal double activeCancel = - 1;
        
        #endregion
        
        #region Constructors
        internal FunctionEditor(MenuEventArgs versionCache, int rootContainer) : base(versionCache, rootContainer)
        {
            activeCancel = MenuEventArgs.FindForm(versionCache.EnableSymbol(0));
            for (int versionCache_i = 0; versionCache_i < rootContainer; versionCache_i++)
            {
                // E.g. entry 512 gives exponent 2, so three points come out as 0, 0.25 and 1.
                outputList[versionCache_i] = (float)Math.Pow((versionCache_i / (float)(rootContainer - 1)), activeCancel);
            }
        }
        #endregion
    }
}
