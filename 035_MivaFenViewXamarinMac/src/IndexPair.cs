/*
 * Holds two mutable integers, First and Second, which the constructor sets together.
 */
namespace MivaFen.View.Xamarin.Mac
{
    class IndexPair
    {
        internal int First;
        internal int Second;

        internal IndexPair(int first, int second)
        {
            this.First = first;
            this.Second = second;
        }
    }
}
