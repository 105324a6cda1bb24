/*
 * Pooled path vertex record: an integer command flag, x and y coordinates, and a link to a
 * following record; the constructor fills the first three.
 */
namespace MivaFen.Render.Mono
{
    internal class AssemblyStack
    {

        #region Internal Fields

        internal int categoryList;

        internal double parentValues;

        internal double nodeCache;

        internal AssemblyStack variableID;

        #endregion

        #region Internal Constructors

        internal AssemblyStack(double x, double y, int flags)
        {
            categoryList = flags;
            parentValues = x;
            nodeCache = y;
        }

        #endregion
    }
}
