/*
 * Holds containerEnabled, lockList and activeUri, the three integers line writers read per span.
 */
namespace MivaFen.Render.Mono {
  internal class SolutionOptions {
  internal int containerEnabled;
  internal int lockList;
  internal int activeUri;
}
}
