namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// One clip-row span: numBytes coverage bytes from coverageStart land at column x0.
    /// </summary>
    internal class IconDictionary
    {
        /// <summary>
        /// First pixel inside.
        /// </summary>
        internal int x0;
        /// <summary>
        /// Number of bytes.
        /// </summary>
        internal int numBytes;
        /// <summary>
        /// Coverage start.
        /// </summary>
        internal int coverageStart;
    }
}
