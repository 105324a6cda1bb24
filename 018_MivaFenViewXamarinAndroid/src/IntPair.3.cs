/*
 * A mutable pair of integers; the constructor sets both public fields, and callers may change them
 * afterwards.
 */
namespace MivaFen.View.Xamarin.Android
{
    internal class IntPair
    {
        internal IntPair(int first, int second)
        {
            this.First = first;
            this.Second = second;
        }

        internal int First;
        internal int Second;
    }
}
