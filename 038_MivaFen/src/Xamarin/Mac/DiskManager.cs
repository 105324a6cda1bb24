/*
 * Declares a three-value internal enumeration numbered zero through two.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum DiskManager
    {
        fontHeader = 0,
        reasonPosition = 1,
        messageToken = 2,
    }
}
