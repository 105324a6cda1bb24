/*
 * Names three values, 0 through 2, numbered in declaration order.
 */
namespace MivaFen.Win
{
  internal enum BookmarkQueue
  {
    nodeDisposed,
    rootVariable,
    lockEnabled
  }
}
