/*
 * Holds three numbers and a link to another VectorLoader, which the constructor leaves null.
 */
namespace MivaFen.Render.Mono
{
    class VectorLoader
    {

        internal int parentUserData;

        internal double urlEnabled;

        internal double categoryHeader;

        internal VectorLoader propStoreHeader;

        /// <summary>
        /// The constructor
        /// </summary>
        internal VectorLoader(double parentUserData, double urlEnabled, int categoryHeader)
        {
            // Arguments cross over: the int third argument fills parentUserData, the first double
            // fills urlEnabled, the second fills categoryHeader.
            this.parentUserData = categoryHeader;
            this.urlEnabled = parentUserData;
            this.categoryHeader = urlEnabled;
        }
    }
}
