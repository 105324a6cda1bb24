/*
 * Holds two mutable integer fields so a pair of values can travel as one object.
 */
namespace MivaFen.View.Xamarin.Mac
{
    internal class IntegerPair
    {
        internal int first;
        internal int second;

        internal IntegerPair(int first, int second)
        {
            this.first = first;
            this.second = second;
        }
    }
}
