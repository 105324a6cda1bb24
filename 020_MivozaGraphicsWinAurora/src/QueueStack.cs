/*
 * Two string constants; activeLock reuses the private productVersion value.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    class QueueStack
    {
        const string productVersion = "15.3.2";

        internal const string nextReason = "15.3.2.0";
        internal const string activeLock = productVersion;
    }
}
