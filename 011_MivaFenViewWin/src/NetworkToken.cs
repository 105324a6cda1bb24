/*
 * Entry kinds stored in BitmapAttribute.EntryType. PartitionLayout always uses reasonSet.
 */
namespace MivaFen.View.Win
{
    internal enum NetworkToken : int
    {
        previousFont,
        containerToken,
        reasonSet
    }
}
