/*
 * Holds static lookup data and has no behaviour. Two string arrays are built once, when the class
 * is first initialized, by passing integer arguments to ProcessAttribute.JoinLine. A set of
 * integer constants sits beside them. Nothing here reads or checks these values; callers use them
 * by index or by name.
 */
namespace MivaFen.Win
{
    internal class ControlFactory
    {
        /// <summary>
        /// Twenty-five entries whose JoinLine arguments run from 82661 to 82877 in steps of nine,
        /// so the first entry passes 82661, the second 82670 and the last 82661 + 24 × 9 = 82877.
        /// </summary>
        internal static string[] colorToken = new string[]
        {
            ProcessAttribute.JoinLine(82661),
            ProcessAttribute.JoinLine(82670),
            ProcessAttribute.JoinLine(82679),
            ProcessAttribute.JoinLine(82688),
            ProcessAttribute.JoinLine(82697),
            ProcessAttribute.JoinLine(82706),
            ProcessAttribute.JoinLine(82715),
            ProcessAttribute.JoinLine(82724),
            ProcessAttribute.JoinLine(82733),
            ProcessAttribute.JoinLine(82742),
            ProcessAttribute.JoinLine(82751),
            ProcessAttribute.JoinLine(82760),
            ProcessAttribute.JoinLine(82769),
            ProcessAttribute.JoinLine(82778),
            ProcessAttribute.JoinLine(82787),
            ProcessAttribute.JoinLine(82796),
            ProcessAttribute.JoinLine(82805),
            ProcessAttribute.JoinLine(82814),
            ProcessAttribute.JoinLine(82823),
            ProcessAttribute.JoinLine(82832),
            ProcessAttribute.JoinLine(82841),
            ProcessAttribute.JoinLine(82850),
            ProcessAttribute.JoinLine(82859),
            ProcessAttribute.JoinLine(82868),
            ProcessAttribute.JoinLine(82877)
        };

        /// <summary>
        /// Also twenty-five entries. Its first two come from the same JoinLine arguments as the
        /// first two of colorToken, and the rest use arguments with no fixed step, including 31681
        /// and 12418 out of order with the others.
        /// </summary>
        internal static string[] nodeSet = new string[]
        {
            ProcessAttribute.JoinLine(82661),
            ProcessAttribute.JoinLine(82670),
            ProcessAttribute.JoinLine(31681),
            ProcessAttribute.JoinLine(82886),
            ProcessAttribute.JoinLine(82891),
            ProcessAttribute.JoinLine(82894),
            ProcessAttribute.JoinLine(82899),
            ProcessAttribute.JoinLine(82904),
            ProcessAttribute.JoinLine(82909),
            ProcessAttribute.JoinLine(82914),
            ProcessAttribute.JoinLine(12418),
            ProcessAttribute.JoinLine(82919),
            ProcessAttribute.JoinLine(82922),
            ProcessAttribute.JoinLine(82927),
            ProcessAttribute.JoinLine(82932),
            ProcessAttribute.JoinLine(82939),
            ProcessAttribute.JoinLine(82944),
            ProcessAttribute.JoinLine(82951),
            ProcessAttribute.JoinLine(82958),
            ProcessAttribute.JoinLine(82965),
            ProcessAttribute.JoinLine(82972),
            ProcessAttribute.JoinLine(82979),
            ProcessAttribute.JoinLine(82986),
            ProcessAttribute.JoinLine(82993),
            ProcessAttribute.JoinLine(83000)
        };

        /// <summary>
        /// reasonSet and queryID share the value -1; the remaining constants are plain positive
        /// integers used as given.
        /// </summary>
        internal const int reasonSet = -1;
        internal const int wrapperSet = 63;
        internal const int queryID = -1;
        internal const int containerHeader = 61;
        internal const int valuesSet = 125;
        internal const int dataPosition = 8205;
        internal const int messageMap = 8204;
    }
}
