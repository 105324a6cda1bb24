/*
 * Declares an enumeration where generator is -1 and the other seven members count from 0 to 6.
 */
namespace MivaFen.Wpf
{
    internal enum MenuToken : int
    {
        generator = -1,
        currentManager = 0,
        parentAddress = 1,
        syncObjectLength = 2,
        childName = 3,
        keywordsHandle = 4,
        rootGenerator = 5,
        nodeInstance = 6,
    }
}
