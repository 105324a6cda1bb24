/*
 * Pairs a bit count with its array of context bytes for the tree-based unsigned integer decoder in
 * FileEventArgs.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class AspectToken
    {
        internal int firstGenerator;
        internal byte[] childData;
    }
}
