/*
 * Lists the three kinds of change: add, remove or change.
 */
namespace MivaFen.View.Win
{
    internal enum ChangeOperation
    {
        Add = 0,
        Remove = 1,
        Change = 2
    }
}
