/*
 * Three named codes, 0 to 2, using the first three names and values of FileSite.
 */
namespace MivaFen.View.Wpf
{
  internal enum TreeNodeQueue
  {
    userDataAvailable   = 0,
    userDataInitialized = 1,
    valuesAvailable     = 2
  }
}
