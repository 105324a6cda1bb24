/*
 * Groups integer constants that the compiler substitutes as literal values wherever they are used.
 */
namespace MivaFen.Uwp
{
    internal static class ServerTable
    {
        internal const int versionID = 15;
        /// <summary>
        /// Equals versionID, so the two cannot be told apart by value.
        /// </summary>
        internal const int lastData = 15;
        internal const int colorInitialized = 0;
        internal const int reasonHeader = 1;
        internal const int currentData = 2;
        internal const int pathInstance = -2;
        internal const int firstOptions = -3;
        internal const int userDataAvailable = -5;
        internal const int childContainer = 16384;
        internal const int variable = 1024;
    }
}
