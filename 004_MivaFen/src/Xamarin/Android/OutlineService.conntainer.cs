/*
 * Holds jagged int and double arrays, left null by the empty constructor, plus one static value
 * shared by all instances.
 */
namespace MivaFen.Xamarin.Android
{
    internal class OutlineService
    {
        internal static readonly int versionCache;

        internal int[][] currentHandler;

        internal double[][] activeTimer;

        public OutlineService()
        {
        }

        /// <summary>
        /// Reads the static versionCache, so every instance returns the same value.
        /// </summary>
        internal int ReduceOutline
        {
            get { return versionCache; }
        }
    }
}
