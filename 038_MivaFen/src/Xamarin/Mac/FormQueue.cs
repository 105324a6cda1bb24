/*
 * Declares a four-value internal enumeration numbered zero through three.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum FormQueue
    {
        fontHeader = 0,
        reasonPosition = 1,
        messageToken = 2,
        outputHeader = 3,
    }
}
