/*
 * Names the integers 0 through 9 with fourteen names, so some values have two names each.
 */
namespace MivaFen.Win
{
  internal enum AddinAttribute
  {
    nodeDisposed,
    /// <summary>
    /// Shares 0 with nodeDisposed, so lockEnabled continues counting at 1.
    /// </summary>
    rootVariable = 0,
    lockEnabled,
    nextLog = 1,
    childGenerator,
    variableCount,
    captionCache,
    firstFont,
    logCollection,
    /// <summary>
    /// Repeats 6 from logCollection, which makes lastTimer 7 and generator 8.
    /// </summary>
    lineDisposed = 6,
    lastTimer,
    generator,
    rootContainer,
    messageLength = 9
  }
}
