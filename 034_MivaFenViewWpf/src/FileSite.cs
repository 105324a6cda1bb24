/*
 * Eleven named codes, 0 to 10. ToolboxToken tags its start handle with urlMap and its end handle
 * with wrapperSet.
 */
namespace MivaFen.View.Wpf
{
  internal enum FileSite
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
    wrapperSet           = 10
  }
}
