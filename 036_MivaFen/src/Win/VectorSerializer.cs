/*
 * An enum of sixteen members valued 0 to 15 in declaration order, so every value fits in four
 * bits.
 */
namespace MivaFen.Win
{
    internal enum VectorSerializer
    {
        namesList = 0,
        nextUri = 1,
        nameInstance = 2,
        lineHeader = 3,
        outputID = 4,
        containerSet = 5,
        activeVariable = 6,
        currentQuery = 7,
        colorMap = 8,
        pathInitialized = 9,
        filterCollection = 10,
        reasonLength = 11,
        fontList = 12,
        outputAvailable = 13,
        activeId = 14,
        idCount = 15,
    }
}
