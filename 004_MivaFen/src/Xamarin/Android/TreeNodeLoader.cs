/*
 * Three internal integer constants with the values 0, 1 and 2.
 */
namespace MivaFen.Xamarin.Android
{
    internal class TreeNodeLoader
    {
        internal const int rootSyncObject = 0;
        internal const int childReason = 1;
        internal const int uriLength = 2;
    }
}
