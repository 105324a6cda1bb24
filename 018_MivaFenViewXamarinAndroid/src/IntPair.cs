namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Holds a pair of integer values.
    /// </summary>
    internal class IntPair
    {
        /// <summary>
        /// Initializes structure.
        /// </summary>
        internal IntPair(int first, int second)
        {
            // Both values are stored as given with no range checks.
            this.first = first;
            this.second = second;
        }

        /// <summary>
        /// Specifies the first value.
        /// </summary>
        internal int first;

        /// <summary>
        /// Specifies the second value.
        /// </summary>
        internal int second;
    }
}
