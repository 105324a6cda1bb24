/*
 * Six integer constants, valued 1 down to -4, named like MenuItemList's constructor fields.
 */
namespace MivaFen.Uwp
{
    internal class ConnectionInfo
    {
        internal const int list = 1;
        internal const int verticalLength = 0;
        internal const int horizontalSplit = -1;
        internal const int verticalSplit = -2;
        internal const int destination = -3;
        internal const int destination2 = -4;
    }
}
