/*
 * Enumeration of 16 members numbered consecutively 0 to 15, so every value fits in four bits and
 * lineCount, at 15, is the highest.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum OptionsTable
    {
        firstGenerator = 0,
        childData = 1,
        addressDisposed = 2,
        sessionList = 3,
        nextOptions = 4,
        currentNames = 5,
        childManager = 6,
        rootMessage = 7,
        nextVariable = 8,
        captionID = 9,
        lineToken = 10,
        parentOutput = 11,
        address = 12,
        rootSession = 13,
        categoryAvailable = 14,
        lineCount = 15,
    }
}
