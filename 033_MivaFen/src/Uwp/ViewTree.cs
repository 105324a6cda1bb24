/*
 * Starts at -1 and counts up by one, ending with userDataAvailable at 6.
 */
namespace MivaFen.Uwp
{
    internal enum ViewTree
    {
        versionID = -1,
        /// <summary>
        /// Because this member is 0, it is default(ViewTree), not versionID.
        /// </summary>
        lastData = 0,
        colorInitialized = ViewTree.lastData + 1,
        reasonHeader = ViewTree.colorInitialized + 1,
        currentData = ViewTree.reasonHeader + 1,
        pathInstance = ViewTree.currentData + 1,
        firstOptions = ViewTree.pathInstance + 1,
        userDataAvailable = ViewTree.firstOptions + 1
    }
}
