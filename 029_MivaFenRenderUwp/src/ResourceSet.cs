/*
 * Numbers two resource slots from zero, and lastCategory sits one past the last of them, at 2.
 */
namespace MivaFen.Render.Uwp
{
  internal enum ResourceSet
  {
    syncObjectInstance = 0,
    containerInitialized = 1,
    lastCategory = containerInitialized + 1
  }
}
