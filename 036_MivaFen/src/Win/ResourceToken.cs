/*
 * Names five values, 0 through 4; an uninitialized field of this type reads as nodeDisposed.
 */
namespace MivaFen.Win
{
  internal enum ResourceToken
  {
    nodeDisposed,
    rootVariable,
    lockEnabled,
    nextLog,
    childGenerator
  }
}
