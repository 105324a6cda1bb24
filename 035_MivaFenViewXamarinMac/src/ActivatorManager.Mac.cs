/*
 * Holds two integers that are set once by the constructor and can then be read and written
 * directly by any code in the assembly.
 */
namespace MivaFen.View.Xamarin.Mac
{
    sealed class ActivatorManager
    {
        #region Constructors

        internal ActivatorManager(int nextData, int pathCache)
        {
            this.nextData = nextData;
            this.pathCache = pathCache;
        }
        #endregion

        #region Fields

        internal int nextData;
        internal int pathCache;
        #endregion
    }
}
