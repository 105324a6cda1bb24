/*
 * Holds one mesh vertex as ConfigOptions fills it: transformed x and y, then red, green and blue
 * in 0..1.
 */
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class DialogSettings
    {
        internal double reasonSet;

        internal double wrapperSet;

        internal double queryID;

        internal double containerHeader;

        internal double valuesSet;
    }
}
