/*
 * Declares an enumeration that counts from 0 to 6, then continues from 16 to 21.
 */
namespace MivaFen.Wpf
{
    internal enum ConnectionLayout : int
    {
        generator = 0,
        currentManager = 1,
        parentAddress = 2,
        syncObjectLength = 3,
        childName = 4,
        keywordsHandle = 5,
        rootGenerator = 6,
        /// <summary>
        /// Numbering jumps from 6 to 16 here, so the values 7 through 15 have no member.
        /// </summary>
        nodeInstance = 16,
        syncObjectList = 17,
        wrapperCount = 18,
        reasonAvailable = 19,
        namesHeader = 20,
        versionPosition = 21,
    }
}
