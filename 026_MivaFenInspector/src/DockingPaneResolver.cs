/*
 * Empty is 0, then Row is 1 and Column is 2.
 */
namespace MivaFen.Inspector
{
    internal enum DockingPaneResolver
    {
        Empty,
        Row,
        Column
    }
}
