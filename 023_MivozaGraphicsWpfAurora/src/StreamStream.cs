using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Defines version information.
    /// </summary>
    internal class StreamStream
    {
        #region Private Constants

        /// <summary>
        /// Kept equal to the short version constant below. Change both together when the version
        /// moves.
        /// </summary>
        private const string shortVersion = "14.0.6";

        #endregion

        #region Internal Constants

        /// <summary>
        /// MivaFen Render version information.
        /// </summary>
        internal const string filterEnabled = "14.0.6.0";

        /// <summary>
        /// MivaFen Render short version information.
        /// </summary>
        internal const string rootReason = "14.0.6";

        #endregion
    }
}
