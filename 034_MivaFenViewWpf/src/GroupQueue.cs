/*
 * Pairs two integers, stored as the constructor receives them and exposed as fields with no other
 * logic.
 */
using System.Windows.Controls;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Function;

namespace MivaFen.View.Wpf
{
    #region GroupQueue
    internal class GroupQueue
    {
        internal int cancelList;
        internal int wrapperID;

        internal GroupQueue(int firstValue, int secondValue)
        {
            this.cancelList = firstValue;
            this.wrapperID = secondValue;
        }

    }
    #endregion GroupQueue
}
