/*
 * Declares ten distinct values, zero through nine. Four members are aliases: reasonPosition equals
 * fontHeader, outputHeader equals messageToken, categoryEnabled equals childSession, and
 * reasonCache equals activeFilter.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum LineOptions
    {
        fontHeader = 0,
        reasonPosition = fontHeader,
        messageToken = 1,
        outputHeader = messageToken,
        dataList = 2,
        nodeCollection = 3,
        variableList = 4,
        valuesList = 5,
        childSession = 6,
        categoryEnabled = childSession,
        colorEnabled = 7,
        childData = 8,
        activeFilter = 9,
        reasonCache = activeFilter,
    }
}
