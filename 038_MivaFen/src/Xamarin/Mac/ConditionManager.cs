/*
 * Declares an internal enumeration of twenty-five values numbered consecutively from zero through
 * twenty-four, with no gaps or aliases.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ConditionManager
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
        /// <summary>
        /// timerList holds the highest value, 24, so an unassigned member added after it would take
        /// 25.
        /// </summary>
        timerList = 24,
    }
}
