/*
 * Declares an enumeration of twenty-one members numbered consecutively from 0 to 20. Since every
 * member has its own ordinal, no two members share a value.
 */
namespace MivaFen.Wpf
{
    internal enum AddinType : int
    {
        generator = 0,
        currentManager = 1,
        parentAddress = 2,
        syncObjectLength = 3,
        childName = 4,
        keywordsHandle = 5,
        rootGenerator = 6,
        nodeInstance = 7,
        syncObjectList = 8,
        wrapperCount = 9,
        reasonAvailable = 10,
        namesHeader = 11,
        versionPosition = 12,
        valuesLength = 13,
        caption = 14,
        urlList = 15,
        parentWrapper = 16,
        colorList = 17,
        fontHandle = 18,
        versionInitialized = 19,
        firstMessage = 20,
    }
}
