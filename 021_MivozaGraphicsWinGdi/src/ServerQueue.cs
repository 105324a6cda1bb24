namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// The <see cref="ServerQueue"/> class.
    /// </summary>
    internal class ServerQueue
    {
        /// <summary>
        /// The last font value.
        /// </summary>
        internal double lastFont;
        /// <summary>
        /// The last path value.
        /// </summary>
        internal double lastPath;
        /// <summary>
        /// The wrapper count value.
        /// </summary>
        internal double wrapperCount;
        /// <summary>
        /// The prop store header.
        /// </summary>
        internal double propStoreHeader;
        /// <summary>
        /// The handler handle value.
        /// </summary>
        internal double handlerHandle;
    }
}
