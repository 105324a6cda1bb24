/*
 * Groups named integer constants from 0 to 9 for use elsewhere.
 */
namespace MivaFen.Uwp
{
    internal class GroupToken
    {
        internal const int parentLine = 0;
        internal const int childLock = 1;
        internal const int currentUrl = 2;
        internal const int filterSet = 3;

        internal const int nextName = 4;
        internal const int nextReason = 5;

        internal const int optionsCache = 6;
        internal const int managerCollection = 7;

        /// <summary>
        /// managerCollection and lineID both equal 7, so a comparison against either one also
        /// matches the other.
        /// </summary>
        internal const int lineID = 7;
        internal const int captionLength = 8;
        internal const int reasonPosition = 9;
    }
}
