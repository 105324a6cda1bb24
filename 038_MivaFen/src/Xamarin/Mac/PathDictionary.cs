/*
 * Declares values zero through four; nodeCollection aliases dataList, both 4.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum PathDictionary
    {
        fontHeader = 0,
        reasonPosition = 1,
        messageToken = 2,
        outputHeader = 3,
        dataList = 4,
        nodeCollection = dataList,
    }
}
