/*
 * Names sixteen values numbered 0 through 15 by position, so a default-initialized variable holds
 * nodeDisposed.
 */
namespace MivaFen.Win
{
  internal enum FileToken
  {
    nodeDisposed,
    rootVariable,
    lockEnabled,
    nextLog,
    childGenerator,
    variableCount,
    captionCache,
    firstFont,
    logCollection,
    lineDisposed,
    lastTimer,
    generator,
    rootContainer,
    messageLength,
    cancelCollection,
    /// <summary>
    /// Being last, it has the highest value, 15.
    /// </summary>
    syncObjectEnabled
  }
}
