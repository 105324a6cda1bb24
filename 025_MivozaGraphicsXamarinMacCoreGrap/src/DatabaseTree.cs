/*
 * Holds one vertex decoded by ProcessInvoker: x and y after the matrix, then red, green and blue
 * from 0 to 1.
 */
#pragma warning disable 1591

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    class DatabaseTree
    {
        internal double fontHeader;
        internal double reasonPosition;
        internal double messageToken;
        internal double outputHeader;
        internal double dataList;
    }
}
