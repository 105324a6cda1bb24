/*
 * Holds two integers as a mutable pair in the fields first and second.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class IntPair {

        internal int first;
        internal int second;

        internal IntPair(int first, int second) {
            this.first = first;
            this.second = second;
        }
    }
}
