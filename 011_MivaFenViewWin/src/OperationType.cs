/*
 * Lists five operation kinds: add, remove, change, open and search.
 */
namespace MivaFen.View.Win
{
    internal enum OperationType
    {
        Add = 0,
        Remove = 1,
        Change = 2,
        Open = 3,
        Search = 4
    }
}
