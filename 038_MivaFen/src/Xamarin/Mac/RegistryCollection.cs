/*
 * Flags enumeration of single-bit values that are not in ascending order and leave gaps between
 * bits.
 */
namespace MivaFen.Xamarin.Mac
{
    [System.FlagsAttribute]
    internal enum RegistryCollection
    {
        fontHeader = 1,
        reasonPosition = 2,
        messageToken = 4,
        outputHeader = 0x4000,
        dataList = 0x8000,
        nodeCollection = 0x10000,
        variableList = 0x2000000,
        valuesList = 0x1000,
        childSession = 0x2000,
        categoryEnabled = 0x100000,
        colorEnabled = 0x400000,
        childData = 0x800000,
        activeFilter = 0x1000000,
        /// <summary>
        /// reasonCache uses the same bit as variableList, 0x2000000, so setting either flag sets
        /// both, and testing for one also matches the other.
        /// </summary>
        reasonCache = 0x2000000,
        windowCollection = 0x20000,
        nodeInstance = 0x40000,
        childKeywords = 0x80000,
        messageCache = 0x200000,
        containerSet = 0x4000000,
    }
}
