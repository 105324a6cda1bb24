/*
 * Names twenty-four values, 0 through 23, in declaration order; a default-initialized variable of
 * this type holds nodeDisposed.
 */
namespace MivaFen.Win
{
  internal enum RegistryHelper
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
    syncObjectEnabled,
    lastManager,
    filterHeader,
    generatorLength,
    nodeHandle,
    parentMessage,
    currentCancel,
    lineList,
    /// <summary>
    /// Being last, it has the highest value, 23.
    /// </summary>
    firstColor
  }
}
