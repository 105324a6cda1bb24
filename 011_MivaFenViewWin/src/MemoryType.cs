/*
 * Five named integer values, numbered 0 to 4 in declaration order.
 */
namespace MivaFen.View.Win
{
    internal enum MemoryType
    {
        #region Numbered

        reasonSet = 0,

        wrapperSet = 1,

        queryID = 2,

        containerHeader = 3,

        valuesSet = 4

        #endregion
    }
}
