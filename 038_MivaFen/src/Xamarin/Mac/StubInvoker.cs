/*
 * Groups integer constants: small signed codes, two equal values of 15, and two single-bit masks.
 */
namespace MivaFen.Xamarin.Mac
{
    internal static class StubInvoker
    {
        internal const int fontHeader = 15;
        /// <summary>
        /// Equals fontHeader, so both constants are 15.
        /// </summary>
        internal const int reasonPosition = fontHeader;
        internal const int messageToken = 0;
        internal const int outputHeader = 1;
        internal const int dataList = 2;
        internal const int nodeCollection = -2;
        internal const int variableList = -3;
        internal const int valuesList = -5;
        internal const int childSession = 0x4000;
        internal const int categoryEnabled = 0x400;
    }
}
