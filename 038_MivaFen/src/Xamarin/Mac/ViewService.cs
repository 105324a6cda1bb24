/*
 * Although marked Flags, the values are sequential rather than single bits. As a result,
 * outputHeader (3) equals reasonPosition | messageToken, and variableList (6) equals messageToken
 * | dataList.
 */
namespace MivaFen.Xamarin.Mac
{
    [System.FlagsAttribute]
    internal enum ViewService
    {
        fontHeader = 0,
        reasonPosition = 1,
        messageToken = 2,
        outputHeader = 3,
        dataList = 4,
        nodeCollection = 5,
        variableList = 6,
    }
}
