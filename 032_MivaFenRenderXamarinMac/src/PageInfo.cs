/*
 * Holds one decoded vertex: an x and y position, then red, green and blue in 0..1.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class PageInfo
    {
        internal double fontHeader;
        internal double reasonPosition;
        internal double messageToken;
        internal double outputHeader;
        internal double dataList;
    }
}
