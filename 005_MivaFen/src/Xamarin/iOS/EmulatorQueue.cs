/*
 * Holds one static table of signed short values. It is created once when the type initializes and
 * is shared by every caller; instances of the class hold no state.
 */
namespace MivaFen.Xamarin.iOS
{
    class EmulatorQueue
    {
        public EmulatorQueue()
        {
        }

        /// <summary>
        /// Any code in the assembly can replace this array or change its entries, and every reader
        /// then sees the change.
        /// </summary>
        internal static short[] previousOutput = new short[]{ 0, 0, 0, 0, 1, -1, 0, 0, 2, 0, -2, 0, 0, 0, 0, 2, 0, -2, 0, 0, 0, 0, 0, 16, 0, 0, 0, -16, 0, 0, 1, -1, 0, 0, 0, 1, -1, 0, 0, 0, 0, 1, -1, 0, 3, 3, 3, -3, -3, -3, 0, 0, 0, 2016, 0, 0, 0, 0, 0, 2527, 1923, 1914, 1918, 0, 2250, 0, 0, 0, 0, 0, 0, 138, 0, 7, 0, 0, -7, 0, 0, 0, 1, -1, 1, -1, -1, 1, -1, 0, 1824, 0, 0, 0, 0, 0, 2104, 0, 2108, 2106, 0, 2106, 1316, 0, 0, 0, 0, 1, -1, 1, -1, -138, 0, 0, 1, -1, 8, 8, 8, 0, 7, 7, 0, 0, -8, -8, -8, -7, -7, 0, 1, -1, 0, 2, -1316, 1, -1, 0, -1, 1, -1, 1, -1, 3, 1, -1, -3, 1, -1, 1, -1, 0, 0, -1914, -1918, 0, 0, -1923, -1824, 0, 0, 0, 0, -2016, 0, 0, 1, -1, 0, 1, 0, 0, -2104, 0, 0, 0, 0, -2106, -2108, -2106, 0, 0, 1, -1, -2250, 0, 0, 0, -2527, 0, 0, -2, 0, 1, -1, 0, 1, -1 };
    }
}
