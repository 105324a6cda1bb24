/*
 * Names five values, 0 through 4, numbered implicitly from zero.
 */
namespace MivaFen.Win
{
  internal enum DiskStack
  {
    nodeDisposed,
    rootVariable,
    lockEnabled,
    nextLog,
    childGenerator
  }
}
