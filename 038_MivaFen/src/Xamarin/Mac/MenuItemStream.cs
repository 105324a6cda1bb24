/*
 * Flags enumeration of four single bits; all combined give 15.
 */
namespace MivaFen.Xamarin.Mac
{
    [System.FlagsAttribute]
    internal enum MenuItemStream
    {
        fontHeader = 1,
        reasonPosition = 2,
        messageToken = 4,
        outputHeader = 8,
    }
}
