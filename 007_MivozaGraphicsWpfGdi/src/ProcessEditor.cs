namespace Mivoza.Graphics.Wpf.Gdi
{
    class ProcessEditor
    {
        #region Constants

        /// <summary>
        /// Version strings for this library, kept as constants so they can be embedded at compile
        /// time.
        /// </summary>
        private const string productVersion = "13.2.4";
        internal const string childAddress = "13.2.4.0";
        internal const string nodeList = "13.2.4";

        #endregion
    }
}
