/*
 * A mutable pair of integers, kept in two fields that the constructor sets.
 */
namespace MivaFen.View.Xamarin.Mac
{
    internal class IntPair
    {
        internal int first;
        internal int second;

        internal IntPair(int first, int second)
        {
            this.first = first;
            this.second = second;
        }
    }
}
