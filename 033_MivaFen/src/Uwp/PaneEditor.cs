/*
 * Named integer constants from 0 to 8, with no state or behaviour of their own.
 */
namespace MivaFen.Uwp
{
    internal class PaneEditor
    {
        internal const int versionID = 0;

        internal const int lastData = 1;

        internal const int colorInitialized = 2;

        internal const int reasonHeader = 3;

        /// <summary>
        /// Same value as reasonHeader, so a stored 3 cannot tell the two apart.
        /// </summary>
        internal const int currentData = 3;

        internal const int pathInstance = 4;

        internal const int firstOptions = 5;

        internal const int userDataAvailable = 6;

        internal const int childContainer = 7;

        internal const int variable = 8;
    }

}
