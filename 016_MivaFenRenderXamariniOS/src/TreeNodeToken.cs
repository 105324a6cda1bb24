namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// A run of covered pixels on a scan line.
    /// </summary>
    internal class TreeNodeToken
    {
        /// <summary>
        /// Absolute start x, length, and buffer-relative start.
        /// </summary>
        internal int activeValues;
        internal int urlDisposed;
        internal int keywordsMap;

        public TreeNodeToken()
        {
        }
    }
}
