/*
 * Declares an enumeration with values from 0 to 9 in which four pairs of members share a value: 0,
 * 1, 6 and 9. Each name in such a pair is an alias, so a value such as 6 can't be mapped back to a
 * single name.
 */
namespace MivaFen.Wpf
{
    internal enum MenuItemResolver : int
    {
        generator = 0,
        currentManager = 0,
        parentAddress = 1,
        syncObjectLength = 1,
        childName = 2,
        keywordsHandle = 3,
        rootGenerator = 4,
        nodeInstance = 5,
        syncObjectList = 6,
        wrapperCount = 6,
        reasonAvailable = 7,
        namesHeader = 8,
        versionPosition = 9,
        valuesLength = 9,
    }
}
