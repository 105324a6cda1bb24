/*
 * Holds five integer constants, numbered 0 through 4, and nothing else.
 */
namespace MivaFen.Mono
{
  internal class ProcessResolver
  {
    internal const int filterList = 2;
    internal const int optionsToken = 3;
    internal const int uriMap = 4;
    internal const int activeUserData = 0;
    internal const int generatorHandle = 1;
  }
}
