/*
 * Numbers sixteen members in order from 0 to 15, each defined as the previous member plus one.
 */
namespace MivaFen.Uwp
{
    internal enum StubInfo
    {
        versionID = 0,
        /// <summary>
        /// Each value is chained to the member before it, so inserting or reordering a member
        /// shifts every later value; uriInstance ends at 15.
        /// </summary>
        lastData = StubInfo.versionID + 1,
        colorInitialized = StubInfo.lastData + 1,
        reasonHeader = StubInfo.colorInitialized + 1,
        currentData = StubInfo.reasonHeader + 1,
        pathInstance = StubInfo.currentData + 1,
        firstOptions = StubInfo.pathInstance + 1,
        userDataAvailable = StubInfo.firstOptions + 1,
        childContainer = StubInfo.userDataAvailable + 1,
        variable = StubInfo.childContainer + 1,
        addressInitialized = StubInfo.variable + 1,
        categoryCollection = StubInfo.addressInitialized + 1,
        nextVersion = StubInfo.categoryCollection + 1,
        childUri = StubInfo.nextVersion + 1,
        wrapperToken = StubInfo.childUri + 1,
        uriInstance = StubInfo.wrapperToken + 1
    }
}
