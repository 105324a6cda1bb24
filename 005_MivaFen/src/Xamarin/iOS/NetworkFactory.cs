/*
 * Holds an integer and a ProcessQueue reference as plain fields.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class NetworkFactory
    {
        internal int nodeInitialized;
        internal ProcessQueue nextData;
    }
}
