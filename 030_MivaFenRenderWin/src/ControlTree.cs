/*
 * Five-member enum with implicit values 0 to 4, so default(ControlTree) is nodeDisposed.
 */
namespace MivaFen.Render.Win
{
    internal enum ControlTree
    {
        nodeDisposed,
        rootVariable,
        lockEnabled,
        nextLog,
        childGenerator
    }
}
