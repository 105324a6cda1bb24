/*
 * Declares an internal enumeration whose first thirty-one members run consecutively from zero
 * through thirty, followed by one extra member that reuses an earlier value.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum GroupInfo
    {
        fontHeader = 0,
        reasonPosition = 1,
        messageToken = 2,
        outputHeader = 3,
        dataList = 4,
        nodeCollection = 5,
        variableList = 6,
        valuesList = 7,
        childSession = 8,
        categoryEnabled = 9,
        colorEnabled = 10,
        childData = 11,
        activeFilter = 12,
        reasonCache = 13,
        windowCollection = 14,
        nodeInstance = 15,
        childKeywords = 16,
        messageCache = 17,
        containerSet = 18,
        valuesEnabled = 19,
        namesToken = 20,
        containerPosition = 21,
        lineMap = 22,
        currentHandler = 23,
        timerList = 24,
        fontList = 25,
        variableLength = 26,
        nodeList = 27,
        nextKeywords = 28,
        nextId = 29,
        firstFont = 30,
        /// <summary>
        /// uriHeader shares the value 21 with containerPosition, so the two compare equal, and
        /// converting 21 to text can print either name.
        /// </summary>
        uriHeader = 21,
    }
}
