/*
 * Plain mutable pair of integer x and y coordinates.
 */
namespace MivaFen.View.Xamarin.Mac
{
    internal class IntPoint
    {
        internal int x;

        internal int y;

        internal IntPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
