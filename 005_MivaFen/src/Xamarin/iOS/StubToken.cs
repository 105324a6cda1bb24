/*
 * Holds five integer fields and no behavior; each starts at zero.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class StubToken
    {
        internal int messageHandle, 
            idLength,
            fontPosition, 
            previousCancel, 
            childWrapper;
    }
}
