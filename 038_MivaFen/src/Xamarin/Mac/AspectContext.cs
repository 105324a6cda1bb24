/*
 * Declares four distinct values, zero through three; dataList aliases outputHeader.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum AspectContext
    {
        fontHeader = 0,
        reasonPosition = 1,
        messageToken = 2,
        outputHeader = 3,
        dataList = outputHeader,
    }
}
