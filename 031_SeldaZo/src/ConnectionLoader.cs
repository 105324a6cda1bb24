/*
 * Holds integer, double and float constants in one class; nothing here computes, so each value
 * matters only where other code reads it.
 */
namespace SeldaZo
{
    internal class ConnectionLoader
    {
        internal const int previousName = -1048576;
        internal const int nextLog = 1048576;
        internal const double versionList = 2.220446049250313e-16;
        internal const double lockAvailable = 1.4142135623730951;
        internal const int lockInstance = 32;
        internal const float rootValues = 3.1415927f;
        internal const int outputLength = 17;
        internal const int wrapperMap = 15;
        internal const int outputDisposed = 256;
        internal const int fontCollection = 8;
        internal const int queryInitialized = 256;
        /// <summary>
        /// keywordsSet is one less than queryInitialized, just as idList is one less than
        /// currentNode.
        /// </summary>
        internal const int keywordsSet = 255;
        internal const int colorEnabled = 12;
        internal const int currentNode = 4096;
        internal const int idList = 4095;
    }
}
