/*
 * Enumeration with two values, 0 and 1.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum PartitionInvoker
    {
        firstGenerator = 0,
        childData = 1
    }
}
