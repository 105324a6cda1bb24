/*
 * A small record of two ushort values, a PageEventArgs reference and a further ushort, with the
 * sum of the first two exposed as EnableMenu and a static comparison on the first value. Only the
 * constructor and the property setters change the fields.
 */
namespace MivaFen.Xamarin.Android
{
    class Network
    {
        #region Private Fields

        private ushort versionCache;

        private ushort rootContainer;

        private PageEventArgs containerCache;

        private ushort cancelEnabled;

        #endregion

        #region Constructors

        internal Network()
        {
        
        }

        internal Network(ushort versionCache, ushort rootContainer, PageEventArgs containerCache, ushort cancelEnabled)
        {
            this.versionCache = versionCache;
            this.rootContainer = rootContainer;
            this.containerCache = containerCache;
            this.cancelEnabled = cancelEnabled;
        }

        #endregion

        #region Properties

        internal ushort QuoteSolution
        {
            get { return versionCache; }
            set { versionCache = value; }
        }

        internal ushort ExtractDisk
        {
            get { return rootContainer; }
            set { rootContainer = value; }
        }

        internal ushort EnableMenu
        {
            // Computed on each read; the cast wraps, so 65535 + 1 gives 0.
            get { return (ushort)(versionCache + rootContainer); }
        }

        internal PageEventArgs RebuildToolbar
        {
            get { return containerCache; }
            set { containerCache = value; }
        }

        internal ushort NavigateRegistry
        {
            get { return cancelEnabled; }
            set { cancelEnabled = value; }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Both values widen to int, so the subtraction cannot overflow: 3 and 10 give -7, ordering
        /// by QuoteSolution ascending. A null argument throws.
        /// </summary>
        internal static int RemoveStream(Network versionCache, Network rootContainer)
        {
            return versionCache.QuoteSolution - rootContainer.QuoteSolution;
        }

        #endregion
    }
}
