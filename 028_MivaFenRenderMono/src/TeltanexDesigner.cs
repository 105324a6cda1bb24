/*
 * Groups shared compile-time constants, which the compiler copies into each place that uses them.
 * The value that is float is the only one of that type; the others are int or double.
 */
namespace MivaFen.Render.Mono
{
    internal class TeltanexDesigner
    {
        #region fields
        /// <summary>
        /// The negative of previousSyncObject.
        /// </summary>
        internal const int optionsCache = -1048576;
        internal const int previousSyncObject = 1048576;
        internal const double lineCache = 2.2204460492503131E-16;
        internal const double currentLog = 1.4142135623730951;
        internal const int reasonHeader = 32;
        internal const float versionDisposed = 3.14159274f;
        internal const int colorHandle = 17;
        internal const int uriPosition = 15;
        internal const int handlerID = 256;
        internal const int namesPosition = 8;
        /// <summary>
        /// Equals handlerID. categoryPosition below is this value minus one.
        /// </summary>
        internal const int messageList = 256;
        internal const int categoryPosition = 255;
        internal const int managerHandle = 12;
        internal const int activeName = 4096;
        /// <summary>
        /// One less than activeName.
        /// </summary>
        internal const int optionsEnabled = 4095;
        #endregion
    }
}
