/*
 * Holds a set of mutable numeric fields and double arrays with no behaviour of its own; other code
 * reads and writes them directly.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    #region Class BitmapContext

    internal class BitmapContext
    {
        #region Fields

        internal double[] messageCache;
        internal double[] fontList;
        internal double[] containerCount;
        internal double[] currentAddress;
        internal double uriHandle;
        internal int dataCache;
        internal int addressHandle;
        internal int nextSyncObject;
        internal int cancelLength;
        internal double[] currentLine;
        internal double[] urlHeader;
        internal double wrapperCount;
        internal double pathHandle;
        internal int versionID;
        internal int uriDisposed;
        internal double previousSyncObject;
        internal int parentAddress;
        internal uint reasonHandle;
        internal int reasonToken;
        internal int lineHeader;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every array field null and every number at zero, so any code that indexes the
        /// arrays must assign them first.
        /// </summary>
        internal BitmapContext()
        {
        }

        #endregion
    }
    #endregion
}
