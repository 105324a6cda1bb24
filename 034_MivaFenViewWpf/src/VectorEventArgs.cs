/*
 * Fourteen named codes, 0 to 13. The first eleven repeat FileSite's names and values, followed by
 * variableInstance, queryInstance and namesCache.
 */
namespace MivaFen.View.Wpf
{
  internal enum VectorEventArgs
  {
    userDataAvailable   = 0,
    userDataInitialized = 1,
    valuesAvailable     = 2,
    colorHandle         = 3,
    timerDisposed       = 4,
    activePath           = 5,
    rootHandler           = 6,
    urlMap           = 7,
    firstVersion        = 8,
    syncObjectID        = 9,
    wrapperSet           = 10,
    variableInstance = 11,
    queryInstance = 12,
    namesCache = 13,
  }
}
