/*
 * Three values, implicitly 0, 1 and 2 in declaration order.
 */
namespace MivaFen.View.Win
{
    enum PartitionTable
    {
        nodeDisposed,
        rootVariable,
        lockEnabled,
    }
}
