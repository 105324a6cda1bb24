/*
 * Two constants: 1 << 6, which is 64, and 0x1FFFFFFF, which has the low 29 bits set.
 */
namespace MivaFen.Win
{
    internal class PartitionList
    {
        internal const int nodeDisposed = 1 << 6;

        internal const int rootVariable = 0x1FFFFFFF;
    }
}
