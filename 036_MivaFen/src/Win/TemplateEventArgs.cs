/*
 * Defines six integer constants running down from 1 to -4 in steps of one, with no instance state
 * or methods.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace MivaFen.Win
{
internal class TemplateEventArgs
{
  internal const int lastFont = 1;
  internal const int lastPath = 0;
  internal const int wrapperCount = -1;
  internal const int propStoreHeader = -2;
  internal const int handlerHandle = -3;
  internal const int wrapperMap = -4;
}
}
